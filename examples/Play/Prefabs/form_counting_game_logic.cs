using UnityEngine;

public static partial class GamePrefabs
{
    // Four layer templates (each with its jump anim) and two jump targets, none drawn until used;
    // a texture per shape and colour, named after what it shows; the numpad with keys "0" to "9";
    // the behaviours' anims are named after the motion they play (each layer's jump anim, the
    // pulse and rotation anims under an empty holder), the text anims hang under the text.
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
                StartScene.AddChild( game.m_ObjectReference[ i ].transform, "jumping" ).AddComponent( typeof( AnimPosition ) );
            }
        }
        WireNumpad( game.numpad_script );
        Transform behaviours = StartScene.AddChild( root.transform, "Behaviours" ).transform;
        game.m_PulsationScript.name = "pulsing";
        game.m_RotationScript.name = "turning";
        StartScene.WireAnim( game.m_PulsationScript, behaviours, false );
        StartScene.WireAnim( game.m_RotationScript, behaviours, false );
        StartScene.WireAnim( game.m_FadeOutScriptObject, root.transform, true );
        StartScene.WireAnim( game.m_ScaleOutScriptObject, root.transform, true );
        StartScene.WireAnim( game.m_TextMoveInScript, game.m_Text.transform, false );
        StartScene.WireAnim( game.m_TextMoveOutScript, game.m_Text.transform, true );
        HideAnchors( game.m_AnchorUpperLeft, game.m_AnchorBottomRight, game.m_TextPoint1, game.m_TextPoint2 );
    }
}
