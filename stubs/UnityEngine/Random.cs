// Stand-in for the Unity engine: random numbers.
namespace UnityEngine
{
    public static class Random
    {
        private static System.Random s_Random = new System.Random();

        public static int seed
        {
            set { s_Random = new System.Random( value ); }
        }

        public static float value
        {
            get { return ( float )s_Random.NextDouble(); }
        }

        // The upper bound is excluded; Range(a, a) gives a.
        public static int Range( int min, int max )
        {
            return max <= min ? min : s_Random.Next( min, max );
        }

        public static float Range( float min, float max )
        {
            return min + ( float )s_Random.NextDouble() * ( max - min );
        }
    }
}
