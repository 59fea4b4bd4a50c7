/*
 * Drives the start scene through the characters' bubbles using scripted clicks and waits. Results
 * are read back two ways: from the lines Show() lists, and from the profile handler that the
 * control center holds. Most tests first put data into the profile directly, then click a bubble
 * and compare the text ScreenText pulls from the m_ScreenText line. That text keeps its line
 * breaks written as a backslash and n. Prof's character state is read straight from its component.
 * The refusal messages of hidden bubbles are caught by redirecting the error stream.
 */
using System;
using System.Linq;
using Xunit;

/// <summary>
/// Prof's and Robo's bubbles, each opening its control-center screen, and the characters' guards.
/// </summary>
public class CharacterTests : PlayTest
{
    /// <summary>
    /// Evaluated on every use, so after the start scene is built again it returns the handler of
    /// the new control center, not a stale one.
    /// </summary>
    private WS_ProfileHandler Profile
    {
        get { return StartScene.m_ControlCenter.m_ProfileHandler; }
    }

    private string ScreenText()
    {
        // Only the first line that starts with the m_ScreenText label counts. If no text screen is
        // up, strLine stays null.
        string strLine = Show().Find( line => line.StartsWith( "text m_ScreenText:" ) );
        // Splitting on the double quote puts the quoted text at index 1. For example, text
        // m_ScreenText: "Buddies:\nEve" yields Buddies:\nEve. With no screen line the result is an
        // empty string, which the guard test relies on.
        return strLine == null ? "" : strLine.Split( '"' )[ 1 ];
    }

    [Fact]
    public void InviteAndBuddyListTheProfilesInvitationsAndBuddies()
    {
        // The invitation goes to the handler before the click, so the INVITE screen has an entry
        // to list. It is shown with today's date in yyyy-MM-dd form.
        Profile.BuddyListInvitationReceived( "Eve", 1 );
        Do( "click INVITE" );
        Assert.Equal( "Invitations:\\nEve " + DateTime.Now.ToString( "yyyy-MM-dd" ), ScreenText() );
        // Accepting with a user id makes Eve a buddy, so the BUDDY screen lists her name on its
        // own.
        Profile.BuddyInvitationAccepted( "Eve", "eve1" );
        Do( "click BUDDY" );
        Assert.Equal( "Buddies:\\nEve", ScreenText() );
        // Show() is a list of lines, so Contains asks for a line equal to the whole state text.
        Assert.Contains( "state: CS_BUDDYLIST WS_LOCAL_SESSION", Show() );
    }

    [Fact]
    public void TrophyRoomListsEachTrophyWithItsTierAndDate()
    {
        // Tier 2 of the buddy-count trophy gives two reached tiers, silver and bronze. Hence the
        // count of 2 and a dated line for each.
        Profile.SetAchievedTrophy( "socialBuddyCnt", 2, true );
        Do( "click TROPHY" );
        string strDate = DateTime.Now.ToString( "yyyy-MM-dd" );
        Assert.Equal( "Trophy tiers reached: 2\\nBuddies: Silver\\nSilver " + strDate + "\\nBronze " + strDate, ScreenText() );
        // Entering the trophy room is recorded as a side effect of the click alone.
        Assert.True( Profile.HasEnteredSection( "TROPHYROOM" ) );
    }

    [Fact]
    public void CasualListsTheCasualGamesWhichStartThem()
    {
        Do( "click CASUAL" );
        // Each casual game is a button line ending in callback=GAME, and exactly two are expected.
        Assert.Equal( 2, Show().Count( line => line.EndsWith( "callback=GAME" ) ) );
        Do( "click 01_casual_sudoku" );
        Assert.Contains( "state: CS_GAME WS_LOCAL_SESSION (game 01_casual_sudoku)", Show() );
    }

    // An online session scores the game double, not 14 / challenge count.
    [Fact]
    public void DuellPlaysTheNextGameAsAnOnlineSession()
    {
        Do( "click DUELL" );
        // DUELL does not start a game itself; it opens the category list with the session switched
        // to online.
        Assert.Contains( "state: CS_CATEGORYLIST WS_ONLINE_SESSION", Show() );
        // Picks the counting test and plays its three rounds. The waits between Done clicks set
        // how each answer is timed.
        Do( "click 06_daily_counting_test", "wait 5", "click Done", "wait 1.05", "wait 1", "click Done", "wait 1.05", "wait 10", "click Done" );
        Assert.Contains( "state: CS_GAME WS_ONLINE_SESSION (game 06_daily_counting_test)", Show() );
        Do( "wait 2" );
        // Traced: 120 * 2 + 102 * 2 - 25 * 2 = 240 + 204 - 50 = 394, so the line must read "Score:
        // 394".
        Assert.True( Shows( "\"Score: " + ( 120 * 2 + 102 * 2 - 25 * 2 ) + "\"" ) );
        // Once the result has shown, the control center is back in the menu and the session has
        // fallen back to local.
        Assert.Contains( "state: CS_MENU WS_LOCAL_SESSION", Show() );
    }

