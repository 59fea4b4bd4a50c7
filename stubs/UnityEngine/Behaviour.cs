// Stand-in for the Unity engine: a component that can be switched on and off.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Behaviour : Component
    {
        private bool m_bEnabled = true;

        public bool enabled
        {
            get { return m_bEnabled; }
            // Switching a behaviour back on calls no hook here, unlike Unity, which calls
            // OnEnable.
            set
            {
                bool bWas = m_bEnabled;
                m_bEnabled = value;
                if( bWas && !value && gameObject.activeInHierarchy )
                {
                    OnDisabled();
                }
            }
        }

        internal virtual void OnDisabled()
        {
        }

        internal override void DestroyNow()
        {
            if( m_bEnabled && gameObject.activeInHierarchy )
            {
                OnDisabled();
            }
            base.DestroyNow();
        }

        internal override void CopyFrom( Component original, Dictionary<Object, Object> map )
        {
            m_bEnabled = ( ( Behaviour )original ).m_bEnabled;
            base.CopyFrom( original, map );
        }
    }
}
