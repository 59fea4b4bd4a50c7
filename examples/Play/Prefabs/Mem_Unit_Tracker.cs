using UnityEngine;

public static partial class GamePrefabs
{
    // The fruits thrown in and dropping out are copies of templates that play a clip (the templates
    // wait in an inactive holder); the basket rocks with its clip "Rotate"; the question shows the
    // asked fruit and two text lines over the numpad; the abort button ends the challenge.
    private static void Mem_Unit_Tracker( GameObject root )
    {
        Mem_Unit_Tracker game = AddGame<Mem_Unit_Tracker>( root, ( "m_FruitFall", 3 ), ( "m_FruitDrop", 2 ), ( "m_FruitTextures", 5 ) );
        StartScene.AddChild( root.transform, "AllFruits" );
        GameObject goTemplates = StartScene.AddChild( root.transform, "FruitTemplates" );
        goTemplates.SetActive( false );
        foreach( GameObject fruit in game.m_FruitFall )
        {
            ClipsOn( fruit, 1.3f, "fall" ).transform.parent = goTemplates.transform;
        }
        foreach( GameObject fruit in game.m_FruitDrop )
        {
            ClipsOn( fruit, 1f, "drop" ).transform.parent = goTemplates.transform;
        }
        ClipsOn( game.m_Basket.gameObject, 2f, "Rotate" );
        NumpadOn( game.m_NumPad );
        StartScene.AddButton( game.m_ButtonRestart, "abort" );
        StartScene.AddChild( game.m_Question.transform, "Question_Line1" ).AddComponent( typeof( TextMesh ) );
        StartScene.AddChild( game.m_Question.transform, "Question_Line2" ).AddComponent( typeof( TextMesh ) );

        StartScene.WireAnim( game.m_AniTransBasketIn, game.m_Basket, false );
        StartScene.WireAnim( game.m_AniTransBasketOut, game.m_Basket, true );
        StartScene.WireAnim( game.m_AniScaleQuestionOut, game.m_Question.transform, true );
        StartScene.WireAnim( game.m_AniFadeQuestionOut, game.m_Question.transform, true );
        StartScene.WireAnim( game.m_AniScaleFruitIn, game.m_SearchedFruitTypeObj.transform, false );
        StartScene.WireAnim( game.m_AniFadeFruitIn, game.m_SearchedFruitTypeObj.transform, false );
        StartScene.WireAnim( game.m_AniFadeFruitOut, game.m_SearchedFruitTypeObj.transform, true );
        HideAnchors( game.m_StartPos );
    }
}
