// Stand-in for the Unity engine: what this machine's graphics can do.
namespace UnityEngine
{
    public static class SystemInfo
    {
        public static bool supportsImageEffects
        {
            get { return true; }
        }
    }
}
