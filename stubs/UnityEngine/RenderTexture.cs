// Stand-in for the Unity engine: an image a camera renders into; here only its name.
namespace UnityEngine
{
    public class RenderTexture : Texture
    {
    }
}
