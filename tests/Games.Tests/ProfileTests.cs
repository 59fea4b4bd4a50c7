/*
 * Each test drives the active handler, then usually restarts, so any value read afterwards must
 * have come back from the profile folder. Restart rebuilds the start scene, logging in as Player
 * or, with null, with the profile played last. SetSavedDate edits profile.xml on disk and then has
 * the handler load it again, which lets the date tests act as if a day or more had passed.
 * SavedStreak reads the file rather than the handler, so it checks what was written.
 */
using System;
using System.IO;
using System.Xml;
using Xunit;

/// <summary>
/// The player profiles: each group of the profile handler's jobs through the handler the start
/// logs in with (a new profile "Player" in a fresh folder), read back after starting again; then
/// the rules they rest on.
/// </summary>
public class ProfileTests : PlayTest
{
    private const string COUNTING = "06_daily_counting_test";

    private WS_ProfileHandler H
    {
        get { return StartScene.m_ControlCenter.m_ProfileHandler; }
    }

    // Quit and start again, logging in with the profile named (null: the one played last).
    private void Restart( string strProfile = "Player" )
    {
        StartScene.Build( strProfile == null ? new string[ 0 ] : new string[] { strProfile } );
    }

    // Sets a date of the saved profile, as if it had been stored that long ago, and loads it again.
    private void SetSavedDate( string strPath, DateTime date )
    {
        // The path is an XPath below the profile root, for example m_lastDailyPlayed or
        // m_sectionLastEntered/item[@key='HIGHSCORES'].
        string strFile = WS_ProfileHelper.PROFILES_DIR + "Player/profile.xml";
        XmlDocument doc = new XmlDocument();
        doc.Load( strFile );
        // If the path matches no node, SelectSingleNode returns null and this line throws. The
        // date is written in round-trip "o" form.
        doc.SelectSingleNode( "profile/" + strPath ).InnerText = date.ToString( "o" );
        doc.Save( strFile );
        // The file is saved before this call, so loading the profile picks up the edited date.
        H.SetActiveProfile( "Player" );
    }

    private int SavedStreak()
    {
        return WS_ProfileIO.LoadProfile( "Player" ).m_dailyPlayedSteadily;
    }

    [Fact]
    public void CountingTestBooksTopScoresAndDifficultyThatComeBackAfterARestart()
    {
        StartGame( COUNTING );
        // Three rounds, each answered after five seconds and followed by the pause before the
        // next.
        Do( "wait 5", "click Done", "wait 2.05", "wait 5", "click Done", "wait 2.05", "wait 5", "click Done", "wait 2" );
        // For a line of the form text m_ResultScreen: "Score: N", splitting on spaces and quotes
        // gives text, m_ResultScreen:, an empty piece, Score: and N. N is therefore piece 4.
        string strScore = Show().Find( line => line.StartsWith( "text m_ResultScreen" ) ).Split( ' ', '"' )[ 4 ];
        // Best lists the top three, with 0 for empty places. The level pair reads 2 and 5, and the
        // same 2 and 5 come back from the handler after the restart.
        Assert.True( Shows( "\"Best: " + strScore + ", 0, 0\\nLevel, highest: 2, 5\"" ) );

        // Quitting first ends the game, so the restart reads what the end of the game stored.
        Do( "quit" );
        Restart();
        Assert.Equal( strScore, H.GetGameData( COUNTING, "top1" ) );
        Assert.Equal( 2, H.GetDifficultyArea( COUNTING ) );
        Assert.True( H.GetGamePlayed( COUNTING ) );
        Assert.Equal( COUNTING, H.GetLastGamePlayed() );

        // Three answers too early: each takes the highest level one down from the 5 stored.
        StartGame( COUNTING );
        Do( "wait 0.5", "click Done", "wait 1.5", "click Done", "wait 1.5", "click Done", "wait 2" );
        // Three early answers take the highest level from 5 to 4, 3 and then 2. The best score
        // stays as it was.
        Assert.True( Shows( "\"Best: " + strScore + ", 0, 0\\nLevel, highest: 2, 2\"" ) );
        // Both plays booked a score, so two entries are listed.
        Assert.Equal( 2, H.GetScores( COUNTING ).Length );
    }

