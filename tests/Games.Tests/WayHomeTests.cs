using System.Collections.Generic;
using Xunit;

/// <summary>
/// The way home (05_mem_way_home), played through the start: the answer is the way the walk took
/// at the landmark whose picture is asked (the camera's clip while that landmark stands).
/// </summary>
public class WayHomeTests : FrameTest
{
    private static readonly Dictionary<string, string> s_Wrong = new Dictionary<string, string> { { "left", "right" }, { "right", "straight" }, { "straight", "left" } };

    [Fact]
    public void TheWayAtTheAskedLandmarkIsRightAnotherWrong()
    {
        UnityEngine.Random.seed = 4;
        StartGame( "05_mem_way_home" );
        Do( "click " + Walk(), "wait 0.2" );
        Assert.True( ShowsIcon( true ) );

        Do( "wait 1" );
        string strWay = Walk();
        Do( "click " + s_Wrong[ strWay ], "wait 0.2" );
        Assert.True( ShowsIcon( false ) );
        Assert.Contains( Show(), l => l.Contains( "ident=" + strWay + " " ) && l.EndsWith( "texture=m_TexTrue" ) );
    }

    // Up to level 5: longer walks, from level 3 with lookalike landmarks; the picture asked shows
    // the landmark the way was taken at.
    [Fact]
    public void EachAskedLandmarkGivesItsWayAtEachLevel()
    {
        UnityEngine.Random.seed = 1;
        StartGame( "05_mem_way_home" );
        int iLandmarks = 0;
        bool bLookalike = false;
        for( int i = 0; i < 10; i++ )
        {
            Dictionary<string, string> walk = new Dictionary<string, string>();
            Do( "click " + Walk( walk ), "wait 0.2" );
            Assert.True( ShowsIcon( true ) );
            iLandmarks = System.Math.Max( iLandmarks, walk.Count );
            bLookalike |= walk.ContainsKey( "m_SimilarObstacle2Tex[0]" ) || walk.ContainsKey( "m_SimilarObstacle2Tex[1]" ) || walk.ContainsKey( "m_SimilarObstacle2Tex[2]" );
            Do( "wait 1" );
        }
        Assert.True( iLandmarks > 5 );
        Assert.True( bLookalike );
        AssertScoredAndBackInMenu();
    }

    // Watches the walk (each landmark with the clip played while it stands) up to the question,
    // and gives the way at the landmark asked.
    private string Walk( Dictionary<string, string> walk = null )
    {
        walk = walk ?? new Dictionary<string, string>();
        List<string> screen = Until( s =>
        {
            string strCam = s.Find( l => l.StartsWith( "object m_FollowCam" ) );
            string strLandmark = s.Find( l => l.StartsWith( "object m_Obstacle:" ) );
            if( strCam.Contains( " playing " ) && strLandmark != null )
            {
                walk.TryAdd( strLandmark.Split( ": " )[ 1 ].Split( ' ' )[ 0 ], strCam.Split( " playing " )[ 1 ] );
            }
            return s.Exists( l => l.StartsWith( "button m_ButtonLeft" ) );
        }, 0.25f );
        return walk[ screen.Find( l => l.StartsWith( "object m_QuestionObject" ) ).Split( "picture of " )[ 1 ] ];
    }
}
