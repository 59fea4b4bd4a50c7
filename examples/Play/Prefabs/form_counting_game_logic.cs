using UnityEngine;

public static partial class GamePrefabs
{
    // Four layer templates (each with its jump anim) and two jump targets, none drawn until used;
    // a texture per shape and colour, named after what it shows; the numpad with keys "0" to "9";
    // the pulse and rotation anims hang under an empty holder, the text anims under the text.
    private static void form_counting_game_logic( GameObject root )
    {
        form_counting_game_logic game = AddGame<form_counting_game_logic>( root, ( "m_ObjectReference", 6 ), ( "m_TextureArray", 16 ) );
        string[] strShapes = { "square", "triangle", "circle", "star" };
        string[] strColours = { "red", "yellow", "green", "blue" };
        for( int i = 0; i < 16; i++ )
        {
            game.m_TextureArray[ i ].name = strColours[ i % 4 ] + " " + strShapes[ i / 4 ];
        }
        for( int i = 0; i < 6; i++ )
        {
            game.m_ObjectReference[ i ].renderer.enabled = false;
            if( i < 4 )
            {
                StartScene.AddChild( game.m_ObjectReference[ i ].transform, "Jump" ).AddComponent( typeof( AnimPosition ) );
            }
        }
        WireNumpad( game.numpad_script );
        Transform behaviours = StartScene.AddChild( root.transform, "Behaviours" ).transform;
        StartScene.WireAnim( game.m_PulsationScript, behaviours, false );
        StartScene.WireAnim( game.m_RotationScript, behaviours, false );
        StartScene.WireAnim( game.m_FadeOutScriptObject, root.transform, true );
        StartScene.WireAnim( game.m_ScaleOutScriptObject, root.transform, true );
        StartScene.WireAnim( game.m_TextMoveInScript, game.m_Text.transform, false );
        StartScene.WireAnim( game.m_TextMoveOutScript, game.m_Text.transform, true );
        HideAnchors( game.m_AnchorUpperLeft, game.m_AnchorBottomRight, game.m_TextPoint1, game.m_TextPoint2 );
    }
}
