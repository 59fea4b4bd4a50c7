using System.Collections.Generic;
using UnityEngine;
using Neutron;

/// <summary>
/// On the object WS_ControlCenter: the menu's state machine and screens. It lists the games as
/// buttons, starts the one clicked through the GameMgr (alone, as the daily test's sequence, as an
/// online challenge or in an online session), takes it back when it leaves, and shows the screens
/// the characters' bubbles open as text read from the profile and the localization.
/// </summary>
public class WS_ControlCenter : TMControlCenter
{
    private const string GAME_BUTTON = "GAME";
    private const string CLOSE_BUTTON = "CLOSE";
    private const string NEW_PROFILE_NAME = "Player";
    private const string WS_TUTORIAL = "Tutorial_WS";
    private const string TUTORIAL_SECTION = "tutorial";
    private const string SCIENCE_SECTION = "science";

    public GameMgr m_GameMgr;
    public MouseScript m_MouseScript;
    public WS_ResultScreen m_ResultScreen;
    public WS_ProfileHandler m_ProfileHandler;
    public WS_CharacterManager m_CharacterManager;
    // Parent of the game list's buttons.
    public Transform m_GameList;
    // The text of the open screen (a click on it closes a tutorial), and of the tooltip under the
    // pointer.
    public TextMesh m_ScreenText;
    public TextMesh m_ToolTip;
    // The menu's props, moved out during the app's tutorial.
    public Transform m_Props;

    private WS_STATE m_eSession = WS_STATE.WS_LOCAL_SESSION;
    private bool m_bWSTutorial = false;
    // A tutorial or science text over the paused game.
    private bool m_bGameTutorial = false;
    // The daily test's games still to play, the one running first.
    private List<string> m_DailyGames = null;
    private int m_iDailyTotal = 0;

    // A session other than the local one lasts until its (last) game has left.
    public new WS_STATE GetState()
    {
        return m_eSession;
    }

    /// <summary>
    /// Logs the player in: the named profile (created when it does not exist), else the one played
    /// last, else a new one; the bubbles follow its daily test.
    /// </summary>
    public void LogIn( string strName )
    {
        int iLast = -1;
        for( int i = 0; i < m_ProfileHandler.GetProfileQuantity(); i++ )
        {
            if( iLast < 0 || m_ProfileHandler.GetLastPlayed( i ) > m_ProfileHandler.GetLastPlayed( iLast ) )
            {
                iLast = i;
            }
        }
        if( strName == null )
        {
            strName = iLast >= 0 ? m_ProfileHandler.GetProfileStringByIdx( iLast ) : NEW_PROFILE_NAME;
        }
        if( m_ProfileHandler.ProfileExists( strName ) )
        {
            m_ProfileHandler.SetActiveProfile( strName );
        }
        else
        {
            m_ProfileHandler.CreateProfile( strName );
        }
        m_ProfileHandler.UserLoggedIn();
        m_CharacterManager.ShowBubbles( false );
    }

    public override bool IsGameState()
    {
        return m_GameMgr.GetGame() != null;
    }

    public override bool IsSequenceState()
    {
        return m_eSession == WS_STATE.WS_DAILY_TEST;
    }

    public override bool OnlineChallengeRunning()
    {
        return m_eSession == WS_STATE.WS_ONLINE_CHALLENGE;
    }

    public override bool WSTutorialRunning()
    {
        return m_bWSTutorial;
    }

    // The characters react to the event.
    public override void TriggerEvent( string strEvent )
    {
        m_CharacterManager.TriggerEvent( strEvent );
    }

    public override void EnterCategorylist()
    {
        m_ProfileHandler.SectionEntered( "GAMESLIST" );
        ShowGames( CONTROLCENTER_STATE.CS_CATEGORYLIST, "" );
    }

    public override void EnterCasualGame()
    {
        ShowGames( CONTROLCENTER_STATE.CS_CASUAL, "casual" );
    }

    /// <summary>
    /// The player's name and rank, its score, the score still missing to the next rank and the daily test's best three.
    /// </summary>
    public override void EnterStatisticScreen()
    {
        m_ProfileHandler.SectionEntered( "PLAYERSTATS" );
        string strBest = "";
        for( int i = 0; i < 3; i++ )
        {
            strBest += ( i > 0 ? ", " : " " ) + m_ProfileHandler.GetDailyHighscore( i ).score;
        }
        ShowScreen( CONTROLCENTER_STATE.CS_STATISTICS, m_ProfileHandler.GetUserData( "name" ) + ": " + m_ProfileHandler.GetPlayerRankName()
            + "\n" + Localized( "stats_rank_score" ) + " " + m_ProfileHandler.GetRankScore()
            + "\n" + Localized( "stats_next_rank" ) + " " + m_ProfileHandler.GetScoresToNextRank()
            + "\n" + Localized( "stats_daily_best" ) + strBest );
    }

