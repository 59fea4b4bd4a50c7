/*
 * Plays two mini-games through the PlayTest harness, driving them with Do commands and reading the
 * lines Show returns, and checks the generators behind one of them directly. For catch me if you
 * can, WatchRoute polls the screen until the robot has come and gone, collecting the lit tiles,
 * and Draw clicks them back, so a watched route replayed exactly succeeds and one with a changed
 * cell fails. The pathfinder and obstacle tests build routes and obstacles under fixed seeds and
 * check their shape. For evolution, Creatures turns the part lines into six-part variant arrays,
 * from which the test finds the candidate that takes every part from a parent.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// Catch me if you can (the robot's route, redrawn tile by tile) and evolution (the parents' real
/// child among the candidates), played from the start, and the rules their judgement rests on.
/// </summary>
public class CatchMeAndEvolutionTests : PlayTest
{
    // Tiles show as "button Tile: ident=Tile callback=<row><column> texture=<state>".
    private static string Cell( int iRow, int iCol )
    {
        // Joins the digits as text, not as a sum: row 2, column 3 gives "23". This matches the
        // callback form only while both indices are single digits.
        return "" + iRow + iCol;
    }

    // The tiles the robot lights, in the order it lights them, watched until it leaves.
    private List<string> WatchRoute()
    {
        List<string> route = new List<string>();
        bool bRoboSeen = false;
        while( true )
        {
            Do( "wait 0.2" );
            List<string> shown = Show();
            // Only tiles drawn with the highlighted100 texture count; each is added once, when
            // first seen lit, so the list keeps the robot's order however many polls a tile stays
            // lit.
            foreach( Match lit in shown.Select( line => Regex.Match( line, "callback=(\\d\\d) texture=highlighted100" ) ).Where( m => m.Success ) )
            {
                if( !route.Contains( lit.Groups[ 1 ].Value ) )
                {
                    route.Add( lit.Groups[ 1 ].Value );
                }
            }
            bool bRobo = shown.Contains( "object Robo: robo" );
            // The loop ends at the first poll without the robot after one with it, so polls taken
            // before the robot appears do not end the watch.
            if( bRoboSeen && !bRobo )
            {
                return route;
            }
            bRoboSeen |= bRobo;
        }
    }

    private void Draw( List<string> cells )
    {
        // The press that completed the last challenge holds until the pointer moves off a tile.
        Do( "leave " + cells[ 0 ] );
        // All the clicks go in one Do call, in route order, and the wait lets 0.1 s pass before
        // the result is read.
        Do( cells.Select( cell => "click " + cell ).ToArray() );
        Do( "wait 0.1" );
    }

    [Fact]
    public void CatchMeIfYouCanFailsAWrongCellAndTakesTheRouteCellForCell()
    {
        // The seed fixes the route, so the 4 x 4 board, the route below and the untouched state of
        // cell 32 hold only for seed 1.
        UnityEngine.Random.seed = 1;
        StartGame( "04_mem_catch_me_if_you_can" );
        List<string> route = WatchRoute();
        Assert.Equal( 16, Show().Count( line => line.StartsWith( "button Tile:" ) ) );
        // Along row 2 from column 0 to column 3, then down to row 3; cell 32 is off the route and
        // keeps its default texture.
        Assert.Equal( new[] { "20", "21", "22", "23", "33" }, route );
        Assert.True( Shows( "callback=32 texture=default" ) );
        // The corner at 23 cut across the other corner of its square.
        route[ 3 ] = "32";
        Draw( route );
        Assert.True( Shows( "object m_RightWrongIcon: m_TexFailed" ) );

        // Level 1: a 3 x 3 grid.
        Do( "wait 1" );
        route = WatchRoute();
        Assert.Equal( 9, Show().Count( line => line.StartsWith( "button Tile:" ) ) );
        // Replaying the watched route unchanged is judged right.
        Draw( route );
        Assert.True( Shows( "object m_RightWrongIcon: m_TexSuccess" ) );
    }

    [Fact]
    public void RouteHasTheAskedTurnsAndCrossesThreeQuarters()
    {
        // Each pair is a grid size and the number of turns asked of the path; every pair is tried
        // with seeds 0 to 19.
        foreach( int[] gridTurns in new[] { new[] { 3, 1 }, new[] { 4, 2 }, new[] { 5, 3 }, new[] { 6, 4 }, new[] { 7, 5 } } )
        {
            for( int iSeed = 0; iSeed < 20; iSeed++ )
            {
                UnityEngine.Random.seed = iSeed;
                int n = gridTurns[ 0 ];
                CatchMeIfYouCanPathfinder finder = new CatchMeIfYouCanPathfinder( n );
                finder.MakePath( gridTurns[ 1 ] );
                List<CatchMeIfYouCanPathfinder.Field> walk = new List<CatchMeIfYouCanPathfinder.Field>( finder.GetPath() );
                // The start and end go on either side of the path so the steps into and out of the
                // grid are checked too.
                walk.Insert( 0, finder.GetStart() );
                walk.Add( finder.GetEnd() );
                int iTurns = 0;
                HashSet<int> quarters = new HashSet<int>();
                for( int k = 1; k < walk.Count; k++ )
                {
                    int dx = walk[ k ].m_X - walk[ k - 1 ].m_X, dy = walk[ k ].m_Y - walk[ k - 1 ].m_Y;
                    Assert.Equal( 1, System.Math.Abs( dx ) + System.Math.Abs( dy ) );
                    // Only a change in dx is counted: steps are single cells and no cell repeats
                    // (checked below), so a switch between horizontal and vertical always changes
                    // dx, and a reversal along one line would repeat a cell.
                    if( k > 1 && ( dx != walk[ k - 1 ].m_X - walk[ k - 2 ].m_X ) )
                    {
                        iTurns++;
                    }
                    // The end must lie off the grid and every path cell on it; walk[0], the start,
                    // is never tested here since k starts at 1.
                    bool bInside = k < walk.Count - 1;
                    Assert.Equal( bInside, walk[ k ].m_X >= 0 && walk[ k ].m_X < n && walk[ k ].m_Y >= 0 && walk[ k ].m_Y < n );
                    // The quarter index is 2 for x past n / 2, plus 1 for y past it, with the
                    // middle row and column in the low halves: on a 5 grid n / 2 is 2, so (3, 1)
                    // is quarter 2 and (2, 2) quarter 0. The off-grid end counts too.
                    quarters.Add( ( walk[ k ].m_X <= n / 2 ? 0 : 2 ) + ( walk[ k ].m_Y <= n / 2 ? 0 : 1 ) );
                }
                Assert.Equal( gridTurns[ 1 ], iTurns );
                Assert.True( quarters.Count >= 3 );
                // No cell appears twice, start and end included.
                Assert.Equal( walk.Count, walk.Select( f => Cell( f.m_Y, f.m_X ) ).Distinct().Count() );
            }
        }
    }

    [Fact]
    public void ObstaclesStayOffTheRoute()
    {
        // 40 asks for more obstacles than the 36 cells of a 6 x 6 grid.
        foreach( int iObstacles in new[] { 5, 40 } )
        {
            UnityEngine.Random.seed = iObstacles;
            CatchMeIfYouCanPathfinder finder = new CatchMeIfYouCanPathfinder( 6 );
            finder.MakePath( 3 );
            HashSet<string> route = new HashSet<string>( finder.GetPath().Select( f => Cell( f.m_Y, f.m_X ) ) );
            List<CatchMeIfYouCanObstaclePlacer.Obstacle> obstacles = new CatchMeIfYouCanObstaclePlacer( 6 ).PlaceObstacles( finder.GetPath(), iObstacles );
            // At least one obstacle, and no more than asked or than the cells the path leaves
            // free: a 10-cell path leaves 26, so asking for 40 gives at most 26.
            Assert.InRange( obstacles.Count, 1, System.Math.Min( iObstacles, 36 - route.Count ) );
            Assert.Equal( obstacles.Count, obstacles.Select( o => Cell( o.m_Y, o.m_X ) ).Distinct().Count() );
            Assert.All( obstacles, o => Assert.True( o.m_X >= 0 && o.m_X < 6 && o.m_Y >= 0 && o.m_Y < 6 && !route.Contains( Cell( o.m_Y, o.m_X ) ) ) );
        }
    }

    // Each creature shows as six "object m_PartPlanes[c]: m_<Category>[variant]" lines: the father,
    // the mother, then the candidates as they stand, each followed by its button.
    private List<int[]> Creatures()
    {
        List<int> variants = Show().Where( line => line.StartsWith( "object m_PartPlanes" ) )
            .Select( line => line[ line.IndexOf( "]", line.IndexOf( ": " ) ) - 1 ] - '0' ).ToList();
        // Lines are cut into sixes in display order, so creature 0 is the father, 1 the mother and
        // the rest the candidates; leftover lines short of six are dropped.
        return Enumerable.Range( 0, variants.Count / 6 ).Select( k => variants.Skip( 6 * k ).Take( 6 ).ToArray() ).ToList();
    }

    [Fact]
    public void EvolutionTakesTheRealChildAndFailsAnother()
    {
        StartGame( "04_logic_evolution_revolution" );
        Do( "wait 0.6" );
        // Father, mother and three candidates.
        Assert.Equal( 5, Creatures().Count );
        Assert.True( Shows( "button m_InstanzeButton: ident=Child callback=2" ) );
        // The button with callback 0 is the real child wherever it stands (the next test checks
        // this), so this click succeeds and marks that button true.
        Do( "click 0", "wait 0.2" );
        Assert.True( Shows( "object m_RightWrongIcon: m_TexSuccess" ) );
        Assert.True( Shows( "callback=0 texture=m_TexTrue" ) );

        // After a second the next challenge is up; callback 1 is a wrong candidate, so the round
        // fails and that button shows false.
        Do( "wait 1", "click 1", "wait 0.2" );
        Assert.True( Shows( "object m_RightWrongIcon: m_TexFailed" ) );
        Assert.True( Shows( "callback=1 texture=m_TexFalse" ) );
    }

    // Level 2: two wrong children, each with two parts neither parent has.
    [Fact]
    public void TrueChildTakesEachPartFromAParentAndWrongOnesDifferInTheAskedParts()
    {
        StartGame( "04_logic_evolution_revolution" );
        for( int iChallenge = 0; iChallenge < 3; iChallenge++ )
        {
            Do( "wait 0.6" );
            List<int[]> creatures = Creatures();
            int[] father = creatures[ 0 ], mother = creatures[ 1 ];
            // For each candidate, the number of its six parts that match neither parent.
            int[] newParts = creatures.Skip( 2 ).Select( c => Enumerable.Range( 0, 6 ).Count( k => c[ k ] != father[ k ] && c[ k ] != mother[ k ] ) ).ToArray();
            // Sorted, one candidate has no new part and two have two each.
            Assert.Equal( new[] { 0, 2, 2 }, newParts.OrderBy( n => n ).ToArray() );
            List<string> buttons = Show().FindAll( line => line.StartsWith( "button m_InstanzeButton" ) );
            // Buttons come in the same order as the candidates, so this finds the real child's
            // button and checks that it calls back 0; that is why click 0 always chooses right,
            // whatever the layout.
            Assert.Contains( "callback=0 ", buttons[ System.Array.IndexOf( newParts, 0 ) ] );
            // Choosing right and waiting a second brings the next challenge.
            Do( "click 0", "wait 1" );
        }
    }
}
