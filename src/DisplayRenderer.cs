/*
 * Builds and animates the screen for one round of a parent-and-offspring puzzle: two parent
 * animals and a row of candidate children, each with an answer button. RenderAnimals clears the
 * last round and shuffles the true child, which arrives at index 2, into a random candidate slot.
 * It then gives every animal textures from the per-category arrays, puts the children on the four
 * button anchors, creates one button per child and plays the in-animations. Each button carries a
 * parameter: "0" for the true child and "1", "2"… for the others, which ShowRightChild uses to
 * mark answers. The animal list is the caller's own list, and PlayAnims reuses it until the next
 * render.
 */
using UnityEngine;
using System.Collections.Generic;
using System;



public class DisplayRenderer : MonoBehaviour {

	/// <summary>
	/// Index in m_CurAnimals where the true child lands after MoveChildRandom, drawn from 2 upward.
	/// </summary>
	private int m_iCorrectChild;
	/// <summary>
	/// Cursor shared by RenderAnimals' two loops: 0 and 1 are the parents, then the children
	/// follow.
	/// </summary>
	private int m_iCurAnimalCount;
	/// <summary>
	/// Buttons created since the last ClearDisplay; it selects the anchor CreateInputButton uses.
	/// </summary>
	private int m_iButtonCounter;
	/// <summary>
	/// Count of wrong candidates, incremented before use so the first wrong button gets "1". It is
	/// reset only in ShowRightChild, not in ClearDisplay.
	/// </summary>
	private int m_iFalseAnimalCnt;
	
	public Camera m_MainCamera;
	public GameObject m_InstanzeButton;
	public GameObject m_InstanzeAnimal;
	public GameObject m_PlusIcon;
	public Transform m_Root;
	
	/// <summary>
	/// Anchor transforms. Their local positions place both the answer buttons and the child
	/// animals, so the child at index n+2 sits on button n+1.
	/// </summary>
	public Transform m_Button1;
	public Transform m_Button2;
	public Transform m_Button3;
	public Transform m_Button4;

	// ANIMS
	
	public AnimFading m_IconFadeIn;
	public AnimFading m_IconFadeOut;
	public AnimScaling m_IconScaleIn;
	public AnimScaling m_IconScaleOut;
	
	public AnimFading m_ButtonFadeIn;
	public AnimFading m_ButtonFadeOut;
	public AnimScaling m_ButtonScaleIn;
	public AnimScaling m_ButtonScaleOut;
	
	/// <summary>
	/// Start fills this in the order heads, extensions, legs, bodies, tails, skins. The position in
	/// this list is the category index passed to GetAnimalPart and SetPartTexture, so reordering
	/// the Adds changes which texture set a category gets.
	/// </summary>
	List<Texture[]> m_Textures = new List<Texture[]>();
	List<GameObject> m_Buttons = new List<GameObject>();
	List<GameObject> m_CurAnimals = new List<GameObject>();
	private const int m_iPartCategorys = 6;
	private const int m_iAnimalPartsCount = 6;
	
	/// <summary>
	/// Each array is indexed by a part's iCatIndex, so it needs an entry for every index the game
	/// assigns.
	/// </summary>
	public Texture[] m_Heads = new Texture[m_iPartCategorys];
	public Texture[] m_Extensions = new Texture[m_iPartCategorys];
	public Texture[] m_Bodys = new Texture[m_iPartCategorys];
	public Texture[] m_Legs = new Texture[m_iPartCategorys];
	public Texture[] m_Tails = new Texture[m_iPartCategorys];
	
	public Texture[] m_Skins = new Texture[m_iPartCategorys];
	
	void Start () {
		m_Textures.Add(m_Heads);
		m_Textures.Add(m_Extensions);
		m_Textures.Add(m_Legs);
		m_Textures.Add(m_Bodys);
		m_Textures.Add(m_Tails);
		m_Textures.Add(m_Skins);
	}
	
	/// <summary>
	/// Gives the button whose parameter equals the clicked number the false texture, then gives the
	/// "0" button the true texture. The second loop runs last, so a click on the correct button (0)
	/// ends with it shown as true. Passing -1 matches no button and only reveals the correct one.
	/// It also resets the wrong-candidate counter for the next round.
	/// </summary>
	public void ShowRightChild(int iClickedBtn)
	{
		ButtonScript temp;
		
		for (int i = 0; i<m_Buttons.Count; i++)
		{
			temp = (ButtonScript)m_Buttons[i].GetComponent("ButtonScript");
			if(temp.m_strCallbackParam==Convert.ToString(iClickedBtn))
			{		
				temp.SetTrueFalseTex(false);
			}
		}
		
		for (int i = 0; i< m_Buttons.Count;i++)
		{
			temp = (ButtonScript)m_Buttons[i].GetComponent("ButtonScript");
			if(temp.m_strCallbackParam=="0")
			{
				temp.SetTrueFalseTex(true);
			}
		}
		
		m_iFalseAnimalCnt = 0;
	}
	
