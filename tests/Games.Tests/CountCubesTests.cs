using System.Linq;
using Xunit;

/// <summary>
/// Counting cubes (04_daily_count_cubes): the count typed on the numpad.
/// </summary>
public class CountCubesTests : PlayTest
{
    private const string IDENT = "04_daily_count_cubes";

    // Waits until every cube has dropped in, then counts them.
    private int Cubes()
    {
        Do( "wait 2" );
        return Show().Count( l => l.StartsWith( "object m_Cube:" ) );
    }

    [Fact]
    public void RightAndWrongCountFromTheStart()
    {
        StartGame( IDENT );
        Type( Cubes() );
        Assert.True( Shows( "object m_RightWrongIcon: m_TexSuccess" ) );
        Do( "wait 1" );
        int iCubes = Cubes();
        Type( iCubes % 9 + 1 );
        Assert.True( Shows( "object m_RightWrongIcon: m_TexFailed" ) );
        Assert.True( Shows( "text m_RightAnswerDisplay: \"" + iCubes + "\"" ) );
    }

    // Level 3 (after three right counts) has 8 to 12 cubes: a first digit of a two-digit count is
    // not judged yet, the second is.
    [Fact]
    public void CountIsJudgedOnceItHasTheAnswersDigits()
    {
        UnityEngine.Random.seed = 2;
        StartGame( IDENT );
        for( int i = 0; i < 3; i++ )
        {
            Type( Cubes() );
            Do( "wait 1" );
        }
        int iCubes = Cubes();
        Assert.True( iCubes >= 10 );
        Do( "click 1" );
        Assert.True( Shows( "text TextProgression: \"3/5\"" ) );
        Do( "click " + ( iCubes + 1 ) % 10, "wait 0.1" );
        Assert.True( Shows( "object m_RightWrongIcon: m_TexFailed" ) );
    }

    // Level 2 counts down 15 s.
    [Fact]
    public void TimeOutIsWrong()
    {
        StartGame( IDENT );
        int iCubes = Cubes();
        Do( "wait 12.9" );
        Assert.False( Shows( "m_RightWrongIcon" ) );
        Do( "wait 0.2" );
        Assert.True( Shows( "object m_RightWrongIcon: m_TexFailed" ) );
        Assert.True( Shows( "text m_RightAnswerDisplay: \"" + iCubes + "\"" ) );
        Assert.True( Shows( "text TextProgression: \"1/5\"" ) );
    }
}
