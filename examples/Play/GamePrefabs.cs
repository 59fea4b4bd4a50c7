using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One blank prefab per game, as Unity's asset database would hold it: the game's logic class on a
/// root object, what the prefab wires into its public fields as blank placeholders (with the array
/// sizes the game's code indexes), and the few children and settings its code relies on.
/// </summary>
public static class GamePrefabs
{
    private static Dictionary<string, Action<GameObject>> s_Builders = new Dictionary<string, Action<GameObject>>()
    {
        { "06_daily_counting_test", CountingTest },
    };

    public static void Register()
    {
        foreach( KeyValuePair<string, Action<GameObject>> builder in s_Builders )
        {
            GameObject root = new GameObject( builder.Key );
            builder.Value( root );
            Host.Register( "Games/" + builder.Key, root );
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

    private static void CountingTest( GameObject root )
    {
        Counting_Test game = AddGame<Counting_Test>( root );
        game.m_DoneButton.m_strIdent = "Done";
        StartScene.WireAnim( game.m_CounterPulsating, game.m_Timer.transform, false );
        StartScene.WireAnim( game.m_CounterScaleIn, game.m_Timer.transform, false );
        StartScene.WireAnim( game.m_CounterScaleOut, game.m_Timer.transform, true );
        StartScene.WireAnim( game.m_ButtonScaleIn, game.m_DoneButton.transform, false );
        StartScene.WireAnim( game.m_ButtonFadingIn, game.m_DoneButton.transform, false );
        StartScene.WireAnim( game.m_ButtonScaleOut, game.m_DoneButton.transform, true );
        StartScene.WireAnim( game.m_ButtonFadingOut, game.m_DoneButton.transform, true );
    }
}
