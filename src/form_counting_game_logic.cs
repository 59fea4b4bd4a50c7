/*
 * Runs one counting challenge at a time. Each challenge gives m_iNumObjects pooled objects a
 * random shape, colour and behaviour and puts them on free cells of a 5 by 3 grid. It then picks
 * one or two attribute questions that the drawn objects can answer and shows the localized
 * question. PrepareGame must run once first, because it builds the pooled clones and arrays that
 * NextChallenge, ClearOut and Update all index. Update keeps the jump, pulse and rotate animations
 * going while m_bIsActive is set. A numpad answer or a timeout is compared with
 * CountQuestionItems, reported through ChallengeCompleted, and then clears m_bIsActive until the
 * next ClearOut.
 */
using UnityEngine;
using System.Xml.Serialization;
using System;

public class form_counting_game_logic : GameLogicBase 
{
	
	/// <summary>
	/// Per-object attributes drawn in InitObjects. Colour and shape pick the texture. Behaviour 0
	/// means none, and 1, 2 and 3 drive the jump, pulse and rotate groups in Update. InitObjects
	/// sets m_iBehaviour2 to -1 for every drawn object.
	/// </summary>
	struct ObjectAttributes
	{
		public int m_iColor;
		public int m_iShape;
		public int m_iBehaviour1;
		public int m_iBehaviour2;
	};
	
	public Transform m_AnchorUpperLeft;
	public Transform	m_AnchorBottomRight;
	public TextMesh					m_Text;
	public Transform m_TextPoint1;
	public Transform m_TextPoint2;
	
	public NumpadScript numpad_script;
	/// <summary>
	/// Prototypes cloned for each object in PrepareGame. Indices 0 to 3 are visible parts that
	/// share one texture, and 4 and 5 are the end points of their position animations. All six must
	/// be assigned.
	/// </summary>
	public GameObject[] m_ObjectReference;
	/// <summary>
	/// Indexed as shape * 4 + colour, so it needs four entries per shape. For example, shape 2 with
	/// colour 1 uses entry 9.
	/// </summary>
	public Texture[]	m_TextureArray;
	
	/// <summary>
	/// Sizes the question arrays. Indices 0 and 1 are read directly throughout, so this must stay
	/// at least 2.
	/// </summary>
	private int m_iMaxNumQuestions = 2;
	/// <summary>
	/// Pool size. It matches the 15 cells of the 5 by 3 grid, so a full pool still finds a free
	/// cell for each object.
	/// </summary>
	private int m_iMaxObjects = 15;
	
	
	//grid stuff
	private int m_GridStepSizeX = 5;
	private int m_GridStepSizeZ = 3;
	
	/// <summary>
	/// Rows are objects and columns are the six clone slots, matching the order of
	/// m_ObjectReference.
	/// </summary>
	private GameObject[,]				m_GameObjectArray;
	private ObjectAttributes[]	m_ObjectAttrib;
	
	/// <summary>
	/// Category of each question: 0 shape, 1 colour, 2 behaviour. InitQuestions starts both at -1,
	/// so an unused second question stays -1.
	/// </summary>
	private int[]				m_iQuestCat;					
	/// <summary>
	/// Value within the category, such as a shape or colour index. ClearOut resets it to -1.
	/// </summary>
	private int[]				m_iQuestItem;
	
	//stuff related to difficulty
	private int 				m_iNumQuestions;
	private int					m_iNumObjects;
	private int 				m_iNumBehaviours;
	private int 				m_iNumColors;
	private int 				m_iNumShapes;
	private int 				m_iDA;
	
	//textstuff
	private string m_strMainQuestion;
	private string[] m_strQuestAttrib;
	
	/// <summary>
	/// One flag per grid cell, indexed column + row * 5. SetObjectsPosition sets it when an object
	/// takes the cell, and ClearOut clears it.
	/// </summary>
	private bool[]	m_bGridControl;
	
	/// <summary>
	/// When set, the answer counts objects that match both questions instead of either one. Only
	/// InitObjects sets it, and ClearOut resets it.
	/// </summary>
	private bool m_XorQuestion;
	/// <summary>
	/// Gates Update and both numpad handlers. ClearOut sets it, and the first answer or timeout
	/// clears it.
	/// </summary>
	private bool m_bIsActive;
	
	
	public AnimFading m_FadeInScriptObject;
	public AnimFading m_FadeOutScriptObject;
	public AnimScaling m_ScaleInScriptObject;
	public AnimScaling m_ScaleOutScriptObject;
	
	//behavior
	public AnimPosition m_JumpScriptObject;
	
	public AnimPosition m_JumpScriptReflection;
	public AnimFading m_JumpScriptFadeObject;
	
	public AnimScaling m_PulsationScript;
	
	public AnimRotation m_RotationScript;
	
	public AnimPosition m_TextMoveInScript;
	public AnimPosition m_TextMoveOutScript;
	
