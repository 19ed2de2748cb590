// Stand-in for UnityEngine.Time: the frame loop sets the length of the frame and the time since the start.
namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }

        public static float time { get; internal set; }
    }
}
