/*
 * BeginAnimation fixes the start point once per run, and each Animate step puts the object on the
 * line from it to m_EndPos's position as read at that step, so a moving end point is followed but
 * a moving start point is not.
 */
using UnityEngine;

/// <summary>
/// Moves m_AnimationObject (else its objects) from where m_StartPos is when the animation starts
/// to m_EndPos.
/// </summary>
public class AnimPosition : AnimBase
{
    public Transform m_StartPos;
    public Transform m_EndPos;
    public Transform m_AnimationObject;

    private Vector3 m_vStart;

    public void SetAnimObject( Transform obj )
    {
        m_AnimationObject = obj;
    }

    protected override bool IsTarget( Transform obj )
    {
        // Without m_EndPos nothing is a target; with m_AnimationObject set only that object is,
        // otherwise the base rule decides.
        return m_EndPos != null && ( m_AnimationObject != null ? obj == m_AnimationObject : base.IsTarget( obj ) );
    }

    protected override void BeginAnimation()
    {
        m_vStart = m_StartPos != null ? m_StartPos.position : ( m_AnimationObject != null ? m_AnimationObject.position : transform.position );
    }

    protected override void Animate( Transform target, bool bWithChildren, float fProgress )
    {
        if( m_AnimationObject != null )
        {
            target = m_AnimationObject;
        }
        if( m_EndPos != null )
        {
            target.position = Vector3.Lerp( m_vStart, m_EndPos.position, fProgress );
        }
    }
}