    // Each game played to its result counts: ten earn the bronze trophy for exercises.
    [Fact]
    public void TenGamesPlayedEarnTheExercisesTrophy()
    {
        for( int i = 0; i < 10; i++ )
        {
            StartGame( COUNTING );
            // Each play answers early three times and waits until the result.
            Do( "wait 0.5", "click Done", "wait 1.5", "click Done", "wait 1.5", "click Done", "wait 2" );
        }
        Do( "click TROPHY" );
        Assert.True( Shows( "Exercises played: Bronze" ) );
        Profile saved = WS_ProfileIO.LoadProfile( "Player" );
        // The counter and the list of games played both reach ten. All ten plays were of one game,
        // so the list holds plays, not distinct games.
        Assert.Equal( 10, saved.m_exercisesPlayed );
        Assert.Equal( 10, saved.m_GamePlayed.Count );
    }

    [Fact]
    public void GameDataIsSetAndGamesUnlock()
    {
        // A new profile reads "0" for the car race and "1" for the counting test. After
        // UnlockAllGames the car race reads "1" too, so "1" is the playable value.
        Assert.Equal( "0", H.GetGameData( "01_vis_car_race", "locked" ) );
        Assert.Equal( "1", H.GetGameData( COUNTING, "locked" ) );
        H.SetGameData( COUNTING, "highscore", "70" );
        H.SetGameData( COUNTING, "cat", "daily" );
        H.SetDifficultyArea( COUNTING, 4 );
        // The current and the highest difficulty area are stored apart and both outlast the
        // restart.
        H.SetHighestDA( COUNTING, 5 );
        H.UnlockAllGames();
        Restart();
        Assert.Equal( "1", H.GetGameData( "01_vis_car_race", "locked" ) );
        Assert.Equal( "70", H.GetGameData( COUNTING, "highscore" ) );
        Assert.Equal( "daily", H.GetGameData( COUNTING, "cat" ) );
        Assert.Equal( 4, H.GetDifficultyArea( COUNTING ) );
        Assert.Equal( 5, H.GetHighestDA( COUNTING ) );
    }

    [Fact]
    public void ProfilesAreCreatedSelectedDeletedAndTheLastPlayedLogsIn()
    {
        // A fresh start logs in with the new profile named Player.
        Assert.Equal( "Player", H.GetActiveProfile() );
        // CreateProfile makes Ann active, so the city is written to her data.
        H.CreateProfile( "Ann" );
        H.SetUserData( "city", "Oslo" );
        H.UserLoggedIn();
        // Index 0 selects Player again, whose city is empty. Player is at 0 and Ann at 1.
        Assert.True( H.SetActiveProfile( 0 ) );
        Assert.Equal( "", H.GetUserData( "city" ) );
        Restart( null );
        // After UserLoggedIn, Ann is the profile a restart without a name logs in with.
        Assert.Equal( "Ann", H.GetActiveProfile() );
        Assert.Equal( "Oslo", H.GetUserData( "city" ) );
        Assert.Equal( 2, H.GetProfileQuantity() );
        // Ann, at index 1, was played later than Player.
        Assert.True( H.GetLastPlayed( 1 ) > H.GetLastPlayed( 0 ) );

        // A deleted profile stays deleted, though a setter follows.
        H.DeleteProfile();
        H.SetUserData( "city", "Rome" );
        Restart( null );
        Assert.False( H.ProfileExists( "Ann" ) );
        // With Ann gone, a restart without a name lands on Player.
        Assert.Equal( "Player", H.GetActiveProfile() );

        // A guest is never listed nor saved, and sees gold and top scores everywhere.
        H.CreateTemporaryProfile();
        H.SetScore( COUNTING, 10 );
        Assert.True( H.IsTemporaryProfile() );
        // Index 2 is the third top place, which reads 999999 even though a score of 10 was set.
        Assert.Equal( 999999, H.GetTopScores( COUNTING )[ 2 ].score );
        Assert.Equal( 3, H.GetAchievedTrophy( "socialWonDuels" ) );
        Assert.Equal( 1, H.GetProfileQuantity() );
        // Only Player's folder exists, so the guest wrote none.
        Assert.Single( Directory.GetDirectories( WS_ProfileHelper.PROFILES_DIR ) );
    }

