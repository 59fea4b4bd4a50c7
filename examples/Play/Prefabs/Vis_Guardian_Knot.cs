/*
 * Builds the Guardian Knot scene under root: AddGame makes the game with ten rope arrays of six (a
 * correct and a false set for each of five slots), three anchor arrays and five strings. A Strings
 * parent and a Goal object each get an in/out anim set through WireInOut, the undrawn button
 * prefab gets an undrawn label and four anim children wired to itself, and each anchor array goes
 * to HideAnchors last.
 */
using UnityEngine;

public static partial class GamePrefabs
{
    // Six ropes per texture set; the strings hang from "Strings", the goal is its own object; the
    // hidden button prefab carries its label and its four anims; the anchors are not drawn.
    private static void Vis_Guardian_Knot( GameObject root )
    {
        Vis_Guardian_Knot game = AddGame<Vis_Guardian_Knot>( root,
            ( "m_Slot1RopesCorrect", 6 ), ( "m_Slot1RopesFalse", 6 ), ( "m_Slot2RopesCorrect", 6 ), ( "m_Slot2RopesFalse", 6 ),
            ( "m_Slot3RopesCorrect", 6 ), ( "m_Slot3RopesFalse", 6 ), ( "m_Slot4RopesCorrect", 6 ), ( "m_Slot4RopesFalse", 6 ),
            ( "m_Slot5RopesCorrect", 6 ), ( "m_Slot5RopesFalse", 6 ),
            ( "m_AncorButton", 5 ), ( "m_AncorButtonThree", 3 ), ( "m_AncorButtonFour", 4 ), ( "m_aStrings", 5 ) );
        Transform strings = StartScene.AddChild( root.transform, "Strings" ).transform;
        WireInOut( game.m_FadeIn_Strings, game.m_ScaleIn_Strings, game.m_FadeOut_Strings, game.m_ScaleOut_Strings, strings );
        GameObject goal = StartScene.AddChild( root.transform, "Goal" );
        // AddComponent returns the new MeshRenderer, and .renderer on it reads the object's only
        // renderer, so the texture lands on that same renderer's material.
        goal.AddComponent( typeof( MeshRenderer ) ).renderer.material.mainTexture = Host.BlankTexture( "Goal" );
        WireInOut( game.m_FadeIn_Goal, game.m_ScaleIn_Goal, game.m_FadeOut_Goal, game.m_ScaleOut_Goal, goal.transform );

        Transform button = game.m_ButtonPrefab;
        button.renderer.enabled = false;
        Host.Blank( button.gameObject.AddComponent( typeof( ButtonScript ) ), ( "m_IconPlane", -1 ) );
        StartScene.AddChild( button, "TextTransform" ).AddComponent( typeof( TextMesh ) ).renderer.enabled = false;
        // The four anims are fresh children of the button, passed in the order fade in, scale in,
        // fade out, scale out, as in the other WireInOut calls, with the button itself as what
        // they act on.
        WireInOut( ( AnimFading )StartScene.AddChild( button, "AnimFadeIn_Button" ).AddComponent( typeof( AnimFading ) ),
            ( AnimScaling )StartScene.AddChild( button, "AnimScaleIn_Button" ).AddComponent( typeof( AnimScaling ) ),
            ( AnimFading )StartScene.AddChild( button, "AnimFadeOut_Button" ).AddComponent( typeof( AnimFading ) ),
            ( AnimScaling )StartScene.AddChild( button, "AnimScaleOut_Button" ).AddComponent( typeof( AnimScaling ) ), button );
        foreach( Transform[] anchors in new Transform[][] { game.m_AncorButton, game.m_AncorButtonThree, game.m_AncorButtonFour } )
        {
            HideAnchors( anchors );
        }
    }
}