    [Fact]
    public void ProfShowsTheStatistics()
    {
        Profile.SetDailyPlayed();
        // With 1200 booked and 800 to go, the next rank starts at 2000. The best three list empty
        // places as 0.
        Profile.SetDaily( 1200 );
        Do( "click Prof" );
        Assert.Equal( "Player: Novice\\nRank score: 1200\\nPoints to the next rank: 800\\nDaily test best: 1200, 0, 0", ScreenText() );
        Assert.True( Profile.HasEnteredSection( "PLAYERSTATS" ) );
    }

    [Fact]
    public void ChallengePlaysTheWaitingOnlineChallengeAndStoresItsResult()
    {
        Do( "click CHALLENGE" );
        // With nothing set as available, CHALLENGE only shows this message.
        Assert.Equal( "No online challenge is waiting.", ScreenText() );
        Profile.setOnlineChallengeAvailable( "06_daily_counting_test" );
        Do( "click CHALLENGE" );
        Assert.True( StartScene.m_ControlCenter.OnlineChallengeRunning() );
        // Each Done comes half a second after its round starts. These answers end the challenge
        // with a score of 0.
        Do( "wait 0.5", "click Done", "wait 1.5", "click Done", "wait 1.5", "click Done", "wait 2" );
        // After the challenge ends it is neither running nor still offered.
        Assert.False( StartScene.m_ControlCenter.OnlineChallengeRunning() || Profile.isOnlineChallengeAvailable() );
        Assert.Equal( "06_daily_counting_test", Profile.loadOnlineChallengeData( "ident" ) );
        // Results are stored as strings under keys, so the score reads "0".
        Assert.Equal( "0", Profile.loadOnlineChallengeData( "score" ) );
        Assert.Equal( 1, Profile.GetAchievedTrophy( "socialParticipatedOnlineChallenges" ) );
    }

    // Each daily game answered at once (or let go) until the sequence ends.
    [Fact]
    public void DailyPlaysTheSixDailyGamesAndBooksTheirTotal()
    {
        // Fixes UnityEngine.Random so the daily games and their content come out the same on each
        // run.
        UnityEngine.Random.seed = 3;
        Do( "click DAILY" );
        Assert.Contains( "state: CS_GAME WS_DAILY_TEST (game 01_daily_stroop_test)", Show() );
        bool bIconAfterStroop = false;
        // Ends as soon as the control center leaves the sequence state. The bound of 300 rounds
        // keeps a sequence that never ends from hanging the run.
        for( int i = 0; i < 300 && StartScene.m_ControlCenter.IsSequenceState(); i++ )
        {
            // Clicks the answer buttons of all the daily games in one go, so whichever game is
            // current gets an answer, then waits half a second.
            Do( "click red", "click 0", "click zero", "click Done", "click finish", "wait 0.5" );
            // Becomes true once a right/wrong icon shows at a moment when the stroop test is no
            // longer listed, so a later game gave feedback.
            bIconAfterStroop |= !Shows( "01_daily_stroop_test" ) && Shows( "object m_RightWrongIcon: " );
        }
        Assert.True( bIconAfterStroop );
        // The final screen reads "Daily test total: N". Removing the label leaves N to parse.
        int iTotal = int.Parse( ScreenText().Replace( "Daily test total: ", "" ) );
        Assert.True( iTotal > 0 );
        Assert.Equal( iTotal, Profile.GetDailyHighscore( 0 ).score );
        Assert.Equal( 1, Profile.GetDailyTestsPlayed() );
        // All six daily game idents must be marked played.
        Assert.Equal( 6, new[] { "01_daily_stroop_test", "02_daily_scales", "03_daily_pos_neg_zero", "04_daily_count_cubes",
            "05_daily_word_memorization", "06_daily_counting_test" }.Count( strIdent => Profile.GetGamePlayed( strIdent ) ) );
    }

    [Fact]
    public void HelpWsShowsTheTutorialMovesThePropsOutAndOccupiesProf()
    {
        // The props are checked first so that their disappearance below is due to the tutorial.
        Assert.True( Shows( "object m_Props" ) );
        Do( "click HELP_WS" );
        Assert.StartsWith( "Welcome!", ScreenText() );
        Assert.False( Shows( "object m_Props" ) );
        // Prof is found by object name and its component by type name, to read the character state
        // directly.
        ProfControl prof = ( ProfControl )UnityEngine.GameObject.Find( "Prof" ).GetComponent( "ProfControl" );
        Assert.Equal( CHARACTERSTATE.CS_OCCUPIED, prof.m_eCharacterState );
        // Closing the tutorial must restore both the props and Prof's idle state.
        Do( "click CLOSE" );
        Assert.True( Shows( "object m_Props" ) );
        Assert.Equal( CHARACTERSTATE.CS_IDLE, prof.m_eCharacterState );
    }

