using UnityEngine;

public static partial class GamePrefabs
{
    // DisplayRenderer beside the logic, six textures per part category. The creature and the answer
    // button are templates inside the prefab: the creature's planes are hidden, the button starts
    // transparent and fades in on each copy. The slot anchors and m_Root only give positions.
    private static void GameLogic( GameObject root )
    {
        GameLogic game = AddGame<GameLogic>( root, ( "m_InstanceAnimal", -1 ) );
        DisplayRenderer display = ( DisplayRenderer )root.AddComponent( typeof( DisplayRenderer ) );
        Host.Blank( display, ( "m_Heads", 6 ), ( "m_Extensions", 6 ), ( "m_Bodys", 6 ), ( "m_Legs", 6 ), ( "m_Tails", 6 ),
            ( "m_Skins", 6 ), ( "m_InstanzeAnimal", -1 ) );
        HideAnchors( display.m_Root, display.m_Button1, display.m_Button2, display.m_Button3, display.m_Button4 );
        StartScene.AddButton( display.m_InstanzeButton, "Child" );
        Host.Blank( display.m_InstanzeButton.GetComponent( "ButtonScript" ), ( "m_IconPlane", -1 ) );
        display.m_InstanzeButton.renderer.material.color = new Color( 1f, 1f, 1f, 0f );
        WireInOut( display.m_IconFadeIn, display.m_IconScaleIn, display.m_IconFadeOut, display.m_IconScaleOut, display.m_PlusIcon.transform );
        WireInOut( display.m_ButtonFadeIn, display.m_ButtonScaleIn, display.m_ButtonFadeOut, display.m_ButtonScaleOut, display.m_Root );

        GameObject goAnimal = StartScene.AddChild( root.transform, "Animal" );
        Animal animal = ( Animal )goAnimal.AddComponent( typeof( Animal ) );
        Host.Blank( animal, ( "m_PartPlanes", 6 ) );
        animal.SetVisible( false );
        game.m_InstanceAnimal = goAnimal;
        StartScene.WireAnim( animal.m_ChildScaleOut, goAnimal.transform, true );
    }
}
