using System.Collections.Generic;
using Xunit;

/// <summary>
/// The car race (01_vis_car_race), played through the start: the finishing place is one more than
/// the cars ahead on the grid, plus one for each car that passes, less one for each car passed.
/// </summary>
public class CarRaceTests : FrameTest
{
    private int m_iGridCars;
    private int m_iDoubles;

    [Fact]
    public void TheFinishingPlaceIsRightAnotherWrong()
    {
        UnityEngine.Random.seed = 7;
        StartGame( "01_vis_car_race" );
        Do( "click Key" + Race(), "wait 0.2" );
        Assert.True( ShowsIcon( true ) );

        Do( "wait 1" );
        int iPlace = Race();
        Do( "click Key" + ( iPlace % 6 + 1 ), "wait 0.2" );
        Assert.True( ShowsIcon( false ) );
        Assert.True( Shows( "text m_RightAnswerDisplay: \"" + iPlace + "\"" ) );
    }

    // Up to level 5: nine cars from level 3, two cars of one kind in a slot from level 4, the
    // second starting a third into the slot.
    [Fact]
    public void EveryCarSeenCountsForThePlaceAtEachLevel()
    {
        UnityEngine.Random.seed = 3;
        StartGame( "01_vis_car_race" );
        for( int i = 0; i < 10; i++ )
        {
            Do( "click Key" + Race(), "wait 0.2" );
            Assert.True( ShowsIcon( true ) );
            Do( "wait 1" );
        }
        Assert.Equal( 8, m_iGridCars );
        Assert.True( m_iDoubles > 0 );
        AssertScoredAndBackInMenu();
    }

    // Six wins reach level 4; seed 2 has a second car queued in the first slot of the seventh
    // race, aborted as that slot begins. The next race shows only its own cars.
    [Fact]
    public void AfterAnEarlyAbortTheNextRaceShowsOnlyItsOwnCars()
    {
        UnityEngine.Random.seed = 2;
        StartGame( "01_vis_car_race" );
        for( int i = 0; i < 6; i++ )
        {
            Do( "click Key" + Race(), "wait 1.2" );
        }
        Until( screen => screen.Exists( l => l.Contains( "pass" ) ) );
        Do( "click abort", "wait 1.2" );
        Do( "click Key" + Race(), "wait 0.2" );
        Assert.True( ShowsIcon( true ) );
    }

    // Watches one race to the numpad and gives the finishing place.
    private int Race()
    {
        HashSet<string> ahead = new HashSet<string>();
        HashSet<string> before = new HashSet<string>();
        int iPlace = 1;
        Until( screen =>
        {
            HashSet<string> now = new HashSet<string>();
            foreach( string strLine in screen )
            {
                string strName = strLine.Split( ':' )[ 0 ];
                now.Add( strName );
                bool bNew = !before.Contains( strName );
                iPlace += strName.EndsWith( "(ahead of you)" ) && ahead.Add( strName ) ? 1 : 0;
                iPlace += bNew && strName.EndsWith( "(passes you)" ) ? 1 : ( bNew && strName.EndsWith( "(you pass it)" ) ? -1 : 0 );
                m_iDoubles += bNew && strName.Contains( "S[1]" ) && now.Contains( strName.Replace( "S[1]", "S[0]" ) ) ? 1 : 0;
            }
            before = now;
            m_iGridCars = System.Math.Max( m_iGridCars, screen.FindAll( l => l.StartsWith( "object m_CarsR" ) ).Count );
            return screen.Exists( l => l.StartsWith( "button Key1" ) );
        } );
        return iPlace;
    }
}