    [Fact]
    public void PersonalDataAndTheDataQuestionsComeBackLocalized()
    {
        // Country is the first data question offered. Once it is marked asked, the next offered is
        // city.
        Assert.Equal( "country", H.CheckPlayerDataQuestionAvailable() );
        // Values go in as idents and come back localized. The raw country ident stays readable
        // under country_ident.
        H.SetUserData( "country", "country_gb" );
        H.SetUserData( "gender", "gender_female" );
        H.SetUserData( "color", "2" );
        H.SetUserData( "birthdate", "24/12/1990" );
        H.SetUserData( "age", "35" );
        H.SetPlayerDataQuestionAsked( "country" );
        Restart();
        Assert.Equal( "United Kingdom", H.GetUserData( "country" ) );
        Assert.Equal( "country_gb", H.GetUserData( "country_ident" ) );
        Assert.Equal( "female", H.GetUserData( "gender" ) );
        Assert.Equal( "Yellow", H.GetUserData( "color" ) );
        // The birthdate is read back under the birthdate_partial key.
        Assert.Equal( "24/12/1990", H.GetUserData( "birthdate_partial" ) );
        Assert.Equal( "35", H.GetUserData( "age" ) );
        Assert.Equal( "city", H.CheckPlayerDataQuestionAvailable() );
        Assert.True( H.GetLastPlayerDataQuestionAsked() > DateTime.Now.AddMinutes( -1 ) );
    }

    [Fact]
    public void DailyTestResultsAreKept()
    {
        // A new profile has the daily test available and not yet played.
        Assert.True( H.IsDailyAvailable() );
        Assert.False( H.DailyTestPlayed() );
        H.SetDailyPlayed();
        H.SetDaily( 4000 );
        Restart();
        // The played state was saved, so after the restart the daily test stays unavailable.
        Assert.False( H.IsDailyAvailable() );
        Assert.True( H.DailyTestPlayed() );
        Assert.Equal( 4000, H.GetDailyHighscore( 0 ).score );
        Assert.Equal( 1, H.GetDailyTestsPlayed() );
        // The list of daily scores and the highscore carry the same date.
        Assert.Equal( H.GetDailyScores()[ 0 ].datum, H.GetDailyHighscore( 0 ).datum );
        // The first daily played makes a streak of 1.
        Assert.Equal( 1, SavedStreak() );
    }

    [Fact]
    public void DailyStreakGoesOnAfterYesterdayAndRestartsAfterAMissedDay()
    {
        H.SetDailyPlayed();
        H.SetDaily( 100 );
        // With the last daily moved back one day, today's play follows yesterday's and the streak
        // becomes 2.
        SetSavedDate( "m_lastDailyPlayed", DateTime.Now.AddDays( -1 ) );
        H.SetDailyPlayed();
        H.SetDaily( 100 );
        Assert.Equal( 2, SavedStreak() );
        // Moved back two days, a day was missed, so the next play restarts the streak at 1.
        SetSavedDate( "m_lastDailyPlayed", DateTime.Now.AddDays( -2 ) );
        H.SetDailyPlayed();
        H.SetDaily( 100 );
        Assert.Equal( 1, SavedStreak() );
    }

    // Prof offers the daily test once a day, after a restart too; played the next day, the streak
    // goes on.
    [Fact]
    public void DailyTestIsOfferedOnceADay()
    {
        // The seed makes both passes play the same games.
        UnityEngine.Random.seed = 3;
        for( int iDay = 1; iDay <= 2; iDay++ )
        {
            Do( "click DAILY" );
            for( int i = 0; i < 300 && StartScene.m_ControlCenter.IsSequenceState(); i++ )
            {
                Do( "click red", "click 0", "click zero", "click Done", "click finish", "wait 0.5" );
            }
            // Right after the sequence, and again after a restart, DAILY is hidden.
            Assert.Contains( "nothing visible", Do( "click DAILY" ) );
            Restart();
            Assert.Contains( "nothing visible", Do( "click DAILY" ) );
            // Pass 1 expects a streak of 1, pass 2 a streak of 2.
            Assert.Equal( iDay, SavedStreak() );
            // Dating the last play back a day and restarting makes the next pass count as the
            // following day.
            SetSavedDate( "m_lastDailyPlayed", DateTime.Now.AddDays( -1 ) );
            Restart();
        }
    }

