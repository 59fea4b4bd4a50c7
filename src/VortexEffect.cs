/*
 * Hands each camera frame to ImageEffects.RenderDistortion with the inherited material and
 * inspector-set angle, center and radius.
 */
using UnityEngine;

[ExecuteInEditMode]
[AddComponentMenu("Image Effects/Vortex")]
public class VortexEffect : ImageEffectBase {
    /// <summary>
    /// Default radius 0.4 per axis; otherwise the settings match the twirl effect.
    /// </summary>
    public Vector2 radius = new Vector2(0.4F, 0.4F);
    public float angle = 50.0F;
    public Vector2 center = new Vector2(0.5F, 0.5F);

    void OnRenderImage(RenderTexture source, RenderTexture destination) {
        ImageEffects.RenderDistortion(material, source, destination, angle, center, radius);
    }
}