    /// <summary>
    /// Each trophy achieved with its tier, then the dates the tiers were reached.
    /// </summary>
    public override void EnterTrophyRoom()
    {
        m_ProfileHandler.SectionEntered( "TROPHYROOM" );
        string strText = Localized( "trophies_title" ) + " " + m_ProfileHandler.GetTrophyCount();
        List<string> keys = GameConfigContainer.ReadTrophyKeys();
        keys.AddRange( GameConfigContainer.ReadGameIdents( "" ) );
        foreach( string strKey in keys )
        {
            int iTier = m_ProfileHandler.GetAchievedTrophy( strKey );
            if( iTier > 0 )
            {
                strText += "\n" + HelperFunctions.GetLocalization().GetLocalized( strKey, "trophy" ) + ": " + Localized( "trophy_tier" + iTier );
            }
        }
        for( int iTier = 3; iTier > 0; iTier-- )
        {
            foreach( System.DateTime date in m_ProfileHandler.GetTrophyDates( iTier ) )
            {
                strText += "\n" + Localized( "trophy_tier" + iTier ) + " " + date.ToString( "yyyy-MM-dd" );
            }
        }
        ShowScreen( CONTROLCENTER_STATE.CS_TROPHYROOM, strText );
    }

    public override void EnterBuddyList()
    {
        string strText = Localized( "buddies_title" );
        for( int i = 0; i < m_ProfileHandler.GetBuddyCount(); i++ )
        {
            strText += "\n" + m_ProfileHandler.GetBuddyName( i );
        }
        ShowScreen( CONTROLCENTER_STATE.CS_BUDDYLIST, strText );
    }

    public override void EnterBuddyInvitationList()
    {
        string strText = Localized( "invitations_title" );
        for( int i = 0; i < m_ProfileHandler.GetBuddyListInvitationCount(); i++ )
        {
            strText += "\n" + m_ProfileHandler.GetBuddyListInvitationBuddyName( i ) + " " + m_ProfileHandler.GetBuddyListInvitationDate( i ).ToString( "yyyy-MM-dd" );
        }
        ShowScreen( CONTROLCENTER_STATE.CS_INVITATIONS, strText );
    }

    /// <summary>
    /// An accepted duel: the game the player picks next is played as an online session.
    /// </summary>
    public void EnterOnlineSession()
    {
        m_ProfileHandler.SectionEntered( "MULTIPLAYER" );
        ShowGames( CONTROLCENTER_STATE.CS_CATEGORYLIST, "" );
        m_eSession = WS_STATE.WS_ONLINE_SESSION;
    }

    /// <summary>
    /// Plays the game of the online challenge waiting in the profile; its result is stored when it
    /// leaves.
    /// </summary>
    public override void EnterOnlineChallenge()
    {
        if( !m_ProfileHandler.isOnlineChallengeAvailable() )
        {
            ShowScreen( CONTROLCENTER_STATE.CS_MENU, Localized( "online_challenge_none" ) );
            return;
        }
        m_ProfileHandler.SectionEntered( "MULTIPLAYER" );
        m_eSession = WS_STATE.WS_ONLINE_CHALLENGE;
        StartGame( m_ProfileHandler.getOnlineChallengeAvailableIdent() );
    }

    /// <summary>
    /// Plays the daily games one after the other, from iFirstGame (-1: from the first); their total
    /// is booked as the daily result when the last has left.
    /// </summary>
    public override void EnterDailyTest( int iFirstGame )
    {
        m_DailyGames = GameConfigContainer.ReadGameIdents( "daily" );
        m_DailyGames.RemoveRange( 0, System.Math.Max( iFirstGame, 0 ) );
        m_iDailyTotal = 0;
        m_eSession = WS_STATE.WS_DAILY_TEST;
        StartGame( m_DailyGames[ 0 ] );
    }

    public override void EnterWSTutorial()
    {
        ShowTutorial( WS_TUTORIAL );
        m_bWSTutorial = true;
    }

    public override void MovePropsOut()
    {
        m_Props.gameObject.SetActiveRecursively( false );
    }

    public override void EnterMenuTutorial( string strTutorial )
    {
        ShowTutorial( strTutorial );
    }

    public override void EnterTutorial()
    {
        ShowGameText( TUTORIAL_SECTION );
    }

    public override void EnterScienceInfo()
    {
        ShowGameText( SCIENCE_SECTION );
    }

    public override void ButtonRelease( string strIdent, string strCallback )
    {
        if( strCallback == GAME_BUTTON )
        {
            StartGame( strIdent );
        }
        else if( strIdent == CLOSE_BUTTON )
        {
            CloseScreen();
        }
    }

