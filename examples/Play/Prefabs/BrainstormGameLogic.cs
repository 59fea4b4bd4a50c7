using UnityEngine;

public static partial class GamePrefabs
{
    // The tile is a template in the prefab, copied to the hundred positions under m_SceneRoot: a
    // button (ident brainstormBox) that blinks while its group is hovered, with its highlight plane
    // (transparent), its six splatter pieces and its fall, move and explode animations. The
    // positions only give places; the texts' animations hang under their texts.
    private static void BrainstormGameLogic( GameObject root )
    {
        BrainstormGameLogic game = AddGame<BrainstormGameLogic>( root, ( "m_GamePositions", 100 ), ( "m_ColorTextures", 4 ),
            ( "m_TrophyTextures", 3 ), ( "m_InstanceBox", -1 ) );
        game.m_SceneRoot = StartScene.AddChild( root.transform, "SceneRoot" );
        HideAnchors( game.m_GamePositions );
        StartScene.WireAnim( game.m_AnimScaleInCombo, game.m_DisplayCombo.transform, false );
        StartScene.WireAnim( game.m_AnimScaleOutCombo, game.m_DisplayCombo.transform, true );
        StartScene.WireAnim( game.m_AnimRotateScoreChange, game.m_DisplayScore.transform, false );
        WireInOut( game.m_AnimFadeInEnd, game.m_AnimScaleInEnd, game.m_AnimFadeOutEnd, game.m_AnimScaleOutEnd, game.m_FinalMessageBox.transform );
        StartScene.WireAnim( game.m_AnimScaleInHighscore, game.m_HighscoreIcon.transform, false );
        StartScene.WireAnim( game.m_AnimFadeInHighscore, game.m_HighscoreIcon.transform, false );
        StartScene.WireAnim( game.m_AnimRotateHighscore, game.m_HighscoreIcon.transform, false );

        GameObject goBox = StartScene.AddChild( root.transform, "Box" );
        StartScene.AddButton( goBox, "brainstormBox" );
        AnimFading blink = ( AnimFading )StartScene.AddChild( goBox.transform, "AnimFade_Blinking" ).AddComponent( typeof( AnimFading ) );
        blink.m_fStartTransp = 1f;
        blink.m_fEndTransp = 0.5f;
        StartScene.AddChild( goBox.transform, "IconPlane" ).AddComponent( typeof( MeshRenderer ) ).renderer.material.color = new Color( 1f, 1f, 1f, 0f );
        GameObject goSplatter = StartScene.AddChild( goBox.transform, "Box_Animation" );
        goSplatter.AddComponent( typeof( Animation ) );
        for( int i = 1; i <= 6; i++ )
        {
            StartScene.AddChild( goSplatter.transform, "splatter0" + i ).AddComponent( typeof( MeshRenderer ) );
        }
        StartScene.AddChild( goBox.transform, "AnimTransformFall_Box" ).AddComponent( typeof( AnimPosition ) );
        StartScene.AddChild( goBox.transform, "AnimTransformMove_Box" ).AddComponent( typeof( AnimPosition ) );
        StartScene.WireAnim( ( AnimFading )StartScene.AddChild( goBox.transform, "AnimFadeOut_Explode" ).AddComponent( typeof( AnimFading ) ), goBox.transform, true );
        game.m_InstanceBox = goBox;
    }
}
