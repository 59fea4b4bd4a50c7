// Stand-in for the Unity engine: the base of every engine object, with Unity's null semantics
// (a destroyed object compares equal to null), Instantiate as a deep copy and deferred Destroy.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        private string m_strName = "";
        internal bool m_bDestroyed = false;

        public HideFlags hideFlags = HideFlags.None;

        public virtual string name
        {
            get { return m_strName; }
            set { m_strName = value; }
        }

        public override string ToString()
        {
            // Unity puts the type's full name with its namespace in the brackets, as in "Main
            // Camera (UnityEngine.Camera)"; this stub uses only the short type name, giving "Main
            // Camera (Camera)".
            return name + " (" + GetType().Name + ")";
        }

        public static implicit operator bool( Object obj )
        {
            return !IsNull( obj );
        }

        public static bool operator ==( Object a, Object b )
        {
            bool bANull = IsNull( a );
            bool bBNull = IsNull( b );
            if( bANull || bBNull )
            {
                return bANull && bBNull;
            }
            return ReferenceEquals( a, b );
        }

        public static bool operator !=( Object a, Object b )
        {
            return !( a == b );
        }

        public override bool Equals( object other )
        {
            return ReferenceEquals( this, other ) || ( other == null && m_bDestroyed );
        }

        public override int GetHashCode()
        {
            return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode( this );
        }

        private static bool IsNull( Object obj )
        {
            return ReferenceEquals( obj, null ) || obj.m_bDestroyed;
        }

        // A copy of a plain object (material, texture, ...); game objects and components copy their tree.
        internal virtual Object CloneObject()
        {
            return ( Object )MemberwiseClone();
        }

        public static Object Instantiate( Object original )
        {
            if( original is GameObject )
            {
                return CloneTree( ( GameObject )original );
            }
            if( original is Component )
            {
                Component comp = ( Component )original;
                GameObject copy = CloneTree( comp.gameObject );
                return copy.m_Components[ comp.gameObject.m_Components.IndexOf( comp ) ];
            }
            // A material or other plain object copied here keeps its name unchanged, while Unity's
            // Instantiate adds "(Clone)" to the copy's name.
            return original.CloneObject();
        }

        public static Object Instantiate( Object original, Vector3 position, Quaternion rotation )
        {
            Object copy = Instantiate( original );
            Transform tf = copy is GameObject ? ( ( GameObject )copy ).transform : ( ( Component )copy ).transform;
            tf.position = position;
            tf.rotation = rotation;
            return copy;
        }

        private static GameObject CloneTree( GameObject original )
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = CopyObjects( original, null, map );
            foreach( KeyValuePair<Object, Object> pair in map )
            {
                if( pair.Key is Component )
                {
                    ( ( Component )pair.Value ).CopyFrom( ( Component )pair.Key, map );
                }
            }
            // The copy stands where the original stands in the world.
            copy.transform.position = original.transform.position;
            copy.transform.rotation = original.transform.rotation;
            copy.transform.localScale = original.transform.lossyScale;
            copy.SetInScene( true );
            return copy;
        }

        private static GameObject CopyObjects( GameObject original, Transform parent, Dictionary<Object, Object> map )
        {
            // Every copied game object keeps the original's name here, while Unity's Instantiate
            // names the copied root after the original with "(Clone)" added.
            GameObject copy = new GameObject( original.name, false );
            copy.m_bActiveSelf = original.m_bActiveSelf;
            map[ original ] = copy;
            copy.m_Components.Clear();
            foreach( Component comp in original.m_Components )
            {
                Component compCopy = ( Component )Activator.CreateInstance( comp.GetType() );
                compCopy.m_GameObject = copy;
                copy.m_Components.Add( compCopy );
                map[ comp ] = compCopy;
            }
            copy.transform.m_Parent = parent;
            if( parent != null )
            {
                parent.m_Children.Add( copy.transform );
            }
            foreach( Transform child in original.transform.m_Children )
            {
                CopyObjects( child.gameObject, copy.transform, map );
            }
            return copy;
        }

        // The active objects of the scene of that type (game objects or components).
        public static Object[] FindObjectsOfType( Type type )
        {
            List<Object> found = new List<Object>();
            foreach( GameObject go in GameObject.s_Scene.ToArray() )
            {
                if( !go.activeInHierarchy )
                {
                    continue;
                }
                if( type.IsInstanceOfType( go ) )
                {
                    found.Add( go );
                }
                found.AddRange( go.GetComponents( type ) );
            }
            return found.ToArray();
        }

        public static void Destroy( Object obj )
        {
            if( IsNull( obj ) )
            {
                return;
            }
            Host.s_PendingDestroy.Add( obj );
        }

        // Destroys it once fSeconds have passed.
        public static void Destroy( Object obj, float fSeconds )
        {
            if( IsNull( obj ) )
            {
                return;
            }
            Host.s_TimedDestroy.Add( new KeyValuePair<Object, float>( obj, Time.time + fSeconds ) );
        }

        public static void DestroyImmediate( Object obj )
        {
            if( IsNull( obj ) )
            {
                return;
            }
            obj.DestroyNow();
        }

        internal virtual void DestroyNow()
        {
            m_bDestroyed = true;
        }
    }
}
