using System.Collections.Generic;
using Xunit;

/// <summary>
/// Word memorization: words shown for the level's time, then typed from memory.
/// </summary>
public class WordMemorizationTests : PlayTest
{
    // Level 2: 15 words, 75 s a phase, wrong_word_timer 1 s; curve_start 75/15 = 5 s per word.
    [Fact]
    public void WordsShownAreTypedFromMemoryAndScored()
    {
        UnityEngine.Random.seed = 1;
        StartGame( "05_daily_word_memorization" );
        List<string> words = Words();
        Do( "wait 0.5" );
        Assert.Equal( 15, words.Count );
        Assert.True( Shows( "\"Time left 1:14\"" ) );

        Do( "click Done", "wait 1" );
        Assert.Empty( Words() );
        Do( "type " + words[ 0 ] );
        Assert.Equal( new List<string> { words[ 0 ] }, Words() );
        Do( "type qx", "wait 1.1" );
        Assert.True( Shows( "\"Not on the list\"" ) );
        Do( "wait 1" );
        for( int i = 1; i < 12; i++ )
        {
            Do( "type " + words[ i ] );
        }
        Assert.Equal( words.GetRange( 0, 12 ), Words() );

        Do( "click Done", "wait 1" );
        Assert.True( Shows( "\"Very good.\"" ) );
        Assert.True( Shows( "text Word: \"" + words[ 14 ] + "\" red" ) && Shows( "text Word: \"" + words[ 11 ] + "\" black" ) );
        // The final screen stays for the level's time.
        Do( "wait 74" );
        Assert.Contains( "state: CS_GAME WS_LOCAL_SESSION (game 05_daily_word_memorization)", Show() );
        Do( "wait 1.5" );
        // 12 words: points 12 x 60; bonus (int)(60 - 3/5 x 3.6 s / 12) = 59 per word; penalty 3 x 25;
        // scaled by 14/15.
        float fScale = 14f / 15;
        Assert.True( Shows( "\"Score: " + ( ( int )( 720 * fScale ) + ( int )( 708 * fScale ) - ( int )( 75 * fScale ) ) + "\"" ) );
        Assert.Contains( "state: CS_MENU WS_LOCAL_SESSION", Show() );
    }

    // Seed 15 lists carpet before car.
    [Fact]
    public void AnExactWordIsFoundInAnyCaseThoughAListedWordStartsWithIt()
    {
        UnityEngine.Random.seed = 15;
        StartGame( "05_daily_word_memorization" );
        Assert.True( Words().IndexOf( "carpet" ) < Words().IndexOf( "car" ) );
        Do( "click Done", "wait 1", "type Car" );
        Assert.Equal( new List<string> { "car" }, Words() );
        Assert.False( Shows( "m_InputText" ) );
    }

    // Level 2: wrong_word_timer 1 s, incomplete_timer 3 s.
    [Fact]
    public void AWrongWordIsClearedAfterTheWrongWordTimerAndAnEmptyInputIsNeverWrong()
    {
        UnityEngine.Random.seed = 1;
        StartGame( "05_daily_word_memorization" );
        string strWord = Words()[ 0 ];
        Do( "click Done", "wait 1", "type qx", "wait 0.9" );
        Assert.True( Shows( "text m_InputText: \"qx\"" ) && !Shows( "\"Not on the list\"" ) );
        Do( "wait 0.2" );
        Assert.True( Shows( "\"Not on the list\"" ) );
        Do( "wait 1" );
        Assert.False( Shows( "m_InputText" ) || Shows( "\"Not on the list\"" ) );

        Do( "type " + strWord.Substring( 0, 2 ), "click Clear", "click Clear", "wait 3.5" );
        Assert.False( Shows( "\"Not on the list\"" ) );
    }

    // The highest level rises at 75 % of the grid found, falls at 50 % or less.
    [Fact]
    public void TheHighestLevelFollowsTheShareOfTheGridFound()
    {
        foreach( ( int iFound, int iHighest ) in new[] { ( 12, 3 ), ( 11, 2 ), ( 8, 2 ), ( 7, 1 ) } )
        {
            StartScene.Build( new string[] { "Player" + iFound } );
            UnityEngine.Random.seed = 1;
            StartGame( "05_daily_word_memorization" );
            List<string> words = Words();
            Do( "click Done", "wait 1" );
            foreach( string strWord in words.GetRange( 0, iFound ) )
            {
                Do( "type " + strWord );
            }
            GameLogicBase game = StartScene.m_GameMgr.GetGame();
            Do( "click Done", "wait 1", "click finish" );
            Assert.Equal( iHighest, game.m_iHighestDA );
        }
    }

    // The words on screen, in grid order.
    private List<string> Words()
    {
        return Show().FindAll( strLine => strLine.StartsWith( "text Word:" ) ).ConvertAll( strLine => strLine.Split( '"' )[ 1 ] );
    }
}
