// Stand-in for the Unity engine: a shader's values (textures, colours, vectors, matrices);
// draws nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        private Dictionary<string, Texture> m_Textures = new Dictionary<string, Texture>();
        private Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();
        private Dictionary<string, Vector4> m_Vectors = new Dictionary<string, Vector4>();
        private Dictionary<string, Matrix4x4> m_Matrices = new Dictionary<string, Matrix4x4>();

        public Shader shader;

        public Material( Shader shader )
        {
            this.shader = shader;
            name = shader != null ? shader.name : "";
        }

        public Material( Material source )
        {
            CopyValues( source );
        }

        public Texture mainTexture
        {
            get { return GetTexture( "_MainTex" ); }
            set { SetTexture( "_MainTex", value ); }
        }

        public Color color
        {
            get { return GetColor( "_Color" ); }
            set { SetColor( "_Color", value ); }
        }

        public void SetTexture( string strName, Texture tex ) { m_Textures[ strName ] = tex; }
        public Texture GetTexture( string strName ) { Texture tex; return m_Textures.TryGetValue( strName, out tex ) ? tex : null; }
        public void SetColor( string strName, Color c ) { m_Colors[ strName ] = c; }
        public Color GetColor( string strName ) { Color c; return m_Colors.TryGetValue( strName, out c ) ? c : Color.white; }
        public void SetVector( string strName, Vector4 v ) { m_Vectors[ strName ] = v; }
        public Vector4 GetVector( string strName ) { Vector4 v; return m_Vectors.TryGetValue( strName, out v ) ? v : new Vector4(); }
        public void SetMatrix( string strName, Matrix4x4 m ) { m_Matrices[ strName ] = m; }
        public Matrix4x4 GetMatrix( string strName ) { Matrix4x4 m; return m_Matrices.TryGetValue( strName, out m ) ? m : Matrix4x4.identity; }

        // Whether the material holds a value of that name (it has no shader to ask).
        public bool HasProperty( string strName )
        {
            // Unity's HasProperty answers from the shader's declared properties; here only a name
            // passed to one of the setters counts, so a property that was never set gives false
            // however the shader is made.
            return m_Textures.ContainsKey( strName ) || m_Colors.ContainsKey( strName ) || m_Vectors.ContainsKey( strName )
                || m_Matrices.ContainsKey( strName );
        }

        internal override Object CloneObject()
        {
            Material copy = new Material( this );
            return copy;
        }

        private void CopyValues( Material source )
        {
            name = source.name;
            shader = source.shader;
            hideFlags = source.hideFlags;
            m_Textures = new Dictionary<string, Texture>( source.m_Textures );
            m_Colors = new Dictionary<string, Color>( source.m_Colors );
            m_Vectors = new Dictionary<string, Vector4>( source.m_Vectors );
            m_Matrices = new Dictionary<string, Matrix4x4>( source.m_Matrices );
        }
    }
}
