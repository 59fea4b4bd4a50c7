// Stand-in for the Unity engine: an editor attribute; does nothing here.
using System;

namespace UnityEngine
{
    public class AddComponentMenu : Attribute
    {
        public AddComponentMenu( string strMenu )
        {
        }
    }
}
