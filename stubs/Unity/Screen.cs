// Stand-in for UnityEngine.Screen: there is no window here, the values are only kept.
namespace UnityEngine
{
    public static class Screen
    {
        public static bool fullScreen { get; set; }

        public static int sleepTimeout { get; set; }
    }
}
