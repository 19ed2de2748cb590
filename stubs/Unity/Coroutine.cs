// Stand-in for UnityEngine.Coroutine: one routine resumed by the frame loop when what it waits on is over.
using System;
using System.Collections;

namespace UnityEngine
{
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal bool done;
        object waitingOn;
        float resumeAt;
        int lastFrame;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }

        internal bool Ready => !done && lastFrame != PlayerLoop.frameCount && (waitingOn is WaitForSeconds ? Time.time >= resumeAt : !(waitingOn is AsyncOperation operation) || operation.isDone);

        /// <summary>Runs to the next yield; an exception is logged and ends the coroutine.</summary>
        internal void Step()
        {
            lastFrame = PlayerLoop.frameCount;
            try
            {
                if (!routine.MoveNext())
                {
                    done = true;
                    return;
                }
                waitingOn = routine.Current;
                if (waitingOn is WaitForSeconds wait)
                {
                    resumeAt = Time.time + wait.seconds;
                }
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                done = true;
            }
        }
    }
}
