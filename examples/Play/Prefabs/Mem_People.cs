using UnityEngine;

public static partial class GamePrefabs
{
    // Figures and answer buttons are copies of hidden templates: a figure has its name, its parts
    // and its fade animations as named children, a button its name text; the figures' and buttons'
    // own fades work on the copies. The countdown pulses each second; the icons fade and scale with
    // the question.
    private static void Mem_People( GameObject root )
    {
        Mem_People game = AddGame<Mem_People>( root, ( "m_TexSilhouette", 5 ), ( "m_TexDisplay", 25 ), ( "m_WindowTex", 8 ),
            ( "m_PersonPositions", 9 ), ( "m_TransInPersons", 9 ), ( "m_ButtonPos", 7 ), ( "m_Icons", 3 ), ( "m_QuestionText", 1 ) );
        Transform person = game.m_PersonReference;
        person.name = "Person";
        StartScene.AddChild( person, "Name" ).AddComponent( typeof( TextMesh ) );
        foreach( string strPart in new string[] { "Head", "Body", "Pants", "Item", "Hat", "Pants_Refl" } )
        {
            StartScene.AddChild( person, strPart ).AddComponent( typeof( MeshRenderer ) );
        }
        StartScene.AddChild( person, "AnimFadeIn_PersonShape" ).AddComponent( typeof( AnimFading ) );
        StartScene.WireAnim( ( AnimFading )StartScene.AddChild( person, "AnimFadeOut_Person" ).AddComponent( typeof( AnimFading ) ), person, true );
        foreach( Renderer rend in person.GetComponentsInChildren( typeof( Renderer ) ) )
        {
            rend.enabled = false;
        }

        AnswerButtonOn( game.m_ButtonRef.gameObject, "person", "" ).renderer.enabled = false;
        StartScene.AddChild( game.m_ButtonRef, "Label" ).AddComponent( typeof( TextMesh ) ).renderer.enabled = false;

        StartScene.WireAnim( game.m_FadeOutPersons, root.transform, true );
        StartScene.WireAnim( game.m_FadeOutButtons, root.transform, true );
        StartScene.WireAnim( game.m_ScaleOutButtons, root.transform, true );
        WireInOut( game.m_FadeInIcons, game.m_ScaleInIcons, game.m_FadeOutIcons, game.m_ScaleOutIcons, game.m_Icons[ 0 ] );
        StartScene.WireAnim( game.m_TransInQuestion, game.m_QuestionText[ 0 ].transform, false );
        StartScene.WireAnim( game.m_ScaleInTimer, game.m_Timer.transform, false );
        StartScene.WireAnim( game.m_FadeInTimer, game.m_Timer.transform, false );
        StartScene.WireAnim( game.m_FadeOutTimer, game.m_Timer.transform, true );
        game.m_ScaleInTimer.m_fDuration = 1f;
        game.m_FadeOutTimer.m_fDuration = 1f;
        HideAnchors( game.m_PersonPositions );
        HideAnchors( game.m_ButtonPos );
    }
}
