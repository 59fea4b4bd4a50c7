using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// One blank prefab per game, as Unity's asset database would hold it: the game's logic class on a
/// root object, what the prefab wires into its public fields as blank placeholders (with the array
/// sizes the game's code indexes), and the few children and settings its code relies on. Each
/// game's prefab is built by the method named after its logic class (Prefabs/).
/// </summary>
public static partial class GamePrefabs
{
    public static void Register()
    {
        foreach( string strIdent in GameConfigContainer.ReadGameIdents( "" ) )
        {
            MethodInfo builder = typeof( GamePrefabs ).GetMethod( GameConfigContainer.GetGameInfo( strIdent, "class" ), BindingFlags.Static | BindingFlags.NonPublic );
            if( builder != null )
            {
                GameObject root = new GameObject( strIdent );
                builder.Invoke( null, new object[] { root } );
                Host.Register( "Games/" + strIdent, root );
            }
        }
    }

    /// <summary>
    /// The game's logic on the root, m_RootObj the root itself, the rest blank; the timer is the
    /// scene's, found at runtime; m_SceneRoot stays unset.
    /// </summary>
    public static T AddGame<T>( GameObject root, params ( string, int )[] sizes ) where T : GameLogicBase
    {
        T game = ( T )root.AddComponent( typeof( T ) );
        game.m_RootObj = root;
        List<( string, int )> all = new List<( string, int )>( sizes );
        all.Add( ( "m_TimerScript", -1 ) );
        all.Add( ( "m_SceneRoot", -1 ) );
        Host.Blank( game, all.ToArray() );
        return game;
    }

    /// <summary>
    /// A numpad as its prefab has it: its display and the key buttons "0" to "9" (Key0 to Key9).
    /// </summary>
    public static NumpadScript WireNumpad( NumpadScript numpad )
    {
        Host.Blank( numpad, ( "m_SceneRoot", -1 ) );
        for( int i = 0; i < 10; i++ )
        {
            StartScene.AddButton( StartScene.AddChild( numpad.transform, "Key" + i ), i.ToString() );
        }
        return numpad;
    }

    /// <summary>
    /// An object's four animations in and out: fading and scaling in, fading and scaling out, each
    /// under the object (StartScene.WireAnim).
    /// </summary>
    public static void WireInOut( AnimFading fadeIn, AnimScaling scaleIn, AnimFading fadeOut, AnimScaling scaleOut, Transform target )
    {
        StartScene.WireAnim( fadeIn, target, false );
        StartScene.WireAnim( scaleIn, target, false );
        StartScene.WireAnim( fadeOut, target, true );
        StartScene.WireAnim( scaleOut, target, true );
    }

    // Places the code reads positions from, not drawn.
    public static void HideAnchors( params Transform[] anchors )
    {
        foreach( Transform anchor in anchors )
        {
            anchor.renderer.enabled = false;
        }
    }
}
