// Stand-in for the Unity engine: a named object in the scene tree that carries components.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        // Every game object of the scene, in creation order; assets (prefabs) are not in it.
        internal static List<GameObject> s_Scene = new List<GameObject>();

        internal List<Component> m_Components = new List<Component>();
        internal bool m_bActiveSelf = true;
        internal bool m_bInScene = false;

        public GameObject() : this( "New Game Object" )
        {
        }

        public GameObject( string strName ) : this( strName, true )
        {
        }

        internal GameObject( string strName, bool bInScene )
        {
            name = strName;
            Transform tf = new Transform();
            tf.m_GameObject = this;
            m_Components.Add( tf );
            if( bInScene )
            {
                SetInScene( true );
            }
        }

        public Transform transform
        {
            get { return ( Transform )m_Components[ 0 ]; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public Renderer renderer
        {
            get { return ( Renderer )GetComponent( typeof( Renderer ) ); }
        }

        public Animation animation
        {
            get { return ( Animation )GetComponent( typeof( Animation ) ); }
        }

        public bool activeInHierarchy
        {
            get
            {
                Transform parent = transform.m_Parent;
                return m_bActiveSelf && ( parent == null || parent.gameObject.activeInHierarchy );
            }
        }

        public bool active
        {
            get { return activeInHierarchy; }
            set { SetActive( value ); }
        }

        /// <summary>
        /// Only sets the flag here: no OnDisable or OnEnable runs on the scripts of this object or
        /// its children, unlike Unity, which calls them as objects leave or enter the active
        /// hierarchy.
        /// </summary>
        public void SetActive( bool bValue )
        {
            m_bActiveSelf = bValue;
        }

        public void SetActiveRecursively( bool bValue )
        {
            m_bActiveSelf = bValue;
            foreach( Transform child in transform.m_Children )
            {
                child.gameObject.SetActiveRecursively( bValue );
            }
        }

        internal void SetInScene( bool bInScene )
        {
            if( bInScene && !m_bInScene )
            {
                s_Scene.Add( this );
            }
            else if( !bInScene && m_bInScene )
            {
                s_Scene.Remove( this );
            }
            m_bInScene = bInScene;
            foreach( Transform child in transform.m_Children )
            {
                child.gameObject.SetInScene( bInScene );
            }
        }

        // Adds what the type requires first (RequireComponent; a text mesh needs a mesh renderer).
        public Component AddComponent( Type type )
        {
            foreach( RequireComponent require in type.GetCustomAttributes( typeof( RequireComponent ), true ) )
            {
                if( GetComponent( require.m_Type0 ) == null )
                {
                    AddComponent( require.m_Type0 );
                }
            }
            if( type == typeof( TextMesh ) && GetComponent( typeof( Renderer ) ) == null )
            {
                AddComponent( typeof( MeshRenderer ) );
            }
            Component comp = ( Component )Activator.CreateInstance( type );
            comp.m_GameObject = this;
            m_Components.Add( comp );
            return comp;
        }

        public T AddComponent<T>() where T : Component
        {
            return ( T )AddComponent( typeof( T ) );
        }

        public Component GetComponent( Type type )
        {
            foreach( Component comp in m_Components )
            {
                if( type.IsInstanceOfType( comp ) && !comp.m_bDestroyed )
                {
                    return comp;
                }
            }
            return null;
        }

        public T GetComponent<T>() where T : Component
        {
            return ( T )GetComponent( typeof( T ) );
        }

        public Component GetComponent( string strType )
        {
            foreach( Component comp in m_Components )
            {
                for( Type type = comp.GetType(); type != null; type = type.BaseType )
                {
                    if( type.Name == strType && !comp.m_bDestroyed )
                    {
                        return comp;
                    }
                }
            }
            return null;
        }

        public Component[] GetComponents( Type type )
        {
            return m_Components.FindAll( c => type.IsInstanceOfType( c ) && !c.m_bDestroyed ).ToArray();
        }

        // Depth first, on active objects only, as Unity does.
        public Component GetComponentInChildren( Type type )
        {
            if( !activeInHierarchy )
            {
                return null;
            }
            Component comp = GetComponent( type );
            if( comp != null )
            {
                return comp;
            }
            foreach( Transform child in transform.m_Children )
            {
                comp = child.gameObject.GetComponentInChildren( type );
                if( comp != null )
                {
                    return comp;
                }
            }
            return null;
        }

        public Component[] GetComponentsInChildren( Type type )
        {
            List<Component> list = new List<Component>();
            CollectInChildren( type, list );
            return list.ToArray();
        }

        // Active objects only, as Unity does.
        private void CollectInChildren( Type type, List<Component> list )
        {
            if( !activeInHierarchy )
            {
                return;
            }
            list.AddRange( GetComponents( type ) );
            foreach( Transform child in transform.m_Children )
            {
                child.gameObject.CollectInChildren( type, list );
            }
        }

        public void SendMessage( string strMethod )
        {
            SendMessage( strMethod, null );
        }

        // Calls the named method on every script of this object; a message nobody takes is an error.
        public void SendMessage( string strMethod, object value )
        {
            SendMessage( strMethod, value, SendMessageOptions.RequireReceiver );
        }

        public void SendMessage( string strMethod, object value, SendMessageOptions options )
        {
            if( !Deliver( strMethod, value ) && options == SendMessageOptions.RequireReceiver )
            {
                Debug.LogError( "SendMessage " + strMethod + " has no receiver!" );
            }
        }

        public void SendMessageUpwards( string strMethod, object value )
        {
            bool bTaken = false;
            for( Transform tf = transform; tf != null; tf = tf.m_Parent )
            {
                bTaken |= tf.gameObject.Deliver( strMethod, value );
            }
            if( !bTaken )
            {
                Debug.LogError( "SendMessage " + strMethod + " has no receiver!" );
            }
        }

        public void BroadcastMessage( string strMethod )
        {
            BroadcastMessage( strMethod, null );
        }

        public void BroadcastMessage( string strMethod, object value )
        {
            if( !DeliverToChildren( strMethod, value ) )
            {
                Debug.LogError( "BroadcastMessage " + strMethod + " has no receiver!" );
            }
        }

        private bool DeliverToChildren( string strMethod, object value )
        {
            bool bTaken = Deliver( strMethod, value );
            foreach( Transform child in transform.m_Children.ToArray() )
            {
                if( child.gameObject.activeInHierarchy )
                {
                    bTaken |= child.gameObject.DeliverToChildren( strMethod, value );
                }
            }
            return bTaken;
        }

        internal bool Deliver( string strMethod, object value )
        {
            if( !activeInHierarchy )
            {
                return false;
            }
            bool bTaken = false;
            foreach( Component comp in m_Components.ToArray() )
            {
                if( comp is MonoBehaviour && !comp.m_bDestroyed )
                {
                    bTaken |= ( ( MonoBehaviour )comp ).Invoke( strMethod, value );
                }
            }
            return bTaken;
        }

        // Active objects of the scene by name, or by path from a root ("GameRootPrefab/TextProgression").
        public static GameObject Find( string strName )
        {
            if( strName.Contains( "/" ) )
            {
                string[] parts = strName.TrimStart( '/' ).Split( new char[] { '/' }, 2 );
                foreach( GameObject go in s_Scene.ToArray() )
                {
                    if( go.transform.m_Parent == null && go.name == parts[ 0 ] && go.activeInHierarchy )
                    {
                        Transform tf = go.transform.Find( parts[ 1 ] );
                        if( tf != null && tf.gameObject.activeInHierarchy )
                        {
                            return tf.gameObject;
                        }
                    }
                }
                return null;
            }
            foreach( GameObject go in s_Scene.ToArray() )
            {
                if( go.name == strName && go.activeInHierarchy && !go.m_bDestroyed )
                {
                    return go;
                }
            }
            return null;
        }

        internal override void DestroyNow()
        {
            foreach( Transform child in transform.m_Children.ToArray() )
            {
                child.gameObject.DestroyNow();
            }
            foreach( Component comp in m_Components.ToArray() )
            {
                comp.DestroyNow();
            }
            if( transform.m_Parent != null )
            {
                transform.m_Parent.m_Children.Remove( transform );
            }
            SetInScene( false );
            base.DestroyNow();
        }
    }
}
