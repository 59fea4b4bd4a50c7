/*
 * Sets only the alpha of each renderer's material colour, interpolated between the two fields by
 * the given progress, on the target alone or on it and its active descendants.
 */
using UnityEngine;

/// <summary>
/// Fades the renderers of its objects from m_fStartTransp to m_fEndTransp (alpha, 0 = invisible).
/// </summary>
public class AnimFading : AnimBase
{
    public float m_fStartTransp = 0f;
    public float m_fEndTransp = 1f;

    protected override void Animate( Transform target, bool bWithChildren, float fProgress )
    {
        // Mathf.Lerp clamps progress to 0..1: start 0, end 1 and progress 0.25 give alpha 0.25.
        float fAlpha = Mathf.Lerp( m_fStartTransp, m_fEndTransp, fProgress );
        Component[] renderers = bWithChildren ? target.GetComponentsInChildren( typeof( Renderer ) ) : new Component[] { target.renderer };
        foreach( Renderer rend in renderers )
        {
            if( rend != null )
            {
                Color color = rend.material.color;
                color.a = fAlpha;
                rend.material.color = color;
            }
        }
    }
}
