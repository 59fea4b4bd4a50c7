/*
 * Builds the car-race scene under root: AddGame makes the game with its car arrays, the numpad
 * script and abort button are added, and every car gets an Animation with one named clip and a
 * name suffix giving its place or its move relative to the player. The track pieces get their own
 * clips, the track and player-car position anims are wired, and the player's start anchor goes to
 * HideAnchors. NumpadOn and ClipsOn are the helpers these steps share.
 */
using UnityEngine;

public static partial class GamePrefabs
{
    // The grid cars and the cars of the race's actions play clips (named for where they stand from
    // the player's car); the start and finish tracks play theirs; the numpad takes the place, the
    // abort button ends the race.
    private static void GameLogicCarRace( GameObject root )
    {
        GameLogicCarRace game = AddGame<GameLogicCarRace>( root, ( "m_NumpadScript", -1 ), ( "m_CarTextures", 8 ),
            ( "m_CarsR1", 3 ), ( "m_CarsR2_1st", 2 ), ( "m_CarsR2_2nd", 2 ), ( "m_CarsR2_3rd", 2 ), ( "m_CarsR3", 3 ),
            ( "m_OvertakersLeftS", 2 ), ( "m_OvertakersLeftF", 2 ), ( "m_OvertakersRightS", 2 ), ( "m_OvertakersRightF", 2 ),
            ( "m_SlowLeftS", 2 ), ( "m_SlowLeftF", 2 ), ( "m_SlowRightS", 2 ), ( "m_SlowRightF", 2 ), ( "m_TrackAnim", 2 ) );
        game.m_NumpadScript = NumpadOn( game.m_Numpad );
        StartScene.AddButton( game.m_BtnAbort.gameObject, "abort" );

        GameObject[][] grid = { game.m_CarsR1, game.m_CarsR2_1st, game.m_CarsR2_2nd, game.m_CarsR2_3rd, game.m_CarsR3 };
        foreach( GameObject[] row in grid )
        {
            foreach( GameObject car in row )
            {
                ClipsOn( car, 3f, "start" );
                // || binds tighter than ?:, so the whole test picks the suffix: every car of
                // m_CarsR3 and m_CarsR2_1st and only m_CarsR2_2nd[ 0 ] are behind you; m_CarsR1,
                // m_CarsR2_3rd and m_CarsR2_2nd[ 1 ] are ahead.
                car.name += row == game.m_CarsR3 || row == game.m_CarsR2_1st || car == game.m_CarsR2_2nd[ 0 ] ? " (behind you)" : " (ahead of you)";
            }
        }
        GameObject[][] actions = { game.m_OvertakersLeftS, game.m_OvertakersRightS, game.m_OvertakersLeftF, game.m_OvertakersRightF,
            game.m_SlowLeftS, game.m_SlowRightS, game.m_SlowLeftF, game.m_SlowRightF };
        // Parallel to actions: strActions[ i ] labels every car of actions[ i ], so both arrays
        // must keep the same order and length; rows ending in S get a succeeding label, rows
        // ending in F a failing one.
        string[] strActions = { " (passes you)", " (passes you)", " (fails to pass you)", " (fails to pass you)",
            " (you pass it)", " (you pass it)", " (you fail to pass it)", " (you fail to pass it)" };
        for( int i = 0; i < actions.Length; i++ )
        {
            foreach( GameObject car in actions[ i ] )
            {
                ClipsOn( car, 1.5f, "drive" );
                car.name += strActions[ i ];
            }
        }

        // The start tracks share the grid cars' 3-second start clip, while action cars above got a
        // 1.5-second drive clip and the finish clip lasts 1 second.
        ClipsOn( game.m_StartTrack6.gameObject, 3f, "start" );
        ClipsOn( game.m_StartTrack9.gameObject, 3f, "start" );
        ClipsOn( game.m_FinishTrack.gameObject, 1f, "finish" );
        foreach( AnimPosition anim in game.m_TrackAnim )
        {
            StartScene.WireAnim( anim, game.m_RaceTrack, false );
        }
        StartScene.WireAnim( game.m_PlayerCarAnim, game.m_PlayerCar.transform, false );
        game.m_PlayerCarAnim.m_fDuration = 1.3f;
        HideAnchors( game.m_tStartPositionPlayerCar );
    }

    /// <summary>
    /// Makes an object a numpad.
    /// </summary>
    private static NumpadScript NumpadOn( GameObject go )
    {
        return WireNumpad( ( NumpadScript )go.AddComponent( typeof( NumpadScript ) ) );
    }

    // An Animation with clips of one length; the first is its default clip.
    private static Animation ClipsOn( GameObject go, float fLength, params string[] strClips )
    {
        // Each call adds a new Animation and, per name, a new empty clip registered under that
        // same name, so a later Play by that name finds it; all clips of one call share fLength.
        Animation anim = ( Animation )go.AddComponent( typeof( Animation ) );
        foreach( string strClip in strClips )
        {
            AnimationClip clip = new AnimationClip();
            clip.name = strClip;
            clip.length = fLength;
            anim.AddClip( clip, strClip );
        }
        return anim;
    }
}
