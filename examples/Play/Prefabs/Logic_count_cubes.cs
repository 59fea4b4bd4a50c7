using UnityEngine;

public static partial class GamePrefabs
{
    // The numpad with its display and key buttons "0" to "9"; the cube (unseen until its fade-in
    // starts, so each cube shows as it drops in); the grid's anchors apart.
    private static void Logic_count_cubes( GameObject root )
    {
        Logic_count_cubes game = AddGame<Logic_count_cubes>( root );
        WireNumpad( game.m_Numpad );
        Color color = game.m_Cube.renderer.material.color;
        color.a = 0f;
        game.m_Cube.renderer.material.color = color;
        StartScene.WireAnim( ( AnimFading )StartScene.AddChild( game.m_Cube, "AnimFade_In" ).AddComponent( typeof( AnimFading ) ), game.m_Cube, false );
        game.m_AncorRight.localPosition = new Vector3( 200, -100, 0 );
        HideAnchors( game.m_AncorDown, game.m_AncorTop, game.m_AncorLeft, game.m_AncorRight, game.m_Root );
    }
}
