using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// What the animation scripts share: over m_fDuration, frame by frame, they change the objects
/// added with AddAnimObj (with their children when asked), else the object their own object hangs
/// from; when done, m_CallbackScript gets the message m_strCallbackIdent. StartAnimation restarts.
/// </summary>
public abstract class AnimBase : MonoBehaviour
{
    public float m_fDuration = 0.5f;
    public MonoBehaviour m_CallbackScript;
    public string m_strCallbackIdent;

    private List<Transform> m_AnimObjs = new List<Transform>();
    private List<bool> m_WithChildren = new List<bool>();
    private float m_fTime = 0f;
    private bool m_bAnimating = false;
    private float m_fStepTime = -1f;

    public void AddAnimObj( Transform obj, bool bWithChildren )
    {
        m_AnimObjs.Add( obj );
        m_WithChildren.Add( bWithChildren );
    }

    public void ClearList()
    {
        m_AnimObjs.Clear();
        m_WithChildren.Clear();
    }

    public void StartAnimation()
    {
        for( int i = m_AnimObjs.Count - 1; i >= 0; i-- )
        {
            if( m_AnimObjs[ i ] == null )
            {
                m_AnimObjs.RemoveAt( i );
                m_WithChildren.RemoveAt( i );
            }
        }
        m_fTime = 0f;
        m_bAnimating = true;
        BeginAnimation();
        Step( 0f );
    }

    public void StopAnimation()
    {
        m_bAnimating = false;
    }

    public bool IsAnimating()
    {
        return m_bAnimating;
    }

    /// <summary>
    /// Whether the animation moves obj, running or with its last step made in this frame: obj is
    /// what it changes, or hangs below it.
    /// </summary>
    public bool IsMoving( Transform obj )
    {
        for( ; ( m_bAnimating || m_fStepTime == Time.time ) && obj != null; obj = obj.parent )
        {
            if( IsTarget( obj ) )
            {
                return true;
            }
        }
        return false;
    }

    // Whether a step changes obj: one of its objects, else the object it hangs from.
    protected virtual bool IsTarget( Transform obj )
    {
        return m_AnimObjs.Count == 0 ? obj == transform.parent : m_AnimObjs.Contains( obj );
    }

    void Update()
    {
        if( !m_bAnimating )
        {
            return;
        }
        m_fTime += Time.deltaTime;
        float fProgress = m_fDuration > 0f ? Mathf.Min( m_fTime / m_fDuration, 1f ) : 1f;
        Step( fProgress );
        if( fProgress >= 1f )
        {
            m_bAnimating = false;
            if( m_CallbackScript != null && !string.IsNullOrEmpty( m_strCallbackIdent ) )
            {
                m_CallbackScript.SendMessage( m_strCallbackIdent );
            }
        }
    }

    private void Step( float fProgress )
    {
        m_fStepTime = Time.time;
        if( m_AnimObjs.Count == 0 )
        {
            if( transform.parent != null )
            {
                Animate( transform.parent, false, fProgress );
            }
            return;
        }
        for( int i = 0; i < m_AnimObjs.Count; i++ )
        {
            if( m_AnimObjs[ i ] != null )
            {
                Animate( m_AnimObjs[ i ], m_WithChildren[ i ], fProgress );
            }
        }
    }

    // Called when an animation starts, before its first step.
    protected virtual void BeginAnimation()
    {
    }

    protected abstract void Animate( Transform target, bool bWithChildren, float fProgress );
}
