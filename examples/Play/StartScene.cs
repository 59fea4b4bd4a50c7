using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

/// <summary>
/// The start: does the engine's part and no more. It builds what the start scene would hold, as
/// blank placeholders (the objects the code finds by name), registers the games' prefabs, runs
/// frames, and carries out the player's commands: click, hover, leave, type, wait, effect, show, quit.
/// </summary>
public static class StartScene
{
    public const float FRAME_TIME = 0.05f;
    // The motions a behaviour animation plays, as show names them.
    public static readonly string[] MOTIONS = { "jumping", "pulsing", "turning" };

    public static WS_ControlCenter m_ControlCenter;
    public static GameMgr m_GameMgr;

    /// <summary>
    /// The command line: "--profiles DIR" names the profiles folder, any other word the profile to
    /// log in with.
    /// </summary>
    public static void Build( string[] args )
    {
        string strProfile = null;
        for( int i = 0; i < args.Length; i++ )
        {
            if( args[ i ] == "--profiles" )
            {
                WS_ProfileHelper.PROFILES_DIR = Path.GetFullPath( args[ ++i ] ) + "/";
            }
            else
            {
                strProfile = args[ i ];
            }
        }
        Environment.CurrentDirectory = AppContext.BaseDirectory;
        Host.Reset();

        GameObject goProfileHandler = new GameObject( "WS_ProfileHandler" );
        WS_ProfileHandler profileHandler = ( WS_ProfileHandler )goProfileHandler.AddComponent( typeof( WS_ProfileHandler ) );
        Host.Blank( profileHandler, ( "m_PlayerRankIcons", 16 ), ( "m_PlayerIcons", 8 ) );

        GameObject goControlCenter = new GameObject( "WS_ControlCenter" );
        MouseScript mouse = ( MouseScript )goControlCenter.AddComponent( typeof( MouseScript ) );
        m_ControlCenter = ( WS_ControlCenter )goControlCenter.AddComponent( typeof( WS_ControlCenter ) );

        GameObject goTimer = new GameObject( "WS_Timer" );
        WS_Timer timer = ( WS_Timer )goTimer.AddComponent( typeof( WS_Timer ) );
        Host.Blank( timer );
        timer.ShowTimer( false );

        GameObject goGameRoot = new GameObject( "GameRootPrefab" );
        m_GameMgr = ( GameMgr )goGameRoot.AddComponent( typeof( GameMgr ) );
        m_GameMgr.m_ControlCenter = m_ControlCenter;
        Host.Blank( m_GameMgr );
        AddChild( m_GameMgr.m_RightWrongIcon, "Icon_TimeOut" ).AddComponent( typeof( MeshRenderer ) ).renderer.material.mainTexture = Host.BlankTexture( "Icon_TimeOut" );
        m_GameMgr.m_RightAnswerDisplay.gameObject.AddComponent( typeof( TextMesh ) );
        AddChild( m_GameMgr.transform, "TextProgression" ).AddComponent( typeof( TextMesh ) );
        WireAnim( m_GameMgr.m_FadeInScript, m_GameMgr.m_RightWrongIcon, false );
        WireAnim( m_GameMgr.m_ScaleInScript, m_GameMgr.m_RightWrongIcon, false );
        WireAnim( m_GameMgr.m_FadeOutScript, m_GameMgr.m_RightWrongIcon, true );

        m_ControlCenter.m_MouseScript = mouse;
        m_ControlCenter.m_GameMgr = m_GameMgr;
        m_ControlCenter.m_ProfileHandler = profileHandler;
        m_ControlCenter.m_GameList = AddChild( goControlCenter.transform, "GameList" ).transform;
        Host.Blank( m_ControlCenter, ( "m_SceneRoot", -1 ) );
        Host.Blank( m_ControlCenter.m_ResultScreen );
        m_ControlCenter.m_ToolTip.renderer.enabled = false;

        new GameObject( "a_whitespace_gamewindow" ).AddComponent( typeof( MeshRenderer ) );
        new GameObject( "Directional light" ).AddComponent( typeof( Light ) );

        AddButton( m_ControlCenter.m_ScreenText.gameObject, "CLOSE" );
        m_ControlCenter.m_ScreenText.renderer.enabled = false;

        RoboControl robo = ( RoboControl )AddCharacter( "Robo", typeof( RoboControl ) );
        robo.m_MenuBubbles = AddBubbles( robo, "GAMESLIST", "BUDDY", "TROPHY", "CASUAL", "INVITE", "DUELL" );
        robo.m_GameBubbles = new ButtonScript[ 0 ];
        robo.m_AnimationNames = new string[] { "idle", "RoboKlicked" };
        ProfControl prof = ( ProfControl )AddCharacter( "Prof", typeof( ProfControl ) );
        prof.m_MenuBubbles = AddBubbles( prof, "CHALLENGE", "DAILY", "HELP_WS", "HELP_TROPHY_CAT", "HELP_TROPHY_SUB",
            "HELP_STAT_OVER", "HELP_STAT_DEV", "HELP_STAT_DAT", "HELP_STAT_CAP", "HELP_STAT_CAL", "HELP_HIGHSCORE", "HELP_GL_GAM",
            "HELP_GL_CAT", "HELP_MULTIPLAYER", "HELP_BUDDY", "COMPARE_CAPACITY", "COMPARE_DEVELOPMENT", "COMPARE_HIGHSCORE" );
        prof.m_GameBubbles = AddBubbles( prof, "HELP", "SCIENCE" );
        prof.m_AnimationNames = new string[] { "idle", "ProfKlicked" };

        // The camera's image effects, off as the scene has them, each with a blank shader named as
        // the command effect calls it.
        GameObject goCamera = new GameObject( "Main Camera" );
        goCamera.AddComponent( typeof( Camera ) );
        string[] strEffects = { "sepia", "twirl", "vortex" };
        Type[] effectTypes = { typeof( SepiaToneEffect ), typeof( TwirlEffect ), typeof( VortexEffect ) };
        for( int i = 0; i < effectTypes.Length; i++ )
        {
            ImageEffectBase effect = ( ImageEffectBase )goCamera.AddComponent( effectTypes[ i ] );
            effect.shader = new Shader();
            effect.shader.name = strEffects[ i ];
            effect.enabled = false;
        }

        GamePrefabs.Register();
        Host.Frame( 0f );
        m_ControlCenter.LogIn( strProfile );
    }

