/*
 * Drives a balance scale display. Six object slots, three per side, receive textures through
 * SetObjectTexture, and a side is tipped by moving slots 1 and 2 of each side in opposite
 * directions along z. The remaining methods start groups of inspector-assigned animation
 * components: intro, outro, and a left, middle or right tilt that moves an arm together with its
 * fruits and pans.
 */
using System;
using UnityEngine;

public class Scale_Object : MonoBehaviour {
	
	public GameObject	m_LeftObject1;
	public GameObject	m_LeftObject2;
	public GameObject	m_LeftObject3;
	public GameObject	m_RightObject1;
	public GameObject	m_RightObject2;
	public GameObject	m_RightObject3;
	
	private GameObject	m_LeftObj1;
	private GameObject	m_LeftObj2;
	private GameObject	m_RightObj1;
	private GameObject	m_RightObj2;
	
	public AnimFading	m_AnimFadeInFruits;
	public AnimFading	m_AnimFadeInScales;
	public AnimFading	m_AnimFadeOutScales;
	
	public AnimPosition	m_AnimTransInFruitLeft;
	public AnimPosition	m_AnimTransInFruitRight;
	
	public AnimRotation	m_AnimRotLeftArm;
	public AnimRotation	m_AnimRotMiddleArm;
	public AnimRotation	m_AnimRotRightArm;
	
	public AnimPosition	m_AnimTransLeftFruitsLeft;
	public AnimPosition	m_AnimTransLeftFruitsRight;
	public AnimPosition	m_AnimTransLeftPanLeft;
	public AnimPosition	m_AnimTransLeftPanRight;
	
	public AnimPosition	m_AnimTransMiddleFruitsLeft;
	public AnimPosition	m_AnimTransMiddleFruitsRight;
	public AnimPosition	m_AnimTransMiddlePanLeft;
	public AnimPosition	m_AnimTransMiddlePanRight;
	
	public AnimPosition	m_AnimTransRightFruitsLeft;
	public AnimPosition	m_AnimTransRightFruitsRight;
	public AnimPosition	m_AnimTransRightPanLeft;
	public AnimPosition	m_AnimTransRightPanRight;

	
	// ========================================	
	// Use this for initialization
	void Start () { }

	// ========================================	
	// Update is called once per frame
	void Update () { }
	
	/// <summary>
	/// Sets the main texture on this object's own renderer, not on any of the slots.
	/// </summary>
	public void SetTexture(Texture Tex) {
		renderer.material.SetTexture("_MainTex", Tex);
	}

	// ========================================	
	public void RightSideDown(Boolean bTurnaround) {
	
		// With the flag set, the call runs the opposite tilt with the flag cleared, so there is no
		// further recursion and true simply swaps the direction.
		if(bTurnaround) {
			LeftSideDown(false);
		}
		else {
			// Moves are relative and add up: RightSideDown(false) shifts the left slots by -0.4 z
			// and the right slots by +0.4 z, and LeftSideDown(false) exactly undoes it. Slot 3 on
			// each side never moves.
			Vector3 offset = new Vector3(0f, 0.0f, 0.4f);
			Transform transform;
		
			// Left Side
			transform = (Transform)m_LeftObject1.GetComponent("Transform");
			// Reading position and writing it back through the Transform moves the object itself.
			transform.position -= offset;
			transform = (Transform)m_LeftObject2.GetComponent("Transform");
			transform.position -= offset;
		
			// Right Side
			transform = (Transform)m_RightObject1.GetComponent("Transform");
			transform.position += offset;
			transform = (Transform)m_RightObject2.GetComponent("Transform");
			transform.position += offset;
		}
	}
	
	// ========================================	
	public void LeftSideDown(Boolean bTurnaround) {
	
		if(bTurnaround) {
			RightSideDown(false);
		}
		else {
			Vector3 offset = new Vector3(0f, 0.0f, 0.4f);
			Transform transform;
		
			// Left Side
			transform = (Transform)m_LeftObject1.GetComponent("Transform");
			transform.position += offset;
			transform = (Transform)m_LeftObject2.GetComponent("Transform");
			transform.position += offset;
		
			// Right Side
			transform = (Transform)m_RightObject1.GetComponent("Transform");
			transform.position -= offset;
			transform = (Transform)m_RightObject2.GetComponent("Transform");
			transform.position -= offset;
		}
	}
	
