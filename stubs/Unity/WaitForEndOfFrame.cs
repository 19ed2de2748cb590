// Stand-in for UnityEngine.WaitForEndOfFrame: a coroutine resumes on the next pass of the frame loop.
namespace UnityEngine
{
    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }
}
