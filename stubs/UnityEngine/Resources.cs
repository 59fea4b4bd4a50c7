// Stand-in for the Unity engine: assets by path, as the host has registered them.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Resources
    {
        internal static Dictionary<string, Object> s_Assets = new Dictionary<string, Object>();

        public static Object Load( string strPath )
        {
            Object asset;
            return s_Assets.TryGetValue( strPath, out asset ) ? asset : null;
        }
    }
}