    public void StartGame( string strIdent )
    {
        ShowScreen( CONTROLCENTER_STATE.CS_GAME, "" );
        // The last game's final challenge left the answer buttons off.
        m_MouseScript.SetAnswerButtonsActive( true );
        m_CharacterManager.ShowBubbles( true );
        m_GameMgr.StartGame( strIdent );
    }

    // One button per game of the category ("" all), ident = the game's ident.
    private void ShowGames( CONTROLCENTER_STATE eState, string strCategory )
    {
        ShowScreen( eState, "" );
        foreach( string strIdent in GameConfigContainer.ReadGameIdents( strCategory ) )
        {
            GameObject go = new GameObject( strIdent );
            go.transform.parent = m_GameList;
            ButtonScript button = ( ButtonScript )go.AddComponent( typeof( ButtonScript ) );
            button.m_strIdent = strIdent;
            button.m_strCallbackParam = GAME_BUTTON;
        }
    }

    // A tutorial of the menu; Prof is occupied with it until it closes.
    private void ShowTutorial( string strTutorial )
    {
        ShowScreen( CONTROLCENTER_STATE.CS_TUTORIAL, HelperFunctions.GetLocalization().GetLocalized( strTutorial, TUTORIAL_SECTION ) );
        m_CharacterManager.SetTutorialMode( true );
    }

    // The running game's tutorial or science text; the game pauses until it closes.
    private void ShowGameText( string strSection )
    {
        m_GameMgr.PauseGame();
        m_bGameTutorial = true;
        SetScreenText( HelperFunctions.GetLocalization().GetLocalized( m_GameMgr.m_strGameIdent, strSection ) );
        m_CharacterManager.SetTutorialMode( true );
    }

    private void CloseScreen()
    {
        if( m_bGameTutorial )
        {
            m_bGameTutorial = false;
            SetScreenText( "" );
            m_CharacterManager.SetTutorialMode( false );
            m_GameMgr.ResumeGame();
        }
        else
        {
            ShowScreen( CONTROLCENTER_STATE.CS_MENU, "" );
        }
    }

    /// <summary>
    /// Closes the open screen (the game list's buttons, the result, a tutorial) and shows the new
    /// one's text.
    /// </summary>
    private void ShowScreen( CONTROLCENTER_STATE eState, string strText )
    {
        foreach( Transform button in m_GameList )
        {
            Destroy( button.gameObject );
        }
        m_ResultScreen.HideScreen();
        m_Props.gameObject.SetActiveRecursively( true );
        m_bWSTutorial = false;
        m_CharacterManager.SetTutorialMode( false );
        SetScreenText( strText );
        m_eControlCenterState = eState;
    }

    private void SetScreenText( string strText )
    {
        m_ScreenText.text = strText;
        m_ScreenText.renderer.enabled = strText != "";
    }

    private static string Localized( string strKey )
    {
        return HelperFunctions.GetLocalization().GetLocalized( strKey );
    }

    // Messages from the games. A game of the daily test hands on to the next; after the last the
    // total is booked.
    void LeaveGame( bool bRegular )
    {
        m_GameMgr.GameLeft();
        m_eControlCenterState = CONTROLCENTER_STATE.CS_MENU;
        if( m_eSession == WS_STATE.WS_ONLINE_CHALLENGE )
        {
            m_ProfileHandler.storeOnlineChallengeData( "ident", m_GameMgr.m_strGameIdent );
            m_ProfileHandler.storeOnlineChallengeData( "score", m_GameMgr.GetScore().ToString() );
            m_ProfileHandler.incOnlineChallengePlayed();
            m_ProfileHandler.setOnlineChallengeAvailable( null );
        }
        else if( m_eSession == WS_STATE.WS_DAILY_TEST )
        {
            m_iDailyTotal += m_GameMgr.GetScore();
            m_DailyGames.RemoveAt( 0 );
            if( m_DailyGames.Count > 0 )
            {
                StartGame( m_DailyGames[ 0 ] );
                return;
            }
            m_ProfileHandler.SetDailyPlayed();
            m_ProfileHandler.SetDaily( m_iDailyTotal );
            ShowScreen( CONTROLCENTER_STATE.CS_MENU, Localized( "daily_total" ) + " " + m_iDailyTotal );
        }
        // Once the daily test is booked, so that Prof offers it no more today.
        m_CharacterManager.ShowBubbles( false );
        m_eSession = WS_STATE.WS_LOCAL_SESSION;
    }

    void LeaveGameAfterKill()
    {
        LeaveGame( false );
    }

    // A solved task's level would go to the online opponent; there is no server.
    void DeliverTaskScore( int iLevel )
    {
    }

    public void CreateToolTip( string strIdent, string strParam )
    {
        m_ToolTip.text = HelperFunctions.GetLocalization().GetLocalized( strIdent );
        m_ToolTip.renderer.enabled = true;
    }

    public void DestroyToolTip( string strIdent, string strParam )
    {
        m_ToolTip.renderer.enabled = false;
    }
}
