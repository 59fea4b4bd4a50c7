using UnityEngine;

public static partial class GamePrefabs
{
    // The states a tile shows, each a texture of that name.
    private static readonly string[] TILE_STATES = { "default", "obstacle", "robo", "highlighted100",
        "start_left", "start_right", "start_top", "start_bottom", "end_left", "end_right", "end_top", "end_bottom",
        "user_path_arrow_left", "user_path_arrow_right", "user_path_arrow_up", "user_path_arrow_down",
        "user_path_horizontal", "user_path_vertical", "user_path_curve_tl", "user_path_curve_tr",
        "user_path_curve_bl", "user_path_curve_br" };

    // The root is the object GameLogic that OnMouse finds. TileRoot is the hidden reference tile the
    // grid, the markers and the robot are copied from: its field (the button, with the route icon
    // over it that takes the hover) starts transparent and fades in on each copy; its robot and
    // marker show when a copy takes their state. The anchors only give positions.
    private static void GameLogicCatchMeIfYouCan( GameObject root )
    {
        root.name = "GameLogic";
        GameLogicCatchMeIfYouCan game = AddGame<GameLogicCatchMeIfYouCan>( root, ( "m_AnchorsOdd", 4 ), ( "m_AnchorsEven", 4 ),
            ( "m_tTile", -1 ), ( "m_tField", -1 ), ( "m_tRoboMoveStartPos", -1 ) );
        HideAnchors( game.m_AnchorsOdd );
        HideAnchors( game.m_AnchorsEven );
        HideAnchors( game.m_tRoboMoveEndPos );

        GameObject goTileRoot = StartScene.AddChild( root.transform, "TileRoot" );
        TileScript tile = ( TileScript )goTileRoot.AddComponent( typeof( TileScript ) );
        game.m_tTile = goTileRoot;
        tile.m_StateTextures = new Texture[ TILE_STATES.Length ];
        for( int i = 0; i < TILE_STATES.Length; i++ )
        {
            tile.m_StateTextures[ i ] = Host.BlankTexture( TILE_STATES[ i ] );
        }

        GameObject goTile = StartScene.AddChild( goTileRoot.transform, "Tile" );
        StartScene.AddButton( goTile, "Tile" );
        tile.m_Tile = goTile.renderer;
        tile.m_Tile.material.color = new Color( 1f, 1f, 1f, 0f );
        GameObject goIcon = StartScene.AddChild( goTile.transform, "Icon" );
        goIcon.AddComponent( typeof( OnMouse ) );
        tile.m_Icon = ( Renderer )goIcon.AddComponent( typeof( MeshRenderer ) );
        tile.m_Robo = ( Renderer )StartScene.AddChild( goTileRoot.transform, "Robo" ).AddComponent( typeof( MeshRenderer ) );
        tile.m_Robo.enabled = false;
        tile.m_EndMarker = ( Renderer )StartScene.AddChild( goTileRoot.transform, "EndMarker" ).AddComponent( typeof( MeshRenderer ) );
        tile.m_EndMarker.enabled = false;

        AnimPosition moveRobo = ( AnimPosition )StartScene.AddChild( tile.m_Robo.transform, "AnimMove_Robo" ).AddComponent( typeof( AnimPosition ) );
        moveRobo.m_EndPos = StartScene.AddChild( goTileRoot.transform, "RoboEndPos" ).transform;
        tile.m_FadeInField = ( AnimFading )StartScene.AddChild( goTile.transform, "AnimFadeIn_Field" ).AddComponent( typeof( AnimFading ) );
        tile.m_FadeInIcon = ( AnimFading )StartScene.AddChild( goIcon.transform, "AnimFadeIn_Icon" ).AddComponent( typeof( AnimFading ) );
        tile.m_FadeOut = ( AnimFading )StartScene.AddChild( goTileRoot.transform, "AnimFadeOut_Tile" ).AddComponent( typeof( AnimFading ) );
        StartScene.WireAnim( tile.m_FadeOut, goTileRoot.transform, true );
    }
}
