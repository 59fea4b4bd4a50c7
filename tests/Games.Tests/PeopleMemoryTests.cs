using System.Collections.Generic;
using Xunit;

/// <summary>
/// The people memory (02_mem_people_people), played through the start: the right button is the one
/// with the name of the figure that showed every feature the icons show.
/// </summary>
public class PeopleMemoryTests : FrameTest
{
    private int m_iMostIcons;

    [Fact]
    public void TheWantedFiguresNameIsRightAnotherWrong()
    {
        UnityEngine.Random.seed = 4;
        StartGame( "02_mem_people_people" );
        Do( "click person " + Answer( true ), "wait 0.2" );
        Assert.True( ShowsIcon( true ) );

        Do( "wait 1" );
        string strOther = Answer( false );
        Do( "click person " + strOther, "wait 0.2" );
        Assert.True( ShowsIcon( false ) );
        Assert.True( Shows( "callback=" + strOther + " texture=m_TexFalse" ) && Shows( "texture=m_TexTrue" ) );
    }

    // Up to level 5: more figures with more features, and up to three icons, each of a feature
    // the wanted figure showed.
    [Fact]
    public void TheIconsDescribeOnlyTheWantedFigureAtEachLevel()
    {
        UnityEngine.Random.seed = 2;
        StartGame( "02_mem_people_people" );
        for( int i = 0; i < 10; i++ )
        {
            Do( "click person " + Answer( true ), "wait 0.2" );
            Assert.True( ShowsIcon( true ) );
            Do( "wait 1" );
        }
        Assert.Equal( 3, m_iMostIcons );
        AssertScoredAndBackInMenu();
    }

    // Notes each figure's name and features while they show, then gives the callback of the button
    // with the name of the one figure that showed all icons (bWanted), else of another button.
    private string Answer( bool bWanted )
    {
        Dictionary<string, HashSet<string>> figures = new Dictionary<string, HashSet<string>>();
        List<string> screen = Until( s =>
        {
            HashSet<string> parts = null;
            foreach( string strLine in s )
            {
                if( strLine.StartsWith( "text Name: " ) )
                {
                    string strName = strLine.Split( '"' )[ 1 ];
                    parts = figures.TryGetValue( strName, out parts ) ? parts : figures[ strName ] = new HashSet<string>();
                }
                else if( parts != null && strLine.Contains( ": m_TexDisplay[" ) )
                {
                    parts.Add( strLine.Split( ": " )[ 1 ] );
                }
                else
                {
                    parts = null;
                }
            }
            return s.Exists( l => l.StartsWith( "button m_ButtonRef" ) );
        }, 0.25f );
        List<string> icons = screen.FindAll( l => l.StartsWith( "object m_Icons" ) ).ConvertAll( l => l.Split( ": " )[ 1 ] );
        m_iMostIcons = System.Math.Max( m_iMostIcons, icons.Count );
        List<string> wanted = new List<string>( figures.Keys ).FindAll( name => figures[ name ].IsSupersetOf( icons ) );
        Assert.Single( wanted );
        for( int i = 0; ; i++ )
        {
            if( screen[ i ].StartsWith( "button m_ButtonRef" ) && screen[ i + 1 ].Contains( "\"" + wanted[ 0 ] + "\"" ) == bWanted )
            {
                return screen[ i ].Split( "callback=" )[ 1 ].Split( ' ' )[ 0 ];
            }
        }
    }
}