	// ========================================	
	public void SetObjectTexture(int idx, Texture Tex) {
		
		// The index-to-slot mapping is not in order: 0, 1, 2 map to left objects 2, 1, 3, and 3,
		// 4, 5 map to right objects 2, 1, 3; any other index is ignored.
		switch(idx) {
			case 0:
				m_LeftObject2.renderer.material.SetTexture("_MainTex", Tex);
				// Assigning a texture also makes the slot visible, so a slot that is hidden stays
				// hidden until its texture is set.
				m_LeftObject2.renderer.enabled = true;
				break;
			
			case 1:
				m_LeftObject1.renderer.material.SetTexture("_MainTex", Tex);
				m_LeftObject1.renderer.enabled = true;
				break;
			
			case 2:
				m_LeftObject3.renderer.material.SetTexture("_MainTex", Tex);
				m_LeftObject3.renderer.enabled = true;
				break;
			
			case 3:
				m_RightObject2.renderer.material.SetTexture("_MainTex", Tex);
				m_RightObject2.renderer.enabled = true;
				break;
			
			case 4:
				m_RightObject1.renderer.material.SetTexture("_MainTex", Tex);
				m_RightObject1.renderer.enabled = true;
				break;
			
			case 5:
				m_RightObject3.renderer.material.SetTexture("_MainTex", Tex);
				m_RightObject3.renderer.enabled = true;
				break;
				
			// Out-of-range indices change nothing, without error.
			default:
				break;
		}
	}
	
	// ========================================	
	public void PlayIntroAnimation() {
		// The two fruit moves and the two fades start together; this method doesn't wait for any
		// of them to finish.
		m_AnimTransInFruitLeft.StartAnimation();
		m_AnimTransInFruitRight.StartAnimation();
		m_AnimFadeInFruits.StartAnimation();
		m_AnimFadeInScales.StartAnimation();
	}
	
	// ========================================	
	public void PlayOutroAnimation() {
		m_AnimFadeOutScales.StartAnimation();
	}
	
	// ========================================	
	public void PlayLeftAnimation() {
		// The arm rotation and the four moves for that side start together; the middle and right
		// tilts follow the same pattern.
		m_AnimRotLeftArm.StartAnimation();
		
		m_AnimTransLeftFruitsLeft.StartAnimation();
		m_AnimTransLeftFruitsRight.StartAnimation();
		m_AnimTransLeftPanLeft.StartAnimation();
		m_AnimTransLeftPanRight.StartAnimation();
	}
	
	// ========================================	
	public void PlayRightAnimation() {
		m_AnimRotRightArm.StartAnimation();
		
		m_AnimTransRightFruitsLeft.StartAnimation();
		m_AnimTransRightFruitsRight.StartAnimation();
		m_AnimTransRightPanLeft.StartAnimation();
		m_AnimTransRightPanRight.StartAnimation();
	}
	
	// ========================================	
	public void PlayMiddleAnimation() {
		m_AnimRotMiddleArm.StartAnimation();
	
		m_AnimTransMiddleFruitsLeft.StartAnimation();
		m_AnimTransMiddleFruitsRight.StartAnimation();
		m_AnimTransMiddlePanLeft.StartAnimation();
		m_AnimTransMiddlePanRight.StartAnimation();
	}	
	
	
	// ========================================	
	public void RemoveObjLeft() {
		// Hides slot 1 and shows slot 2 on this side, whether or not slot 2 has a texture set yet.
		m_LeftObject1.renderer.enabled = false;
		m_LeftObject2.renderer.enabled = true;
	}
	
	// ========================================	
	public void RemoveObjRight() {
		// The same swap on the right side: slot 1 is hidden and slot 2 is shown.
		m_RightObject1.renderer.enabled = false;
		m_RightObject2.renderer.enabled = true;
	}
}
