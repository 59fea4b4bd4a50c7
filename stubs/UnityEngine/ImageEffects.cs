// Stand-in for the Unity engine: the standard assets' helper of the image effects; it hands the
// material its values and the blit to Graphics.Blit.
using System;

namespace UnityEngine
{
    public static class ImageEffects
    {
        public static void BlitWithMaterial( Material material, RenderTexture source, RenderTexture destination )
        {
            Graphics.Blit( source, destination, material );
        }

        // The shader turns what lies within radius of center (both in screen units) by up to angle
        // degrees: it reads the rotation about the view axis as _RotationMatrix, center and radius as
        // _CenterRadius.
        public static void RenderDistortion( Material material, RenderTexture source, RenderTexture destination, float angle, Vector2 center, Vector2 radius )
        {
            double dRad = angle * Math.PI / 180.0;
            Matrix4x4 rotationMatrix = Matrix4x4.identity;
            rotationMatrix.m00 = ( float )Math.Cos( dRad );
            rotationMatrix.m01 = -( float )Math.Sin( dRad );
            rotationMatrix.m10 = ( float )Math.Sin( dRad );
            rotationMatrix.m11 = ( float )Math.Cos( dRad );
            material.SetMatrix( "_RotationMatrix", rotationMatrix );
            material.SetVector( "_CenterRadius", new Vector4( center.x, center.y, radius.x, radius.y ) );
            Graphics.Blit( source, destination, material );
        }
    }
}
