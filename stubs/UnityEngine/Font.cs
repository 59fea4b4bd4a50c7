// Stand-in for the Unity engine: a font and the material its text is drawn with.
namespace UnityEngine
{
    public class Font : Object
    {
        public Material material;
    }
}
