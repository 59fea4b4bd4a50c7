// Stand-in for the Unity engine: the base of every script; the engine calls its messages by name.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool m_bStarted = false;

        // Calls a message method of this script by name, public or not; false when it has none.
        internal bool Invoke( string strMethod, object value )
        {
            MethodInfo method = FindMethod( GetType(), strMethod );
            if( method == null )
            {
                return false;
            }
            ParameterInfo[] parameters = method.GetParameters();
            object[] args = new object[ parameters.Length ];
            if( parameters.Length == 1 )
            {
                args[ 0 ] = value != null ? value : ( parameters[ 0 ].ParameterType.IsValueType ? Activator.CreateInstance( parameters[ 0 ].ParameterType ) : null );
            }
            Call( method, args );
            return true;
        }

        // An image effect's OnRenderImage( source, destination ), which the engine calls on its
        // camera; null when the script has none.
        internal MethodInfo RenderImageMethod()
        {
            return GetType().GetMethod( "OnRenderImage", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic );
        }

        internal void InvokeRenderImage( RenderTexture source, RenderTexture destination )
        {
            Call( RenderImageMethod(), new object[] { source, destination } );
        }

        private void Call( MethodInfo method, object[] args )
        {
            try
            {
                method.Invoke( this, args );
            }
            catch( TargetInvocationException e )
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture( e.InnerException ).Throw();
            }
        }

        private static Dictionary<string, MethodInfo> s_Methods = new Dictionary<string, MethodInfo>();

        // The engine's own messages (Start, Update, OnGUI, OnMouseDown, ...) take no parameters.
        internal bool InvokeMessage( string strMethod )
        {
            MethodInfo method = FindMethod( GetType(), strMethod );
            return method != null && method.GetParameters().Length == 0 && Invoke( strMethod, null );
        }

        internal static MethodInfo FindMethod( Type type, string strMethod )
        {
            string strKey = type.FullName + ":" + strMethod;
            MethodInfo cached;
            if( !s_Methods.TryGetValue( strKey, out cached ) )
            {
                cached = SearchMethod( type, strMethod );
                s_Methods[ strKey ] = cached;
            }
            return cached;
        }

        private static MethodInfo SearchMethod( Type type, string strMethod )
        {
            for( ; type != null && type != typeof( MonoBehaviour ); type = type.BaseType )
            {
                foreach( MethodInfo method in type.GetMethods( BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly ) )
                {
                    if( method.Name == strMethod && method.GetParameters().Length <= 1 )
                    {
                        return method;
                    }
                }
            }
            return null;
        }

        internal override void OnDisabled()
        {
            Invoke( "OnDisable", null );
        }
    }
}
