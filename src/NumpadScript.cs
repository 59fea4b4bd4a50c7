using UnityEngine;

/// <summary>
/// The numpad of the games that ask for a number. Its key buttons (idents "0" to "9") build the
/// number, at most as many digits as SetCorrectResult allows (one before that; a further key starts
/// a new number), and after each key the game above gets NumpadInputHandling with the number so
/// far. Blocked, it takes no keys; its display turns green or red with the result.
/// </summary>
public class NumpadScript : CBGInterface
{
    public TextMesh m_Display;

    private int m_iValue = 0;
    private int m_iDigits = 0;
    private int m_iMaxDigits = 1;
    private bool m_bBlocked = false;

    public override void ButtonDown( string strIdent, string strCallback )
    {
        int iDigit;
        if( m_bBlocked || !int.TryParse( strIdent, out iDigit ) )
        {
            return;
        }
        if( m_iDigits >= m_iMaxDigits )
        {
            ResetInput();
        }
        m_iValue = m_iValue * 10 + iDigit;
        m_iDigits++;
        m_Display.text += strIdent;
        SendMessageUpwards( "NumpadInputHandling", m_iValue );
    }

    public void ResetInput()
    {
        m_iValue = 0;
        m_iDigits = 0;
        m_Display.text = "";
    }

    /// <summary>
    /// Modes: 1 shows the input right, 2 and 3 wrong; 0 and -1 normal.
    /// </summary>
    public void SetBlock( bool bBlock, int iMode )
    {
        m_bBlocked = bBlock;
        m_Display.color = iMode == 1 && bBlock ? Color.green : ( iMode >= 2 ? Color.red : Color.black );
    }

    public void SetCorrectResult( int iResult, int iDigits )
    {
        m_iMaxDigits = iDigits;
    }
}