    [Fact]
    public void TopThreeTakeOnlyAStrictlyGreaterScore()
    {
        H.SetScore( COUNTING, 50 );
        DateTime first = H.GetTopScores( COUNTING )[ 0 ].datum;
        // Traced: 50 gives 50, -, -. A second 50 is not greater, so it goes below: 50, 50, -. Then
        // 80 gives 80, 50, 50, and 0 takes no place.
        H.SetScore( COUNTING, 50 );
        H.SetScore( COUNTING, 80 );
        H.SetScore( COUNTING, 0 );
        ScoreData[] top3 = H.GetTopScores( COUNTING );
        Assert.Equal( new int[] { 80, 50, 50 }, new int[] { top3[ 0 ].score, top3[ 1 ].score, top3[ 2 ].score } );
        // The first 50 kept its place and date, now one below 80.
        Assert.Equal( first, top3[ 1 ].datum );
        // All four scores are listed, including the 0 that reached no top place.
        Assert.Equal( 4, H.GetScores( COUNTING ).Length );
    }

    [Fact]
    public void StatisticsAndTheLastTenGamesAreKept()
    {
        // Three arrays of 10, 4 and 7 entries: all time, last four weeks and last seven days, as
        // the reads after the restart index them.
        H.SetGameStats( COUNTING, new int[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10 }, new int[] { 4, 3, 2, 1 }, new int[] { 7, 6, 5, 4, 3, 2, 1 } );
        // The first array is the all-time one and the second the current one, as the reads below
        // show.
        H.SetCapacityStats( new int[] { 10, 20 }, new int[] { 30, 40 } );
        for( int i = 0; i < 11; i++ )
        {
            // Eleven plays are booked, but only the last ten are kept.
            H.GamePlayed();
        }
        Restart();
        Assert.Equal( 10, H.GetGameStatsAlltime( COUNTING )[ 9 ] );
        Assert.Equal( 1, H.GetGameStatsLast4Weeks( COUNTING )[ 3 ] );
        Assert.Equal( 7, H.GetGameStatsLast7Days( COUNTING )[ 0 ] );
        // A game never given statistics reads seven zeros.
        Assert.Equal( new int[ 7 ], H.GetGameStatsLast7Days( "03_calc_change" ) );
        Assert.Equal( new int[] { 30, 40 }, H.GetCapacityStatsCurrent() );
        Assert.Equal( 20, H.GetCapacityStatsAlltime()[ 1 ] );
        Assert.Equal( 10, H.GetGamePlayed().Length );
    }

    [Fact]
    public void TrophiesComeFromCountersAndUnlockTheTrophyForTrophies()
    {
        H.IncWonDuels();
        H.setAchievedGameTrophy( "01_casual_sudoku", 2 );
        Restart();
        Assert.Equal( 1, H.GetAchievedTrophy( "socialWonDuels" ) );
        Assert.Equal( 2, H.getAchievedGameTrophy( "01_casual_sudoku" ) );
        // The bronze dates are two: one for the won duel and one for sudoku, whose tier 2 includes
        // bronze.
        Assert.Equal( 2, H.GetTrophyDates( 1 ).Length );
        // Three tiers are not enough for the trophy for trophies.
        Assert.Equal( 0, H.GetAchievedTrophy( "achievementTrophiesUnlocked" ) );

        // Five tiers reach the trophy for unlocked trophies, whose own tier counts too.
        H.setAchievedGameTrophy( "02_casual_brainstorm", 2 );
        // Traced: 1 duel tier + 2 sudoku + 2 brainstorm = 5 tiers, which gives tier 1 of the
        // trophy for trophies.
        Assert.Equal( 1, H.GetAchievedTrophy( "achievementTrophiesUnlocked" ) );
        // The five tiers plus that trophy's own tier make 6.
        Assert.Equal( 6, H.GetTrophyCount() );
    }

