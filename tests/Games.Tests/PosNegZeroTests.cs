using System.Collections.Generic;
using System.Linq;
using Xunit;

/// <summary>
/// The sign of the sum (03_daily_pos_neg_zero), and the generic difficulty steps played through it.
/// </summary>
public class PosNegZeroTests : PlayTest
{
    private const string IDENT = "03_daily_pos_neg_zero";

    private List<int> Numbers()
    {
        return Show().Where( l => l.StartsWith( "text m_TextReference" ) ).Select( l => int.Parse( l.Split( '"' )[ 1 ] ) ).ToList();
    }

    private string RightAnswer()
    {
        int iSum = Numbers().Sum();
        return iSum > 0 ? "pos" : ( iSum < 0 ? "neg" : "zero" );
    }

    // Clicks the answer, checks the icon, and waits for the next challenge.
    private void Answer( string strAnswer, bool bRight )
    {
        Do( "click " + strAnswer, "wait 0.1" );
        Assert.True( Shows( "object m_RightWrongIcon: " + ( bRight ? "m_TexSuccess" : "m_TexFailed" ) ) );
        Do( "wait 1" );
    }

    private void Answer( bool bRight )
    {
        string strRight = RightAnswer();
        Answer( bRight ? strRight : ( strRight == "pos" ? "neg" : "pos" ), bRight );
    }

    [Fact]
    public void RightAndWrongSignFromTheStart()
    {
        StartGame( IDENT );
        Assert.Equal( 4, Numbers().Count );
        Answer( RightAnswer(), true );
        Answer( RightAnswer() == "zero" ? "neg" : "zero", false );
    }

    // Level 2 counts down 10 s: the failed icon carries the time-out mark until the next challenge.
    [Fact]
    public void TimeOutMarksTheFailedIcon()
    {
        StartGame( IDENT );
        Do( "wait 10.2" );
        Assert.True( Shows( "object m_RightWrongIcon: m_TexFailed" ) && Shows( "object Icon_TimeOut: Icon_TimeOut" ) );
        Do( "wait 1" );
        Assert.False( Shows( "Icon_TimeOut" ) );
    }

    // Answered by the sign of the shown sum, every challenge is right; the numbers are distinct,
    // nonzero and within the level's range (9 at levels 2, 15 at level 3).
    [Fact]
    public void ShownNumbersSumToTheJudgedSignByKeys()
    {
        UnityEngine.Random.seed = 1;
        StartGame( IDENT );
        HashSet<string> answers = new HashSet<string>();
        for( int i = 0; i < 5; i++ )
        {
            List<int> numbers = Numbers();
            int iRange = numbers.Count == 4 ? 9 : 15;
            Assert.True( numbers.Distinct().Count() == numbers.Count && numbers.All( n => n != 0 && n >= -iRange && n <= iRange ) );
            string strRight = RightAnswer();
            answers.Add( strRight );
            Do( "type " + ( strRight == "pos" ? "+" : ( strRight == "neg" ? "-" : "0" ) ), "wait 0.1" );
            Assert.True( Shows( "object m_RightWrongIcon: m_TexSuccess" ) );
            Do( "wait 1" );
        }
        Assert.Equal( 3, answers.Count );
    }

    [Fact]
    public void EachWrongAnswerFails()
    {
        UnityEngine.Random.seed = 1;
        StartGame( IDENT );
        List<string> unused = new List<string> { "pos", "neg", "zero" };
        while( unused.Count > 0 )
        {
            string strRight = RightAnswer();
            string strWrong = unused.Concat( new string[] { "pos", "neg" } ).First( s => s != strRight );
            unused.Remove( strWrong );
            Answer( strWrong, false );
        }
    }

    // Level 2 shows 4 numbers, level 1 3, level 3 5; a level-5 player stays at 5.
    [Fact]
    public void GenericDifficultyStepsUpAfterTheStreakAndDownAfterAFailure()
    {
        StartGame( IDENT );
        Answer( true );
        Answer( true );
        Assert.Equal( 4, Numbers().Count );
        Answer( true );
        Assert.Equal( 5, Numbers().Count );
        Answer( false );
        Assert.Equal( 4, Numbers().Count );
        Answer( false );
        Do( "wait 2" );
        Assert.True( Shows( "text m_ResultScreen: \"Score:" ) );
        Assert.Contains( "state: CS_MENU WS_LOCAL_SESSION", Show() );

        StartGame( IDENT );
        Answer( false );
        Answer( false );
        Assert.Equal( 3, Numbers().Count );
        StartScene.m_GameMgr.GetGame().SetDifficulty( 5, 5 );
        Answer( true );
        Answer( true );
        Do( "click " + RightAnswer() );
        Assert.Equal( 5, StartScene.m_GameMgr.GetGame().GetDifficulty() );
    }
}
