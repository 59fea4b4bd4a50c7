// Stand-in for the Unity engine: the frame time, set by the host's frames.
namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }
}
