/*
 * Sends each rendered camera frame through the inherited shader material, with no settings of its
 * own.
 */
using UnityEngine;

[ExecuteInEditMode]
[AddComponentMenu("Image Effects/Sepia Tone")]
public class SepiaToneEffect : ImageEffectBase {
    void OnRenderImage( RenderTexture source, RenderTexture destination ) {
        ImageEffects.BlitWithMaterial( material, source, destination );
    }
}
