using UnityEngine;

/// <summary>
/// The global pointer switch on the control center: with the mouse off no button reacts, with the
/// answer buttons off no button of a game does.
/// </summary>
public class MouseScript : MonoBehaviour
{
    private bool m_bMouseEnabled = true;
    private bool m_bAnswerButtonsActive = true;

    public void SetMouseEnabled( bool bEnabled )
    {
        m_bMouseEnabled = bEnabled;
    }

    public void SetAnswerButtonsActive( bool bActive )
    {
        m_bAnswerButtonsActive = bActive;
    }

    public bool Accepts( CBGInterface target )
    {
        return m_bMouseEnabled && ( m_bAnswerButtonsActive || !target.IsGameInterface() );
    }
}
