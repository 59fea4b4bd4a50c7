using System.Collections.Generic;
using Xunit;

/// <summary>
/// The guardian knot, played from the start: the ropes on screen, one from a "correct" set, and a
/// numbered button per rope, in slot order.
/// </summary>
public class GuardianKnotTests : PlayTest
{
    private const string IDENT = "06_vis_gordian_knot";

    // The ropes shown, in slot order.
    private List<string> Ropes()
    {
        List<string> ropes = Show().FindAll( line => line.StartsWith( "object m_aStrings[" ) );
        ropes.Sort( string.CompareOrdinal );
        return ropes;
    }

    private int CorrectButton()
    {
        return Ropes().FindIndex( line => line.Contains( "RopesCorrect" ) );
    }

    [Fact]
    public void TheCorrectRopesNumberWinsAnotherLoses()
    {
        UnityEngine.Random.seed = 1;
        StartGame( IDENT );
        Do( "wait 1" );
        Assert.Equal( 3, Ropes().Count );
        Assert.True( Shows( "text TextTransform: \"3\"" ) );
        Do( "click " + ( CorrectButton() + 1 ) % 3, "wait 0.2" );
        Assert.True( Shows( "object m_RightWrongIcon: m_TexFailed" ) );

        Do( "wait 1.5" );
        Do( "click " + CorrectButton(), "wait 0.2" );
        Assert.True( Shows( "object m_RightWrongIcon: m_TexSuccess" ) );
    }

    // Three wins step the level up: 2, 3, 4, then 5 for the last challenge. Levels 1-2 use slots
    // 1-3, levels 3-4 all but the middle one, level 5 all five, each with its texture range.
    [Fact]
    public void EachLevelUsesItsSlotsAndTexturesAndTheCorrectRopesButtonWins()
    {
        UnityEngine.Random.seed = 2;
        StartGame( IDENT );
        string[] strSlots = { "123", "123", "123", "0134", "0134", "0134", "0134", "0134", "0134", "01234" };
        string[] strRanges = { "345", "345", "345", "012", "012", "012", "345", "345", "345", "012345" };
        for( int i = 0; i < 10; i++ )
        {
            Do( "wait 1" );
            string strSlotsShown = "";
            foreach( string strRope in Ropes() )
            {
                strSlotsShown += strRope[ "object m_aStrings[".Length ];
                Assert.Contains( strRope[ strRope.Length - 2 ], strRanges[ i ] );
            }
            Assert.Equal( strSlots[ i ], strSlotsShown );
            Do( "click " + CorrectButton(), "wait 0.2" );
            Assert.True( Shows( "object m_RightWrongIcon: m_TexSuccess" ) );
            Do( "wait 0.5" );
        }
        Do( "wait 2" );
        Assert.True( Shows( "\"Score:" ) );
        Assert.Contains( "state: CS_MENU WS_LOCAL_SESSION", Show() );
    }
}