    [Fact]
    public void TrophyTiersAreCumulativeAndKeepTheirFirstDate()
    {
        H.setAchievedGameTrophy( "01_casual_sudoku", 3 );
        // Tier 3 brings its two lower tiers with it, giving three in all, with one date at tier 2.
        Assert.Equal( 3, H.GetTrophyCount() );
        Assert.Single( H.GetTrophyDates( 2 ) );
        DateTime bronze = H.GetTrophyDates( 1 )[ 0 ];
        // Setting a lower tier later lowers nothing and leaves bronze's first date unchanged.
        H.setAchievedGameTrophy( "01_casual_sudoku", 1 );
        Assert.Equal( 3, H.getAchievedGameTrophy( "01_casual_sudoku" ) );
        Assert.Equal( 3, H.GetTrophyCount() );
        Assert.Equal( bronze, H.GetTrophyDates( 1 )[ 0 ] );
    }

    [Fact]
    public void RankNamesAndIconsFollowTheDailyBest()
    {
        H.SetDailyPlayed();
        H.SetDaily( 5000 );
        H.SetUserData( "icon", "3" );
        Restart();
        // A daily best of 5000 is rank 5. With 500 to go, the next rank starts at 5500.
        Assert.Equal( 5, H.GetRank() );
        Assert.Equal( "Puzzler", H.GetPlayerRankName() );
        // The icon name carries the rank as its index, and the player icon carries the stored icon
        // value.
        Assert.Equal( "m_PlayerRankIcons[5]", H.GetPlayerRankIcon().name );
        Assert.Equal( 500, H.GetScoresToNextRank() );
        Assert.Equal( "m_PlayerIcons[3]", H.GetPlayerIcon().name );
    }

    [Fact]
    public void RankTableRunsFromZeroToFifteen()
    {
        // Traced: -5, 0 and 999 give 0, 1000 gives 1, 8999 gives 14, and 9000 and 20000 stay at
        // 15.
        Assert.Equal( new int[] { 0, 0, 0, 1, 14, 15, 15 }, Array.ConvertAll( new int[] { -5, 0, 999, 1000, 8999, 9000, 20000 }, H.GetRankByScore ) );
        // Ranks out of range give the icons at the ends: -1 gives icon 0 and 16 gives icon 15.
        Assert.Equal( "m_PlayerRankIcons[0]", H.GetPlayerRankIconByRank( -1 ).name );
        Assert.Equal( "m_PlayerRankIcons[15]", H.GetPlayerRankIconByRank( 16 ).name );
        Assert.Equal( "Genius", H.GetPlayerRankName( 15 ) );
    }

    [Fact]
    public void AwarenessQuestionsWaitAMonthAfterARightAnswer()
    {
        // A new profile can be asked all 20 questions.
        Assert.Equal( 20, H.GetPossibleAwarenessQuestions().Length );
        H.AwarenessQuestionAsked( 2, true );
        H.AwarenessQuestionAsked( 1, true );
        H.AwarenessQuestionAsked();
        H.StoreJacketColor( "red" );
        Restart();
        int[] possible = H.GetPossibleAwarenessQuestions();
        // Questions 2 and 1, answered right, are no longer possible after the restart.
        Assert.DoesNotContain( 2, possible );
        Assert.DoesNotContain( 1, possible );
        H.AwarenessQuestionAsked( 3, false );
        Assert.Contains( 1, H.GetPossibleAwarenessQuestions() );
        // Only the two right answers count; the wrong one to question 3 adds none.
        Assert.Equal( 2, H.GetAwarenessQuestionsCorrectAnswers() );
        Assert.Equal( "red", H.GetJacketColor() );
        Assert.True( H.GetAwarenessQuestionAsked() > DateTime.Now.AddMinutes( -1 ) );
    }

