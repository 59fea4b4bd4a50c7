using UnityEngine;

// Base class for image effects
[RequireComponent (typeof(Camera))]
[AddComponentMenu("")]  // Hide in menu
public class ImageEffectBase : MonoBehaviour {
	// Provide a shader and the corresponding material will be created automatically
	public Shader shader;
	
	// Get material of this post effect
	protected Material material
	{
		get {
			// Unity's null check also catches a material destroyed in OnDisable, so re-enabling
			// builds a fresh one.
			if (m_Material == null) {
				m_Material = new Material (shader);
				// Never saved or shown, so OnDisable must destroy it.
				m_Material.hideFlags = HideFlags.HideAndDontSave;
			}
			return m_Material;
		}
	}
	
	// Destroy material
	protected void OnDisable () {
		if (m_Material) {
			DestroyImmediate (m_Material);
		}
	}

	protected void Start()
	{
		if (!SystemInfo.supportsImageEffects) {
			enabled = false;
			return;
		}
		
		if (!shader || !shader.isSupported)
		{
			enabled = false;
		}
		
	}
	
	private Material m_Material;
}
