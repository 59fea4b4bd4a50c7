using UnityEngine;

/// <summary>
/// Turns its objects by m_vRotation (degrees about x, y and z) from where they stand at the start.
/// </summary>
public class AnimRotation : AnimBase
{
    public Vector3 m_vRotation = new Vector3( 0f, 0f, 360f );

    private System.Collections.Generic.Dictionary<Transform, Quaternion> m_StartRotations = new System.Collections.Generic.Dictionary<Transform, Quaternion>();

    protected override void BeginAnimation()
    {
        m_StartRotations.Clear();
    }

    protected override void Animate( Transform target, bool bWithChildren, float fProgress )
    {
        if( !m_StartRotations.ContainsKey( target ) )
        {
            m_StartRotations[ target ] = target.localRotation;
        }
        target.localRotation = m_StartRotations[ target ] * Quaternion.Euler( m_vRotation * fProgress );
    }
}
