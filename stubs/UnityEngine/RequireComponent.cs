// Stand-in for the Unity engine: AddComponent adds the named component first, as Unity does.
using System;

namespace UnityEngine
{
    [AttributeUsage( AttributeTargets.Class, AllowMultiple = true, Inherited = true )]
    public class RequireComponent : Attribute
    {
        public Type m_Type0;

        public RequireComponent( Type type )
        {
            m_Type0 = type;
        }
    }
}