    /// <summary>
    /// Carries out one command; false after quit.
    /// </summary>
    public static bool Execute( string strLine, TextWriter output )
    {
        string[] words = strLine.Trim().Split( new char[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries );
        if( words.Length == 0 )
        {
            return true;
        }
        string strArg = words.Length > 1 ? words[ 1 ] : "";
        switch( words[ 0 ] )
        {
        case "click":
        case "hover":
        case "leave":
            GameObject go = FindClickable( strArg );
            if( go == null )
            {
                output.WriteLine( "nothing visible called " + strArg );
            }
            else if( words[ 0 ] == "click" )
            {
                Host.Click( go );
            }
            else if( words[ 0 ] == "hover" )
            {
                Host.Hover( go );
            }
            else
            {
                Host.Leave( go );
            }
            Host.Frame( 0f );
            break;
        case "type":
            Host.Type( strArg.Replace( "\\n", "\n" ).Replace( "\\b", "\b" ) );
            Host.Frame( 0f );
            break;
        case "wait":
            float fSeconds;
            if( !float.TryParse( strArg, NumberStyles.Float, CultureInfo.InvariantCulture, out fSeconds ) )
            {
                goto default;
            }
            Wait( fSeconds );
            break;
        case "show":
            foreach( string strShown in Show() )
            {
                output.WriteLine( strShown );
            }
            break;
        case "effect":
            // effect NAME on|off: switches the camera's effect on or off, as the editor would.
            string[] strParts = strArg.Split( ' ' );
            ImageEffectBase found = null;
            foreach( ImageEffectBase effect in GameObject.Find( "Main Camera" ).GetComponents( typeof( ImageEffectBase ) ) )
            {
                if( strParts.Length == 2 && effect.GetType().Name.StartsWith( strParts[ 0 ], StringComparison.OrdinalIgnoreCase ) )
                {
                    found = effect;
                }
            }
            if( found == null || strParts[ 1 ] != "on" && strParts[ 1 ] != "off" )
            {
                output.WriteLine( "effect NAME on|off (NAME: sepia, twirl, vortex)" );
                break;
            }
            found.enabled = strParts[ 1 ] == "on";
            Host.Frame( 0f );
            break;
        case "quit":
            return false;
        default:
            output.WriteLine( "commands: click NAME, hover NAME, leave NAME, type TEXT, wait SECONDS, effect NAME on|off, show, quit" );
            break;
        }
        return true;
    }

    public static void Wait( float fSeconds )
    {
        while( fSeconds > 1e-4f )
        {
            float fStep = Math.Min( FRAME_TIME, fSeconds );
            Host.Frame( fStep );
            fSeconds -= fStep;
        }
    }

    /// <summary>
    /// What is on screen, in the scene tree's order (each object before its children): the
    /// control center's state, each visible text with its colour (its own
    /// tinted by its material's, as the text shader draws it), each visible button with its ident
    /// and callback, each other visible object's texture (with its turn, clip and motion), and the
    /// image effects of the last frame (their material, and a distortion's angle, center and radius).
    /// </summary>
    public static List<string> Show()
    {
        List<string> lines = new List<string>();
        UnityEngine.Object[] anims = UnityEngine.Object.FindObjectsOfType( typeof( AnimBase ) );
        lines.Add( "state: " + ( ( Neutron.TMControlCenter )m_ControlCenter ).GetState() + " " + m_ControlCenter.GetState()
            + ( m_ControlCenter.IsGameState() ? " (game " + m_GameMgr.m_strGameIdent + ")" : "" ) );
        foreach( GameObject go in InTreeOrder() )
        {
            if( !IsVisible( go ) )
            {
                continue;
            }
            TextMesh text = ( TextMesh )go.GetComponent( typeof( TextMesh ) );
            ButtonScript button = ( ButtonScript )go.GetComponent( typeof( ButtonScript ) );
            Texture tex = go.renderer.material.mainTexture;
            if( text != null && text.text != "" )
            {
                // As drawn: the text's colour tinted by its material's.
                lines.Add( "text " + go.name + ": \"" + text.text.Replace( "\n", "\\n" ) + "\" " + ColourName( text.color * go.renderer.material.color )
                    + ( go.renderer.material.name != "" ? " " + go.renderer.material.name : "" ) + ( button != null ? " (button " + button.m_strIdent + ")" : "" ) );
            }
            else if( button != null )
            {
                lines.Add( "button " + go.name + ": ident=" + button.m_strIdent + " callback=" + button.m_strCallbackParam
                    + ( tex != null ? " texture=" + tex.name : "" ) );
            }
            else if( text == null && tex != null )
            {
                float fTurn = ( 2f * ( float )Math.Atan2( go.transform.rotation.z, go.transform.rotation.w ) * 180f / ( float )Math.PI + 540f ) % 360f - 180f;
                lines.Add( "object " + go.name + ": " + tex.name + ( Math.Abs( fTurn ) >= 0.5f ? " turned " + Math.Round( fTurn ) : "" ) + Playing( go ) + Moving( go, anims ) );
            }
        }
        foreach( (Texture source, RenderTexture destination, Material material) blit in Graphics.s_Blits )
        {
            string strLine = "image effect " + blit.material.name + ": " + blit.source.name + " -> "
                + ( blit.destination != null ? blit.destination.name : "screen" );
            if( blit.material.HasProperty( "_RotationMatrix" ) )
            {
                Matrix4x4 rotation = blit.material.GetMatrix( "_RotationMatrix" );
                Vector4 centerRadius = blit.material.GetVector( "_CenterRadius" );
                strLine += string.Format( CultureInfo.InvariantCulture, " angle={0:F1} center={1} radius={2}",
                    Math.Atan2( rotation.m10, rotation.m00 ) * 180.0 / Math.PI,
                    new Vector2( centerRadius.x, centerRadius.y ), new Vector2( centerRadius.z, centerRadius.w ) );
            }
            lines.Add( strLine );
        }
        return lines;
    }

    // The scene's objects as its tree lists them: each object before its children, in their order.
    private static List<GameObject> InTreeOrder()
    {
        List<GameObject> objects = new List<GameObject>();
        foreach( GameObject go in UnityEngine.Object.FindObjectsOfType( typeof( GameObject ) ) )
        {
            if( go.transform.parent == null )
            {
                AddTree( go.transform, objects );
            }
        }
        return objects;
    }

    private static void AddTree( Transform tf, List<GameObject> objects )
    {
        objects.Add( tf.gameObject );
        foreach( Transform child in tf )
        {
            AddTree( child, objects );
        }
    }

    /// <summary>
    /// A visible object by name, else a visible button by ident, else by callback; "IDENT CALLBACK"
    /// names a button by both.
    /// </summary>
    public static GameObject FindClickable( string strName )
    {
        UnityEngine.Object[] objects = UnityEngine.Object.FindObjectsOfType( typeof( GameObject ) );
        string[] parts = strName.Split( ' ' );
        for( int iPass = 0; iPass < 3; iPass++ )
        {
            foreach( GameObject go in objects )
            {
                ButtonScript button = ( ButtonScript )go.GetComponent( typeof( ButtonScript ) );
                bool bMatch = iPass == 0 ? go.name == strName
                    : button != null && ( parts.Length == 2 ? button.m_strIdent == parts[ 0 ] && button.m_strCallbackParam == parts[ 1 ]
                    : ( iPass == 1 ? button.m_strIdent : button.m_strCallbackParam ) == strName );
                if( bMatch && IsVisible( go ) )
                {
                    return go;
                }
            }
        }
        return null;
    }

    public static bool IsVisible( GameObject go )
    {
        return go.activeInHierarchy && go.renderer != null && go.renderer.enabled && go.renderer.material.color.a > 0f;
    }

    // A menu figure: a button of its own name, with an idle clip and one for its click's event.
    private static CharacterControl AddCharacter( string strName, Type type )
    {
        GameObject go = new GameObject( strName );
        AddButton( go, strName );
        Animation anim = ( Animation )go.AddComponent( typeof( Animation ) );
        AnimationClip idle = new AnimationClip();
        idle.length = float.MaxValue;
        anim.AddClip( idle, "idle" );
        anim.AddClip( new AnimationClip(), strName + "Klicked" );
        CharacterControl character = ( CharacterControl )go.AddComponent( type );
        Host.Blank( character, ( "m_SceneRoot", -1 ) );
        return character;
    }

    // Thought bubbles hanging from a figure, buttons carrying the idents its clicks switch on.
    private static ButtonScript[] AddBubbles( CharacterControl character, params string[] strIdents )
    {
        ButtonScript[] bubbles = new ButtonScript[ strIdents.Length ];
        for( int i = 0; i < strIdents.Length; i++ )
        {
            bubbles[ i ] = AddButton( AddChild( character.transform, strIdents[ i ] ), strIdents[ i ] );
        }
        return bubbles;
    }

    public static GameObject AddChild( Transform parent, string strName )
    {
        GameObject go = new GameObject( strName );
        go.transform.parent = parent;
        return go;
    }

    public static ButtonScript AddButton( GameObject go, string strIdent )
    {
        ButtonScript button = ( ButtonScript )go.AddComponent( typeof( ButtonScript ) );
        button.m_strIdent = strIdent;
        button.m_strCallbackParam = "";
        go.renderer.material.mainTexture = Host.BlankTexture( go.name );
        return button;
    }

    /// <summary>
    /// Hangs an animation script from the object it animates, as a prefab has it; an out-animation
    /// goes from visible and full size to nothing.
    /// </summary>
    public static void WireAnim( AnimBase anim, Transform target, bool bOut )
    {
        anim.transform.parent = target;
        if( bOut && anim is AnimFading )
        {
            ( ( AnimFading )anim ).m_fStartTransp = 1f;
            ( ( AnimFading )anim ).m_fEndTransp = 0f;
        }
        if( bOut && anim is AnimScaling )
        {
            ( ( AnimScaling )anim ).m_fScaleStart = 1f;
            ( ( AnimScaling )anim ).m_fScaleEnd = 0f;
        }
    }

    // " playing CLIP" while the object's animation plays a clip.
    private static string Playing( GameObject go )
    {
        if( go.animation != null )
        {
            foreach( AnimationState state in go.animation )
            {
                if( state.enabled )
                {
                    return " playing " + state.name;
                }
            }
        }
        return "";
    }

    // " MOTION" for each behaviour animation (a prefab names it after its motion) moving the
    // object now.
    private static string Moving( GameObject go, UnityEngine.Object[] anims )
    {
        string strMoving = "";
        foreach( AnimBase anim in anims )
        {
            if( Array.IndexOf( MOTIONS, anim.name ) >= 0 && anim.IsMoving( go.transform ) )
            {
                strMoving += " " + anim.name;
            }
        }
        return strMoving;
    }

    private static string ColourName( Color color )
    {
        string[] strNames = { "white", "black", "red", "green", "blue", "yellow", "grey" };
        Color[] colors = { Color.white, Color.black, Color.red, Color.green, Color.blue, Color.yellow, Color.grey };
        int i = Array.IndexOf( colors, color );
        return i >= 0 ? strNames[ i ] : color.ToString();
    }
}
