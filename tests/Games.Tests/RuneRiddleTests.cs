/*
 * Plays the rune riddle with a solver built from the listing. BuildableAnswers cuts the
 * m_RuneReference lines into grid rows, each closed by its m_matNumbers line; the lines after the
 * last number are the answer rows. Builds then checks by backtracking which answer rows can be
 * made. It also records the challenge's layout in m_strLayout, which one test compares level by
 * level.
 */
using System.Collections.Generic;
using Xunit;

/// <summary>
/// The rune riddle, played from the start: the grid rows, each followed by its number, then the
/// answer rows in the order of their buttons' callbacks.
/// </summary>
public class RuneRiddleTests : PlayTest
{
    private const string IDENT = "05_logic_rune_riddle";

    // Rows x columns x answers of the challenge shown.
    private string m_strLayout;

    // The answers that can be built column by column from the grid, row r used its number + 1 times.
    private List<int> BuildableAnswers()
    {
        List<List<string>> grid = new List<List<string>>();
        List<int> uses = new List<int>();
        List<string> runes = new List<string>();
        foreach( string strLine in Show() )
        {
            if( strLine.StartsWith( "object m_RuneReference: m_matNumbers[" ) )
            {
                // The runes gathered since the previous number line form this row, and a new list
                // starts for the next one.
                grid.Add( runes );
                // The digit is the character before the closing bracket, so a line ending
                // m_matNumbers[2] gives 2 and thus 3 uses. Only one-digit numbers are read this
                // way.
                uses.Add( strLine[ strLine.Length - 2 ] - '0' + 1 );
                runes = new List<string>();
            }
            else if( strLine.StartsWith( "object m_RuneReference: " ) )
            {
                runes.Add( strLine );
            }
        }
        List<int> buildable = new List<int>();
        // Answers follow one another as runs of the row width. For example, 6 leftover runes with
        // 3 columns make 2 answers.
        int iAnswers = runes.Count / grid[ 0 ].Count;
        m_strLayout = grid.Count + "x" + grid[ 0 ].Count + "x" + iAnswers;
        for( int i = 0; i < iAnswers; i++ )
        {
            // Builds changes uses while searching but restores it on return, so one list serves
            // every answer.
            if( Builds( grid, uses, runes.GetRange( i * grid[ 0 ].Count, grid[ 0 ].Count ), 0 ) )
            {
                buildable.Add( i );
            }
        }
        return buildable;
    }

    /// <summary>
    /// A depth-first search over the columns. For each column it tries every row that has uses left
    /// and whose rune matches, takes one use, recurses and gives the use back.
    /// </summary>
    private static bool Builds( List<List<string>> grid, List<int> uses, List<string> answer, int iColumn )
    {
        if( iColumn == answer.Count )
        {
            // Succeeds only when every row's uses are spent exactly. Using a row fewer times than
            // its count also fails.
            return uses.TrueForAll( i => i == 0 );
        }
        for( int iRow = 0; iRow < grid.Count; iRow++ )
        {
            if( uses[ iRow ] > 0 && grid[ iRow ][ iColumn ] == answer[ iColumn ] )
            {
                uses[ iRow ]--;
                bool bBuilds = Builds( grid, uses, answer, iColumn + 1 );
                uses[ iRow ]++;
                if( bBuilds )
                {
                    return true;
                }
            }
        }
        return false;
    }

    [Fact]
    public void TheBuildableRowWinsAnotherLoses()
    {
        UnityEngine.Random.seed = 1;
        StartGame( IDENT );
        Do( "wait 1" );
        // The first level offers two answers, so (b + 1) % 2 clicks the one that is not the
        // buildable answer b.
        Do( "click " + ( BuildableAnswers()[ 0 ] + 1 ) % 2, "wait 0.2" );
        Assert.True( Shows( "object m_RightWrongIcon: m_TexFailed" ) );

        // Waits for the next challenge to be shown before solving it.
        Do( "wait 1.5" );
        Do( "click " + BuildableAnswers()[ 0 ], "wait 0.2" );
        Assert.True( Shows( "object m_RightWrongIcon: m_TexSuccess" ) );
    }

    // Winning every challenge climbs from level 2 to 5.
    [Fact]
    public void OnEveryLevelExactlyOneAnswerCanBeBuiltAndItWins()
    {
        UnityEngine.Random.seed = 2;
        StartGame( IDENT );
        // The expected layouts, one per challenge in order, as rows x columns x answers.
        string[] strLayouts = { "2x3x2", "2x3x2", "2x3x2", "3x3x3", "3x3x3", "3x3x3", "3x4x3", "3x4x3", "3x4x3", "4x5x3" };
        for( int i = 0; i < 10; i++ )
        {
            Do( "wait 1" );
            List<int> buildable = BuildableAnswers();
            Assert.Equal( strLayouts[ i ], m_strLayout );
            // Exactly one buildable answer, so the riddle has a single solution at every level.
            Assert.Single( buildable );
            Do( "click " + buildable[ 0 ], "wait 0.2" );
            Assert.True( Shows( "object m_RightWrongIcon: m_TexSuccess" ) );
            Do( "wait 0.5" );
        }
        Do( "wait 2" );
        Assert.True( Shows( "\"Score:" ) );
        Assert.Contains( "state: CS_MENU WS_LOCAL_SESSION", Show() );
    }
}
