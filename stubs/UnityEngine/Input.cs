// Stand-in for the Unity engine: the mouse buttons, as the host presses them.
namespace UnityEngine
{
    public static class Input
    {
        internal static bool[] s_MouseButtons = new bool[ 3 ];

        public static bool GetMouseButton( int button )
        {
            return s_MouseButtons[ button ];
        }
    }
}
