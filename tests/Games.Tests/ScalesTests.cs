using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// Scales: balance scales compare objects; the player picks the heaviest.
/// </summary>
public class ScalesTests : PlayTest
{
    // Level 2: 3 objects on 2 scales; a miss drops to level 1 (one scale), two wins below the
    // highest level reached raise it again. Answers 1.5 s (first) or 1.45 s into a challenge:
    // bonus (int)(points - 5 % of them / curve_start x time): 58 at level 2, 48 at level 1.
    [Fact]
    public void ScalesShowWhichObjectIsHeaviestAndScoreTheGame()
    {
        UnityEngine.Random.seed = 1;
        StartGame( "02_daily_scales" );
        Do( "wait 1.5" );
        Assert.Equal( 2, Scales().Count );
        Do( "click " + Heaviest(), "wait 0.2" );
        Assert.True( Shows( "object m_RightWrongIcon: m_TexSuccess" ) );
        Do( "wait 2.3", "click " + Other( Heaviest() ), "wait 0.2" );
        Assert.True( Shows( "object m_RightWrongIcon: m_TexFailed" ) );
        foreach( int iScales in new int[] { 1, 1, 2 } )
        {
            Do( "wait 2.3" );
            Assert.Equal( iScales, Scales().Count );
            Do( "click " + Heaviest(), "wait 0.2" );
        }
        Do( "wait 2" );
        // Points 60 + 50 + 50 + 60, bonus 58 + 48 + 48 + 58, penalty 25, scaled by 14/5.
        float fScale = 14f / 5;
        Assert.True( Shows( "\"Score: " + ( ( int )( 220 * fScale ) + ( int )( 212 * fScale ) - ( int )( 25 * fScale ) ) + "\"" ) );
        Assert.Contains( "state: CS_MENU WS_LOCAL_SESSION", Show() );
    }

    // Levels 2, 1, 3, 4 and 5 in turn: 3, 2 to 3, 4, 5 and 5 objects. Up to level 3 no scale holds
    // an object on both sides (above it a double may sit on both).
    [Fact]
    public void TheScalesDrawnDetermineOneHeaviestObjectAndAnotherPickFails()
    {
        UnityEngine.Random.seed = 16;
        StartGame( "02_daily_scales" );
        int[] levels = { 2, 1, 3, 4, 5 };
        for( int i = 0; i < levels.Length; i++ )
        {
            Do( "wait 1.5" );
            Assert.True( levels[ i ] > 3 || Scales().TrueForAll( scale => !scale.Item1.Intersect( scale.Item2 ).Any() ) );
            string strHeaviest = Heaviest();
            Assert.NotNull( strHeaviest );
            bool bLast = i == levels.Length - 1;
            Do( "click " + ( bLast ? Other( strHeaviest ) : strHeaviest ), "wait 0.2" );
            Assert.True( Shows( bLast ? "m_TexFailed" : "m_TexSuccess" ) );
            if( !bLast )
            {
                StartScene.m_GameMgr.GetGame().SetDifficulty( levels[ i + 1 ], 5 );
                Do( "wait 0.8" );
            }
        }
    }

    // Each scale on screen: the objects (textures m_TexObjN) on its left and right side, and which
    // side is down (1 left, -1 right, 0 level), from its arm's turn.
    private List<( List<int>, List<int>, int )> Scales()
    {
        List<( List<int>, List<int>, int )> scales = new List<( List<int>, List<int>, int )>();
        foreach( string strLine in Show() )
        {
            Match match = Regex.Match( strLine, "object (Scale|m_LeftObject|m_RightObject|Arm)\\S*: (m_TexObj(\\d)|.*turned (-?\\d+))?" );
            if( match.Groups[ 1 ].Value == "Scale" )
            {
                scales.Add( ( new List<int>(), new List<int>(), 0 ) );
            }
            else if( match.Groups[ 3 ].Success )
            {
                ( match.Groups[ 1 ].Value == "m_LeftObject" ? scales[ scales.Count - 1 ].Item1 : scales[ scales.Count - 1 ].Item2 ).Add( int.Parse( match.Groups[ 3 ].Value ) );
            }
            else if( match.Groups[ 4 ].Success )
            {
                scales[ scales.Count - 1 ] = ( scales[ scales.Count - 1 ].Item1, scales[ scales.Count - 1 ].Item2, Math.Sign( int.Parse( match.Groups[ 4 ].Value ) ) );
            }
        }
        return scales;
    }

    // The object buttons: their idents by the object N their icon (m_ButtonTexObjN) shows.
    private Dictionary<int, string> Buttons()
    {
        Dictionary<int, string> buttons = new Dictionary<int, string>();
        List<string> lines = Show();
        for( int i = 0; i + 1 < lines.Count; i++ )
        {
            Match match = Regex.Match( lines[ i ] + lines[ i + 1 ], "button ObjectButton: ident=(\\d+).*m_ButtonTexObj(\\d)" );
            if( match.Success )
            {
                buttons[ int.Parse( match.Groups[ 2 ].Value ) ] = match.Groups[ 1 ].Value;
            }
        }
        return buttons;
    }

    // The button of the object heavier than every other under all weights 1 to 8 that the scales
    // allow, or null when the scales leave it open.
    private string Heaviest()
    {
        List<( List<int>, List<int>, int )> scales = Scales();
        List<int> objects = new List<int>( Buttons().Keys );
        int iHeaviest = -1;
        int[] weights = new int[ 6 ];
        for( int iCase = 0; iCase < ( int )Math.Pow( 8, objects.Count ); iCase++ )
        {
            for( int i = 0, iRest = iCase; i < objects.Count; i++, iRest /= 8 )
            {
                weights[ objects[ i ] ] = iRest % 8 + 1;
            }
            if( scales.TrueForAll( scale => Math.Sign( scale.Item1.Sum( i => weights[ i ] ) - scale.Item2.Sum( i => weights[ i ] ) ) == scale.Item3 ) )
            {
                List<int> byWeight = objects.OrderByDescending( i => weights[ i ] ).ToList();
                if( weights[ byWeight[ 0 ] ] == weights[ byWeight[ 1 ] ] || iHeaviest >= 0 && iHeaviest != byWeight[ 0 ] )
                {
                    return null;
                }
                iHeaviest = byWeight[ 0 ];
            }
        }
        return Buttons()[ iHeaviest ];
    }

    private string Other( string strIdent )
    {
        return strIdent == "0" ? "1" : "0";
    }
}
