using UnityEngine;

public static partial class GamePrefabs
{
    // A layout per level (slots, grids, masks, answer backgrounds as buttons); six rune materials and
    // the number materials, each drawn with a texture of its own name; the rune template, the root
    // and the anchors are not drawn.
    private static void RuneRiddleGameLogic( GameObject root )
    {
        RuneRiddleGameLogic game = AddGame<RuneRiddleGameLogic>( root, ( "m_ButtonSlots", 5 ), ( "m_NumberSlots", 5 ),
            ( "m_AnswerBackground", 5 ), ( "m_matArray", 6 ), ( "m_matNumbers", 4 ), ( "m_GridTextureArray", 5 ), ( "m_AlphaMaskArray", 5 ) );
        foreach( Material mat in game.m_matArray )
        {
            mat.mainTexture = Host.BlankTexture( mat.name );
        }
        foreach( Material mat in game.m_matNumbers )
        {
            mat.mainTexture = Host.BlankTexture( mat.name );
        }
        foreach( GameObject go in game.m_AnswerBackground )
        {
            Host.Blank( go.AddComponent( typeof( ButtonScript ) ), ( "m_IconPlane", -1 ) );
        }
        WireInOut( game.FadeInScript, game.ScaleInScript, game.FadeOutScript, game.ScaleOutScript, game.m_Root );
        game.m_RuneReference.renderer.enabled = false;
        HideAnchors( game.m_Root, game.m_Anchor_Map_BR, game.m_Anchor_Map_UL, game.m_Anchor_Answer_BR, game.m_Anchor_Answer_UL,
            game.m_AnchorNumbers );
        for( int i = 0; i < 5; i++ )
        {
            game.m_ButtonSlots[ i ].renderer.enabled = false;
            game.m_NumberSlots[ i ].renderer.enabled = false;
        }
    }
}