	/// <summary>
	/// Runs every frame while the challenge is live and restarts any idle animation, so each object
	/// keeps showing its behaviour. Behaviour 1 moves all four visible slots toward their end
	/// points and fades slots 2 and 3. Behaviour 2 pulses all four slots and behaviour 3 rotates
	/// them.
	/// </summary>
	private void Update() 
	{
		if(!m_bIsActive)
			return;
		
		for(int i=0; i < m_iNumObjects; ++i)
		{
			if(m_ObjectAttrib[i].m_iBehaviour1 == 1 || m_ObjectAttrib[i].m_iBehaviour2 == 1)
			{
				AnimPosition script = null;
					// Each visible slot has its own AnimPosition, whose targets were wired in
					// PrepareGame. A slot without the component is skipped.
					script = (AnimPosition) m_GameObjectArray[i,0].GetComponentInChildren( typeof(AnimPosition) );
					if(script)
					{
						if(!script.IsAnimating())
							script.StartAnimation();
					}
					script = (AnimPosition) m_GameObjectArray[i,1].GetComponentInChildren( typeof(AnimPosition) );
					if(script)
					{
						if(!script.IsAnimating())
							script.StartAnimation();
					}
					
					 script = (AnimPosition) m_GameObjectArray[i,2].GetComponentInChildren( typeof(AnimPosition) );
					if(script)
					{
						if(!script.IsAnimating())
							script.StartAnimation();
					}
					script = (AnimPosition) m_GameObjectArray[i,3].GetComponentInChildren( typeof(AnimPosition) );
					if(script)
					{
						if(!script.IsAnimating())
							script.StartAnimation();
					}
			}
		}
		
		// The fade, pulse and rotation groups are rebuilt only once a cycle has finished.
		if(!m_JumpScriptFadeObject.IsAnimating())
		{
			// Emptied and refilled from the current attributes, so the group follows only this
			// challenge's objects that have behaviour 1.
			m_JumpScriptFadeObject.ClearList();
			for(int i=0; i < m_iNumObjects; ++i)
			{
				if(m_ObjectAttrib[i].m_iBehaviour1 == 1 || m_ObjectAttrib[i].m_iBehaviour2 == 1)
				{
					m_JumpScriptFadeObject.AddAnimObj(m_GameObjectArray[i,2].transform, true);
					m_JumpScriptFadeObject.AddAnimObj(m_GameObjectArray[i,3].transform, true);
				}
			}
			m_JumpScriptFadeObject.StartAnimation();
		}
		
		if(!m_PulsationScript.IsAnimating())
		{
			int g=0;
			// Rebuilt from behaviour 2 objects each time the previous pulse cycle ends.
			m_PulsationScript.ClearList();
			for(int i=0; i < m_iNumObjects; ++i)
			{
				if(m_ObjectAttrib[i].m_iBehaviour1 == 2 || m_ObjectAttrib[i].m_iBehaviour2 == 2)
				{
					g++;
					m_PulsationScript.AddAnimObj(m_GameObjectArray[i,0].transform, true);
					m_PulsationScript.AddAnimObj(m_GameObjectArray[i,1].transform, true);
					m_PulsationScript.AddAnimObj(m_GameObjectArray[i,2].transform, true);
					m_PulsationScript.AddAnimObj(m_GameObjectArray[i,3].transform, true);
				}
			}
			m_PulsationScript.StartAnimation();
		}
		
		if(!m_RotationScript.IsAnimating())
		{
			// Same pattern as above for behaviour 3.
			m_RotationScript.ClearList();
			for(int i=0; i < m_iNumObjects; ++i)
			{
				if(m_ObjectAttrib[i].m_iBehaviour1 == 3 || m_ObjectAttrib[i].m_iBehaviour2 == 3)
				{
					m_RotationScript.AddAnimObj(m_GameObjectArray[i,0].transform, true);
					m_RotationScript.AddAnimObj(m_GameObjectArray[i,1].transform, true);					
					m_RotationScript.AddAnimObj(m_GameObjectArray[i,2].transform, true);
					m_RotationScript.AddAnimObj(m_GameObjectArray[i,3].transform, true);
				}
			}
			m_RotationScript.StartAnimation();
		}
		
	}
	
	
	/// <summary>
	/// Builds the pool once: fifteen objects of six clones each, parented under m_RootObj, with the
	/// four visible slots hidden. Slots 0 and 1 animate toward slot 4, and slots 2 and 3 toward
	/// slot 5. Every later method indexes these arrays, so this must run before StartGame.
	/// </summary>
	public override void PrepareGame()
	{
		m_iQuestCat = new int[m_iMaxNumQuestions];
		m_iQuestItem = new int[m_iMaxNumQuestions];
		
		m_strQuestAttrib = new string[m_iMaxNumQuestions];
		
		for(int k=0; k < m_ObjectReference.Length; ++k)
		{
			// Moving the prototypes first means every clone is created at the upper-left anchor.
			m_ObjectReference[k].transform.position = m_AnchorUpperLeft.position;
		}	
		
		m_GameObjectArray = new GameObject[m_iMaxObjects,6];
		m_ObjectAttrib = new ObjectAttributes[m_iMaxObjects];
		//initialize all gameobjects and attributes
		for(int i=0; i < m_iMaxObjects; ++i)
		{
			m_GameObjectArray[i,0] = (GameObject)Instantiate(m_ObjectReference[0]);
			m_GameObjectArray[i,0].transform.parent = m_RootObj.transform;;
			m_GameObjectArray[i,0].renderer.enabled = false;
			m_GameObjectArray[i,1] = (GameObject)Instantiate(m_ObjectReference[1]);
			m_GameObjectArray[i,1].transform.parent = m_RootObj.transform;;
			m_GameObjectArray[i,1].renderer.enabled = false;
			m_GameObjectArray[i,2] = (GameObject)Instantiate(m_ObjectReference[2]);
			m_GameObjectArray[i,2].transform.parent = m_RootObj.transform;;
			m_GameObjectArray[i,2].renderer.enabled = false;
			m_GameObjectArray[i,3] = (GameObject)Instantiate(m_ObjectReference[3]);
			m_GameObjectArray[i,3].transform.parent = m_RootObj.transform;;
			m_GameObjectArray[i,3].renderer.enabled = false;
			
			//rising flame particle system
			m_GameObjectArray[i,4] = (GameObject)Instantiate(m_ObjectReference[4]);
			m_GameObjectArray[i,4].transform.parent = m_RootObj.transform;
			m_GameObjectArray[i,5] = (GameObject)Instantiate(m_ObjectReference[5]);
			m_GameObjectArray[i,5].transform.parent = m_RootObj.transform;
			
			
			
			// Only the end points matter here. SetObjectsPosition sets the start again once the
			// object is placed.
			AnimPosition script = null;
			
			script = (AnimPosition) m_GameObjectArray[i,0].GetComponentInChildren( typeof(AnimPosition) );
			if(script)
			{
				script.m_StartPos = m_GameObjectArray[i,0].transform;
				script.m_AnimationObject = m_GameObjectArray[i,0].transform;
				script.m_EndPos = m_GameObjectArray[i,4].transform;
			}
			script = (AnimPosition) m_GameObjectArray[i,1].GetComponentInChildren( typeof(AnimPosition) );
			if(script)
			{
				script.m_StartPos = m_GameObjectArray[i,1].transform;
				script.m_AnimationObject = m_GameObjectArray[i,1].transform;
				script.m_EndPos = m_GameObjectArray[i,4].transform;
			}
			
			script = (AnimPosition) m_GameObjectArray[i,2].GetComponentInChildren( typeof(AnimPosition) );
			if(script)
			{
				script.m_StartPos = m_GameObjectArray[i,2].transform;
				script.m_AnimationObject = m_GameObjectArray[i,2].transform;
				script.m_EndPos = m_GameObjectArray[i,5].transform;
			}
			script = (AnimPosition) m_GameObjectArray[i,3].GetComponentInChildren( typeof(AnimPosition) );
			if(script)
			{
				script.m_StartPos = m_GameObjectArray[i,3].transform;
				script.m_AnimationObject = m_GameObjectArray[i,3].transform;
				script.m_EndPos = m_GameObjectArray[i,5].transform;
			}
		}
		
				
		// One flag per cell; 5 * 3 gives 15.
		m_bGridControl = new bool[m_GridStepSizeX * m_GridStepSizeZ];
		
				
	}
	
	
	/// <summary>
	/// The order matters. ClearOut resets the grid and flags. InitObjects draws the attributes that
	/// SetObjectsPosition reads for textures and InitQuestions reads for its presence check.
	/// LoadStrings needs the chosen questions.
	/// </summary>
	public override void NextChallenge()
	{		
		ClearOut();
		
		//get difficulty params for this challenge
		int iMin = Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty,"min_objects"));
		int iMax = Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty,"max_objects"));
		// The + 1 makes max_objects itself reachable. GetRandomNumber's upper bound is treated as
		// exclusive throughout this class, for example when it picks an object index in
		// InitQuestions.
		m_iNumObjects = HelperFunctions.GetRandomNumber(iMin, iMax + 1);
		
		m_iNumBehaviours = Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty,"behaviors"));
		m_iNumQuestions = Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty,"questions"));
		m_iNumColors = Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty,"colors"));
		m_iNumShapes = Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty,"shapes"));
		
		InitObjects();
		
		SetObjectsPosition();
		
		InitQuestions();
		
		
		LoadStrings();
		
		FadeInObjects();
		
		// Japanese text needs its own font, and the font's material must also be put on the
		// renderer.
		if(m_strLanguage == "JAP")
		{
			m_Text.font = HelperFunctions.GetJapFont();
			m_Text.renderer.material = HelperFunctions.GetJapFont().material;
		}
		
		m_Text.text = m_strMainQuestion;
		// The expected count is computed from the attributes just drawn and passed both to the
		// numpad and to SetRightAnswer.
		numpad_script.SetCorrectResult(CountQuestionItems(),2);
		
		SetRightAnswer(CountQuestionItems().ToString());
		
	}
	
	
	public override void StartGame()
	{
		// Starting a game is just the first challenge.
		NextChallenge();
	}
	
	public override void Pause()
	{
		
	}
	
	public override void Resume()
	{
		
	}
	/// <summary>
	/// From difficulty 4 up, roughly one challenge in three (a draw of 0 from 0 to 2) asks for
	/// objects matching both questions. Behaviour draws include 0, so with three behaviours an
	/// object gets a value from 0 to 3.
	/// </summary>
	public void InitObjects()
	{
		if(GetDifficulty() >= 4 && HelperFunctions.GetRandomNumber(0,3) == 0)
		{
			m_XorQuestion = true;
		}
		
		for(int i = 0; i < m_iNumObjects; ++i)
		{
			// Colour falls below m_iNumColors and shape below m_iNumShapes, which keeps the
			// texture index within the four-per-shape layout.
			m_ObjectAttrib[i].m_iColor = HelperFunctions.GetRandomNumber(0, m_iNumColors);
			m_ObjectAttrib[i].m_iShape = HelperFunctions.GetRandomNumber(0, m_iNumShapes);
			m_ObjectAttrib[i].m_iBehaviour1 = HelperFunctions.GetRandomNumber(0, m_iNumBehaviours + 1);
			m_ObjectAttrib[i].m_iBehaviour2 = -1;
		}
	}
	
	
	
	
	/// <summary>
	/// Chooses categories and items, then calls itself again until the pick is usable. The
	/// categories must differ, every asked item must occur on some object, and a behaviour question
	/// must not ask for 0 or -1. With one question, m_iQuestCat[1] stays -1, so only the presence
	/// test can trigger a redraw.
	/// </summary>
	private void InitQuestions()
	{
		int iNumItems = 2;		
		m_iQuestCat[1] = -1;
		m_iQuestCat[0] = -1;
		//behaviours present, we need an additional category(comp. to shape, color)
		if(m_iNumBehaviours > 0)
		{
			iNumItems = 3;
		}
		
		if(m_XorQuestion)
		{
			// Both items are read from one object, so that object matches both questions.
			m_iQuestCat[0] = HelperFunctions.GetRandomNumber(0, iNumItems);
		
			do
			{
				// Drawn again until the second category differs from the first.
				m_iQuestCat[1] = HelperFunctions.GetRandomNumber(0, iNumItems);
			}while(m_iQuestCat[0] == m_iQuestCat[1]);
			
			//always pick from random object
			//make sure answer is 1 or 2
			int iObjectNr = HelperFunctions.GetRandomNumber(0, m_iNumObjects);
			for(int j=0; j < 2; ++j)
			{
				switch(m_iQuestCat[j])
				{
				case 0:
					m_iQuestItem[j] = m_ObjectAttrib[iObjectNr].m_iShape;
				break;
				case 1:
					m_iQuestItem[j] = m_ObjectAttrib[iObjectNr].m_iColor;
				break;
				case 2:
				{
					if(HelperFunctions.GetRandomNumber(0,2) == 0)
					{
						m_iQuestItem[j] = m_ObjectAttrib[iObjectNr].m_iBehaviour1;
					}
					else
					{
						// Behaviour2 is set to -1 in InitObjects, so this branch gives item -1,
						// which is drawn again below like "no behaviour".
						m_iQuestItem[j] = m_ObjectAttrib[iObjectNr].m_iBehaviour2;
					}
				}
				break;
				}
			}
		}
		else
		{
		
			//for every question, pick a category and then an item
			for(int i=0; i < m_iNumQuestions; ++i)
			{
				// Items run from 0 to 3 regardless of the colour or shape count. An item that no
				// object carries is rejected by IsQuestionInObjects.
				m_iQuestCat[i] = HelperFunctions.GetRandomNumber(0, iNumItems);
				do{
					//in order to avoid counting everything, we dont use a from 0-> 4 distribution of items 
					m_iQuestItem[i] = HelperFunctions.GetRandomNumber(0, 4);
				}
				while(m_iQuestCat[i] == 2 && m_iQuestItem[i] == 0);//no need for no behaviours question
			}
		}
				
		//redo from beginning if one question is the same
		if(m_iQuestCat[0] == m_iQuestCat[1] || !IsQuestionInObjects())
		{
			// Two normal questions can share a category, and such a pick or an absent item starts
			// over. When the nested call returns, the check below runs again on the values that
			// call left.
			InitQuestions();
		}
		
		//no shape behaviours questions
		if((m_iQuestCat[0] == 2 && m_iQuestItem[0] <= 0) || (m_iQuestCat[1] == 2 && m_iQuestItem[1] <= 0))
		{
			// Catches a behaviour question asking for none (0), or the -1 taken from m_iBehaviour2
			// in the xor path.
			InitQuestions();
		}
		
		
	}
	
	
	
	/// <summary>
	/// Returns whether each asked item appears on at least one drawn object, and checks only the
	/// first question when m_iNumQuestions is 1. For example, asking for shape 3 when no object has
	/// shape 3 leaves bArray[0] false, and InitQuestions redraws.
	/// </summary>
	private bool IsQuestionInObjects()
	{
		bool[] bArray = new bool[2];
		bArray[1] = false;
		bArray[0] = false;
		
		//no need to repeat same question
		if(m_iQuestItem[0] == m_iQuestItem[1] && m_iQuestCat[0] == m_iQuestCat[1])
		{
			// Two identical questions are rejected before any object is scanned.
			return false;
		}
		
		for(int j=0; j < m_iNumQuestions; ++j)
		{
		
			for(int i=0; i < m_iNumObjects; ++i)
			{
				switch(m_iQuestCat[j])
				{
				case 0:
					if(m_iQuestItem[j] == m_ObjectAttrib[i].m_iShape)
						bArray[j] = true;
				break;
				case 1:
					if(m_iQuestItem[j] == m_ObjectAttrib[i].m_iColor)
						bArray[j] = true;
				break;
				case 2:
				{
					if(m_iQuestItem[j] == m_ObjectAttrib[i].m_iBehaviour1 || m_iQuestItem[j] == m_ObjectAttrib[i].m_iBehaviour2)
						bArray[j] = true;
				}
				break;
				}
			}
		}
		
		if(m_iNumQuestions == 1)
			return bArray[0];
		else
			return bArray[0] && bArray[1];
	}
	
	/// <summary>
	/// Computes the expected answer. In normal mode it counts objects that match any question and
	/// skips objects already counted. In xor mode, an object's first match only marks it and a
	/// second match counts it, so the result is the number of objects matching both questions.
	/// Example: red square, red circle and blue square, asked for square and red, give 3 normally
	/// and 1 in xor mode.
	/// </summary>
	private int CountQuestionItems()
	{
		int iCorrect = 0;
		
		//bool array to avoid counting an object twice
		bool[]	bCountArray = new bool[m_iNumObjects];
		for(int i=0; i < m_iNumObjects; ++i)
		{
			bCountArray[i] = false;
		}
		
		
		for(int j=0; j < m_iNumQuestions; ++j)
		{
			for(int i=0; i < m_iNumObjects; ++i)
			{
				//dont count attribs car mult. times
				if(m_XorQuestion == false && bCountArray[i] == true)
					continue;
				
				switch(m_iQuestCat[j])
				{
				case 0:
				{
					if(m_iQuestItem[j] == m_ObjectAttrib[i].m_iShape && m_XorQuestion == false)
					{
						++iCorrect;
						bCountArray[i] = true;
					}
					else if(m_iQuestItem[j] == m_ObjectAttrib[i].m_iShape && m_XorQuestion == true)
					{
						// The first matching question marks the object, and the second one counts
						// it.
						if(bCountArray[i] == true)
							++iCorrect;
						else
							bCountArray[i] = true;
					}
				}
				break;
				case 1:
				{
					if(m_iQuestItem[j] == m_ObjectAttrib[i].m_iColor && m_XorQuestion == false)
					{
						++iCorrect;
						bCountArray[i] = true;
					}
					else if(m_iQuestItem[j] == m_ObjectAttrib[i].m_iColor && m_XorQuestion == true)
					{
						if(bCountArray[i] == true)
							++iCorrect;
						else
							bCountArray[i] = true;
					}
				}
				break;
				case 2:
				{
					if((m_iQuestItem[j] == m_ObjectAttrib[i].m_iBehaviour1
						||	m_iQuestItem[j] == m_ObjectAttrib[i].m_iBehaviour2) && m_XorQuestion == false)
					{
						++iCorrect;
						bCountArray[i] = true;
					}
					else if((m_iQuestItem[j] == m_ObjectAttrib[i].m_iBehaviour1
						||	m_iQuestItem[j] == m_ObjectAttrib[i].m_iBehaviour2) && m_XorQuestion == true)
					{
						if(bCountArray[i] == true)
							++iCorrect;
						else
							bCountArray[i] = true;
					}
				}
				break;
				}
			}
		}
		return iCorrect;
	}
	
		
	/// <summary>
	/// Gives each drawn object its texture, shows its four visible slots, and places it on a random
	/// free grid cell. Cells are measured from m_AnchorUpperLeft toward m_AnchorBottomRight in x
	/// and y, and each row gets the depth -row. It needs the attributes from InitObjects and a
	/// cleared m_bGridControl.
	/// </summary>
	private void SetObjectsPosition()
	{
		//clear rotation scripts and start position
		m_RotationScript.ClearList();
		
		for(int i=0; i < m_iNumObjects; ++i)
		{
			
			//this stuff should only have to be set once in the long run,
			//for now, look it up everytime
			float SizeX = m_AnchorUpperLeft.position.x - m_AnchorBottomRight.position.x;
			float SizeZ = m_AnchorUpperLeft.position.y - m_AnchorBottomRight.position.y;
			
			float StepSizeX, StepSizeZ;

			StepSizeX = SizeX / m_GridStepSizeX;
			StepSizeZ = SizeZ / m_GridStepSizeZ;
			
			// All four visible slots use the same texture, chosen by shape * 4 + colour.
			m_GameObjectArray[i,0].renderer.material.SetTexture("_MainTex", m_TextureArray[m_ObjectAttrib[i].m_iShape*4 + m_ObjectAttrib[i].m_iColor]);
			m_GameObjectArray[i,0].renderer.enabled = true;
			m_GameObjectArray[i,1].renderer.material.SetTexture("_MainTex", m_TextureArray[m_ObjectAttrib[i].m_iShape*4 + m_ObjectAttrib[i].m_iColor]);
			m_GameObjectArray[i,1].renderer.enabled = true;
			m_GameObjectArray[i,2].renderer.material.SetTexture("_MainTex", m_TextureArray[m_ObjectAttrib[i].m_iShape*4 + m_ObjectAttrib[i].m_iColor]);
			m_GameObjectArray[i,2].renderer.enabled = true;
			m_GameObjectArray[i,3].renderer.material.SetTexture("_MainTex", m_TextureArray[m_ObjectAttrib[i].m_iShape*4 + m_ObjectAttrib[i].m_iColor]);
			m_GameObjectArray[i,3].renderer.enabled = true;
			int iPosX, iPosZ;
			float x, z, y;
				// Drawn again until a free cell turns up. m_iNumObjects must not exceed the 15
				// cells, or no free cell is left to find.
				do
				{
					iPosX = HelperFunctions.GetRandomNumber(0, m_GridStepSizeX);
					iPosZ = HelperFunctions.GetRandomNumber(0, m_GridStepSizeZ);
					x = iPosX * StepSizeX;
					z = iPosZ * StepSizeZ;
					y = -iPosZ;	//cheat, ingore y-values, just sort out background objects
				
				}while(m_bGridControl[iPosX + iPosZ * m_GridStepSizeX] == true);
				
				
				m_GameObjectArray[i,0].transform.position = new Vector3(-x,-z,y) + m_AnchorUpperLeft.position;
				m_GameObjectArray[i,1].transform.position = new Vector3(-x,-z,y) + m_AnchorUpperLeft.position;
				
				//reflexion, also a bit tighter than shadow so it doesnt disappear (lies below it)
				m_GameObjectArray[i,2].transform.position = new Vector3(-x,-z + 0.3f,y) + m_AnchorUpperLeft.position;
				m_GameObjectArray[i,3].transform.position = new Vector3(-x,-z + 0.3f,y) + m_AnchorUpperLeft.position;
				
				//particlesystems
				m_GameObjectArray[i,4].transform.position = new Vector3(-x,-z,y) + m_AnchorUpperLeft.position + new Vector3(0, 2, 0);
				m_GameObjectArray[i,5].transform.position = new Vector3(-x,-z,y) + m_AnchorUpperLeft.position + new Vector3(0, -2, 0);
				
				// Reset to the prototype's rotation, which undoes any turn left by the rotate
				// behaviour.
				m_GameObjectArray[i,0].transform.rotation = m_ObjectReference[0].transform.rotation;
				m_GameObjectArray[i,1].transform.rotation = m_ObjectReference[1].transform.rotation;
				m_GameObjectArray[i,2].transform.rotation = m_ObjectReference[2].transform.rotation;
				m_GameObjectArray[i,3].transform.rotation = m_ObjectReference[3].transform.rotation;
				
				AnimPosition script = null;
			
				script = (AnimPosition) m_GameObjectArray[i,0].GetComponentInChildren( typeof(AnimPosition) );
				if(script)
				{
					script.m_StartPos = m_GameObjectArray[i,0].transform;
				}
				script = (AnimPosition) m_GameObjectArray[i,1].GetComponentInChildren( typeof(AnimPosition) );
				if(script)
				{
					script.m_StartPos = m_GameObjectArray[i,1].transform;
				}
				
				script = (AnimPosition) m_GameObjectArray[i,2].GetComponentInChildren( typeof(AnimPosition) );
				if(script)
				{
					script.m_StartPos = m_GameObjectArray[i,2].transform;
				}
				script = (AnimPosition) m_GameObjectArray[i,3].GetComponentInChildren( typeof(AnimPosition) );
				if(script)
				{
					script.m_StartPos = m_GameObjectArray[i,3].transform;
				}
				
				
				// Marks the cell as taken. Column 3, row 1 gives index 3 + 1 * 5 = 8.
				m_bGridControl[iPosX + iPosZ * m_GridStepSizeX] = true;
		}
	}
	
	
	/// <summary>
	/// Adds all four visible slots of every drawn object to the fade-in and scale-in groups and
	/// starts both. It then slides the question text in from m_TextPoint1.
	/// </summary>
	public void FadeInObjects()
	{
		for(int i=0; i < m_iNumObjects; ++i)
		{
			m_FadeInScriptObject.AddAnimObj(m_GameObjectArray[i,0].transform, false);
			m_ScaleInScriptObject.AddAnimObj(m_GameObjectArray[i,0].transform, false);
			m_FadeInScriptObject.AddAnimObj(m_GameObjectArray[i,1].transform, false);
			m_ScaleInScriptObject.AddAnimObj(m_GameObjectArray[i,1].transform, false);
			m_FadeInScriptObject.AddAnimObj(m_GameObjectArray[i,2].transform, false);
			m_ScaleInScriptObject.AddAnimObj(m_GameObjectArray[i,2].transform, false);
			m_FadeInScriptObject.AddAnimObj(m_GameObjectArray[i,3].transform, false);
			m_ScaleInScriptObject.AddAnimObj(m_GameObjectArray[i,3].transform, false);
		}
		m_FadeInScriptObject.StartAnimation();
		m_ScaleInScriptObject.StartAnimation();
		
		m_Text.transform.position = m_TextPoint1.position;
		
		m_TextMoveInScript.StartAnimation();
	}
	
	/// <summary>
	/// The exit counterpart of FadeInObjects, run from CleanupChallenge. The text is not
	/// repositioned before it moves out.
	/// </summary>
	public void FadeOutObjects()
	{
		for(int i=0; i < m_iNumObjects; ++i)
		{
			m_FadeOutScriptObject.AddAnimObj(m_GameObjectArray[i,0].transform, false);
			m_ScaleOutScriptObject.AddAnimObj(m_GameObjectArray[i,0].transform, false);
			m_FadeOutScriptObject.AddAnimObj(m_GameObjectArray[i,1].transform, false);
			m_ScaleOutScriptObject.AddAnimObj(m_GameObjectArray[i,1].transform, false);
			m_FadeOutScriptObject.AddAnimObj(m_GameObjectArray[i,2].transform, false);
			m_ScaleOutScriptObject.AddAnimObj(m_GameObjectArray[i,2].transform, false);
			m_FadeOutScriptObject.AddAnimObj(m_GameObjectArray[i,3].transform, false);
			m_ScaleOutScriptObject.AddAnimObj(m_GameObjectArray[i,3].transform, false);
		}
		m_FadeOutScriptObject.StartAnimation();
		m_ScaleOutScriptObject.StartAnimation();
		
		m_TextMoveOutScript.StartAnimation();
	}
	
	
	
	/// <summary>
	/// Picks the question template, checking xor first, then two questions, then one. It fills
	/// [ATTRIB1] and, for two questions, [ATTRIB2] with localized names. Items 0 to 3 map to the
	/// keys square, tri, circle and star for shapes; red, yellow, green and blue for colours; and
	/// none, jump, pulse and rotate for behaviours.
	/// </summary>
	private void LoadStrings()
	{
		
		//get question
		string strQuestIndent = "";
		if(m_XorQuestion)
			strQuestIndent = "question1";
		else if(m_iNumQuestions == 2)
			strQuestIndent = "question2";
		else if(m_iNumQuestions == 1)
			strQuestIndent = "question3";
		m_strMainQuestion = HelperFunctions.GetLocalization().GetLocalized(strQuestIndent, m_strGameIdent);
		
		//question attribute
		for(int i=0; i < m_iNumQuestions; ++i)
		{
			switch(m_iQuestCat[i])
			{
			case 0:
			{
				switch(m_iQuestItem[i])
				{
				case 0:
					m_strQuestAttrib[i] = HelperFunctions.GetLocalization().GetLocalized("square", m_strGameIdent);
					break;
				case 1:
					m_strQuestAttrib[i] = HelperFunctions.GetLocalization().GetLocalized("tri", m_strGameIdent);
					break;				
				case 2:
					m_strQuestAttrib[i] = HelperFunctions.GetLocalization().GetLocalized("circle", m_strGameIdent);
					break;
				case 3:
					m_strQuestAttrib[i] = HelperFunctions.GetLocalization().GetLocalized("star", m_strGameIdent);
					break;
				default:
					break;
				}	
			}
			break;
			case 1:
			{
				switch(m_iQuestItem[i])
				{
				case 0:
					m_strQuestAttrib[i] = HelperFunctions.GetLocalization().GetLocalized("red", m_strGameIdent);
					break;
				case 1:
					m_strQuestAttrib[i] = HelperFunctions.GetLocalization().GetLocalized("yellow", m_strGameIdent);
					break;				
				case 2:
					m_strQuestAttrib[i] = HelperFunctions.GetLocalization().GetLocalized("green", m_strGameIdent);
					break;
				case 3:
					m_strQuestAttrib[i] = HelperFunctions.GetLocalization().GetLocalized("blue", m_strGameIdent);
					break;
				default:
					break;
				}
			}
			break;
			case 2:
			{
				switch(m_iQuestItem[i])
				{
				case 0:
					m_strQuestAttrib[i] = HelperFunctions.GetLocalization().GetLocalized("none", m_strGameIdent);
					break;
				case 1:
					m_strQuestAttrib[i] = HelperFunctions.GetLocalization().GetLocalized("jump", m_strGameIdent);
					break;				
				case 2:
					m_strQuestAttrib[i] = HelperFunctions.GetLocalization().GetLocalized("pulse", m_strGameIdent);
					break;
				case 3:
					m_strQuestAttrib[i] = HelperFunctions.GetLocalization().GetLocalized("rotate", m_strGameIdent);
					break;
				default:
					break;
				}
			}
			break;
			}
		}
		
		//insert question attributes into strings
		m_strMainQuestion = m_strMainQuestion.Replace("[ATTRIB1]", m_strQuestAttrib[0]);
		// [ATTRIB2] is filled only when m_iNumQuestions is 2, even when the xor path chose a
		// second question.
		if(m_iNumQuestions == 2)
			m_strMainQuestion = m_strMainQuestion.Replace("[ATTRIB2]", m_strQuestAttrib[1]);
	}
	
	
	
	/// <summary>
	/// Button events are ignored here. The answer check is in NumpadInputHandling.
	/// </summary>
	public override void ButtonDown(string strIndent, string strCallbackParam)
	{
		
	}
	
	public override void ButtonRelease(string strIdent, string strCallbackParam)
	{
	
	}
	
	/// <summary>
	/// Checks a numpad entry against CountQuestionItems. A match clears the shown answer, blocks
	/// the numpad with mode 1 and reports success. A wrong entry counts as final only once it has
	/// as many digits as the correct answer, and it then takes the timeout path. Example: with 12
	/// correct, entering 1 waits, 15 fails and 12 succeeds.
	/// </summary>
	public void NumpadInputHandling(int iArg)
	{
		//if we're showing the answer animations, dont register the input
		//also, dont allow the input again in case that animation of object counting has finished
		if(!m_bIsActive)
			return;
		
		int correct = CountQuestionItems();
		int user = iArg;
		
		if(correct == user)
		{
			SetRightAnswer("");
			numpad_script.SetBlock(true, 1);
			// m_bIsActive is cleared after this call, so any later keypress or timeout in this
			// challenge is ignored.
			ChallengeCompleted(true, true);
			
			//xor questions have the user problem that they will count
			//objects with 2 questions twice equal to 1
			//no good solution for this behaviour, so it is accepted
			
			//deactivate user input on correct guess
			m_bIsActive = false;
			
		}
		//check here is a bit dumb, but dont wait until the regular question
		//time(5sec) has passed - get true result only when all numbers typed in
		//getting the right answer distorts the users total time taken score
		else if(iArg.ToString().Length == correct.ToString().Length)
		{
			NumpadTimeOutHandling();
		}
	}

	/// <summary>
	/// Ends the challenge as failed: it shows the correct count, clears the input and blocks the
	/// numpad with mode 2. It runs at most once per challenge, because it clears m_bIsActive and
	/// only ClearOut sets it again.
	/// </summary>
	public void NumpadTimeOutHandling()
	{
		//if we're showing the answer animations, dont register the input
		if(!m_bIsActive)
			return;
		
		SetRightAnswer(CountQuestionItems().ToString());
		numpad_script.ResetInput();
		numpad_script.SetBlock(true, 2);
		ChallengeCompleted(false, true);
		
		//deactivate user input on correct guess
		m_bIsActive = false;
	}

	
	public override void CleanupChallenge(float fTime)
	{
		// Only fades the objects out. They stay in the pool until the next ClearOut hides them.
		FadeOutObjects();
	}
	
	/// <summary>
	/// Resets the pool for a new challenge. It stops the jump-fade and pulse groups, re-enables
	/// input, frees every grid cell, clears the attribute slots, hides and un-rotates every visible
	/// clone, stops its position animation, and resets both questions. The rotation group is
	/// emptied later, in SetObjectsPosition.
	/// </summary>
	private void ClearOut()
	{
		m_PulsationScript.StopAnimation();
		m_JumpScriptFadeObject.StopAnimation();
		
		m_bIsActive = true;
		m_XorQuestion = false;
		
		numpad_script.ResetInput();
		numpad_script.SetBlock(false, 0);
		
		
		
		for(int i=0; i < m_bGridControl.Length; ++i)
		{
			m_bGridControl[i] = false;
		}
		
		// Runs over the whole pool rather than m_iNumObjects, because the previous challenge may
		// have shown more objects than the next one will.
		for(int i=0; i < m_ObjectAttrib.Length; ++i)
		{
			m_ObjectAttrib[i].m_iColor = 0;
			m_ObjectAttrib[i].m_iShape = 0;
			m_ObjectAttrib[i].m_iBehaviour1 = 0;
			m_ObjectAttrib[i].m_iBehaviour1 = 0;
			
			for(int j=0; j < 4; ++j)
			{
				m_GameObjectArray[i,j].transform.rotation = m_ObjectReference[j].transform.rotation;
				m_GameObjectArray[i,j].renderer.enabled = false;
				AnimPosition script = null;
				script = (AnimPosition) m_GameObjectArray[i,j].GetComponentInChildren( typeof(AnimPosition) );
				if(script && script.IsAnimating())
				{
					script.StopAnimation();
				}
			}
			
		}
		
		// Both question slots are reset, even when only one question was asked.
		for(int i=0; i < m_iMaxNumQuestions; ++i)
		{
			m_iQuestCat[i] = 0;
			m_iQuestItem[i] = -1;
		}
		
		
	}
	
}
