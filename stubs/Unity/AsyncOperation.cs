// Stand-in for UnityEngine.AsyncOperation: a coroutine that yields it resumes once it is done.
namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        volatile bool finished;

        public bool isDone
        {
            get { return finished; }
            internal set { finished = value; }
        }
    }
}
