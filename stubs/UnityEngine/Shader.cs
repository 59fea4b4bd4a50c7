// Stand-in for the Unity engine: a shader asset; says whether this machine runs it.
namespace UnityEngine
{
    public class Shader : Object
    {
        public bool isSupported = true;
    }
}
