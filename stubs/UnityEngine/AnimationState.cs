// Stand-in for the Unity engine: one clip's playback on an Animation: time and speed.
namespace UnityEngine
{
    public class AnimationState
    {
        public string name;
        public AnimationClip clip;
        public float speed = 1f;
        public float time = 0f;
        public bool enabled = false;

        public float length
        {
            get { return clip.length; }
        }
    }
}
