using UnityEngine;

/// <summary>
/// Base of everything that takes button events: the games, the menu characters, the numpad and the
/// control center. ButtonScript calls these with its ident and callback parameter unless the input
/// is switched off here.
/// </summary>
public abstract class CBGInterface : MonoBehaviour
{
    // Parent for objects the interface creates at runtime.
    public GameObject m_SceneRoot;

    private bool m_bInputEnabled = true;

    public virtual bool IsGameInterface()
    {
        return false;
    }

    public virtual void Exit( bool bRegular )
    {
    }

    public virtual void ButtonDown( string strIdent, string strCallback )
    {
    }

    public virtual void ButtonRelease( string strIdent, string strCallback )
    {
    }

    public virtual void MouseEnter( string strIdent, string strCallback )
    {
    }

    public virtual void MouseLeave( string strIdent, string strCallback )
    {
    }

    public void SetInput( bool bEnabled )
    {
        m_bInputEnabled = bEnabled;
    }

    public bool IsInputEnabled()
    {
        return m_bInputEnabled;
    }
}
