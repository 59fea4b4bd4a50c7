using System.Collections.Generic;
using Xunit;

/// <summary>
/// The gents' club, played from the start: show lists the gentlemen in a fixed order, so a player
/// notes who shows an egg, and after the swaps clicks them by the slot each now reports.
/// </summary>
public class GentsClubTests : PlayTest
{
    private const string IDENT = "03_vis_gents_club";

    private List<string> Gents()
    {
        return Show().FindAll( line => line.StartsWith( "button Gentleman:" ) );
    }

    // Starts the next challenge's question: the eggs are shown from 1.5 s to 3 s. Gives the
    // callbacks of the gentlemen with and without an egg, in show order.
    private List<string> Question( out List<string> empty )
    {
        Do( "wait 2" );
        List<string> eggs = new List<string>();
        List<bool> hasEgg = Gents().ConvertAll( line => line.EndsWith( "m_TexEgg" ) );
        while( !Shows( "Click each of them." ) )
        {
            Do( "wait 0.5" );
        }
        empty = new List<string>();
        List<string> gents = Gents();
        for( int i = 0; i < gents.Count; i++ )
        {
            string strClick = "click gent " + gents[ i ].Split( ' ' )[ 3 ].Substring( "callback=".Length );
            ( hasEgg[ i ] ? eggs : empty ).Add( strClick );
        }
        return eggs;
    }

    [Fact]
    public void FindingAllEggsWinsAnEmptyHandLoses()
    {
        UnityEngine.Random.seed = 1;
        StartGame( IDENT );
        List<string> empty;
        List<string> eggs = Question( out empty );
        Assert.Equal( 2, eggs.Count );
        Assert.Equal( 2, empty.Count );
        Do( eggs[ 0 ], eggs[ 1 ], "wait 0.2" );
        Assert.True( Shows( "object m_RightWrongIcon: m_TexSuccess" ) );

        Do( "wait 1" );
        Question( out empty );
        Do( empty[ 0 ], "wait 0.2" );
        Assert.True( Shows( "object m_RightWrongIcon: m_TexFailed" ) );
    }

    [Fact]
    public void AFoundEggCountsOnce()
    {
        UnityEngine.Random.seed = 2;
        StartGame( IDENT );
        List<string> empty;
        List<string> eggs = Question( out empty );
        Do( eggs[ 0 ], eggs[ 0 ], "wait 0.2" );
        Assert.False( Shows( "object m_RightWrongIcon:" ) );
    }
}
