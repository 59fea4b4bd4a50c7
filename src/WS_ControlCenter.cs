using UnityEngine;
using Neutron;

/// <summary>
/// On the object WS_ControlCenter: the menu's state machine and screens. It lists the games as
/// buttons, starts the one clicked through the GameMgr, takes it back when it leaves, and shows
/// the screens the characters' bubbles open as text.
/// </summary>
public class WS_ControlCenter : TMControlCenter
{
    private const string GAME_BUTTON = "GAME";
    private const string NEW_PROFILE_NAME = "Player";

    public GameMgr m_GameMgr;
    public MouseScript m_MouseScript;
    public WS_ResultScreen m_ResultScreen;
    public WS_ProfileHandler m_ProfileHandler;
    public WS_CharacterManager m_CharacterManager;
    // Parent of the game list's buttons.
    public Transform m_GameList;
    // The text of the open screen, and of the tooltip under the pointer.
    public TextMesh m_ScreenText;
    public TextMesh m_ToolTip;

    private WS_STATE m_eState = WS_STATE.WS_MENU;

    public new WS_STATE GetState()
    {
        return m_eState;
    }

    /// <summary>
    /// Logs the player in: the named profile (created when it does not exist), else the one played
    /// last, else a new one.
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
    }

    public override bool IsGameState()
    {
        return m_GameMgr.GetGame() != null;
    }

    public override bool IsSequenceState()
    {
        return false;
    }

    public override void TriggerEvent( string strEvent )
    {
        Debug.Log( "Control center event: " + strEvent );
    }

    /// <summary>
    /// Shows one button per game of the game list (ident = the game's ident).
    /// </summary>
    public override void EnterCategorylist()
    {
        ShowScreen( WS_STATE.WS_CATEGORYLIST, "" );
        foreach( string strIdent in GameConfigContainer.ReadGameIdents( "" ) )
        {
            GameObject go = new GameObject( strIdent );
            go.transform.parent = m_GameList;
            ButtonScript button = ( ButtonScript )go.AddComponent( typeof( ButtonScript ) );
            button.m_strIdent = strIdent;
            button.m_strCallbackParam = GAME_BUTTON;
        }
    }

    public override void EnterBuddyList()
    {
        ShowScreen( WS_STATE.WS_BUDDYLIST, "" );
    }

    public override void EnterTrophyRoom()
    {
        ShowScreen( WS_STATE.WS_TROPHYROOM, "" );
    }

    public override void EnterCasualGame()
    {
        ShowScreen( WS_STATE.WS_CASUAL, "" );
    }

    public override void EnterBuddyInvitationList()
    {
        ShowScreen( WS_STATE.WS_INVITATIONS, "" );
    }

    // The online session lasts until its game has left.
    public void EnterOnlineSession()
    {
        m_eState = WS_STATE.WS_ONLINE_SESSION;
    }

    public override void ButtonRelease( string strIdent, string strCallback )
    {
        if( strCallback == GAME_BUTTON )
        {
            StartGame( strIdent );
        }
    }

    public void StartGame( string strIdent )
    {
        ShowScreen( m_eState == WS_STATE.WS_ONLINE_SESSION ? m_eState : WS_STATE.WS_GAME, "" );
        // The last game's final challenge left the answer buttons off.
        m_MouseScript.SetAnswerButtonsActive( true );
        m_GameMgr.StartGame( strIdent );
    }

    /// <summary>
    /// Closes the open screen (the game list's buttons, the result) and shows the new one's text.
    /// </summary>
    private void ShowScreen( WS_STATE eState, string strText )
    {
        foreach( Transform button in m_GameList )
        {
            Destroy( button.gameObject );
        }
        m_ResultScreen.HideScreen();
        m_ScreenText.text = strText;
        m_eState = eState;
    }

    // Messages from the games.
    void LeaveGame( bool bRegular )
    {
        m_GameMgr.GameLeft();
        m_eState = WS_STATE.WS_MENU;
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