    [Fact]
    public void EachHelpBubbleOpensItsMenuTutorial()
    {
        // The two arrays pair up by index. Each bubble ident opens the tutorial keyed Tutorial_
        // plus the entry at the same position, so both need the same length and order.
        string[] strIdents = { "HELP_TROPHY_CAT", "HELP_TROPHY_SUB", "HELP_STAT_OVER", "HELP_STAT_DEV", "HELP_STAT_DAT", "HELP_STAT_CAP",
            "HELP_STAT_CAL", "HELP_HIGHSCORE", "HELP_GL_GAM", "HELP_GL_CAT", "HELP_MULTIPLAYER", "HELP_BUDDY", "COMPARE_CAPACITY",
            "COMPARE_DEVELOPMENT", "COMPARE_HIGHSCORE" };
        string[] strTutorials = { "Trophy_Cat", "Trophy_Sub", "Stats_Over", "Stats_Dev", "Stats_Dat", "Stats_Cap", "Stats_Cal",
            "Highscore", "GL_Gam", "GL_Cat", "Multiplayer", "BuddyList", "Comp_Cap", "Comp_Dev", "Comp_High" };
        for( int i = 0; i < strIdents.Length; i++ )
        {
            Do( "click " + strIdents[ i ] );
            Assert.Contains( "state: CS_TUTORIAL WS_LOCAL_SESSION", Show() );
            // Real line breaks in the localized text are replaced with a backslash and n, to match
            // how the listing writes them.
            Assert.Equal( HelperFunctions.GetLocalization().GetLocalized( "Tutorial_" + strTutorials[ i ], "tutorial" ).Replace( "\n", "\\n" ), ScreenText() );
            // Rules out both sides being merely the key, as they would be if no text were found
            // and the key came back unchanged.
            Assert.NotEqual( "Tutorial_" + strTutorials[ i ], ScreenText() );
        }
    }

    // The game stands still under the text and goes on after it closes.
    [Fact]
    public void HelpAndScienceShowTheGamesTextsWhileItPauses()
    {
        StartGame( "06_daily_counting_test" );
        Do( "wait 1", "click HELP" );
        Assert.Equal( "Count silently to the number shown, then press Done.", ScreenText() );
        // While the help text is up the game's Done button is not visible, so the click reaches
        // nothing.
        Assert.Contains( "nothing visible", Do( "click Done" ) );
        Do( "wait 3", "click CLOSE", "click SCIENCE" );
        Assert.StartsWith( "Keeping a steady count", ScreenText() );
        Do( "click CLOSE", "wait 1.05" );
        // One second passed before HELP and 1.05 after CLOSE, so the timer reads 00:02. The three
        // seconds under the texts added nothing.
        Assert.True( Shows( "text m_Timer: \"00:02\"" ) );
    }

    [Fact]
    public void TheCharactersGuardsHoldInAGameAndHelpOutsideOne()
    {
        StartGame( "06_daily_counting_test" );
        // Both characters are clicked while the game runs, and neither may leave it.
        Do( "click Robo", "click Prof" );
        Assert.Contains( "state: CS_GAME WS_LOCAL_SESSION (game 06_daily_counting_test)", Show() );
        // No casual list appeared and the statistics section was never entered.
        Assert.False( Shows( "callback=GAME" ) || Profile.HasEnteredSection( "PLAYERSTATS" ) );

        // Outside a game the bubbles are hidden; pressed anyway, they are refused with a log line.
        Build();
        Assert.Contains( "nothing visible", Do( "click HELP" ) );
        ProfControl prof = ( ProfControl )UnityEngine.GameObject.Find( "Prof" ).GetComponent( "ProfControl" );
        // Standard error is redirected to a StringWriter so the refusal lines can be read. The
        // original writer is restored before any assertion runs.
        System.IO.TextWriter error = System.Console.Error;
        System.IO.StringWriter log = new System.IO.StringWriter();
        System.Console.SetError( log );
        // Calling ButtonRelease directly goes past the visibility check that the click above met.
        prof.ButtonRelease( "HELP", "" );
        prof.ButtonRelease( "SCIENCE", "" );
        System.Console.SetError( error );
        Assert.Contains( "Thought Bubble HELP should not be accessible", log.ToString() );
        Assert.Contains( "Thought Bubble SCIENCE should not be accessible", log.ToString() );
        // The empty screen text shows no help or science text was opened by the refused calls.
        Assert.Equal( "", ScreenText() );
        Assert.Contains( "state: CS_MENU WS_LOCAL_SESSION", Show() );
    }

    private void Build()
    {
        StartScene.Build( new string[ 0 ] );
    }
}
