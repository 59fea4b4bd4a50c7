using UnityEngine;

/// <summary>
/// On every clickable object. The engine's mouse messages reach it, and it calls ButtonDown,
/// ButtonRelease, MouseEnter and MouseLeave with its ident and callback parameter on its callback
/// component, else on the nearest CBGInterface above it, unless that has its input off or the
/// control center's MouseScript blocks it. It shows its textures for normal, hover, pressed,
/// right/wrong and blocked, and asks the control center for its tooltip while hovered.
/// </summary>
[RequireComponent( typeof( MeshRenderer ) )]
public class ButtonScript : MonoBehaviour
{
    public string m_strIdent;
    public string m_strCallbackParam;
    public string m_strToolTipIdent;
    public string m_strToolTipParam;

    public CBGInterface m_CallbackComponent;

    public Texture m_TexInactiv;
    public Texture m_TexHover;
    public Texture m_TexPressed;
    public Texture m_TexTrue;
    public Texture m_TexFalse;
    public Texture m_TexIcon;
    public Transform m_IconPlane;

    private bool m_bClickable = true;
    private bool m_bBlocked = false;

    void Start()
    {
        SetNormalTex();
        if( m_IconPlane != null && m_TexIcon != null )
        {
            m_IconPlane.renderer.material.mainTexture = m_TexIcon;
        }
    }

    void OnMouseDown()
    {
        CBGInterface target = GetTarget();
        if( target != null )
        {
            SetTex( m_TexPressed );
            target.ButtonDown( m_strIdent, m_strCallbackParam );
        }
    }

    void OnMouseUp()
    {
        CBGInterface target = GetTarget();
        if( target != null )
        {
            SetTex( m_TexHover );
            target.ButtonRelease( m_strIdent, m_strCallbackParam );
        }
    }

    void OnMouseEnter()
    {
        CBGInterface target = GetTarget();
        if( target != null )
        {
            ShowToolTip( true );
            SetTex( m_TexHover );
            target.MouseEnter( m_strIdent, m_strCallbackParam );
        }
    }

    void OnMouseExit()
    {
        ShowToolTip( false );
        CBGInterface target = GetTarget();
        if( target != null )
        {
            SetTex( m_TexInactiv );
            target.MouseLeave( m_strIdent, m_strCallbackParam );
        }
    }

    /// <summary>
    /// The interface that takes this button's events, or null while the button, that interface or
    /// the mouse is blocked.
    /// </summary>
    private CBGInterface GetTarget()
    {
        if( !m_bClickable )
        {
            return null;
        }
        CBGInterface target = m_CallbackComponent;
        for( Transform tf = transform; target == null && tf != null; tf = tf.parent )
        {
            target = ( CBGInterface )tf.GetComponent( typeof( CBGInterface ) );
        }
        if( target == null || !target.IsInputEnabled() )
        {
            return null;
        }
        GameObject goControlCenter = HelperFunctions.GetControlCenterObj();
        MouseScript mouse = goControlCenter != null ? ( MouseScript )goControlCenter.GetComponent( "MouseScript" ) : null;
        return mouse == null || mouse.Accepts( target ) ? target : null;
    }

    private void ShowToolTip( bool bShow )
    {
        GameObject goControlCenter = HelperFunctions.GetControlCenterObj();
        if( m_strToolTipIdent == null || m_strToolTipIdent == "" || goControlCenter == null )
        {
            return;
        }
        WS_ControlCenter cc = ( WS_ControlCenter )goControlCenter.GetComponent( "WS_ControlCenter" );
        if( bShow )
        {
            cc.CreateToolTip( m_strToolTipIdent, m_strToolTipParam );
        }
        else
        {
            cc.DestroyToolTip( m_strToolTipIdent, m_strToolTipParam );
        }
    }

    private void SetTex( Texture tex )
    {
        if( tex != null && !m_bBlocked )
        {
            renderer.material.mainTexture = tex;
        }
    }

    public void SetNormalTex()
    {
        m_bBlocked = false;
        SetTex( m_TexInactiv );
    }

    public void SetTrueFalseTex( bool bTrue )
    {
        SetTex( bTrue ? m_TexTrue : m_TexFalse );
    }

    // A blocked button shows its pressed texture and keeps it until unblocked.
    public void SetBlockTex( bool bBlocked )
    {
        m_bBlocked = false;
        SetTex( bBlocked ? m_TexPressed : m_TexInactiv );
        m_bBlocked = bBlocked;
    }

    public void ChangeTextureSet( Texture texNormal, Texture texHover, Texture texPressed )
    {
        m_TexInactiv = texNormal;
        m_TexHover = texHover;
        m_TexPressed = texPressed;
        SetTex( m_TexInactiv );
    }

    /// <summary>
    /// Shows or hides the button with its text and icon; without its collider it takes no clicks.
    /// </summary>
    public void SetVisible( bool bVisible, bool bCollider )
    {
        foreach( Renderer rend in GetComponentsInChildren( typeof( Renderer ) ) )
        {
            rend.enabled = bVisible;
        }
        if( bVisible && m_IconPlane != null && m_IconPlane.renderer.material.mainTexture == null )
        {
            m_IconPlane.renderer.enabled = false;
        }
        m_bClickable = bCollider;
    }

    public void SetButtonText( string strText )
    {
        TextMesh text = ( TextMesh )GetComponentInChildren( typeof( TextMesh ) );
        if( text != null )
        {
            text.text = strText;
        }
    }

    public void SetButtonTextColor( Color color )
    {
        TextMesh text = ( TextMesh )GetComponentInChildren( typeof( TextMesh ) );
        if( text != null )
        {
            text.color = color;
        }
    }

    public void SetButtonIconTex( Texture tex )
    {
        m_TexIcon = tex;
        if( m_IconPlane != null )
        {
            m_IconPlane.renderer.material.mainTexture = tex;
            m_IconPlane.renderer.enabled = tex != null;
        }
    }

    public Transform GetTransform()
    {
        return transform;
    }
}
