// Stand-in for the Unity engine: draws nothing; records each blit of the frame with its material.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Graphics
    {
        // The blits of the last frame, in order (Host.Frame); a null destination is the screen.
        public static List<(Texture source, RenderTexture destination, Material material)> s_Blits
            = new List<(Texture source, RenderTexture destination, Material material)>();

        // Copies source to destination through the material's shader, which reads source as _MainTex.
        public static void Blit( Texture source, RenderTexture dest, Material mat )
        {
            mat.mainTexture = source;
            s_Blits.Add( ( source, dest, mat ) );
        }
    }
}
