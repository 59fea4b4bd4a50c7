// Stand-in for the Unity engine: what the engine itself does around the scripts, for the start and
// the tests only: frames, the mouse and keys, the asset registry, and blank placeholders for what a
// scene or prefab would wire in.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        internal static List<Object> s_PendingDestroy = new List<Object>();
        // The object under the pointer.
        private static GameObject s_Pointed;
        internal static List<KeyValuePair<Object, float>> s_TimedDestroy = new List<KeyValuePair<Object, float>>();

        // An empty scene with no assets, at time 0.
        public static void Reset()
        {
            foreach( GameObject go in GameObject.s_Scene.ToArray() )
            {
                go.m_bDestroyed = true;
            }
            GameObject.s_Scene.Clear();
            Resources.s_Assets.Clear();
            s_PendingDestroy.Clear();
            s_Pointed = null;
            Graphics.s_Blits.Clear();
            s_TimedDestroy.Clear();
            Time.time = 0f;
            Time.deltaTime = 0f;
            Event.current = null;
        }

        // One frame: Start once before a script's first Update, then Update, the animations, OnGUI,
        // the image effects of the cameras, and what was destroyed during the frame, or is due, goes.
        public static void Frame( float fSeconds )
        {
            Time.deltaTime = fSeconds;
            Time.time += fSeconds;
            foreach( MonoBehaviour script in ActiveScripts() )
            {
                if( !script.m_bStarted && IsRunning( script ) )
                {
                    script.m_bStarted = true;
                    script.InvokeMessage( "Start" );
                }
            }
            // Only Start and Update are called here; Unity also calls LateUpdate after every
            // Update, and FixedUpdate, which never run here.
            foreach( MonoBehaviour script in ActiveScripts() )
            {
                if( script.m_bStarted && IsRunning( script ) )
                {
                    script.InvokeMessage( "Update" );
                }
            }
            foreach( Animation anim in Object.FindObjectsOfType( typeof( Animation ) ) )
            {
                if( anim.enabled )
                {
                    anim.Advance( fSeconds );
                }
            }
            // Only a Repaint event reaches OnGUI each frame, while Unity also sends a Layout event
            // before each pass, so code that acts on Layout never runs here.
            Event repaint = new Event();
            repaint.type = EventType.Repaint;
            SendGUI( repaint );
            RenderImageEffects();
            // Destroyed objects go here, after the image effects, while Unity removes them after
            // the update loop and before rendering.
            DestroyPending();
        }

        public static void Click( GameObject go )
        {
            if( !go.activeInHierarchy )
            {
                return;
            }
            // The press, release and click-as-button messages all arrive within this one call,
            // with no frame between them, and the button reads as held only during OnMouseDown; in
            // Unity they follow the real button over separate frames.
            PointAt( go );
            Input.s_MouseButtons[ 0 ] = true;
            Send( go, "OnMouseDown" );
            Input.s_MouseButtons[ 0 ] = false;
            Send( go, "OnMouseUp" );
            Send( go, "OnMouseUpAsButton" );
        }

        public static void Hover( GameObject go )
        {
            PointAt( go );
            Send( go, "OnMouseEnter" );
            Send( go, "OnMouseOver" );
        }

        public static void Leave( GameObject go )
        {
            s_Pointed = null;
            Send( go, "OnMouseExit" );
        }

        // The pointer moving onto another object leaves the one it was on.
        private static void PointAt( GameObject go )
        {
            if( s_Pointed != null && s_Pointed != go )
            {
                Send( s_Pointed, "OnMouseExit" );
            }
            s_Pointed = go;
        }

        // Each character as a key press and release to OnGUI; "\b" is Backspace, "\n" Return.
        public static void Type( string strText )
        {
            foreach( char c in strText )
            {
                Event down = new Event();
                down.type = EventType.KeyDown;
                down.character = c;
                down.keyCode = KeyOf( c );
                down.shift = char.IsUpper( c );
                SendGUI( down );
                Event up = new Event();
                up.type = EventType.KeyUp;
                up.keyCode = down.keyCode;
                SendGUI( up );
            }
        }

        // Makes an object an asset that Resources.Load finds by path; it leaves the scene.
        public static void Register( string strPath, Object asset )
        {
            if( asset is GameObject )
            {
                ( ( GameObject )asset ).SetInScene( false );
            }
            Resources.s_Assets[ strPath ] = asset;
        }

        // What a prefab would wire in, blank: each null public field of an engine type gets a new
        // child object named after the field carrying that component (objects and transforms a mesh
        // renderer whose texture is named after the field), or a new texture, material or font of
        // that name; each array gets the size given for it (else none), with blank entries named
        // "field[index]"; strings become "", as Unity serializes them. A size below 0 leaves the field
        // as it is (what the engine finds or sets at runtime).
        public static void Blank( Component comp, params (string, int)[] sizes )
        {
            Dictionary<string, int> sizeOf = new Dictionary<string, int>();
            foreach( (string, int) size in sizes )
            {
                sizeOf[ size.Item1 ] = size.Item2;
            }
            foreach( FieldInfo field in comp.GetType().GetFields( BindingFlags.Instance | BindingFlags.Public ) )
            {
                if( sizeOf.ContainsKey( field.Name ) && sizeOf[ field.Name ] < 0 )
                {
                    continue;
                }
                object value = field.GetValue( comp );
                Type type = field.FieldType;
                if( type == typeof( string ) && value == null )
                {
                    field.SetValue( comp, "" );
                }
                else if( type.IsArray && ( value == null || sizeOf.ContainsKey( field.Name ) ) )
                {
                    int iSize;
                    sizeOf.TryGetValue( field.Name, out iSize );
                    Array array = Array.CreateInstance( type.GetElementType(), iSize );
                    for( int i = 0; i < iSize; i++ )
                    {
                        array.SetValue( MakeBlank( comp, type.GetElementType(), field.Name + "[" + i + "]" ), i );
                    }
                    field.SetValue( comp, array );
                }
                else if( value == null || ( value is Object && ( Object )value == null ) )
                {
                    object blank = MakeBlank( comp, type, field.Name );
                    if( blank != null )
                    {
                        field.SetValue( comp, blank );
                    }
                }
            }
        }

        public static Texture BlankTexture( string strName )
        {
            Texture2D tex = new Texture2D();
            tex.name = strName;
            return tex;
        }

        private static object MakeBlank( Component owner, Type type, string strName )
        {
            if( type == typeof( string ) )
            {
                return "";
            }
            if( typeof( Texture ).IsAssignableFrom( type ) )
            {
                Texture tex = type == typeof( Texture ) ? new Texture2D() : ( Texture )Activator.CreateInstance( type );
                tex.name = strName;
                return tex;
            }
            if( type == typeof( Material ) )
            {
                Material mat = new Material( ( Shader )null );
                mat.name = strName;
                return mat;
            }
            if( type == typeof( Font ) )
            {
                Font font = new Font();
                font.name = strName;
                font.material = new Material( ( Shader )null );
                font.material.name = strName;
                return font;
            }
            if( type == typeof( Shader ) || type == typeof( AnimationClip ) )
            {
                Object asset = ( Object )Activator.CreateInstance( type );
                asset.name = strName;
                return asset;
            }
            if( type != typeof( GameObject ) && ( !typeof( Component ).IsAssignableFrom( type ) || type.IsAbstract
                || type == typeof( Component ) || type == typeof( Behaviour ) || type == typeof( MonoBehaviour ) ) )
            {
                return type.IsValueType ? Activator.CreateInstance( type ) : null;
            }
            GameObject go = new GameObject( strName );
            go.transform.parent = owner.transform;
            go.transform.localPosition = Vector3.zero;
            if( type == typeof( GameObject ) || type == typeof( Transform ) || type == typeof( Animation ) )
            {
                go.AddComponent( typeof( MeshRenderer ) ).renderer.material.mainTexture = BlankTexture( strName );
            }
            if( type == typeof( GameObject ) )
            {
                return go;
            }
            if( type == typeof( Transform ) )
            {
                return go.transform;
            }
            Component comp = go.AddComponent( type == typeof( Renderer ) ? typeof( MeshRenderer ) : type );
            if( go.renderer != null && go.renderer.material.mainTexture == null && !( comp is TextMesh ) )
            {
                go.renderer.material.mainTexture = BlankTexture( strName );
            }
            return comp;
        }

        private static void Send( GameObject go, string strMessage )
        {
            foreach( MonoBehaviour script in go.GetComponents( typeof( MonoBehaviour ) ) )
            {
                if( IsRunning( script ) )
                {
                    script.InvokeMessage( strMessage );
                }
            }
        }

        private static List<MonoBehaviour> ActiveScripts()
        {
            List<MonoBehaviour> scripts = new List<MonoBehaviour>();
            foreach( MonoBehaviour script in Object.FindObjectsOfType( typeof( MonoBehaviour ) ) )
            {
                scripts.Add( script );
            }
            return scripts;
        }

        private static bool IsRunning( MonoBehaviour script )
        {
            return !script.m_bDestroyed && script.enabled && script.gameObject.activeInHierarchy;
        }

        private static void SendGUI( Event ev )
        {
            foreach( MonoBehaviour script in ActiveScripts() )
            {
                if( IsRunning( script ) )
                {
                    Event.current = ev;
                    script.InvokeMessage( "OnGUI" );
                }
            }
            Event.current = null;
        }

        // Each active camera's image, through its running scripts with OnRenderImage in their order:
        // each gets what the one before made, the last draws to the screen (destination null).
        private static void RenderImageEffects()
        {
            Graphics.s_Blits.Clear();
            foreach( Camera cam in Object.FindObjectsOfType( typeof( Camera ) ) )
            {
                if( !cam.enabled )
                {
                    continue;
                }
                List<MonoBehaviour> effects = new List<MonoBehaviour>();
                foreach( MonoBehaviour script in cam.gameObject.GetComponents( typeof( MonoBehaviour ) ) )
                {
                    if( IsRunning( script ) && script.RenderImageMethod() != null )
                    {
                        effects.Add( script );
                    }
                }
                // Nothing is rendered, so the first effect's source is an empty texture named
                // after the camera, not the camera's image as in Unity.
                RenderTexture source = new RenderTexture();
                source.name = cam.name;
                for( int i = 0; i < effects.Count; i++ )
                {
                    RenderTexture destination = null;
                    if( i < effects.Count - 1 )
                    {
                        destination = new RenderTexture();
                        destination.name = cam.name + " " + ( i + 1 );
                    }
                    effects[ i ].InvokeRenderImage( source, destination );
                    source = destination;
                }
            }
        }

        private static void DestroyPending()
        {
            foreach( KeyValuePair<Object, float> timed in s_TimedDestroy.ToArray() )
            {
                if( timed.Value <= Time.time + 1e-4f )
                {
                    s_PendingDestroy.Add( timed.Key );
                    s_TimedDestroy.Remove( timed );
                }
            }
            while( s_PendingDestroy.Count > 0 )
            {
                Object obj = s_PendingDestroy[ 0 ];
                s_PendingDestroy.RemoveAt( 0 );
                if( obj )
                {
                    obj.DestroyNow();
                }
            }
        }

        private static KeyCode KeyOf( char c )
        {
            char lower = char.ToLowerInvariant( c );
            if( lower >= 'a' && lower <= 'z' || c >= '0' && c <= '9' || c == '+' || c == '-' || c == ' ' )
            {
                return ( KeyCode )lower;
            }
            if( c == '\b' )
            {
                return KeyCode.Backspace;
            }
            if( c == '\n' )
            {
                return KeyCode.Return;
            }
            return KeyCode.None;
        }
    }
}
