// Stand-in for the Unity engine: float maths.
using System;

namespace UnityEngine
{
    public static class Mathf
    {
        public static float Pow( float f, float p ) { return ( float )Math.Pow( f, p ); }
        public static float Min( float a, float b ) { return a < b ? a : b; }
        public static int Min( int a, int b ) { return a < b ? a : b; }
        public static float Max( float a, float b ) { return a > b ? a : b; }
        public static int Max( int a, int b ) { return a > b ? a : b; }
        public static float Ceil( float f ) { return ( float )Math.Ceiling( f ); }
        public static float Clamp01( float f ) { return f < 0f ? 0f : ( f > 1f ? 1f : f ); }
        public static float Lerp( float a, float b, float t ) { return a + ( b - a ) * Clamp01( t ); }
    }
}
