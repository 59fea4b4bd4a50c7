using System.Collections.Generic;
using Xunit;

/// <summary>
/// The unit tracker (01_mem_unit_tracker), played through the start: the answer is how many of the
/// asked fruit were thrown into the basket less how many of it fell out.
/// </summary>
public class UnitTrackerTests : FrameTest
{
    private int m_iAskedOut;

    // Seed 5: one of the asked fruit falls out in the first challenge.
    [Fact]
    public void TheCountInLessOutIsRightAnotherWrong()
    {
        UnityEngine.Random.seed = 5;
        StartGame( "01_mem_unit_tracker" );
        Do( "click Key" + Throws(), "wait 0.2" );
        Assert.True( ShowsIcon( true ) );
        Assert.True( m_iAskedOut > 0 );

        Do( "wait 1" );
        int iCount = Throws();
        Do( "click Key" + ( iCount + 1 ), "wait 0.2" );
        Assert.True( ShowsIcon( false ) );
        Assert.True( Shows( "text m_RightAnswerDisplay: \"" + iCount + "\"" ) );
    }

    [Fact]
    public void AbortEndsTheChallengeWrongAndTheNextFollows()
    {
        UnityEngine.Random.seed = 6;
        StartGame( "01_mem_unit_tracker" );
        Do( "wait 2", "click abort", "wait 0.2" );
        Assert.True( ShowsIcon( false ) );
        Assert.True( Shows( "\"1/10\"" ) );
        Do( "wait 1" );
        Do( "click Key" + Throws(), "wait 0.2" );
        Assert.True( ShowsIcon( true ) );
    }

    // An answer in the frame the question appears, before the asked fruit has grown in, leaves no
    // countdown behind to fail the next challenge.
    [Fact]
    public void AQuickAnswerLeavesNoCountdownForTheNextChallenge()
    {
        UnityEngine.Random.seed = 5;
        StartGame( "01_mem_unit_tracker" );
        Do( "click Key" + Throws( false ), "wait 0.2" );
        Assert.True( ShowsIcon( true ) );
        Do( "wait 1" );
        Do( "click Key" + Throws(), "wait 0.2" );
        Assert.True( ShowsIcon( true ) );
    }

    // Watches the fruits thrown in ("playing fall") and falling out ("playing drop") up to the
    // question, each counted when its line appears, and counts the asked one; with bGrownIn, the
    // answer waits until the question has grown in.
    private int Throws( bool bGrownIn = true )
    {
        Dictionary<string, int> shown = new Dictionary<string, int>();
        List<string> fruits = new List<string>();
        List<string> screen = Until( s =>
        {
            Dictionary<string, int> now = new Dictionary<string, int>();
            foreach( string strLine in s.FindAll( l => l.EndsWith( " playing fall" ) || l.EndsWith( " playing drop" ) ) )
            {
                now[ strLine ] = ( now.ContainsKey( strLine ) ? now[ strLine ] : 0 ) + 1;
                if( now[ strLine ] > ( shown.ContainsKey( strLine ) ? shown[ strLine ] : 0 ) )
                {
                    fruits.Add( strLine );
                }
            }
            shown = now;
            return s.Exists( l => l.StartsWith( "button Key1" ) );
        } );
        string strAsked = screen.Find( l => l.StartsWith( "object m_SearchedFruitTypeObj" ) ).Split( ' ' )[ 2 ];
        int iCount = 0;
        m_iAskedOut = 0;
        foreach( string strFruit in fruits )
        {
            bool bOut = strFruit.EndsWith( "drop" );
            int iAsked = strFruit.Split( ' ' )[ 2 ] == strAsked ? 1 : 0;
            iCount += bOut ? -iAsked : iAsked;
            m_iAskedOut += bOut ? iAsked : 0;
        }
        if( bGrownIn )
        {
            Do( "wait 1" );
        }
        return iCount;
    }
}
