// Stand-in for UnityEngine.GUIUtility: the clipboard, held in memory.
namespace UnityEngine
{
    public static class GUIUtility
    {
        public static string systemCopyBuffer { get; set; } = "";
    }
}
