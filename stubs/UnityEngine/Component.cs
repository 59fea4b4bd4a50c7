// Stand-in for the Unity engine: a part of a game object; reaches its object's other parts.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject m_GameObject;

        public GameObject gameObject
        {
            get { return m_GameObject; }
        }

        public Transform transform
        {
            get { return m_GameObject.transform; }
        }

        public Renderer renderer
        {
            get { return m_GameObject.renderer; }
        }

        public Animation animation
        {
            get { return m_GameObject.animation; }
        }

        public override string name
        {
            get { return m_GameObject.name; }
            set { m_GameObject.name = value; }
        }

        public Component GetComponent( Type type )
        {
            return m_GameObject.GetComponent( type );
        }

        public T GetComponent<T>() where T : Component
        {
            return m_GameObject.GetComponent<T>();
        }

        public Component GetComponent( string strType )
        {
            return m_GameObject.GetComponent( strType );
        }

        public Component GetComponentInChildren( Type type )
        {
            return m_GameObject.GetComponentInChildren( type );
        }

        public Component[] GetComponentsInChildren( Type type )
        {
            return m_GameObject.GetComponentsInChildren( type );
        }

        public void SendMessage( string strMethod )
        {
            m_GameObject.SendMessage( strMethod, null );
        }

        public void SendMessage( string strMethod, object value )
        {
            m_GameObject.SendMessage( strMethod, value );
        }

        public void SendMessage( string strMethod, object value, SendMessageOptions options )
        {
            m_GameObject.SendMessage( strMethod, value, options );
        }

        public void SendMessageUpwards( string strMethod, object value )
        {
            m_GameObject.SendMessageUpwards( strMethod, value );
        }

        public void BroadcastMessage( string strMethod )
        {
            m_GameObject.BroadcastMessage( strMethod, null );
        }

        public void BroadcastMessage( string strMethod, object value )
        {
            m_GameObject.BroadcastMessage( strMethod, value );
        }

        internal override void DestroyNow()
        {
            base.DestroyNow();
            if( !( this is Transform ) )
            {
                m_GameObject.m_Components.Remove( this );
            }
        }

        // What Instantiate copies: the engine's own state, or a script's public fields (Unity's
        // serialized ones), with references into the copied tree pointing into the copy.
        internal virtual void CopyFrom( Component original, Dictionary<Object, Object> map )
        {
            for( Type type = original.GetType(); type != typeof( MonoBehaviour ) && type != null; type = type.BaseType )
            {
                // Public fields only: private fields marked SerializeField, which Unity also
                // copies, are not copied here.
                foreach( FieldInfo field in type.GetFields( BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly ) )
                {
                    if( IsCopied( field.FieldType ) )
                    {
                        field.SetValue( this, CopyValue( field.GetValue( original ), map ) );
                    }
                }
            }
        }

        private static bool IsCopied( Type type )
        {
            if( type.IsArray )
            {
                return IsCopied( type.GetElementType() );
            }
            if( type.IsGenericType && type.GetGenericTypeDefinition() == typeof( List<> ) )
            {
                return IsCopied( type.GetGenericArguments()[ 0 ] );
            }
            // Unlike Unity, nested serializable classes or structs, Vector4, Rect and Color32 are
            // not copied, while arrays of arrays are, which Unity does not serialize.
            return type.IsPrimitive || type.IsEnum || type == typeof( string ) || typeof( Object ).IsAssignableFrom( type )
                || type == typeof( Vector2 ) || type == typeof( Vector3 ) || type == typeof( Quaternion ) || type == typeof( Color );
        }

        internal static object CopyValue( object value, Dictionary<Object, Object> map )
        {
            if( value is Object )
            {
                Object mapped;
                return map.TryGetValue( ( Object )value, out mapped ) ? mapped : value;
            }
            if( value is Array )
            {
                Array array = ( Array )( ( Array )value ).Clone();
                for( int i = 0; i < array.Length; i++ )
                {
                    array.SetValue( CopyValue( array.GetValue( i ), map ), i );
                }
                return array;
            }
            if( value is IList )
            {
                IList list = ( IList )Activator.CreateInstance( value.GetType() );
                foreach( object item in ( IList )value )
                {
                    list.Add( CopyValue( item, map ) );
                }
                return list;
            }
            return value;
        }
    }
}
