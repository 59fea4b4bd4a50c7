using System.Collections.Generic;
using Xunit;

/// <summary>
/// The form counting, played from the start: the question, and the objects (four layers each, the
/// first named m_ObjectReference[0]) with a texture named after its colour and shape; the answer
/// goes in on the numpad.
/// </summary>
public class FormCountingTests : PlayTest
{
    private const string IDENT = "02_logic_form_counting";

    // How many objects have any of the asked attributes ("both": all of them); a second count
    // adds up each attribute's objects apart.
    private int Count( out int iSum )
    {
        List<string> shown = Show();
        string strQuestion = shown.Find( line => line.Contains( "How many objects are " ) );
        strQuestion = strQuestion.Substring( strQuestion.IndexOf( " are " ) + 5 ).Split( '?' )[ 0 ];
        bool bBoth = strQuestion.StartsWith( "both " );
        string[] strAttribs = strQuestion.Replace( "both ", "" ).Replace( "triangular", "triangle" ).Replace( "round", "circle" )
            .Replace( "star-shaped", "star" ).Replace( "rotating", "turning" ).Split( new string[] { " or ", " and " }, System.StringSplitOptions.None );
        int iCount = 0;
        iSum = 0;
        foreach( string strLine in shown.FindAll( line => line.StartsWith( "object m_ObjectReference[0]: " ) ) )
        {
            List<string> words = new List<string>( strLine.Split( ' ' ) );
            int iHits = System.Array.FindAll( strAttribs, words.Contains ).Length;
            iSum += iHits;
            iCount += ( bBoth ? iHits == strAttribs.Length : iHits > 0 ) ? 1 : 0;
        }
        return iCount;
    }

    [Fact]
    public void TheRightCountWinsAnotherOfItsDigitsLoses()
    {
        UnityEngine.Random.seed = 1;
        StartGame( IDENT );
        Do( "wait 1" );
        int iSum;
        Type( Count( out iSum ) );
        Assert.True( Shows( "object m_RightWrongIcon: m_TexSuccess" ) );

        Do( "wait 1.5" );
        Assert.False( Shows( "m_RightAnswerDisplay" ) );
        int iRight = Count( out iSum );
        Type( ( iRight + 1 ) % 10 );
        Assert.True( Shows( "object m_RightWrongIcon: m_TexFailed" ) );
        Assert.True( Shows( "text m_RightAnswerDisplay: \"" + iRight + "\"" ) );
    }

    // A whole game: from level 3 on, objects jump, pulse or turn, and each question is judged by
    // what show names; at the second question on a motion, a count one off fails.
    [Fact]
    public void AMotionQuestionIsJudgedByTheMotionsShown()
    {
        UnityEngine.Random.seed = 16;
        StartGame( IDENT );
        int iSum;
        int iMotionQuestions = 0;
        for( int i = 0; i < 10; i++ )
        {
            Do( "wait 1" );
            bool bMotion = System.Text.RegularExpressions.Regex.IsMatch( Show().Find( line => line.Contains( "How many objects are " ) ), "jumping|pulsing|rotating" );
            int iRight = Count( out iSum );
            if( bMotion && ++iMotionQuestions == 2 )
            {
                Type( iRight + 1 );
                Assert.True( Shows( "object m_RightWrongIcon: m_TexFailed" ) );
                Assert.True( Shows( "text m_RightAnswerDisplay: \"" + iRight + "\"" ) );
            }
            else
            {
                Type( iRight );
                Assert.True( Shows( "object m_RightWrongIcon: m_TexSuccess" ) );
            }
            Do( "wait 0.5" );
        }
        Assert.True( iMotionQuestions >= 2 );
    }

    // A red circle asked "red or round" counts once.
    [Fact]
    public void AnObjectWithBothAttributesCountsOnce()
    {
        UnityEngine.Random.seed = 3;
        StartGame( IDENT );
        Do( "wait 1" );
        int iSum;
        int iRight = Count( out iSum );
        Assert.True( iSum > iRight );
        Type( iRight );
        Assert.True( Shows( "object m_RightWrongIcon: m_TexSuccess" ) );
    }

    // Nine wins reach level 5, whose last challenge here asks for 10: a first digit is not judged,
    // a second that makes another number fails. From level 4 on, some questions ask for both.
    [Fact]
    public void ATwoDigitAnswerIsJudgedAtItsSecondDigit()
    {
        UnityEngine.Random.seed = 69;
        StartGame( IDENT );
        int iSum;
        bool bBoth = false;
        for( int i = 0; i < 9; i++ )
        {
            Do( "wait 1" );
            bBoth |= Shows( " both " );
            Type( Count( out iSum ) );
            Assert.True( Shows( "object m_RightWrongIcon: m_TexSuccess" ) );
            Do( "wait 0.5" );
        }
        Do( "wait 1" );
        Assert.True( bBoth );
        Assert.Equal( 10, Count( out iSum ) );
        Do( "click 1", "wait 0.2" );
        Assert.False( Shows( "object m_RightWrongIcon" ) );
        Do( "click 3", "wait 0.2" );
        Assert.True( Shows( "object m_RightWrongIcon: m_TexFailed" ) );
        Assert.True( Shows( "text m_RightAnswerDisplay: \"10\"" ) );
        Do( "wait 2" );
        Assert.True( Shows( "\"Score:" ) );
        Assert.Contains( "state: CS_MENU WS_LOCAL_SESSION", Show() );
    }
}
