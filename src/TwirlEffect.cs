/*
 * Hands each camera frame to ImageEffects.RenderDistortion with the inherited material and
 * inspector-set angle, center and radius.
 */
using UnityEngine;

[ExecuteInEditMode]
[AddComponentMenu("Image Effects/Twirl")]
public class TwirlEffect : ImageEffectBase {
    /// <summary>
    /// Default radius 0.3 per axis, smaller than the vortex effect's 0.4.
    /// </summary>
    public Vector2 radius  = new Vector2 (0.3F, 0.3F);
    public float angle = 50.0F;
    public Vector2 center = new Vector2 (0.5F, 0.5F);

    void OnRenderImage(RenderTexture source, RenderTexture destination) {
        ImageEffects.RenderDistortion(material, source, destination, angle, center, radius);
    }
}
