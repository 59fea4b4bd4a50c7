using UnityEngine;

public static partial class GamePrefabs
{
    // The block is an asset beside the prefab, copied to the nine anchors: Box1..Box9, each a button
    // with its digit (TextTransform), its nine notes (hidden until the box is chosen), a hidden
    // cursor and the hint's animations. The numpad's keys 0..9 and the buttons Clear, Check and
    // Help are in the prefab; the anchors only give positions.
    private static void GameLogicSudoku( GameObject root )
    {
        GameLogicSudoku game = AddGame<GameLogicSudoku>( root, ( "m_Anchors", 9 ), ( "m_SudokuBlockGO", -1 ), ( "m_NumpadScript", -1 ) );
        game.m_cBlack = Color.black;
        game.m_cBlue = Color.blue;
        game.m_cGreen = Color.green;
        game.m_cRed = Color.red;
        HideAnchors( game.m_Anchors );
        game.m_NumpadScript = NumpadOn( game.m_Numpad.gameObject );
        foreach( string strButton in new string[] { "ClearButton", "CheckButton", "HelpButton" } )
        {
            StartScene.AddButton( StartScene.AddChild( root.transform, strButton ), strButton );
        }

        GameObject goBlock = new GameObject( "Block" );
        for( int iBox = 1; iBox <= 9; iBox++ )
        {
            GameObject goBox = StartScene.AddChild( goBlock.transform, "Box" + iBox );
            StartScene.AddButton( goBox, "" );
            GameObject goText = StartScene.AddChild( goBox.transform, "TextTransform" );
            goText.AddComponent( typeof( TextMesh ) );
            goText.AddComponent( typeof( FieldText ) );
            Transform notes = StartScene.AddChild( goBox.transform, "Notes" ).transform;
            for( int iNote = 1; iNote <= 9; iNote++ )
            {
                GameObject goNote = StartScene.AddChild( notes, "Note" + iNote );
                StartScene.AddButton( goNote, "NoteButton" );
                StartScene.AddChild( goNote.transform, "CollisionPlane" );
                ( ( TextMesh )StartScene.AddChild( goNote.transform, "TextTransform" ).AddComponent( typeof( TextMesh ) ) ).text = "" + iNote;
            }
            StartScene.AddChild( goBox.transform, "Cursor" ).AddComponent( typeof( MeshRenderer ) ).renderer.enabled = false;
            StartScene.AddChild( goBox.transform, "CollisionPlane" );
            StartScene.AddChild( goBox.transform, "AnimFadeIn_Hint" ).AddComponent( typeof( AnimFading ) );
            StartScene.AddChild( goBox.transform, "AnimScaleIn_Hint" ).AddComponent( typeof( AnimScaling ) );
        }
        Host.Register( "Games/01_casual_sudoku_block", goBlock );
        game.m_SudokuBlockGO = goBlock;
    }
}
