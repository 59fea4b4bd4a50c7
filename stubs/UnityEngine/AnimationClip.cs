// Stand-in for the Unity engine: an animation clip: a name and a length in seconds.
namespace UnityEngine
{
    public class AnimationClip : Object
    {
        public float length = 1f;
    }
}
