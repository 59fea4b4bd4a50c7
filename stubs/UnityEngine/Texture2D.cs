// Stand-in for the Unity engine: a 2D image asset.
namespace UnityEngine
{
    public class Texture2D : Texture
    {
    }
}
