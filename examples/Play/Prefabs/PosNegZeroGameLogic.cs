using UnityEngine;

public static partial class GamePrefabs
{
    // The answer buttons pos, neg, zero (with their right and wrong textures) under a holder their scale anims hang from; the number text
    // and its background (hidden; their clones are shown) each with the pop-up and pop-out anims
    // the code finds; the grid's corners apart.
    private static void PosNegZeroGameLogic( GameObject root )
    {
        PosNegZeroGameLogic game = AddGame<PosNegZeroGameLogic>( root, ( "ButtonArray", 3 ), ( "NumberBackgroundTextureArray", 3 ) );
        string[] strAnswers = { "pos", "neg", "zero" };
        Transform buttons = StartScene.AddChild( root.transform, "Buttons" ).transform;
        for( int i = 0; i < 3; i++ )
        {
            game.ButtonArray[ i ].m_strCallbackParam = strAnswers[ i ];
            Host.Blank( game.ButtonArray[ i ], ( "m_IconPlane", -1 ) );
            game.ButtonArray[ i ].transform.parent = buttons;
        }
        StartScene.WireAnim( game.ButtonScaleUpScript, buttons, false );
        StartScene.WireAnim( game.ButtonScaleDownScript, buttons, true );

        foreach( Transform tf in new Transform[] { game.m_TextReference.transform, game.m_NumberBackgroundReference } )
        {
            StartScene.WireAnim( ( AnimScaling )StartScene.AddChild( tf, "AnimScale_Popup_110%" ).AddComponent( typeof( AnimScaling ) ), tf, false );
            StartScene.WireAnim( ( AnimScaling )StartScene.AddChild( tf, "AnimScale_Popout_110%" ).AddComponent( typeof( AnimScaling ) ), tf, true );
        }
        game.m_NumberBackgroundReference.renderer.enabled = false;
        game.m_AnchorUpperLeft.localPosition = new Vector3( -150, 150, 0 );
        game.m_AnchorBottomRight.localPosition = new Vector3( 150, -150, 0 );
        HideAnchors( game.m_AnchorUpperLeft, game.m_AnchorBottomRight, game.m_root );
    }
}
