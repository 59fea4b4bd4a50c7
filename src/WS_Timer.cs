/*
 * A game arms this countdown with SetTimerDuration, then drives it with StartTimer, StopTimer,
 * PauseTimer and ResumeTimer. Update lowers the time left only while it is running and not paused,
 * and refreshes the text each frame. Reaching zero clears the running flag, so the timeout
 * handling fires once per start.
 */
using UnityEngine;

/// <summary>
/// The challenge countdown on the object WS_Timer. It shows the seconds left; at zero it marks the
/// right/wrong icon as timed out and fails the challenge: through the game's own
/// NumpadTimeOutHandling where it has one, else as a wrong answer.
/// </summary>
public class WS_Timer : MonoBehaviour
{
    public TextMesh m_Text;

    private GameLogicBase m_Game;
    private float m_fDuration = 0f;
    private float m_fTimeLeft = 0f;
    private bool m_bRunning = false;
    private bool m_bPaused = false;

    void Update()
    {
        if( !m_bRunning || m_bPaused )
        {
            return;
        }
        m_fTimeLeft -= Time.deltaTime;
        // Rounds up and clamps at zero: 2.3 seconds left shows 3, and an overshoot to -1.2 shows 0
        // rather than -1.
        m_Text.text = ( ( int )Mathf.Ceil( Mathf.Max( m_fTimeLeft, 0f ) ) ).ToString();
        if( m_fTimeLeft <= 0f )
        {
            m_bRunning = false;
            if( m_Game != null )
            {
                m_Game.ShowRightWrongTimerClock( true );
                // The lookup uses reflection on the game's runtime type and includes non-public
                // instance methods, so a private handler in a subclass counts.
                if( MonoBehaviourHasMethod( m_Game, "NumpadTimeOutHandling" ) )
                {
                    m_Game.SendMessage( "NumpadTimeOutHandling" );
                }
                else
                {
                    m_Game.ChallengeCompleted( false, true );
                }
            }
        }
    }

    private static bool MonoBehaviourHasMethod( MonoBehaviour script, string strMethod )
    {
        return script.GetType().GetMethod( strMethod, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic ) != null;
    }

    public void SetTimerDuration( float fSeconds, GameLogicBase game )
    {
        m_fDuration = fSeconds;
        m_Game = game;
    }

    public void StartTimer()
    {
        // Each start refills from the stored duration and clears any pause, so a restart after a
        // timeout or a stop counts the full time again.
        m_fTimeLeft = m_fDuration;
        m_Text.text = ( ( int )Mathf.Ceil( m_fTimeLeft ) ).ToString();
        m_bRunning = true;
        m_bPaused = false;
    }

    public void StopTimer()
    {
        m_bRunning = false;
    }

    public void PauseTimer()
    {
        m_bPaused = true;
    }

    public void ResumeTimer()
    {
        m_bPaused = false;
    }

    public void FadeTimerIn()
    {
        ShowTimer( true );
    }

    public void FadeTimerOut()
    {
        ShowTimer( false );
    }

    public void ShowTimer( bool bShow )
    {
        m_Text.renderer.enabled = bShow;
    }
}
