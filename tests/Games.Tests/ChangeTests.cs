using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// Change (03_calc_change): the coins of the fewest-coin change, clicked by their buttons.
/// </summary>
public class ChangeTests : PlayTest
{
    private const string IDENT = "03_calc_change";
    private static readonly int[] VALUES = { 1, 2, 5, 10, 20, 50, 100, 200 };

    private static int Cents( string strLine )
    {
        return ( int )System.Math.Round( double.Parse( Regex.Match( strLine, @"\d+\.\d\d" ).Value, CultureInfo.InvariantCulture ) * 100 );
    }

    // Once the price has counted up: the offered coin buttons (callback = coin index), and the
    // fewest-coin change for the shown price and payment, largest coin first.
    private List<int> Offered()
    {
        return Show().Where( l => l.StartsWith( "button m_PayButton" ) ).Select( l => int.Parse( Regex.Match( l, @"callback=(\d)" ).Groups[ 1 ].Value ) ).ToList();
    }

    private List<int> FewestCoins()
    {
        Do( "wait 1.5" );
        List<string> shown = Show();
        int iChange = shown.Where( l => l.StartsWith( "object m_Given" ) ).Sum( l => Cents( l ) ) - Cents( shown.First( l => l.StartsWith( "text m_Price" ) ) );
        List<int> coins = new List<int>();
        foreach( int i in Offered().OrderByDescending( i => i ) )
        {
            for( ; iChange >= VALUES[ i ]; iChange -= VALUES[ i ] )
            {
                coins.Add( i );
            }
        }
        return coins;
    }

    [Fact]
    public void RightAndWrongChangeFromTheStart()
    {
        UnityEngine.Random.seed = 4;
        StartGame( IDENT );
        Click( FewestCoins() );
        Assert.True( Shows( "object m_RightWrongIcon: m_TexSuccess" ) );
        Do( "wait 1" );
        List<int> coins = FewestCoins();
        Click( new int[] { Offered().First( i => !coins.Contains( i ) ) } );
        Assert.True( Shows( "object m_RightWrongIcon: m_TexFailed" ) );
    }

    // Level 2 asks for at least two coins: any order, and complete only with the last coin.
    [Fact]
    public void FewestCoinChangeInAnyOrderCompletesWithTheLastCoin()
    {
        StartGame( IDENT );
        List<int> coins = FewestCoins();
        coins.Reverse();
        Click( coins.Take( coins.Count - 1 ) );
        Assert.False( Shows( "m_RightWrongIcon" ) );
        Assert.Equal( coins.Count - 1, Show().Count( l => l.StartsWith( "object m_ChangeSlots" ) ) );
        Click( coins.Skip( coins.Count - 1 ) );
        Assert.True( Shows( "object m_RightWrongIcon: m_TexSuccess" ) );
    }

    // After a right coin, a coin outside the remaining change fails at once, and the rest of the
    // change is shown.
    [Fact]
    public void CoinOutsideTheChangeFailsAtOnce()
    {
        StartGame( IDENT );
        List<int> coins = FewestCoins();
        Click( coins.Take( 1 ) );
        Click( new int[] { Offered().First( i => !coins.Skip( 1 ).Contains( i ) ) } );
        Assert.True( Shows( "object m_RightWrongIcon: m_TexFailed" ) );
        Assert.Equal( coins.Count, Show().Count( l => l.StartsWith( "object m_ChangeSlots" ) ) );
    }
}
