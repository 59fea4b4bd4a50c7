using UnityEngine;

public static partial class GamePrefabs
{
    // Coins and notes named by value; the pay button (hidden; its clones are shown) with its coin
    // plane; the given notes and the change slots under holders their anims hang from; anchors and
    // slots apart, so that clicked coins fly to their slots.
    private static void Calc_Change( GameObject root )
    {
        Calc_Change game = AddGame<Calc_Change>( root, ( "m_TexChange", 8 ), ( "m_InputCoins", 8 ), ( "m_ChangeSlots", 9 ), ( "m_Given", 6 ), ( "m_PayButtonAnchor", 8 ) );
        string[] strValues = { "0.01", "0.02", "0.05", "0.10", "0.20", "0.50", "1.00", "2.00" };
        for( int i = 0; i < 8; i++ )
        {
            game.m_TexChange[ i ].name = "coin_" + strValues[ i ];
            game.m_PayButtonAnchor[ i ].localPosition = new Vector3( i * 50, -200, 0 );
        }
        game.m_TexEuro5.name = "note_5.00";
        HideAnchors( game.m_PayButtonAnchor );

        ButtonScript button = ( ButtonScript )game.m_PayButton.gameObject.AddComponent( typeof( ButtonScript ) );
        button.m_IconPlane = StartScene.AddChild( game.m_PayButton, "Coin" ).AddComponent( typeof( MeshRenderer ) ).transform;
        game.m_PayButton.renderer.enabled = false;

        Transform given = StartScene.AddChild( root.transform, "Given" ).transform;
        foreach( Transform tf in game.m_Given )
        {
            tf.parent = given;
        }
        WireInOut( game.m_FadeInGiven, game.m_ScaleInGiven, game.m_FadeOutGiven, game.m_ScaleOutGiven, given );

        Transform change = StartScene.AddChild( root.transform, "Change" ).transform;
        for( int i = 0; i < 9; i++ )
        {
            game.m_ChangeSlots[ i ].parent = change;
            game.m_ChangeSlots[ i ].localPosition = new Vector3( i * 50, 0, 0 );
        }
        StartScene.WireAnim( game.m_FadeOutChange, change, true );
        StartScene.WireAnim( game.m_ScaleOutChange, change, true );
        StartScene.WireAnim( game.m_FadeOutButtons, game.m_Root, true );
        StartScene.WireAnim( game.m_ScaleOutButtons, game.m_Root, true );
    }
}