    [Fact]
    public void SectionsAreRememberedAndTheRemindersFallBackToChance()
    {
        H.SectionEntered( "GAMESLIST" );
        Restart();
        // Only the section actually entered is remembered, with a time from the last minute.
        Assert.True( H.HasEnteredSection( "GAMESLIST" ) );
        Assert.False( H.HasEnteredSection( "TROPHYROOM" ) );
        Assert.True( H.LastSectionEnterDateTime( "GAMESLIST" ) > DateTime.Now.AddMinutes( -1 ) );

        // No section is a day old: a draw above 50 (seed 2: 77) reminds of the rank (1), one up to
        // 50 (seed 1: 24) of the games to play before the next unlocks (0), none once all are played.
        UnityEngine.Random.seed = 2;
        Assert.Equal( 1, H.CheckReminderAvailable() );
        UnityEngine.Random.seed = 1;
        Assert.Equal( 0, H.CheckReminderAvailable() );
        foreach( string strIdent in GameConfigContainer.ReadGameIdents( "" ) )
        {
            H.SetGamePlayed( strIdent );
        }
        UnityEngine.Random.seed = 1;
        // With the same seed as the 0 above, the answer is now -1.
        Assert.Equal( -1, H.CheckReminderAvailable() );
    }

    [Fact]
    public void RemindersTakeTheFirstSectionEnteredOverADayAgo()
    {
        // All three sections are entered now, so none is yet a day old.
        H.SectionEntered( "HIGHSCORES" );
        H.SectionEntered( "TROPHYROOM" );
        H.SectionEntered( "GAMESLIST" );
        SetSavedDate( "m_sectionLastEntered/item[@key='HIGHSCORES']", DateTime.Now.AddHours( -25 ) );
        // Only HIGHSCORES is over a day old, so reminder 7 is chosen.
        Assert.Equal( 7, H.CheckReminderAvailable() );
        SetSavedDate( "m_sectionLastEntered/item[@key='TROPHYROOM']", DateTime.Now.AddHours( -25 ) );
        // With TROPHYROOM also over a day old, its 6 wins, although HIGHSCORES was entered first.
        Assert.Equal( 6, H.CheckReminderAvailable() );
        SetSavedDate( "m_sectionLastEntered/item[@key='GAMESLIST']", DateTime.Now.AddHours( -23 ) );
        // 23 hours is less than a day, so GAMESLIST does not count yet.
        Assert.Equal( 6, H.CheckReminderAvailable() );
        SetSavedDate( "m_sectionLastEntered/item[@key='GAMESLIST']", DateTime.Now.AddHours( -25 ) );
        // At 25 hours GAMESLIST's 3 wins over both others. The precedence runs GAMESLIST,
        // TROPHYROOM, HIGHSCORES.
        Assert.Equal( 3, H.CheckReminderAvailable() );
    }

    [Fact]
    public void GeneralSettingsAreStoredForAllProfiles()
    {
        // The settings are static on the handler class and belong to no profile.
        WS_ProfileHandler.StoreGeneralSetting( "sound", "off" );
        WS_ProfileHandler.WriteGeneralSettingsToFile();
        ForgetGeneralSettings();
        // The value is still off after ForgetGeneralSettings, and a key never set reads as empty.
        Assert.Equal( "off", WS_ProfileHandler.GetGeneralSetting( "sound" ) );
        Assert.Equal( "", WS_ProfileHandler.GetGeneralSetting( "music" ) );
    }

