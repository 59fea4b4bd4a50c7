using Xunit;

/// <summary>
/// The start, the game list and the shared challenge loop, played through the counting test.
/// </summary>
public class ChallengeLoopTests : PlayTest
{
    [Fact]
    public void StartShowsTheMenuWithProfAndRobo()
    {
        Assert.Contains( "state: CS_MENU WS_LOCAL_SESSION", Show() );
        Assert.True( Shows( "button Prof: ident=Prof" ) );
        Assert.True( Shows( "button Robo: ident=Robo" ) );
    }

    [Fact]
    public void RoboAndItsBubbleOpenTheGameList()
    {
        Do( "click Robo" );
        Assert.True( Shows( "button 06_daily_counting_test: ident=06_daily_counting_test callback=GAME" ) );
        Assert.True( Shows( "button 01_casual_sudoku" ) );
        Build();
        Do( "click GAMESLIST" );
        Assert.Contains( "state: CS_CATEGORYLIST WS_LOCAL_SESSION", Show() );
    }

    // Level 2: count to 15, threshold 4.5 s, curve_start 6.75 s, curve duration 5 thresholds.
    [Fact]
    public void CountingTestJudgesByTheThresholdAndScoresTheGame()
    {
        StartGame( "06_daily_counting_test" );
        Assert.True( Shows( "\"Count silently to 15, then press Done.\"" ) );

        Do( "wait 5", "click Done", "wait 0.2" );
        Assert.True( Shows( "object m_RightWrongIcon: m_TexSuccess" ) );

        // The icon shows for 1 s; the next challenge starts on the frame after.
        Do( "wait 0.85", "wait 1", "click Done", "wait 0.2" );
        Assert.True( Shows( "\"Too fast! Nobody counts that quickly.\"" ) );
        Assert.True( Shows( "object m_RightWrongIcon: m_TexFailed" ) );

        Do( "wait 0.85", "wait 10", "click Done", "wait 2" );
        // Points 2 x 60; bonus before curve_start 60 - 3/6.75 x 5 = 57, after it
        // 57 - 57/15.75 x 3.25 = 45; penalty 25; each scaled by 14/3 and truncated.
        Assert.True( Shows( "\"Score: " + ( ( int )( 120 * ( 14f / 3 ) ) + ( int )( 102 * ( 14f / 3 ) ) - ( int )( 25 * ( 14f / 3 ) ) ) + "\"" ) );
        Assert.Contains( "state: CS_MENU WS_LOCAL_SESSION", Show() );
    }

    [Fact]
    public void ScoreNeverFallsBelowZero()
    {
        StartGame( "06_daily_counting_test" );
        Do( "wait 0.5", "click Done", "wait 1.5", "click Done", "wait 1.5", "click Done", "wait 2" );
        Assert.True( Shows( "\"Score: 0\"" ) );
    }

    private void Build()
    {
        StartScene.Build( new string[ 0 ] );
    }
}
