// Stand-in for UnityEngine.Networking.UnityWebRequestAsyncOperation: done when the answer has come.
namespace UnityEngine.Networking
{
    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
    }
}
