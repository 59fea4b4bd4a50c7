using System.Collections.Generic;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// The Stroop test: boxes with colour words in an ink colour, answered one by one by the ink.
/// </summary>
public class StroopTests : PlayTest
{
    // Level 2: 9 boxes, 4 colours. 8 of 9 right raises the level each time: 9 boxes in 3 colours,
    // 12, 15. Each challenge is answered at once, the first 1 s after the start, the others 0.45 to
    // 0.55 s after theirs (1.05 s after the last answer); curve_start 13.5, 13.5, 18, 22.5.
    [Fact]
    public void StroopJudgesEachBoxByItsInkAndScoresTheGame()
    {
        StartGame( "01_daily_stroop_test" );
        Do( "wait 1" );
        Assert.Equal( ( 9, 4 ), ( Boxes(), Colours().Count ) );
        Answer( true );
        Assert.True( Shows( "object m_RightWrongDisplay: m_RightWrongTex[0]" ) );
        Answer( false );
        Assert.True( Shows( "object m_RightWrongDisplay: m_RightWrongTex[1]" ) );
        PlayChallenge( 0 );
        foreach( int iBoxes in new int[] { 9, 12, 15 } )
        {
            Do( "wait 1.6" );
            Assert.Equal( ( iBoxes, 3 ), ( Boxes(), Colours().Count ) );
            PlayChallenge( 0 );
        }
        Assert.True( Shows( "\"Excellent! Hardly a colour escaped you.\"" ) );

        Do( "wait 2" );
        // Points 8 x 60 + 9 x 70 + 12 x 80 + 15 x 90; bonus at each last box: all points of the
        // challenge less 5 % per curve_start: 478 + 628 + 958 + 1348; penalty 25; scaled by 14/45.
        float fScale = 14f / 45;
        Assert.True( Shows( "\"Score: " + ( ( int )( 3420 * fScale ) + ( int )( 3412 * fScale ) - ( int )( 25 * fScale ) ) + "\"" ) );
        Assert.Contains( "state: CS_MENU WS_LOCAL_SESSION", Show() );
    }

    [Fact]
    public void TheInkNotTheWordDecides()
    {
        UnityEngine.Random.seed = 3;
        StartGame( "01_daily_stroop_test" );
        Do( "wait 1" );
        for( int iRight = 0; iRight < 2; iRight++ )
        {
            string[] box;
            while( ( box = ActiveBox() )[ 0 ] == box[ 1 ] )
            {
                Answer( true );
            }
            Do( "click " + box[ iRight ] );
            Assert.True( Shows( "m_RightWrongTex[" + ( 1 - iRight ) + "]" ) );
        }
    }

    // Up when at most one box of a challenge was missed, down at 65 % right or less: level 2 has 4
    // colours, level 3 three, both 9 boxes.
    [Fact]
    public void StroopLevelRisesWithAtMostOneMissAndFallsAtSixtyFivePercent()
    {
        StartGame( "01_daily_stroop_test" );
        Do( "wait 1" );
        foreach( ( int iMisses, int iColoursNext ) in new[] { ( 1, 3 ), ( 3, 3 ), ( 4, 4 ) } )
        {
            PlayChallenge( iMisses );
            Do( "wait 1.6" );
            Assert.Equal( ( 9, iColoursNext ), ( Boxes(), Colours().Count ) );
        }
    }

    private void PlayChallenge( int iMisses )
    {
        for( int i = 0; ActiveBox() != null; i++ )
        {
            Answer( i >= iMisses );
        }
    }

    // Presses the ink's colour, or another.
    private void Answer( bool bRight )
    {
        string strInk = ActiveBox()[ 1 ];
        Do( "click " + ( bRight ? strInk : Colours().Find( strColour => strColour != strInk ) ) );
    }

    // The word and the ink of the box to answer: show lists each box, then its word in its ink.
    private string[] ActiveBox()
    {
        List<string> lines = Show();
        int i = lines.FindIndex( strLine => strLine.StartsWith( "object Box: m_BoxActiveTex" ) );
        Match match = Regex.Match( i < 0 ? "" : lines[ i + 1 ], "\"(\\w+)\" (\\w+)" );
        return i < 0 ? null : new string[] { match.Groups[ 1 ].Value.ToLower(), match.Groups[ 2 ].Value };
    }

    private int Boxes()
    {
        return Show().FindAll( strLine => strLine.StartsWith( "object Box:" ) ).Count;
    }

    private List<string> Colours()
    {
        return Show().FindAll( strLine => strLine.StartsWith( "button m_ButtonArray" ) ).ConvertAll( strLine => Regex.Match( strLine, "callback=(\\w+)" ).Groups[ 1 ].Value );
    }
}
