using UnityEngine;

/// <summary>
/// Scales its objects from m_fScaleStart to m_fScaleEnd.
/// </summary>
public class AnimScaling : AnimBase
{
    public float m_fScaleStart = 0f;
    public float m_fScaleEnd = 1f;

    protected override void Animate( Transform target, bool bWithChildren, float fProgress )
    {
        float fScale = Mathf.Lerp( m_fScaleStart, m_fScaleEnd, fProgress );
        target.localScale = new Vector3( fScale, fScale, fScale );
    }
}
