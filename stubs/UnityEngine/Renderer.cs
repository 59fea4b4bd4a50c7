// Stand-in for the Unity engine: makes an object visible with a material; draws nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;

        private Material m_Material;

        // Each renderer has its own material, as Unity's renderer.material gives.
        public Material material
        {
            get
            {
                if( m_Material == null )
                {
                    m_Material = new Material( ( Shader )null );
                }
                return m_Material;
            }
            set { m_Material = value; }
        }

        internal override void CopyFrom( Component original, Dictionary<Object, Object> map )
        {
            Renderer renderer = ( Renderer )original;
            enabled = renderer.enabled;
            m_Material = renderer.m_Material == null ? null : ( Material )renderer.m_Material.CloneObject();
        }
    }
}
