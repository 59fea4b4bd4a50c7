/*
 * Builds the Calc_Empty_Equations scene under root: AddGame makes the game with its three anchor
 * arrays, an inactive Templates child takes the number button and number box once their text
 * children exist, the delete button and four out-animations on the root are wired, and one loop
 * places every anchor before the arrays go to HideAnchors.
 */
using UnityEngine;

public static partial class GamePrefabs
{
    // The number button (textures for normal and used, text TextTransform) and the equation box
    // (question-mark texture, text Number) as hidden templates whose clones are shown; the delete
    // button "0"; the out-anims fade and shrink; the anchors apart.
    private static void Calc_Empty_Equations( GameObject root )
    {
        // The counts paired with the anchor fields match the loop bounds below, which index boxes
        // 0-10, odd button anchors 0-9 and even ones 0-7; change both together.
        Calc_Empty_Equations game = AddGame<Calc_Empty_Equations>( root, ( "m_AnchorButtonsOdd", 10 ), ( "m_AnchorButtonsEven", 8 ), ( "m_AnchorBoxes", 11 ) );
        Transform templates = StartScene.AddChild( root.transform, "Templates" ).transform;
        // Deactivating this parent makes everything later moved under it inactive in the
        // hierarchy, whatever that object's own active flag is.
        templates.gameObject.SetActive( false );

        Host.Blank( StartScene.AddButton( game.m_Button.gameObject, "" ), ( "m_IconPlane", -1 ), ( "m_TexIcon", -1 ) );
        StartScene.AddChild( game.m_Button, "TextTransform" ).AddComponent( typeof( TextMesh ) );
        game.m_Button.parent = templates;
        StartScene.AddChild( game.m_NumberBox, "Number" ).AddComponent( typeof( TextMesh ) );
        game.m_NumberBox.renderer.material.mainTexture = game.m_EquationQuestionmark;
        game.m_NumberBox.parent = templates;
        StartScene.AddButton( game.m_DeleteButton.gameObject, "0" );

        StartScene.WireAnim( game.m_AnimFadeOutBox, root.transform, true );
        StartScene.WireAnim( game.m_AnimFadeOutButton, root.transform, true );
        StartScene.WireAnim( game.m_AnimScaleOutBox, root.transform, true );
        StartScene.WireAnim( game.m_AnimScaleOutButton, root.transform, true );
        // At i = 3 the box goes to (120, 100), the odd anchor to (0, -120) and the even anchor to
        // (20, -120): a 40-unit grid, with the even column shifted half a step right and two rows
        // shorter.
        for( int i = 0; i < 11; i++ )
        {
            game.m_AnchorBoxes[ i ].localPosition = new Vector3( i * 40, 100, 0 );
            if( i < 10 )
            {
                game.m_AnchorButtonsOdd[ i ].localPosition = new Vector3( 0, -40 * i, 0 );
            }
            if( i < 8 )
            {
                game.m_AnchorButtonsEven[ i ].localPosition = new Vector3( 20, -40 * i, 0 );
            }
        }
        HideAnchors( game.m_AnchorButtonsOdd );
        HideAnchors( game.m_AnchorButtonsEven );
        HideAnchors( game.m_AnchorBoxes );
    }
}
