// Stand-in for UnityEngine.YieldInstruction: the base of what a coroutine waits on.
namespace UnityEngine
{
    public class YieldInstruction
    {
    }
}
