/*
 * Builds the word memorisation scene under root: AddGame makes the game with its anchor and
 * texture arrays, and the word box reference is undrawn, with an undrawn Word label. The Done,
 * Clear and finish buttons get matching ident and callback strings, then move under one Buttons
 * parent whose scale anims act on them together. The timer object takes vibration, pulsation and
 * in/out anims, the boxes and shadows get theirs, and the anchors and tooltip go to HideAnchors
 * last.
 */
using UnityEngine;

public static partial class GamePrefabs
{
    // The box the grid is cloned from (hidden, with its word), box textures in pairs, the Done,
    // Clear and finish buttons under one parent, the timer's animations under the time left, and
    // the anchors hidden.
    private static void WordMemorizationGameLogic( GameObject root )
    {
        WordMemorizationGameLogic game = AddGame<WordMemorizationGameLogic>( root, ( "InputAnchors", 3 ), ( "m_BGTex", 3 ),
            ( "m_ActiveTex", 5 ), ( "m_InactiveTex", 5 ) );

        Transform box = game.m_goWordReference;
        box.name = "WordBox";
        // Index 4 is the last of the five inactive textures requested above.
        box.renderer.material.mainTexture = game.m_InactiveTex[ 4 ];
        box.renderer.enabled = false;
        StartScene.AddChild( box, "Word" ).AddComponent( typeof( TextMesh ) ).renderer.enabled = false;

        // Chained assignment gives ident and callback parameter the same string; "finish" is
        // lowercase while "Done" and "Clear" are capitalised, which matters to any exact
        // comparison.
        game.m_btnDone.m_strIdent = game.m_btnDone.m_strCallbackParam = "Done";
        game.m_btnClear.m_strIdent = game.m_btnClear.m_strCallbackParam = "Clear";
        game.m_ButtonFinish.m_strIdent = game.m_ButtonFinish.m_strCallbackParam = "finish";
        Transform buttons = StartScene.AddChild( root.transform, "Buttons" ).transform;
        game.m_btnDone.transform.parent = buttons;
        game.m_btnClear.transform.parent = buttons;
        game.m_ButtonFinish.transform.parent = buttons;
        StartScene.WireAnim( game.m_ButtonScaleInScript, buttons, false );
        StartScene.WireAnim( game.m_ButtonScaleOutScript, buttons, true );

        Transform timer = game.m_TimeLeft.transform;
        StartScene.WireAnim( game.m_TimerVibrationScript, timer, false );
        StartScene.WireAnim( game.m_TimerPulsateScript, timer, false );
        // Only the start scale is raised to 1.2; the end scale is left as AnimScaling sets it, and
        // the box pulse below is set up the same way.
        game.m_TimerPulsateScript.m_fScaleStart = 1.2f;
        WireInOut( game.m_TimerFadeInScript, game.m_TimerScaleInScript, game.m_TimerFadeOutScript, game.m_TimerScaleOutScript, timer );
        StartScene.WireAnim( game.m_BoxesScaleOutScript, root.transform, true );
        StartScene.WireAnim( game.m_BoxesFadeOutScript, root.transform, true );
        StartScene.WireAnim( game.m_ShadowsFadeInScript, game.m_ShadowObj, false );
        StartScene.WireAnim( game.m_ShadowsFadeOutScript, game.m_ShadowObj, true );
        StartScene.WireAnim( game.m_BoxPulsateScript, root.transform, false );
        game.m_BoxPulsateScript.m_fScaleStart = 1.2f;

        // InputAnchors was requested with 3 entries, so indexes 0-2 are all of them.
        HideAnchors( game.InputAnchors[ 0 ], game.InputAnchors[ 1 ], game.InputAnchors[ 2 ], game.m_TimerAnimationAnchor, game.TimerToolTip );
    }
}
