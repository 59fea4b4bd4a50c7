using UnityEngine;

public static partial class GamePrefabs
{
    // The gentleman is a prefab of its own: a button (ident "gent") showing the standard texture,
    // with a walk clip of 1 s from each slot to each other ("Pos02_05"). The text anims hang under
    // the text; the anchors are not drawn.
    private static void GentsClubGameLogic( GameObject root )
    {
        GentsClubGameLogic game = AddGame<GentsClubGameLogic>( root, ( "m_AncorGents2", 2 ), ( "m_AncorGents3", 3 ), ( "m_AncorGents4", 4 ),
            ( "m_AncorGents5", 5 ), ( "m_AncorGents6", 6 ), ( "AnimationInArray", 6 ), ( "AnimationOutArray", 6 ), ( "m_goReference", -1 ) );
        GameObject gent = new GameObject( "Gentleman" );
        StartScene.AddButton( gent, "gent" ).renderer.material.mainTexture = game.m_TexStandard;
        Animation anim = ( Animation )gent.AddComponent( typeof( Animation ) );
        for( int iFrom = 1; iFrom <= 6; iFrom++ )
        {
            for( int iTo = 1; iTo <= 6; iTo++ )
            {
                AnimationClip clip = new AnimationClip();
                clip.name = "Pos0" + iFrom + "_0" + iTo;
                clip.length = 1f;
                anim.AddClip( clip, clip.name );
            }
        }
        Host.Register( "Games/Gentleman", gent );
        game.m_goReference = gent;

        WireInOut( game.m_FadeInText, game.m_ScaleInText, game.m_FadeOutText, game.m_ScaleOutText, game.m_Text.transform );
        foreach( Transform[] anchors in new Transform[][] { game.m_AncorGents2, game.m_AncorGents3, game.m_AncorGents4, game.m_AncorGents5, game.m_AncorGents6 } )
        {
            HideAnchors( anchors );
        }
    }
}
