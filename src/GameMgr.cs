using System;
using UnityEngine;

/// <summary>
/// On GameRootPrefab: runs one game from its prefab to the score. It starts a game by ident at the
/// difficulty the profile holds, drives its challenge loop every frame, counts the challenges against
/// the game's challenge count, shows the right/wrong icon and the right answer, and at the end books
/// the score and difficulty in the profile, shows them and lets the game leave to the control center.
/// </summary>
public class GameMgr : MonoBehaviour
{
    public WS_ControlCenter m_ControlCenter;
    public string m_strGameIdent;

    // The right/wrong icon, with its child Icon_TimeOut for a time-out.
    public Transform m_RightWrongIcon;
    public Transform m_RightAnswerDisplay;
    public Texture m_TexSuccess;
    public Texture m_TexFailed;
    public AnimFading m_FadeInScript;
    public AnimScaling m_ScaleInScript;
    public AnimFading m_FadeOutScript;

    private GameLogicBase m_Game;
    private int m_iQuantity = 1;
    private int m_iChallengesDone = 0;
    private int m_iProgression = 0;
    private bool m_bStartPending = false;
    private bool m_bPaused = false;
    private int m_iScore = 0;
    // The icon as the scene has it; a game may take it away for a while.
    private Transform m_Icon;

    void Start()
    {
        m_Icon = m_RightWrongIcon;
        if( m_RightWrongIcon != null )
        {
            m_RightWrongIcon.Find( "Icon_TimeOut" ).renderer.enabled = false;
        }
        DisplayChallengeCompleted( false, false );
        SetRightAnswer( "" );
    }

    void Update()
    {
        if( m_Game != null && !m_bPaused )
        {
            // The first challenge comes once the game's scripts have had their Start.
            if( m_bStartPending )
            {
                m_bStartPending = false;
                m_Game.StartGame();
            }
            m_Game.UpdateBase();
        }
    }

    /// <summary>
    /// Loads the game's prefab (Resources "Games/&lt;ident&gt;") and makes it; its first challenge
    /// starts on the next frame. False when there is no such game.
    /// </summary>
    public bool StartGame( string strIdent )
    {
        GameObject prefab = ( GameObject )Resources.Load( "Games/" + strIdent );
        if( prefab == null )
        {
            Debug.LogError( "No prefab for game " + strIdent );
            return false;
        }
        m_strGameIdent = strIdent;
        m_iQuantity = Convert.ToInt32( GameConfigContainer.GetGameInfo( strIdent, "challenges" ) );
        m_iChallengesDone = 0;
        m_iScore = 0;
        m_bPaused = false;
        m_iProgression = 0;
        UpdateProgressionDisplay( 0 );

        // What the last game took away is back for this one.
        m_RightWrongIcon = m_Icon;
        m_RightAnswerDisplay.gameObject.SetActiveRecursively( true );

        GameObject go = ( GameObject )Instantiate( prefab );
        m_Game = ( GameLogicBase )go.GetComponent( GameConfigContainer.GetGameInfo( strIdent, "class" ) );
        m_Game.SetGameMgr( this );
        m_Game.SetGameIdent( strIdent );
        m_Game.SetDifficulty( m_ControlCenter.m_ProfileHandler.GetDifficultyArea( strIdent ), m_ControlCenter.m_ProfileHandler.GetHighestDA( strIdent ) );
        m_Game.PrepareGame();
        m_bStartPending = true;
        return true;
    }

    // While paused, the game stands still, out of sight and out of reach, and so does its timer.
    public void PauseGame()
    {
        m_bPaused = true;
        m_Game.Pause();
        if( m_Game.m_TimerScript != null )
        {
            m_Game.m_TimerScript.PauseTimer();
        }
        m_Game.m_RootObj.SetActive( false );
    }

    public void ResumeGame()
    {
        m_bPaused = false;
        if( m_Game.m_TimerScript != null )
        {
            m_Game.m_TimerScript.ResumeTimer();
        }
        m_Game.m_RootObj.SetActive( true );
        m_Game.Resume();
    }

    // The total of the last game that showed its score.
    public int GetScore()
    {
        return m_iScore;
    }

    public GameLogicBase GetGame()
    {
        return m_Game;
    }

    // The control center has taken the game back.
    public void GameLeft()
    {
        m_Game = null;
        ( ( TextMesh )transform.Find( "TextProgression" ).GetComponent( "TextMesh" ) ).text = "";
        SetRightAnswer( "" );
        DisplayChallengeCompleted( false, false );
    }

    /// <summary>
    /// Counts a finished challenge; after the last one the game is marked to show its score.
    /// Answers whether another challenge follows.
    /// </summary>
    public bool ChallengeCompleted( float fTime, bool bCorrect )
    {
        m_iChallengesDone++;
        UpdateProgressionDisplay( 1 );
        if( m_iChallengesDone >= m_iQuantity )
        {
            m_Game.MarkForExit( true );
            return false;
        }
        return true;
    }

    public void DisplayChallengeCompleted( bool bShow, bool bCorrect )
    {
        // The right answer shows with the icon of a wrong result only.
        if( m_RightAnswerDisplay != null )
        {
            m_RightAnswerDisplay.renderer.enabled = bShow && !bCorrect;
        }
        if( m_RightWrongIcon == null )
        {
            return;
        }
        m_RightWrongIcon.renderer.enabled = bShow;
        if( bShow )
        {
            m_RightWrongIcon.renderer.material.mainTexture = bCorrect ? m_TexSuccess : m_TexFailed;
            SoundManager.Play( bCorrect ? "bg_sfx_13_ui_correctanswer" : "bg_sfx_14_ui_wronganswer" );
            m_FadeInScript.StartAnimation();
            m_ScaleInScript.StartAnimation();
        }
    }

    public void FadeOutCorrectFalseTex()
    {
        m_FadeOutScript.StartAnimation();
    }

    /// <summary>
    /// Books the game's total and the difficulty reached in the profile, shows them on the result
    /// screen, and lets the game leave.
    /// </summary>
    public void DisplayScore()
    {
        bg_ScoreData score = new bg_ScoreData();
        m_iScore = m_Game.RetrieveHighscore( ref score );
        WS_ProfileHandler profile = m_ControlCenter.m_ProfileHandler;
        profile.SetScore( m_strGameIdent, m_iScore );
        profile.SetDifficultyArea( m_strGameIdent, m_Game.GetDifficulty() );
        profile.SetHighestDA( m_strGameIdent, m_Game.m_iHighestDA );
        profile.SetGamePlayed( m_strGameIdent );
        profile.IncExercisesPlayed();
        profile.GamePlayed();
        GetResultScreenScript().ShowScreen( m_iScore, m_strGameIdent );
        m_Game.MarkForExit( false );
    }

    public void UpdateProgressionDisplay( int iAdd )
    {
        m_iProgression += iAdd;
        ( ( TextMesh )transform.Find( "TextProgression" ).GetComponent( "TextMesh" ) ).text = m_iProgression + "/" + m_iQuantity;
    }

    public int GetQuantity()
    {
        return m_iQuantity;
    }

    // The right answer, shown with the icon of a wrong result; "" clears it.
    public void SetRightAnswer( string strAnswer )
    {
        if( m_RightAnswerDisplay != null )
        {
            ( ( TextMesh )m_RightAnswerDisplay.GetComponent( "TextMesh" ) ).text = strAnswer;
        }
    }

    public WS_ResultScreen GetResultScreenScript()
    {
        return m_ControlCenter.m_ResultScreen;
    }

    public WS_ControlCenter GetControlCenter()
    {
        return m_ControlCenter;
    }
}
