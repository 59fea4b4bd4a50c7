/*
 * Reads both boards from the listing and predicts what the games must show. For sudoku, Cells maps
 * the box buttons and the digit text after each to cells in row order. Puzzle finds the file block
 * whose givens match, giving its header and solution, and Fill types that solution through the box
 * and block clicks that Click computes. For brainstorm, Field rebuilds the 10 x 10 field from the
 * tile lines. Group flood-fills a colour, Points scores a group, and Best picks the cell with the
 * largest group. The tests then compare the predicted score and field with those shown.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// Sudoku (a puzzle of the pocket file, filled on the numpad) and brainstorm (groups of a colour
/// cleared from a 10 x 10 field), played from the start, and the rules their judgement rests on.
/// </summary>
public class SudokuAndBrainstormTests : PlayTest
{
    private const string SUDOKU = "01_casual_sudoku";
    private const string BRAINSTORM = "02_casual_brainstorm";

    private WS_ProfileHandler H
    {
        get { return StartScene.m_ControlCenter.m_ProfileHandler; }
    }

    // The cells in row order, "" or "<digit> <colour>": each box shows as "button BoxN: ident=<box>
    // callback=<block>", its digit as the line after it.
    private string[] Cells()
    {
        string[] cells = new string[ 81 ];
        List<string> shown = Show();
        // The added empty line lets the line after the last listing line always be read.
        shown.Add( "" );
        for( int i = 0; i < shown.Count - 1; i++ )
        {
            // The box and block numbers are single digits, 0 to 8.
            Match box = Regex.Match( shown[ i ], "^button Box\\d: ident=(\\d) callback=(\\d)" );
            if( box.Success )
            {
                int iBox = int.Parse( box.Groups[ 1 ].Value ), iBlock = int.Parse( box.Groups[ 2 ].Value );
                // A box with no digit line after it becomes the empty cell "".
                Match digit = Regex.Match( shown[ i + 1 ], "^text TextTransform: \"(\\d)\" (\\w+)" );
                // Traced: block 5, box 7 gives row 3 * 1 + 2 = 5 and column 3 * 2 + 1 = 7, so the
                // cell is 5 * 9 + 7 = 52.
                cells[ ( 3 * ( iBlock / 3 ) + iBox / 3 ) * 9 + 3 * ( iBlock % 3 ) + iBox % 3 ] = digit.Success ? digit.Groups[ 1 ].Value + " " + digit.Groups[ 2 ].Value : "";
            }
        }
        return cells;
    }

    private static string Click( int iCell )
    {
        int iRow = iCell / 9, iCol = iCell % 9;
        // The reverse of Cells' mapping. Cell 52 is row 5, column 7, so the click goes to box 3 *
        // 2 + 1 = 7 of block 3 * 1 + 2 = 5.
        return "click " + ( 3 * ( iRow % 3 ) + iCol % 3 ) + " " + ( 3 * ( iRow / 3 ) + iCol / 3 );
    }

    // The puzzle of the file with the givens shown: its header and solution.
    private string[] Puzzle( string[] cells )
    {
        // The givens as 81 digits, with 0 for an empty cell.
        string strGivens = string.Concat( cells.Select( c => c == "" ? "0" : c.Substring( 0, 1 ) ) );
        string[] lines = File.ReadAllLines( "Assets/Games/Config_Files/BG_sudoku_pocket.txt" );
        // The file is read as 19-line blocks: a header, nine rows of givens and nine rows of the
        // solution. First throws if no block's givens match.
        int i = Enumerable.Range( 0, lines.Length / 19 ).First( k => string.Concat( lines.Skip( 19 * k + 1 ).Take( 9 ) ) == strGivens ) * 19;
        // The solution is the nine lines after the givens, from i + 10 to i + 18.
        return new string[] { lines[ i ], string.Concat( lines.Skip( i + 10 ).Take( 9 ) ) };
    }

    // Types the solution into every empty cell, the last one off by one when asked.
    private void Fill( string[] cells, string strSolution, bool bLastWrong )
    {
        int[] empty = Enumerable.Range( 0, 81 ).Where( k => cells[ k ] == "" ).ToArray();
        foreach( int k in empty )
        {
            int iDigit = strSolution[ k ] - '0';
            // The wrong digit iDigit % 9 + 1 always differs from the right one: 9 gives 1 and 4
            // gives 5.
            Do( Click( k ), "click " + ( bLastWrong && k == empty.Last() ? iDigit % 9 + 1 : iDigit ) );
        }
        Do( "wait 0.5" );
    }

    [Fact]
    public void SudokuSolvedFromTheStartCountsAWinAndItsTrophy()
    {
        // One win booked beforehand makes the intro count 1 puzzle, and the count reaches 2 after
        // this win.
        H.IncSudokuWonCnt();
        UnityEngine.Random.seed = 1;
        StartGame( SUDOKU );
        Assert.True( Shows( "\"You have solved 1 puzzles.\"" ) );
        string[] cells = Cells();
        string[] puzzle = Puzzle( cells );
        // Level 2: a medium puzzle; its header is on an odd line of the file.
        Assert.Equal( ";sd_pocket_m01_0909_010", puzzle[ 0 ] );
        Fill( cells, puzzle[ 1 ], false );
        Assert.True( Shows( "object m_RightWrongIcon: m_TexSuccess" ) );
        // Every cell holds a digit now, so each cell's first character is its digit.
        string strBoard = string.Concat( Cells().Select( c => c[ 0 ] ) );
        for( int k = 0; k < 9; k++ )
        {
            Assert.Equal( 9, Enumerable.Range( 0, 9 ).Select( j => strBoard[ 9 * k + j ] ).Distinct().Count() );
            Assert.Equal( 9, Enumerable.Range( 0, 9 ).Select( j => strBoard[ 9 * j + k ] ).Distinct().Count() );
            // Block k starts at 27 * (k / 3) + 3 * (k % 3). For example, block 4 starts at 30 and
            // takes j across its 3 x 3 cells.
            Assert.Equal( 9, Enumerable.Range( 0, 9 ).Select( j => strBoard[ 27 * ( k / 3 ) + 3 * ( k % 3 ) + 9 * ( j / 3 ) + j % 3 ] ).Distinct().Count() );
        }
        Assert.Equal( 2, H.GetSudokuWonCnt() );
        // The top score reads 2, the same as the win count.
        Assert.Equal( 2, H.GetTopScores( SUDOKU )[ 0 ].score );
        Assert.Equal( 1, H.getAchievedGameTrophy( SUDOKU ) );
        Do( "wait 3" );
        Assert.Contains( "state: CS_MENU WS_LOCAL_SESSION", Show() );
    }

    [Fact]
    public void CheckMarksRightAndWrongEntriesAndOnlyThePlayersCellsChange()
    {
        UnityEngine.Random.seed = 2;
        StartGame( SUDOKU );
        string[] cells = Cells();
        string strSolution = Puzzle( cells )[ 1 ];
        int[] empty = Enumerable.Range( 0, 81 ).Where( k => cells[ k ] == "" ).ToArray();
        // One empty cell gets its right digit and the next a digit that is surely wrong.
        int iRight = strSolution[ empty[ 0 ] ] - '0', iWrong = ( strSolution[ empty[ 1 ] ] - '0' ) % 9 + 1;
        Do( Click( empty[ 0 ] ), "click " + iRight, Click( empty[ 1 ] ), "click " + iWrong );
        // Before the check, an entered digit shows blue.
        Assert.Equal( iRight + " blue", Cells()[ empty[ 0 ] ] );

        Do( "click CheckButton" );
        string[] checkedCells = Cells();
        Assert.Equal( iRight + " green", checkedCells[ empty[ 0 ] ] );
        Assert.Equal( iWrong + " red", checkedCells[ empty[ 1 ] ] );
        // The check leaves every given exactly as it was.
        Assert.Equal( cells.Where( c => c != "" ), checkedCells.Where( ( c, k ) => cells[ k ] != "" ) );

        // A given takes no digit and no Backspace.
        Do( Click( System.Array.FindIndex( cells, c => c != "" ) ), "click " + iRight, "type \\b" );
        // The board is unchanged from the check, so the given took neither the digit nor the
        // Backspace.
        Assert.Equal( checkedCells, Cells() );
        Do( Click( empty[ 1 ] ), "type \\b" );
        Assert.Equal( "", Cells()[ empty[ 1 ] ] );
    }

    [Fact]
    public void WrongFullBoardIsNoWin()
    {
        UnityEngine.Random.seed = 3;
        StartGame( SUDOKU );
        string[] cells = Cells();
        Fill( cells, Puzzle( cells )[ 1 ], true );
        // A full board with one wrong digit shows the failed icon and books no win or trophy.
        Assert.True( Shows( "object m_RightWrongIcon: m_TexFailed" ) );
        Assert.Equal( 0, H.GetSudokuWonCnt() );
        Assert.Equal( 0, H.getAchievedGameTrophy( SUDOKU ) );
        Do( "wait 3" );
        Assert.Contains( "state: CS_MENU WS_LOCAL_SESSION", Show() );
    }

    // Tiles show as "button Box: ident=brainstormBox callback=x,y texture=m_ColorTextures[colour]";
    // -1 for an empty cell.
    private int[,] Field()
    {
        int[,] field = new int[ 10, 10 ];
        for( int k = 0; k < 100; k++ )
        {
            // Every cell starts at -1, because colour indexes start at 0. The field is indexed [x,
            // y], with x the column.
            field[ k % 10, k / 10 ] = -1;
        }
        foreach( Match tile in Show().Select( line => Regex.Match( line, "ident=brainstormBox callback=(\\d),(\\d) texture=m_ColorTextures\\[(\\d)\\]" ) ).Where( m => m.Success ) )
        {
            // Only tiles still shown overwrite a cell, so a cleared cell stays -1.
            field[ int.Parse( tile.Groups[ 1 ].Value ), int.Parse( tile.Groups[ 2 ].Value ) ] = int.Parse( tile.Groups[ 3 ].Value );
        }
        return field;
    }

    // The cells of the same colour connected to (x, y) across edges.
    private static List<(int, int)> Group( int[,] field, int x, int y )
    {
        // The list doubles as the queue. i walks it while it grows, and Contains stops a cell
        // being added twice.
        List<(int, int)> group = new List<(int, int)> { ( x, y ) };
        for( int i = 0; i < group.Count; i++ )
        {
            foreach( (int, int) next in new[] { ( group[ i ].Item1 + 1, group[ i ].Item2 ), ( group[ i ].Item1 - 1, group[ i ].Item2 ), ( group[ i ].Item1, group[ i ].Item2 + 1 ), ( group[ i ].Item1, group[ i ].Item2 - 1 ) } )
            {
                // Neighbours must lie on the board and match the colour of (x, y). A start on an
                // empty cell would flood the empty cells instead.
                if( next.Item1 >= 0 && next.Item1 < 10 && next.Item2 >= 0 && next.Item2 < 10 && field[ next.Item1, next.Item2 ] == field[ x, y ] && !group.Contains( next ) )
                {
                    group.Add( next );
                }
            }
        }
        return group;
    }

    private static int Points( int n )
    {
        // Traced: n = 1 gives 10, n = 2 gives 15 * 2 = 30, and n = 3 gives 20 * 3 = 60.
        return ( 10 + 5 * ( n - 1 ) ) * n;
    }

    // The largest group's cell.
    private static (int, int) Best( int[,] field )
    {
        // Only tiles are candidates, listed with x running fastest and then y.
        IEnumerable<(int, int)> tiles = Enumerable.Range( 0, 100 ).Select( k => ( k % 10, k / 10 ) ).Where( c => field[ c.Item1, c.Item2 ] >= 0 );
        // OrderByDescending is stable, so a tie goes to the earliest cell in that order. An empty
        // field yields (-1, -1), which ends the caller's loop.
        return tiles.OrderByDescending( c => Group( field, c.Item1, c.Item2 ).Count ).FirstOrDefault( ( -1, -1 ) );
    }

    [Fact]
    public void BrainstormClearedFromTheStartBooksTheTopScoreAndATrophy()
    {
        // Taking the largest group each time scores 3170 on this field: bronze.
        UnityEngine.Random.seed = 10;
        StartGame( BRAINSTORM );
        Assert.Equal( 100, Show().Count( line => line.Contains( "ident=brainstormBox" ) ) );
        int iScore = 0;
        // Plays until no tile is left on the board.
        for( (int, int) best = Best( Field() ); best.Item1 >= 0; best = Best( Field() ) )
        {
            // The points are taken from the field as it is before the click.
            iScore += Points( Group( Field(), best.Item1, best.Item2 ).Count );
            Do( "click brainstormBox " + best.Item1 + "," + best.Item2, "wait 0.6" );
        }
        Assert.True( Shows( "text m_DisplayScore: \"" + iScore + "\"" ) );
        Assert.True( Shows( "text m_HighscoreText: \"New trophy!\"" ) );
        Assert.True( Shows( "object m_HighscoreIcon: m_TrophyTextures[0]" ) );
        Assert.True( Shows( "text m_FinalMessageText: \"A great storm.\"" ) );
        // The summed predicted points must equal the shown score and the booked top score.
        Assert.Equal( iScore, H.GetTopScores( BRAINSTORM )[ 0 ].score );
        Assert.Equal( 1, H.getAchievedGameTrophy( BRAINSTORM ) );
        Do( "wait 3" );
        Assert.Contains( "state: CS_MENU WS_LOCAL_SESSION", Show() );
    }

    // Clicking the bottom left tile until its column empties: the hovered group is the flood fill's
    // and shows its points, the click adds them, the tiles above fall and the columns right of an
    // empty one close up.
    [Fact]
    public void GroupsAreFloodFilledScoredAndTheirTilesFallAndColumnsClose()
    {
        UnityEngine.Random.seed = 4;
        StartGame( BRAINSTORM );
        int[,] field = Field();
        int iScore = 0;
        // Cell (9, 9) is the bottom of the rightmost column. It empties only once fewer than ten
        // columns remain, because columns close up toward the left.
        while( field[ 9, 9 ] >= 0 )
        {
            List<(int, int)> group = Group( field, 0, 9 );
            Do( "hover brainstormBox 0,9" );
            // Hovering shows the group's points before anything is cleared.
            Assert.True( Shows( "text m_DisplayCombo: \"" + Points( group.Count ) + "\"" ) );
            Do( "leave brainstormBox 0,9", "click brainstormBox 0,9", "wait 0.6" );
            iScore += Points( group.Count );
            Assert.True( Shows( "text m_DisplayScore: \"" + iScore + "\"" ) );

            List<int[]> columns = new List<int[]>();
            for( int x = 0; x < 10; x++ )
            {
                // The tiles of column x that remain, top to bottom. A column with none left is
                // dropped, so the columns to its right move one place left.
                int[] kept = Enumerable.Range( 0, 10 ).Where( y => !group.Contains( ( x, y ) ) && field[ x, y ] >= 0 ).Select( y => field[ x, y ] ).ToArray();
                if( kept.Length > 0 )
                {
                    columns.Add( kept );
                }
            }
            int[,] expected = new int[ 10, 10 ];
            for( int k = 0; k < 100; k++ )
            {
                int x = k % 10, y = k / 10;
                int[] column = x < columns.Count ? columns[ x ] : new int[ 0 ];
                // The kept tiles sink to the bottom. A column with 3 tiles fills y = 7, 8 and 9,
                // and the cells above are -1.
                expected[ x, y ] = y >= 10 - column.Length ? column[ y - ( 10 - column.Length ) ] : -1;
            }
            field = Field();
            // The shown field becomes the starting point for the next click.
            Assert.Equal( expected, field );
        }
    }
}
