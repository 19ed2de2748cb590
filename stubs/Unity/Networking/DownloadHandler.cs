// Stand-in for UnityEngine.Networking.DownloadHandler: the answer's body as text.
namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        public string text { get; internal set; } = "";
    }
}
