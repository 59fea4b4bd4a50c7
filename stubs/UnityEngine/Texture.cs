// Stand-in for the Unity engine: an image; here only its name.
namespace UnityEngine
{
    public class Texture : Object
    {
    }
}
