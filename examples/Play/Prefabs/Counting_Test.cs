using UnityEngine;

public static partial class GamePrefabs
{
    // The Done button; the result text on the result box, hidden with it; the timer pulses and
    // scales, the button scales and fades.
    private static void Counting_Test( GameObject root )
    {
        Counting_Test game = AddGame<Counting_Test>( root, ( "m_ResultText", -1 ) );
        game.m_ResultText = ( TextMesh )game.m_ResultBox.gameObject.AddComponent( typeof( TextMesh ) );
        game.m_DoneButton.m_strIdent = "Done";
        StartScene.WireAnim( game.m_CounterPulsating, game.m_Timer.transform, false );
        StartScene.WireAnim( game.m_CounterScaleIn, game.m_Timer.transform, false );
        StartScene.WireAnim( game.m_CounterScaleOut, game.m_Timer.transform, true );
        WireInOut( game.m_ButtonFadingIn, game.m_ButtonScaleIn, game.m_ButtonFadingOut, game.m_ButtonScaleOut, game.m_DoneButton.transform );
    }
}
