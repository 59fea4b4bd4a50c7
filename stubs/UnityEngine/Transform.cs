// Stand-in for the Unity engine: position, rotation and scale in the scene tree, and the tree itself.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform m_Parent;
        internal List<Transform> m_Children = new List<Transform>();

        public Vector3 localPosition = Vector3.zero;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get { return m_Parent; }
            // The world position, rotation and scale stay as they are, as in Unity.
            set
            {
                Vector3 pos = position;
                Quaternion rot = rotation;
                Vector3 scale = lossyScale;
                if( m_Parent != null )
                {
                    m_Parent.m_Children.Remove( this );
                }
                m_Parent = value;
                if( value != null )
                {
                    value.m_Children.Add( this );
                    gameObject.SetInScene( value.gameObject.m_bInScene );
                }
                position = pos;
                rotation = rot;
                Vector3 parentScale = value != null ? value.lossyScale : Vector3.one;
                localScale = new Vector3( Divide( scale.x, parentScale.x ), Divide( scale.y, parentScale.y ), Divide( scale.z, parentScale.z ) );
            }
        }

        public Vector3 position
        {
            get { return m_Parent == null ? localPosition : m_Parent.TransformPoint( localPosition ); }
            set { localPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint( value ); }
        }

        public Quaternion rotation
        {
            get { return m_Parent == null ? localRotation : m_Parent.rotation * localRotation; }
            set { localRotation = m_Parent == null ? value : Quaternion.Inverse( m_Parent.rotation ) * value; }
        }

        public Vector3 lossyScale
        {
            get { return m_Parent == null ? localScale : Vector3.Scale( m_Parent.lossyScale, localScale ); }
        }

        public Vector3 TransformPoint( Vector3 point )
        {
            return position + rotation * Vector3.Scale( lossyScale, point );
        }

        public Vector3 InverseTransformPoint( Vector3 point )
        {
            Vector3 local = Quaternion.Inverse( rotation ) * ( point - position );
            Vector3 scale = lossyScale;
            return new Vector3( Divide( local.x, scale.x ), Divide( local.y, scale.y ), Divide( local.z, scale.z ) );
        }

        public void Translate( Vector3 translation )
        {
            Translate( translation, Space.Self );
        }

        public void Translate( Vector3 translation, Space relativeTo )
        {
            position += relativeTo == Space.World ? translation : rotation * translation;
        }

        public void Translate( float x, float y, float z )
        {
            Translate( new Vector3( x, y, z ), Space.Self );
        }

        public void Translate( float x, float y, float z, Space relativeTo )
        {
            Translate( new Vector3( x, y, z ), relativeTo );
        }

        // A path of child names below this transform, inactive children included.
        public Transform Find( string strPath )
        {
            Transform tf = this;
            foreach( string strName in strPath.Split( '/' ) )
            {
                tf = tf.m_Children.Find( child => child.name == strName );
                if( tf == null )
                {
                    return null;
                }
            }
            return tf;
        }

        /// <summary>
        /// The children are copied to an array first, so reparenting or removing a child during a
        /// foreach doesn't change which children that loop visits; Unity's enumerator reads the
        /// live child list by index instead.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            return m_Children.ToArray().GetEnumerator();
        }

        internal override void CopyFrom( Component original, Dictionary<Object, Object> map )
        {
            Transform tf = ( Transform )original;
            localPosition = tf.localPosition;
            localRotation = tf.localRotation;
            localScale = tf.localScale;
        }

        private static float Divide( float a, float b )
        {
            return b == 0f ? 0f : a / b;
        }
    }
}