	/// <summary>
	/// Destroys this round's buttons and animals and skips null entries. The animal list itself is
	/// not emptied, because RenderAnimals replaces it right after.
	/// </summary>
	public void ClearDisplay()
	{			
		// remove buttons
		for(int i = 0;i < m_Buttons.Count;i++)
		{
			Destroy(m_Buttons[i].gameObject);
		}
		m_Buttons.Clear();
		// Resetting this makes the next CreateInputButton start at the first anchor again.
		m_iButtonCounter = 0;
		
		//remove animals
		if(m_CurAnimals != null)
		{
			for(int i = 0; i < m_CurAnimals.Count;i++)
			{		
				if(m_CurAnimals[i] != null )
				{
					Destroy(m_CurAnimals[i].gameObject);	
				}
			}
		}
		
		
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	/// <summary>
	/// Runs all four animation groups together, in or out. It only checks that the list is
	/// non-empty, but PlayAnimsParent reads indices 0 and 1 directly, so the list must hold both
	/// parents.
	/// </summary>
	public void PlayAnims(bool bInAnim)
	{
		if(m_CurAnimals != null && m_CurAnimals.Count > 0)
		{
			PlayAnimsParent(bInAnim);
			PlayAnimsChild(bInAnim);
			PlayAnimIcon(bInAnim);
			PlayAnimButtons(bInAnim);
		}
	}
	
	/// <summary>
	/// Queues every button on both animators for the chosen direction, then starts them, so all
	/// buttons animate as one batch.
	/// </summary>
	private void PlayAnimButtons(bool bIn)
	{
		if(bIn)
		{
			for (int i = 0; i < m_Buttons.Count; i++)
			{
				m_ButtonFadeIn.AddAnimObj(m_Buttons[i].transform,true);
				m_ButtonScaleIn.AddAnimObj(m_Buttons[i].transform,true);
			}
			
			m_ButtonFadeIn.StartAnimation();
			m_ButtonScaleIn.StartAnimation();
		}
		else
		{
			for (int i = 0; i < m_Buttons.Count; i++)
			{
				m_ButtonFadeOut.AddAnimObj(m_Buttons[i].transform,true);
				m_ButtonScaleOut.AddAnimObj(m_Buttons[i].transform,true);
			}
			
			m_ButtonFadeOut.StartAnimation();
			m_ButtonScaleOut.StartAnimation();
		}
	}
	
	/// <summary>
	/// On the way in, the icon's renderer is switched on first so the icon is visible while it
	/// fades and scales in. The out branch leaves the renderer enabled.
	/// </summary>
	private void PlayAnimIcon(bool bIn)
	{
		if(bIn)
		{
			m_PlusIcon.renderer.enabled = true;
			m_IconFadeIn.AddAnimObj(m_PlusIcon.transform,true);
			m_IconScaleIn.AddAnimObj(m_PlusIcon.transform,true);
			m_IconFadeIn.StartAnimation();
			m_IconScaleIn.StartAnimation();
		}
		else
		{
			m_IconFadeOut.AddAnimObj(m_PlusIcon.transform,true);
			m_IconScaleOut.AddAnimObj(m_PlusIcon.transform,true);
			m_IconFadeOut.StartAnimation();
			m_IconScaleOut.StartAnimation();
		}
	}
	
	/// <summary>
	/// Children start at index 2 and null entries are skipped. Going in shows each child and scales
	/// it in with its own Animal's animator; going out only scales it out.
	/// </summary>
	private void PlayAnimsChild(bool bIn)
	{		
		if(bIn)
		{
			for(int i = 2; i < m_CurAnimals.Count; i++)
			{
				if(i < m_CurAnimals.Count)
				{
					GameObject animal = m_CurAnimals[i];
					
					if(animal != null)
					{
						Animal temp1 = (Animal)animal.GetComponent(typeof(Animal));
						temp1.SetVisible(true);
						temp1.m_ChildScaleIn.AddAnimObj(animal.transform,true);
						temp1.m_ChildScaleIn.StartAnimation();
					}
				}
				
			}
		}
		else
		{
			for(int i = 2; i < m_CurAnimals.Count; i++)
			{
				if(i < m_CurAnimals.Count)
				{
					GameObject animal = m_CurAnimals[i];
					
					if(animal != null)
					{
						Animal animalScript = (Animal)animal.GetComponent("Animal");					
						animalScript.m_ChildScaleOut.AddAnimObj(m_CurAnimals[i].transform,true);
						animalScript.m_ChildScaleOut.StartAnimation();
					}
				}
				
			}
		}
	}
	
	/// <summary>
	/// Index 0 is handled as the left parent and index 1 as the right, each with its own rotation
	/// and translation animators. The translation animators are started without adding a transform
	/// here. Going in also makes the animal visible and scales it; going out only rotates and
	/// translates.
	/// </summary>
	private void PlayAnimsParent(bool bIn)
	{
		if(bIn)
		{
			for(int i = 0; i < 2; i++)
			{			
				GameObject animal = m_CurAnimals[i]; 
				
				Animal animalScript = (Animal)animal.GetComponent(typeof(Animal));
				animalScript.SetVisible(true);
				
				if(i == 0)
				{
					animalScript.m_ParentScaleIn.AddAnimObj(animal.transform,true);
					animalScript.m_ParentRotInLeft.AddAnimObj(animal.transform,true);
					animalScript.m_ParentScaleIn.StartAnimation();
					animalScript.m_ParentRotInLeft.StartAnimation();
					
					animalScript.m_ParentTransInLeft.StartAnimation();
					
				}
				if(i == 1)
				{
					animalScript.m_ParentScaleIn.AddAnimObj(animal.transform,true);
					animalScript.m_ParentRotInRight.AddAnimObj(animal.transform,true);
					animalScript.m_ParentScaleIn.StartAnimation();
					animalScript.m_ParentRotInRight.StartAnimation();
					
					animalScript.m_ParentTransInRight.StartAnimation();
				}
				
			
			}
		}
		else
		{
			for(int i = 0; i < 2; i++)
			{			
				GameObject animal = m_CurAnimals[i]; 
				
				Animal animalScript = (Animal)animal.GetComponent(typeof(Animal));
				
				if(i == 0)
				{
					animalScript.m_ParentRotOutLeft.AddAnimObj(animal.transform,true);
					animalScript.m_ParentRotOutLeft.StartAnimation();
					animalScript.m_ParentTransOutLeft.StartAnimation();
				}
				if(i == 1)
				{
					animalScript.m_ParentRotOutRight.AddAnimObj(animal.transform,true);
					animalScript.m_ParentRotOutRight.StartAnimation();
					animalScript.m_ParentTransOutRight.StartAnimation();
				}
				
			
			}
		}
	}
	
	/// <summary>
	/// Instantiates a button under m_Root and places it according to m_iButtonCounter. The first to
	/// fourth calls after ClearDisplay land on m_Button1 to m_Button4; later calls stay at the root
	/// position. The parameter string is stored on the ButtonScript, and the button joins m_Buttons
	/// for animation, marking and removal.
	/// </summary>
	public void CreateInputButton(float fButtonXPos, float fButtonYPos,string strParamToSend)
	{		
		GameObject button = (GameObject)Instantiate(m_InstanzeButton,m_Root.position,m_InstanzeButton.transform.rotation);
		button.transform.parent = m_Root;
		
		switch(m_iButtonCounter)
		{
			case 0:
				button.transform.localPosition = m_Button1.localPosition;
				break;
			case 1:
				button.transform.localPosition = m_Button2.localPosition;
				break;
			case 2:
				button.transform.localPosition = m_Button3.localPosition;
				break;
			case 3:
				button.transform.localPosition = m_Button4.localPosition;
				break;
			default:
				break;
		}
		
		
		
		m_iButtonCounter++;
		   
		ButtonScript button_script = (ButtonScript)button.GetComponent("ButtonScript");
		button_script.m_strCallbackParam = strParamToSend;

		m_Buttons.Add(button);
	}
	
	/// <summary>
	/// Swaps index 2 with a random index from GetRandomNumber(2, Count) and returns that index,
	/// changing the caller's list in place. Example: with six animals and a draw of 4, the true
	/// child moves to 4, the animal from 4 moves to 2, and 4 is returned. A draw of 2 leaves the
	/// list as it was.
	/// </summary>
	public int MoveChildRandom(ref List<GameObject> ListWithAnimals)
	{
		GameObject childAnimal = ListWithAnimals[2];	//save child
		int randomIndex = HelperFunctions.GetRandomNumber(2,ListWithAnimals.Count);
		ListWithAnimals[2] = ListWithAnimals[randomIndex];
		ListWithAnimals[randomIndex] = childAnimal;
		
		return randomIndex;
	}
	
	/// <summary>
	/// Expects the father at index 0, the mother at 1 and the true child at 2, followed by the
	/// wrong candidates.
	/// </summary>
	public void RenderAnimals(ref List<GameObject> AnimalsToDraw)
	{
		ClearDisplay();
		int switchButtonPosLeft= 1;
		int switchButtonPosRight = 1;
		m_iCurAnimalCount = 0;
		
		float button_xPos = 13.2f;
		float button_yPos = -2.5f;
		float button_yPos2 = -2.5f; 
		
		// Reference assignment, so the swap below also reorders the caller's list.
		m_CurAnimals = AnimalsToDraw;
		m_iCorrectChild = MoveChildRandom(ref m_CurAnimals);
		
		float fPosX = -15f;
		
		while (m_iCurAnimalCount < 2) //for showing parents
		{
			GameObject animal = m_CurAnimals[m_iCurAnimalCount];
			animal.transform.parent = m_Root;
			// Parents start at a fixed local position and hidden; PlayAnims makes them visible
			// later.
			animal.transform.localPosition = new Vector3(-40f,21f,-3.7f);
			Animal animalScript = (Animal)animal.GetComponent("Animal");
			if(animalScript == null)
			{
				Debug.Log("AnimalScript is null");
			}
			
			animalScript.SetVisible(false);
				
			// For category i, the animal's part holds iCatIndex, which picks the texture inside
			// m_Textures[i].
			for(int i = 0; i < m_Textures.Count; i++)
			{			
				AnimalPart part = animalScript.GetAnimalPart(i);
				 animalScript.SetPartTexture(i, m_Textures[i][part.iCatIndex]);
			}
			
			fPosX += 35f;
				
			m_iCurAnimalCount++;
		}
		
		while(m_iCurAnimalCount < m_CurAnimals.Count)
		{	
			GameObject animal = m_CurAnimals[m_iCurAnimalCount];
			Animal animalScript = (Animal)animal.GetComponent("Animal");
					
			for(int i = 0; i < m_Textures.Count; i++)
			{			
				AnimalPart part = animalScript.GetAnimalPart(i);
				animalScript.SetPartTexture(i, m_Textures[i][part.iCatIndex]);
			}
			
			animal.transform.parent = m_Root;
			
			
		
          	
			// Children at indices 2 to 5 sit on the four button anchors at depth -3.7, matching
			// the button made for them below. A seventh animal or later keeps its previous
			// position.
			switch(m_iCurAnimalCount)
			{
				case 2:
					animal.transform.localPosition = new Vector3(m_Button1.localPosition.x,m_Button1.localPosition.y,-3.7f);
					
					
					break;
				case 3:
					animal.transform.localPosition = new Vector3(m_Button2.localPosition.x,m_Button2.localPosition.y,-3.7f);
						
					
					break;
				case 4:
					animal.transform.localPosition =new Vector3(m_Button3.localPosition.x,m_Button3.localPosition.y,-3.7f);
					
					break;
				case 5:
					animal.transform.localPosition = new Vector3(m_Button4.localPosition.x,m_Button4.localPosition.y,-3.7f);
					
					break;
			}
		
				
			// Children stay hidden until PlayAnimsChild shows them.
			animalScript.SetVisible(false);
				
			// With the true child at 4 and the counter at zero, the buttons for indices 2, 3, 4
			// and 5 get "1", "2", "0" and "3".
			if(m_iCurAnimalCount == m_iCorrectChild)//render the right buttons
			{ 
				CreateInputButton(button_xPos,button_yPos,"0");
			}
			else
			{ 
				CreateInputButton(button_xPos,button_yPos, Convert.ToString(m_iFalseAnimalCnt = m_iFalseAnimalCnt+1));
			}
			
			if(switchButtonPosLeft == 1)
			{
				button_xPos = -13.2f;
				switchButtonPosLeft = 0;
			} 
			else
			{
				switchButtonPosLeft++;
				button_xPos = 13.2f;
			}
			
			if(switchButtonPosRight == 2)
			{
				button_yPos = button_yPos -27f;
				button_yPos2 = button_yPos2-27f;
				switchButtonPosRight = 1;
			}
			else
			{
				switchButtonPosRight++;
			}
			

			m_iCurAnimalCount++;
		}
		
		// anim animals
		PlayAnims(true);
	}
}
