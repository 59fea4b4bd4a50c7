/*
 * Spawns a textured fruit marker by cloning one of the template objects, plays its animation and
 * sound, and removes it again after a fixed time. Templates, the root object and the update
 * manager live in static fields, so SetGameObjects and SetUpdateMgr must run before any instance
 * is built. The constructor registers the instance with the update manager at once. Update then
 * counts time and destroys the clone after two seconds. PauseAnimation and ResumeAnimation freeze
 * the clip and later restore its stored speed.
 */
using UnityEngine;

public class UnitTrackerApple : UpdateReceiver {

	static GameObject[] m_AppleFall;
	static GameObject[] m_AppleDrop;
	static GameObject m_AppleTarget;
	static GameObject m_AppleDropTarget;
	static GameObject m_Root;

	public GameObject m_GameObject;
	
	//Anything that needs to be changed about the GO later on
	//Right now, it's only his height!
	float m_fMarkerHeight;
	
	static UpdateMgr m_UpdateMgr;
	/// <summary>
	/// Upper bound passed to the random pick of an adding template, so only the first fall
	/// templates are used.
	/// </summary>
	static int m_iUsedSlots;
	
	public enum AppleType
	{
		APPLE_ADDING = 1,
		APPLE_DROPPING, 
	};
		
	public UnitTrackerApple(AppleType Type, float fAddDuration, Texture tex, bool leftSide)
	{
		//Register the Update-Function
		m_UpdateMgr.AddUpdateReceiver(this);
		
		//the adding markers will spawn at the singular spawning position falling down.
		if(Type == AppleType.APPLE_ADDING)
		{
			// Picks which fall template to clone for an adding marker.
			int i = HelperFunctions.GetRandomNumber(0,m_iUsedSlots);
			m_GameObject = (GameObject)Object.Instantiate(m_AppleFall[i], m_AppleFall[i].transform.position, m_AppleFall[i].transform.rotation);
			
			//Parent it for better housekeeping
			m_GameObject.transform.parent = m_Root.transform.Find("AllFruits").transform;

			Animation animation = (Animation)m_GameObject.transform.GetComponent("Animation");
			string aniName = animation.clip.name;
			animation.Play();
			SoundManager.Play("bg_sfx_32_tg_fruitout");
			// If the clip did not start, the clone is destroyed right away.
			if(!animation.isPlaying)
			{
				Object.Destroy(m_GameObject);
			}
			aniName = animation.clip.name;
			// The clip speed is stored here so that ResumeAnimation can restore it after
			// PauseAnimation has set it to zero.
			aniVelocity = animation[aniName].speed;
		}
		else if(Type == AppleType.APPLE_DROPPING)
		{			
			// Left side clones drop template 0 and right side clones drop template 1.
			if(leftSide)
				m_GameObject = (GameObject)Object.Instantiate(m_AppleDrop[0], m_AppleDrop[0].transform.position, m_AppleDrop[0].transform.rotation);
			else
				m_GameObject = (GameObject)Object.Instantiate(m_AppleDrop[1], m_AppleDrop[1].transform.position, m_AppleDrop[1].transform.rotation);
			//parent it immediately
			m_GameObject.transform.parent = m_Root.transform.Find("AllFruits").transform;
			//Play specal animation, indicating the marker is dropping
			Animation animation = (Animation)m_GameObject.transform.GetComponent("Animation");
			animation.Play();
			SoundManager.Play("bg_sfx_32_tg_fruitout_v2");
			string aniName = animation.clip.name;
			aniVelocity = animation[aniName].speed;
		}
		
		
		// The caller's texture becomes the main texture of the new clone, for both marker types.
		m_GameObject.renderer.material.SetTexture("_MainTex", tex);
	}
	
	public static void SetGameObjects(GameObject Root, GameObject[] AppleFall, GameObject[] AppleDrop, int iUsedSlots)
	{
		m_Root = Root;
		m_AppleFall = AppleFall;
		m_AppleDrop = AppleDrop;
		m_iUsedSlots = iUsedSlots;
	}
		
	public static void SetUpdateMgr(UpdateMgr Mgr)
	{
		m_UpdateMgr = Mgr;
	}
	
	public static float GetDropDuration()
	{
		// The length comes from the left drop template's clip, in seconds, and the template's own
		// animation is started as well.
		Animation animation = (Animation)m_AppleDrop[0].transform.GetComponent("Animation");
		animation.Play();
		return animation.clip.length;
	}
	
	float aniVelocity;
	
	public void PauseAnimation()
	{
		if(m_GameObject != null)
		{
			Animation animation = (Animation)m_GameObject.transform.GetComponent("Animation");
			string aniName = animation.clip.name;
			animation[aniName].speed = 0.0f;
		}
	}
	public void ResumeAnimation()
	{
		if(m_GameObject != null)
		{
			Animation animation = (Animation)m_GameObject.transform.GetComponent("Animation");
			string aniName = animation.clip.name;
			animation[aniName].speed = aniVelocity;
		}
	}
	
	float m_fDestroyTime;
	public void Update(float fDeltaTime) {
		
		// Counts Unity's frame time. At 60 frames per second the limit of 2 is reached after about
		// 120 frames.
		m_fDestroyTime += Time.deltaTime;
		if(m_fDestroyTime >= 2f)
		{
			
			Object.Destroy(m_GameObject);
			// The instance then leaves the update manager, so the destroy runs only once.
			m_UpdateMgr.RemoveUpdateReceiver(this);
			m_fDestroyTime = 0.0f;
		}
	}
	
	public void DestroyGO()
	{
		Object.Destroy(m_GameObject);
	}
};
