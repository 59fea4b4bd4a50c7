// Stand-in for the Unity engine: a rotation.
using System;

namespace UnityEngine
{
    public struct Quaternion
    {
        public float x;
        public float y;
        public float z;
        public float w;

        public Quaternion( float x, float y, float z, float w )
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Quaternion identity { get { return new Quaternion( 0f, 0f, 0f, 1f ); } }

        // Rotates about z, then x, then y, as Unity does.
        public static Quaternion Euler( float fX, float fY, float fZ )
        {
            return AngleAxis( fY, Vector3.up ) * AngleAxis( fX, Vector3.right ) * AngleAxis( fZ, Vector3.forward );
        }

        public static Quaternion Euler( Vector3 euler )
        {
            return Euler( euler.x, euler.y, euler.z );
        }

        public static Quaternion AngleAxis( float fAngle, Vector3 axis )
        {
            double dHalf = fAngle * Math.PI / 360.0;
            Vector3 n = axis.normalized * ( float )Math.Sin( dHalf );
            return new Quaternion( n.x, n.y, n.z, ( float )Math.Cos( dHalf ) );
        }

        public static Quaternion Inverse( Quaternion q )
        {
            float fNorm = q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w;
            if( fNorm == 0f )
            {
                return identity;
            }
            return new Quaternion( -q.x / fNorm, -q.y / fNorm, -q.z / fNorm, q.w / fNorm );
        }

        public static Quaternion operator *( Quaternion a, Quaternion b )
        {
            return new Quaternion(
                a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
                a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
                a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
                a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z );
        }

        public static Vector3 operator *( Quaternion q, Vector3 v )
        {
            Quaternion p = q * new Quaternion( v.x, v.y, v.z, 0f ) * Inverse( q );
            return new Vector3( p.x, p.y, p.z );
        }

        public override string ToString()
        {
            return string.Format( System.Globalization.CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1}, {3:F1})", x, y, z, w );
        }
    }
}
