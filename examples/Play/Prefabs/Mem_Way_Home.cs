using UnityEngine;

public static partial class GamePrefabs
{
    // The follow camera walks with its clips; landmarks and reflections are copies of hidden
    // templates; each question picture is named after the landmark it shows; the three answer
    // buttons give "1" left, "0" straight, "2" right. The question and the text field fade in when
    // told to start their animations (after the question's own fade and scale out).
    private static void Mem_Way_Home( GameObject root )
    {
        Mem_Way_Home game = AddGame<Mem_Way_Home>( root, ( "m_ObstacleTex", 10 ), ( "m_QuestionTex", 9 ),
            ( "m_SimilarObstacle1Tex", 3 ), ( "m_SimilarObstacle2Tex", 3 ), ( "m_QuestionSimilar1Tex", 3 ), ( "m_QuestionSimilar2Tex", 3 ),
            ( "m_AlphaTexturesBG", 2 ), ( "m_AlphaTexturesFG", 2 ) );
        game.m_ObstacleTex[ 0 ].name = "m_ObstacleTex[0] (home)";
        for( int i = 0; i < game.m_QuestionTex.Length; i++ )
        {
            game.m_QuestionTex[ i ].name = "picture of " + game.m_ObstacleTex[ i + 1 ].name;
        }
        for( int i = 0; i < game.m_QuestionSimilar1Tex.Length; i++ )
        {
            game.m_QuestionSimilar1Tex[ i ].name = "picture of " + game.m_SimilarObstacle1Tex[ i ].name;
            game.m_QuestionSimilar2Tex[ i ].name = "picture of " + game.m_SimilarObstacle2Tex[ i ].name;
        }

        ClipsOn( game.m_FollowCam.gameObject, 2f, "straight", "left", "right", "home" );
        game.m_FollowCam.gameObject.AddComponent( typeof( MeshRenderer ) ).renderer.material.mainTexture = Host.BlankTexture( "m_FollowCam" );
        game.m_Obstacle.renderer.enabled = false;
        game.m_Reflection.renderer.enabled = false;
        AnswerButtonOn( game.m_ButtonLeft.gameObject, "left", "1" );
        AnswerButtonOn( game.m_ButtonMiddle.gameObject, "straight", "0" );
        AnswerButtonOn( game.m_ButtonRight.gameObject, "right", "2" );
        game.m_TextField.gameObject.AddComponent( typeof( TextMesh ) );

        StartScene.WireAnim( game.m_AnimFadeOutScript_Qst, game.m_QuestionObject, true );
        StartScene.WireAnim( game.m_AnimScaleOutScript_Qst, game.m_QuestionObject, true );
        StartScene.WireAnim( game.m_AnimFadeOutScript_QstText, game.m_QuestionText.transform, true );
        StartScene.AddChild( game.m_QuestionObject, "AnimFadeIn" ).AddComponent( typeof( AnimFading ) );
        StartScene.AddChild( game.m_QuestionObject, "AnimScaleIn" ).AddComponent( typeof( AnimScaling ) );
        StartScene.AddChild( game.m_TextField, "AnimFadeIn" ).AddComponent( typeof( AnimFading ) );
        StartScene.WireAnim( game.m_AnimFadeOutScript_Btn, root.transform, true );
        StartScene.WireAnim( game.m_AnimScaleOutScript_Btn, root.transform, true );
    }

    /// <summary>
    /// An answer button with its normal, right and wrong textures.
    /// </summary>
    private static ButtonScript AnswerButtonOn( GameObject go, string strIdent, string strCallback )
    {
        ButtonScript button = StartScene.AddButton( go, strIdent );
        button.m_strCallbackParam = strCallback;
        button.m_TexInactiv = go.renderer.material.mainTexture;
        button.m_TexTrue = Host.BlankTexture( "m_TexTrue" );
        button.m_TexFalse = Host.BlankTexture( "m_TexFalse" );
        return button;
    }
}
