// Stand-in for the Unity engine: a point or direction in 3D.
using System;
using System.Globalization;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3( float x, float y, float z )
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public Vector3( float x, float y ) : this( x, y, 0f )
        {
        }

        public static Vector3 zero { get { return new Vector3( 0f, 0f, 0f ); } }
        public static Vector3 one { get { return new Vector3( 1f, 1f, 1f ); } }
        public static Vector3 right { get { return new Vector3( 1f, 0f, 0f ); } }
        public static Vector3 up { get { return new Vector3( 0f, 1f, 0f ); } }
        public static Vector3 forward { get { return new Vector3( 0f, 0f, 1f ); } }

        public float magnitude
        {
            get { return ( float )Math.Sqrt( x * x + y * y + z * z ); }
        }

        public Vector3 normalized
        {
            get
            {
                float fLength = magnitude;
                return fLength > 1e-5f ? this / fLength : zero;
            }
        }

        public static float Distance( Vector3 a, Vector3 b )
        {
            return ( a - b ).magnitude;
        }

        public static Vector3 Lerp( Vector3 a, Vector3 b, float t )
        {
            t = Mathf.Clamp01( t );
            return a + ( b - a ) * t;
        }

        public static Vector3 Scale( Vector3 a, Vector3 b )
        {
            return new Vector3( a.x * b.x, a.y * b.y, a.z * b.z );
        }

        public static Vector3 operator +( Vector3 a, Vector3 b ) { return new Vector3( a.x + b.x, a.y + b.y, a.z + b.z ); }
        public static Vector3 operator -( Vector3 a, Vector3 b ) { return new Vector3( a.x - b.x, a.y - b.y, a.z - b.z ); }
        public static Vector3 operator -( Vector3 a ) { return new Vector3( -a.x, -a.y, -a.z ); }
        public static Vector3 operator *( Vector3 a, float f ) { return new Vector3( a.x * f, a.y * f, a.z * f ); }
        public static Vector3 operator *( float f, Vector3 a ) { return a * f; }
        public static Vector3 operator /( Vector3 a, float f ) { return new Vector3( a.x / f, a.y / f, a.z / f ); }

        // Equal when closer than 1e-5, as in Unity.
        public static bool operator ==( Vector3 a, Vector3 b ) { return Distance( a, b ) < 1e-5f; }
        public static bool operator !=( Vector3 a, Vector3 b ) { return !( a == b ); }

        /// <summary>
        /// Unlike Unity, whose Equals compares the three components exactly, this stub's Equals
        /// uses the approximate ==, so vectors closer than 1e-5 count as equal here.
        /// </summary>
        public override bool Equals( object other )
        {
            return other is Vector3 && this == ( Vector3 )other;
        }

        public override int GetHashCode()
        {
            return x.GetHashCode() ^ ( y.GetHashCode() << 2 ) ^ ( z.GetHashCode() >> 2 );
        }

        public override string ToString()
        {
            return string.Format( CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z );
        }
    }
}