    [Fact]
    public void BuddiesAreInvitedAcceptedAndShowTheirPublicProfiles()
    {
        H.CreateProfile( "Bob" );
        H.SetUserData( "city", "Bergen" );
        H.SetScore( COUNTING, 700 );
        // Bob's public profile is captured in both string and binary form while he is active.
        string strBob = H.GetPublicProfile();
        sbyte[] bob = H.GetPublicProfileBin();
        // Player is selected again to take the invitations.
        H.SetActiveProfile( "Player" );

        H.BuddyListInvitationReceived( "Bob", 2, "u-bob" );
        H.BuddyListInvitationReceived( "Cy", 3, "u-cy" );
        // Dee's invitation has no user id.
        H.BuddyListInvitationReceived( "Dee", 1 );
        // Invitation 0 is Bob's, sent with icon 2.
        Assert.Equal( "m_PlayerIcons[2]", H.GetBuddyListInvitationBuddyIcon( 0 ).name );
        Assert.Equal( "u-cy", H.GetInvitedBuddyUserId( "Cy" ) );
        H.BuddyInvitationAccepted( "Bob", "u-bob" );
        H.BuddyInvitationAccepted( "Cy", "u-cy" );
        H.BuddyInvitationDenied( "Dee" );
        H.UpdateBuddyProfile( "Bob", strBob );
        // Cy is given Bob's binary profile, so Cy's saved data is Bob's.
        H.UpdateBuddyProfile( "Cy", bob );
        Restart();
        // After two accepted and one denied, no invitation is left.
        Assert.Equal( 0, H.GetBuddyListInvitationCount() );
        Assert.Equal( "Cy", H.GetBuddyName( 1 ) );
        // Each accepted buddy has its own buddy .sav file in Player's folder.
        Assert.Equal( 2, Directory.GetFiles( WS_ProfileHelper.PROFILES_DIR + "Player", "buddy*.sav" ).Length );

        H.SetActiveBuddyProfile( "Bob" );
        Assert.Equal( "Bergen", H.GetBuddyData( "city" ) );
        Assert.Equal( 700, H.GetBuddyTopScores( COUNTING )[ 0 ].score );
        Assert.Equal( "u-bob", H.GetBuddyUserId() );
        // Bob never played a daily test, and his rank name reads Beginner.
        Assert.Equal( "Beginner", H.GetBuddyRankName() );
        H.SetActiveBuddyProfile( "Nobody" );
        // An unknown buddy name leaves the buddy data reading as empty.
        Assert.Equal( "", H.GetBuddyData( "city" ) );

        H.BuddyDeleted( "Bob" );
        Assert.Equal( 1, H.GetBuddyCount() );
        // Deleting Bob removes his file, and one buddy remains.
        Assert.Single( Directory.GetFiles( WS_ProfileHelper.PROFILES_DIR + "Player", "buddy*.sav" ) );
        // The buddy-count trophy reads tier 1 after the deletion.
        Assert.Equal( 1, H.GetAchievedTrophy( "socialBuddyCnt" ) );
    }

    [Fact]
    public void OnlineChallengeStateIsKept()
    {
        Assert.False( H.isOnlineChallengeAvailable() );
        H.setOnlineChallengeAvailable( "03_calc_change" );
        H.storeOnlineChallengeData( "opponent", "Bob" );
        H.SetServerLoginData( "ann", "secret" );
        H.incOnlineChallengePlayed();
        Restart();
        Assert.Equal( "03_calc_change", H.getOnlineChallengeAvailableIdent() );
        Assert.Equal( "Bob", H.loadOnlineChallengeData( "opponent" ) );
        // A challenge that is available is not yet waiting for its result.
        Assert.False( H.isOnlineChallengeWaitingForResult() );
        string strUser = null;
        string strPassword = null;
        // The login data comes back through the two ref parameters.
        H.GetServerLoginData( ref strUser, ref strPassword );
        Assert.Equal( "ann/secret", strUser + "/" + strPassword );
        // The played challenge counts toward the participation trophy.
        Assert.Equal( 1, H.GetAchievedTrophy( "socialParticipatedOnlineChallenges" ) );
    }

    [Fact]
    public void NewsIsNewOnceForEachDownload()
    {
        Assert.False( H.IsNewOnlineNewsAvailable() );
        // Writing news.xml into the profiles folder stands for a download.
        File.WriteAllText( WS_ProfileHelper.PROFILES_DIR + "news.xml", "<news><headline>New game</headline><text>Try it.</text></news>" );
        Assert.True( H.IsNewOnlineNewsAvailable() );
        // The same file is new only for the first call.
        Assert.False( H.IsNewOnlineNewsAvailable() );
        Assert.Equal( "New game: Try it.", H.GetOnlineNewsHeadline() + ": " + H.GetOnlineNewsText() );
    }
}
