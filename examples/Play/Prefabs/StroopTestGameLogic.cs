/*
 * Builds the Stroop test scene under root: AddGame makes the game with its button and texture
 * arrays, the four ink colours are set in code, and the reference box is undrawn and given an
 * undrawn Word label and two scale pulses. The seven answer buttons are gathered under one Buttons
 * parent so a single WireInOut call covers them all; the boxes' and shadow's anims are wired, and
 * the result box and text start undrawn.
 */
using UnityEngine;

public static partial class GamePrefabs
{
    // The box the grid is cloned from (hidden; its word, two pulses), the ink colours, the seven
    // answer buttons with a text under one parent, and the result box hidden until the end.
    private static void StroopTestGameLogic( GameObject root )
    {
        StroopTestGameLogic game = AddGame<StroopTestGameLogic>( root, ( "m_ButtonArray", 7 ), ( "m_BGTex", 2 ),
            ( "m_BoxActiveTex", 5 ), ( "m_BoxInactiveTex", 5 ), ( "m_RightWrongTex", 2 ) );
        // Set in code rather than through AddGame, so exactly four ink colours exist.
        game.m_ColorArray = new Color[] { Color.red, Color.blue, Color.green, Color.yellow };

        Transform box = game.m_BoxReference;
        box.name = "Box";
        // Index 4 is the last of the five inactive textures requested above.
        box.renderer.material.mainTexture = game.m_BoxInactiveTex[ 4 ];
        box.renderer.enabled = false;
        StartScene.AddChild( box, "Word" ).AddComponent( typeof( TextMesh ) ).renderer.enabled = false;
        // The two pulses mirror each other, 1 to 1.15 and back to 1, so running both leaves the
        // box at its original scale.
        AnimScaling pulseUp = ( AnimScaling )StartScene.AddChild( box, "AnimScale_PulseUp" ).AddComponent( typeof( AnimScaling ) );
        pulseUp.m_fScaleStart = 1f;
        pulseUp.m_fScaleEnd = 1.15f;
        AnimScaling pulseDown = ( AnimScaling )StartScene.AddChild( box, "AnimScale_PulseDown" ).AddComponent( typeof( AnimScaling ) );
        pulseDown.m_fScaleStart = 1.15f;
        pulseDown.m_fScaleEnd = 1f;

        Transform buttons = StartScene.AddChild( root.transform, "Buttons" ).transform;
        foreach( ButtonScript button in game.m_ButtonArray )
        {
            button.transform.parent = buttons;
            StartScene.AddChild( button.transform, "Text" ).AddComponent( typeof( TextMesh ) );
        }
        WireInOut( game.m_ButtonFadeInScript, game.m_ButtonScaleInScript, game.m_ButtonFadeOutScript, game.m_ButtonScaleOutScript, buttons );
        StartScene.WireAnim( game.m_BoxesFadeOutScript, root.transform, true );
        StartScene.WireAnim( game.m_BoxesScaleOutScript, root.transform, true );
        StartScene.WireAnim( game.m_ShadowFadeInScript, game.m_Shadow, false );
        StartScene.WireAnim( game.m_ShadowFadeOutScript, game.m_Shadow, true );

        game.m_ResultBox.renderer.enabled = false;
        game.m_ResultText.renderer.enabled = false;
    }
}
