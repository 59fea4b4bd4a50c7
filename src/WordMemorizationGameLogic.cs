/*
 * A word memory minigame. Words from a language-specific XML list are shown in a grid of boxes
 * during a timed memo phase. The words are then hidden and the player types them back; a display
 * phase at the end reveals missed words in red with a rating message. PrepareGame allocates the
 * arrays and reads the file and strings, StartGame builds the grid once, and NextChallenge sizes
 * and starts each round. Update switches phases when the box scale animations end, runs the timer
 * and counts down feedback, while OnGameGUI and ButtonDown feed keys and buttons into the same
 * phase and feedback flags.
 */
using System;
using System.Globalization;
using System.IO;
using System.Xml;
using UnityEngine;
using Object = UnityEngine.Object;

public class WordMemorizationGameLogic : GameLogicBase
{
	/// <summary>
	/// Joined with the language tag in ReadXMLFile, giving e.g. CONFIG_PATH + tag +
	/// "/word_memorization.xml".
	/// </summary>
	public const string CONFIG_PATH = "Assets/Text/";

	//Prefab
	public Transform m_goWordReference;

	//Menus
	public Transform[] InputAnchors;

	public Transform m_TimerAnimationAnchor;

	//Backgrounds
	public Transform m_GameWindowBG;

	public Transform m_FeedbackMsgBG;

	public Transform m_Cursor;

	//Textures
	public Texture[] m_BGTex;

	//TextMeshes
	public TextMesh m_TimeLeft;
	public TextMesh m_InputText;
	public TextMesh m_FeedbackMsg;

	/// <summary>
	/// Indexed 0..MaxWords-1 in file order; an entry without a word attribute still uses up an
	/// index and leaves that slot null.
	/// </summary>
	private string[] m_strWordArray;

	/// <summary>
	/// For each grid slot, the index of its word in m_strWordArray; ResetList sets the slots to -1
	/// before a new draw.
	/// </summary>
	private int[] m_iPlayWordList;
	/// <summary>
	/// Set once a slot's word has been typed correctly; IsInputInWordList skips flagged slots so a
	/// word can't be matched twice.
	/// </summary>
	private bool[] m_bWordFlags;
	/// <summary>
	/// Set on an accepted keyDown and cleared on keyUp, so a held key adds only one character.
	/// </summary>
	private bool m_bKeyPressed;

	private Transform[] m_WordField;
	/// <summary>
	/// Number of boxes CreateGrid makes once; GridSize for a round must not exceed it, and with
	/// five boxes per row this allows up to seven rows.
	/// </summary>
	private int m_iMaxGridSize = 35;

	public Transform m_ShadowObj;

	//Button Scripts
	public ButtonScript m_btnClear = null;
	public ButtonScript m_btnDone = null;
	public ButtonScript m_ButtonFinish = null;

	public Texture[] m_ActiveTex;
	public Texture[] m_InactiveTex;
	public Texture[] m_ButtonTex;
	private int m_iMaxWordsInList;

	private int iDA;
	/// <summary>
	/// Word count of the current round, read from the "words" gameplay parameter in NextChallenge.
	/// </summary>
	private int GridSize;
	/// <summary>
	/// Starts at GridSize and drops by one per found word; zero ends the input phase early and the
	/// remainder feeds the rating percentage.
	/// </summary>
	private int m_iWordLeftCounter;
	private int m_LastInput = Convert.ToInt32(' ');
	private bool m_bMemoPhase = true;
	private bool m_bIsActive;
	private bool m_bDisplayPhase;
	/// <summary>
	/// True from NextChallenge until the first finished fade-out, which only clears it.
	/// </summary>
	private bool m_bInitFade = true;
	/// <summary>
	/// Set only by the fade-out methods; Update waits for the box scale animations to stop before
	/// it changes phase.
	/// </summary>
	private bool m_bIsAnimating;
	private bool m_bWrongSpelling;
	private bool m_bIncomplete;
	/// <summary>
	/// Besides marking a correct entry, this acts as an input lock: OnGameGUI ignores keys while it
	/// is set, and Update clears the input when m_fCountdownWrongSpelling runs out.
	/// </summary>
	private bool m_bCorrect;
	private bool m_bShowCursor = true;
	private float m_fCountdownWrongSpelling;
	private float m_fCountdownIncomplete;
	private float m_fIncompleteTimer;
	private float m_fWrongWordTimer;
	/// <summary>
	/// Seconds left in the current phase; reset to m_TimerDuration at the start of each phase.
	/// </summary>
	private float m_fTimeLeft = 120;

	private string m_strLocaTimeLeft;
	private string m_strLocaStartBtn;
	private string m_strLocaWrongWord;
	private string m_strLocaDone;
	/// <summary>
	/// Five rating messages chosen by the found-word percentage in InitDisplayState.
	/// </summary>
	private string[] m_strLocaFinalMsg;

	public AnimPosition m_TimerVibrationScript;
	public AnimScaling m_TimerPulsateScript;
	public AnimScaling m_TimerScaleInScript;
	public AnimScaling m_TimerScaleOutScript;
	public AnimFading m_TimerFadeInScript;
	public AnimFading m_TimerFadeOutScript;
	public AnimScaling m_ButtonScaleInScript;
	public AnimScaling m_ButtonScaleOutScript;
	public AnimScaling m_BoxesScaleInScript;
	public AnimScaling m_BoxesScaleOutScript;
	public AnimFading m_ShadowsFadeInScript;
	public AnimFading m_ShadowsFadeOutScript;
	public AnimFading m_BoxesFadeInScript;
	public AnimFading m_BoxesFadeOutScript;
	public AnimScaling m_BoxPulsateScript;

	/// <summary>
	/// Seconds per phase, from the "timer" gameplay parameter.
	/// </summary>
	private float m_TimerDuration;
	public ToolTipScript TextInputTT;
	public ToolTipScript TimerTT;
	public Transform TimerToolTip;

	//Ticker
	private bool m_bTicker;

	private int m_LangIdx;
	private bool m_WindowsPlayer;

	//Properties
	public int GetGridSize()
	{
		return GridSize;
	}

	private void Update()
	{
		// Nothing is processed while the game is inactive
		if (!m_bIsActive)
			return;

		// Animations - Wait for animation end
		if (m_bIsAnimating && !m_BoxesScaleOutScript.IsAnimating() && !m_BoxesScaleInScript.IsAnimating())
			{
			// Scene init phase
			if (m_bInitFade)
				{
				// The first finished fade-out of a round lands here and leaves m_bIsAnimating set,
				// so the memo branch below runs on the next frame.
				m_bMemoPhase  = true;
				m_bInitFade = false;
				}

			// Action Phase init
			else
				{
				// After the memo fade-out the words are hidden and input begins; after the input
				// fade-out (m_bMemoPhase already false) the results are shown.
				if (m_bMemoPhase)
					{
					TextInputTT.SetActive(true);
					TimerTT.SetActive(true);

					InitInputState();
					m_bIsAnimating = false;
					}

				// Display Phase
				else if(!m_bMemoPhase)
					{
					TextInputTT.SetActive(false);
					TimerTT.SetActive(false);

					InitDisplayState();
					m_bIsAnimating = false ;
					}
				}
			}

		// Timer
		// Time is over -> only execute this once !
		if (!UpdateTimer())
			return;

		//Cursor blinking
		if (!m_bMemoPhase && !m_bDisplayPhase && m_bShowCursor)
			{
			// Time.time * 2 truncated changes parity every half second: t = 1.3 gives 2 (shown), t
			// = 1.6 gives 3 (hidden).
			if (((int)(Time.time * 2) % 2) == 0)
				{
				m_Cursor.renderer.enabled = true;
				}
			else
				{
				m_Cursor.renderer.enabled = false;
				}
			}
		else
			{
			m_Cursor.renderer.enabled = false;
			}


		if (m_bCorrect)
			{
			// When the lock expires the input is cleared and the message hidden; returning here
			// skips the other feedback checks for this frame.
			m_fCountdownWrongSpelling += -Time.deltaTime;
			if (m_fCountdownWrongSpelling < 0)
				{
				m_bCorrect = false;
				m_InputText.text = "";

				m_FeedbackMsg.renderer.enabled = false;
				m_FeedbackMsgBG.renderer.enabled = false;

				m_bShowCursor = true;
				return;
				}
			}


		// Something wrong
		if (m_bWrongSpelling)
			{
			// A wrong entry left uncorrected for m_fWrongWordTimer seconds shows the message, then
			// becomes a one-second lock through m_bCorrect.
			m_fCountdownWrongSpelling += -Time.deltaTime;
			if (m_fCountdownWrongSpelling < 0)
				{
				m_bWrongSpelling = false;
				m_FeedbackMsg.text = m_strLocaWrongWord;

				m_FeedbackMsg.renderer.enabled = true;
				m_FeedbackMsgBG.renderer.enabled = true;

				m_bCorrect = true;
				m_fCountdownWrongSpelling = 1;
				m_fCountdownIncomplete = Time.time;

				m_bShowCursor = false;

				SoundManager.Play("bg_sfx_14_ui_wronganswer");
				}
			}

		// Same as above for an unfinished prefix after m_fIncompleteTimer seconds; further
		// matching keys don't restart this countdown because OnGameGUI sets it only while the flag
		// is clear.
		if (m_bIncomplete)
			{
			m_fCountdownIncomplete += -Time.deltaTime;
			if (m_fCountdownIncomplete < 0)
				{
				m_bIncomplete = false;
				m_FeedbackMsg.text = m_strLocaWrongWord;

				m_FeedbackMsg.renderer.enabled = true;
				m_FeedbackMsgBG.renderer.enabled = true;

				m_bCorrect = true;
				m_fCountdownIncomplete = Time.time;
				m_fCountdownWrongSpelling = 1;

				m_bShowCursor = false;

				SoundManager.Play("bg_sfx_14_ui_wronganswer");
				}
			}
		}


	// Gamelogic base
	public override void StartGame()
	{
		// Requires PrepareGame to have run, since CreateGrid fills the m_WordField array allocated
		// there.
		if (Application.platform == RuntimePlatform.WindowsPlayer)
			m_WindowsPlayer = true;
		else
			m_WindowsPlayer = false;

		m_LangIdx = HelperFunctions.GetLanguageIdx();
		m_bTimerDefaultStartUp = false;

		// CreateGrid must come first: NextChallenge positions, textures and fills boxes that
		// CreateGrid instantiates.
		CreateGrid();
		NextChallenge();
	}

	/// <summary>
	/// Update and OnGameGUI return at once while inactive, so the timer and input freeze until
	/// Resume.
	/// </summary>
	public override void Pause()
	{
		SoundManager.StopSound("bg_sfx_19_ui_ticktack");
		m_bTicker = false;
		m_bIsActive = false;
	}

	public override void Resume()
	{
		m_bIsActive = true;
	}

	public override void NextChallenge()
	{
		m_FeedbackMsg.renderer.enabled = false;
		m_FeedbackMsgBG.renderer.enabled = false;


		m_bTicker = false;

		GridSize = Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty, "words"));
		m_TimerDuration = Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty, "timer"));

		// Divided in place on each call; for example 20 words turn a multiplier of 1 into 0.05,
		// and the curve begins at 120 s / 20 = 6 for a 120-second timer.
		m_fScoreMultiplier /= GridSize;
		m_fCurveBegin = m_TimerDuration/GridSize;
		m_fCurveDuration = m_TimerDuration;

		TextInputTT.SetActive(false);
		TimerTT.SetActive(true);

		m_fTimeLeft = m_TimerDuration;
		m_iWordLeftCounter = GridSize;

		m_InputText.text = "";

		m_bIsActive = true;
		m_bInitFade = true;
		m_bMemoPhase = true;
		m_bDisplayPhase = false;

		m_bCorrect = false;
		m_bWrongSpelling = false;
		m_bIncomplete = false;

		// SetBoxTexture first turns any box left active from the last round back to inactive;
		// SetGridPos then sets corner textures, and SetButtonPos uses the memo layout because
		// m_bMemoPhase is set above.
		SetBoxTexture();
		SetGridPos();
		InitGrid();
		InitWordList();
		SetButtonPos();
		FadeInMemoScene();

		// Nothing to wait for yet; the phase changes only after a fade-out sets this flag again.
		m_bIsAnimating = false;
	}

	public override void PrepareGame()
	{
		iDA = GetDifficulty();
		// All per-slot arrays are sized to the largest grid, so later rounds reuse them at any
		// GridSize up to 35.
		m_WordField = new Transform[m_iMaxGridSize];
		m_iPlayWordList = new int[m_iMaxGridSize];
		m_bWordFlags = new bool[m_iMaxGridSize];
		m_strLocaFinalMsg = new string[5];

		ReadXMLFile("word_memorization.xml");

		LoadStrings();

		base.m_bDefaultScoreCalculation = false;
	}


	// Fade in/out - init/end
	private void FadeInMemoScene()
	{
		m_TimerScaleInScript.StartAnimation();
		m_TimerFadeInScript.StartAnimation();

		m_ButtonScaleInScript.StartAnimation();
		m_BoxesScaleInScript.StartAnimation();
		m_ShadowsFadeInScript.StartAnimation();
		m_BoxesFadeInScript.StartAnimation();
	}

	/// <summary>
	/// The scale-out of the boxes is what Update polls to decide the fade is over.
	/// </summary>
	private void FadeOutMemoScene()
	{
		m_bIsAnimating = true;

		m_TimerScaleOutScript.StartAnimation();
		m_TimerFadeOutScript.StartAnimation();

		m_ButtonScaleOutScript.StartAnimation();
		m_BoxesScaleOutScript.StartAnimation();
		m_ShadowsFadeOutScript.StartAnimation();
		m_BoxesFadeOutScript.StartAnimation();
	}

	private void FadeInInputScene()
	{
		m_TimerScaleInScript.StartAnimation();
		m_TimerFadeInScript.StartAnimation();

		m_ButtonScaleInScript.StartAnimation();
		m_BoxesScaleInScript.StartAnimation();
		m_ShadowsFadeInScript.StartAnimation();
		m_BoxesFadeInScript.StartAnimation();
	}

	private void FadeOutInputScene()
	{
		m_bIsAnimating = true;

		m_TimerScaleOutScript.StartAnimation();
		m_TimerFadeOutScript.StartAnimation();

		m_ButtonScaleOutScript.StartAnimation();
		m_BoxesScaleOutScript.StartAnimation();
		m_ShadowsFadeOutScript.StartAnimation();
		m_BoxesFadeOutScript.StartAnimation();
	}


	// Init functions
	private void ReadXMLFile(string filename)
	{
		string sLangTag = CONFIG_PATH + HelperFunctions.GetLanguageTag() + "/";
		string strPath = sLangTag + filename;
		int iCounter = 0;

		if (File.Exists(strPath))
		{
			FileStream stream = new FileStream(strPath ,FileMode.Open);

			XmlDocument doc = new XmlDocument() ;
			// With no resolver, Load doesn't fetch external DTDs or entities referenced by the
			// file.
			doc.XmlResolver = null;
			doc.Load(stream) ;

			// The document's first child must be the wordList element, so the file can't start
			// with an XML declaration or comment.
			XmlNode node = doc.FirstChild;
			if (node.Name.CompareTo("wordList") != 0)
				{
					Debug.LogError(strPath + " not valid");
					stream.Close();
					return;
				}
			XmlAttribute attribute = (XmlAttribute)node.Attributes.GetNamedItem("MaxWords");
			// The document is already parsed into memory, so the stream can be closed before its
			// nodes are read.
			stream.Close();

			m_iMaxWordsInList = Convert.ToInt32(attribute.Value);
			m_strWordArray = new string[m_iMaxWordsInList];

			if(node.HasChildNodes)
				{
					// Each entry element takes the next index, so the file must hold no more
					// entries than MaxWords or the array write goes out of range.
					foreach( XmlNode node1 in node.ChildNodes)
						{
							if(node1.Name == "entry")
								{
									XmlAttribute attribute1 = (XmlAttribute)node1.Attributes.GetNamedItem("word");
									if (attribute1 != null)
									{
										m_strWordArray[iCounter] = attribute1.Value;										
									}

									iCounter++;
								}
						}
				}
		}
	}

	private void InitWordList()
	{
		// Clearing to -1 matters: a previous round's index, e.g. 7 left in slot 3, would otherwise
		// block 7 from this draw.
		ResetList();

		// Draws random indexes until one unused in this round turns up; the list needs at least
		// GridSize distinct words or the loop never ends.
		for(int i = 0; i < GridSize; i++)
			{
			while (true)
				{
					int iRand = HelperFunctions.GetRandomNumber(0, m_iMaxWordsInList);
					if (!IsValueInList(iRand))
					{
						m_iPlayWordList[i] = iRand;
						m_bWordFlags[i] = false;
						TextMesh wordMesh = ((TextMesh)m_WordField[i].GetComponentInChildren( typeof( TextMesh ) ) );
						wordMesh.text = m_strWordArray[m_iPlayWordList[i]];
						break;
					}
				}
			}
	}

	private void CreateGrid()
	{
		// Every box starts fully transparent and is registered with all four box animations, which
		// later fade and scale it.
		for (int i = 0; i < m_iMaxGridSize; i++)
			{
			m_WordField[i] = (Transform)Instantiate(m_goWordReference);
			m_WordField[i].parent = m_RootObj.transform;
			m_WordField[i].position = m_goWordReference.position;

			// Deactivate at first
			Color color = m_WordField[i].renderer.material.color;
			color.a = 0;
			m_WordField[i].renderer.material.color = color;

			// Register boxes
			m_BoxesScaleInScript.AddAnimObj(m_WordField[i].transform, false);
			m_BoxesFadeInScript.AddAnimObj(m_WordField[i].transform, false);
			m_BoxesScaleOutScript.AddAnimObj(m_WordField[i].transform, false);
			m_BoxesFadeOutScript.AddAnimObj(m_WordField[i].transform, false);
			}
	}

	private void SetBoxTexture()
	{
		// The inner loop runs over m_InactiveTex but indexes m_ActiveTex, so both arrays need the
		// same length and order.
		for (int i = 0; i < GridSize; i++)
			{
			for(int j = 0; j < m_InactiveTex.Length; j++)
				{
				if (m_WordField[i].renderer.material.mainTexture.name.Equals(m_ActiveTex[j].name))
					{
					SwitchTexture(i);
					}
				}
			// Undoes the red that InitDisplayState gives to missed words.
			m_WordField[i].Find("Word").GetComponent(typeof(TextMesh)).renderer.material.color = Color.black;
			}
	}

	private void SetButtonPos()
	{
		// Phases are tested in order memo, display, input; each picks its own button set and
		// background texture (0, 2 or 1).
		if (m_bMemoPhase)
			{
			Vector3 pos = m_btnDone.GetTransform().position;
			pos.y = InputAnchors[0].position.y;
			m_btnDone.GetTransform().position = pos;

			// pos still holds the Done button's position with the anchor height, so only x is
			// swapped to move the timer onto that line.
			pos.x = m_TimeLeft.transform.position.x;
			m_TimeLeft.transform.position = pos;

			TimerToolTip.position = m_TimeLeft.transform.position;

			pos.x = m_btnDone.GetTransform().position.x;
			m_btnDone.GetTransform().position = pos;


			m_btnClear.SetVisible(false, false);
			m_ButtonFinish.SetVisible(false, false);
			m_btnDone.SetVisible(true, true);

			m_InputText.renderer.enabled = false;
			m_TimeLeft.renderer.enabled = true;

			m_GameWindowBG.renderer.material.mainTexture = m_BGTex[0];
			SetAlphaMask(m_BGTex[0]);
			}
		else if (m_bDisplayPhase)
			{
			Vector3 pos = m_btnDone.GetTransform().position;
			pos.y = InputAnchors[0].position.y;
			m_btnDone.GetTransform().position = pos;

			pos.x = m_ButtonFinish.GetTransform().position.x;
			m_ButtonFinish.GetTransform().position = pos;

			m_TimeLeft.renderer.enabled = false;
			m_InputText.renderer.enabled = false;

			m_btnClear.SetVisible(false, false);
			m_ButtonFinish.SetVisible(true, true);
			m_btnDone.SetVisible(false, false);

			m_GameWindowBG.renderer.material.mainTexture = m_BGTex[2];
			SetAlphaMask(m_BGTex[2]);
			}
		else
			{
			m_btnClear.SetVisible(true, true);
			m_ButtonFinish.SetVisible(false, false);
			m_btnDone.SetVisible(true, true);

			m_InputText.renderer.enabled = true;
			// full input phase: buttons layout
			// DONE
			Vector3 pos = m_btnDone.GetTransform().position;
			pos.y = InputAnchors[1].position.y;
			m_btnDone.GetTransform().position = pos;

			pos.x = m_TimeLeft.transform.position.x;
			m_TimeLeft.transform.position = pos;

			TimerToolTip.position = m_TimeLeft.transform.position;

			pos.x = m_TimerAnimationAnchor.position.x;
			m_TimerAnimationAnchor.position = pos;

			// CLEAR
			pos = m_btnClear.GetTransform().position;
			pos.y = InputAnchors[2].position.y;
			m_btnClear.GetTransform().position = pos;

			m_GameWindowBG.renderer.material.mainTexture = m_BGTex[1];
			SetAlphaMask(m_BGTex[1]);
			}
	}

	private void SetGridPos()
	{
		float fDiffY = 5.4f;
		float fDiffX = 11.7f;

		// GridSize / 5 is integer division, so only full rows are placed: 17 words give 3 rows and
		// slots 15 and 16 keep their old position.
		for(int i = 0; i < GridSize/5; i++)
			{
			for(int j = 0; j < 5; j++)
				{
				Transform currElem = m_WordField[j + (i*5)].transform;
				// Columns sit at (j - 2) * 11.7, i.e. -23.4 to 23.4; for 15 words (3 rows) row 0
				// is at (0 - 1) * 5.4 + 9.18 = 3.78 and row 2 at 14.58.
				Vector3 pos = new Vector3(((j - 2) * fDiffX), (((i - ((GridSize/5 - 1)/2f)) * fDiffY) + fDiffY*1.7f), 0);
				currElem.localPosition = pos;

				// Set corners
				if (j == 0)
					{
					if (i == 0)
						{
						m_WordField[j + (i * 5)].renderer.material.mainTexture = m_InactiveTex[2];

						}
					else if (i == GridSize / 5 - 1)
						{
						m_WordField[j + (i * 5)].renderer.material.mainTexture = m_InactiveTex[0];
						}
					}
				else if (j == 4)
					{
					if (i == 0)
						{
						m_WordField[j + (i * 5)].renderer.material.mainTexture = m_InactiveTex[3];
						}
					else if(i == GridSize/5 - 1)
						{
						m_WordField[j + (i * 5)].renderer.material.mainTexture = m_InactiveTex[1];
						}
					}
				}
			}

		// For 15 words: (3 - 1) * -5.4 - 5.4 = -16.2.
		m_ShadowObj.localPosition = new Vector3(0, (((GridSize / 5) - ((GridSize / 5 - 1) / 2f)) * -fDiffY - fDiffY), 0);
	}

	private void InitGrid()
	{
		for(int i = 0; i < GridSize; i++)
			{
			// Init Boxes
			m_WordField[i].renderer.enabled = true;

			// Init Textmeshes in Boxes
			TextMesh txtMesh = (TextMesh)m_WordField[i].Find("Word").GetComponent("TextMesh");
			txtMesh.renderer.enabled = true;
			}
	}


	// Additional Method
	private void ResetList()
	{
		for(int i = 0; i < GridSize; i++)
			{
				m_iPlayWordList[i] = -1;
			}
	}

	/// <summary>
	/// Checks only the first GridSize slots, which ResetList has reset for this round.
	/// </summary>
	private bool IsValueInList(int iValue)
	{
		for (int i = 0; i < GridSize; i++)
			{
			if (iValue == m_iPlayWordList[i])
				{
				return true;
				}
			}

		return false;
	}

	private void SwitchField(int iValue)
	{
		SwitchTexture(iValue);
		SwitchTextRenderer(iValue);
	}

	/// <summary>
	/// Swaps a box between the active and inactive texture at the same index, matching by texture
	/// name; indexes outside the round are ignored.
	/// </summary>
	private void SwitchTexture(int iValue)
	{
		if (iValue < 0 || iValue >= GridSize)
			return;

		for (int i = 0; i < m_ActiveTex.Length; i++)
			{
				if (m_WordField[iValue].renderer.material.mainTexture.name.Equals(m_ActiveTex[i].name))
				{
					m_WordField[iValue].renderer.material.mainTexture = m_InactiveTex[i];
				}
			else if (m_WordField[iValue].renderer.material.mainTexture.name.Equals(m_InactiveTex[i].name))
				{
					m_WordField[iValue].renderer.material.mainTexture = m_ActiveTex[i];
				}
			}
	}

	/// <summary>
	/// Toggles rather than sets, so each call flips a word between shown and hidden.
	/// </summary>
	private void SwitchTextRenderer(int iValue)
	{
		if (iValue < 0 || iValue >= GridSize)
			return;

		TextMesh txtMesh = (TextMesh)m_WordField[iValue].Find("Word").GetComponent(typeof(TextMesh));
		txtMesh.renderer.enabled = !txtMesh.renderer.enabled;
	}


	// Stage manipulations
	private void LoadStrings()
	{
		m_strLocaTimeLeft = HelperFunctions.GetLocalization().GetLocalized("time_left", m_strGameIdent);
		m_strLocaWrongWord = HelperFunctions.GetLocalization().GetLocalized("wrong", m_strGameIdent);

		m_strLocaFinalMsg[0] = HelperFunctions.GetLocalization().GetLocalized("finalMsg0", m_strGameIdent);
		m_strLocaFinalMsg[1] = HelperFunctions.GetLocalization().GetLocalized("finalMsg1", m_strGameIdent);
		m_strLocaFinalMsg[2] = HelperFunctions.GetLocalization().GetLocalized("finalMsg2", m_strGameIdent);
		m_strLocaFinalMsg[3] = HelperFunctions.GetLocalization().GetLocalized("finalMsg3", m_strGameIdent);
		m_strLocaFinalMsg[4] = HelperFunctions.GetLocalization().GetLocalized("finalMsg4", m_strGameIdent);

		// A fixed culture makes '.' the decimal separator whatever the system locale, so "2.5"
		// reads as 2.5.
		CultureInfo currCulture = new CultureInfo("en-AU");
		m_fWrongWordTimer = (float) Convert.ToDouble(HelperFunctions.GetGameplayParam(m_strGameIdent, iDA, "wrong_word_timer"), currCulture);
		m_fIncompleteTimer = (float) Convert.ToDouble(HelperFunctions.GetGameplayParam(m_strGameIdent, iDA, "incomplete_timer"), currCulture);
	}

	private bool UpdateTimer()
	{
		// Once below zero the timer does nothing and reports true, so the time-up actions below
		// run only on the frame it crosses zero.
		if(m_fTimeLeft < 0)
			return true;
		
		if(!m_bDisplayPhase)
			{
				m_fTimeLeft += -Time.deltaTime;
				int iCurrTime = (int)m_fTimeLeft;

				// Timer - Extended properties when timer is low
				if(iCurrTime == 60 || iCurrTime <= 15)
					{
					if (!m_TimerPulsateScript.IsAnimating())
						m_TimerPulsateScript.StartAnimation();
					}

				// Ticker
			if (iCurrTime == 30 && !m_bTicker)
					{
					SoundManager.Play("bg_sfx_19_ui_ticktack", true);
					m_bTicker = true;
					}
			// Time is over !
			if (m_fTimeLeft < 0)
					{
					SoundManager.StopSound("bg_sfx_19_ui_ticktack");
					SoundManager.Play("bg_sfx_20_ui_timeup");

					// A memo timeout fades out like the Start button; an input timeout marks the
					// display phase and ends input through DoneBtnPressed.
					if (m_bMemoPhase)
						{
						FadeOutMemoScene();
						}
					else
						{
						m_bDisplayPhase = true;
						DoneBtnPressed("done");
						}

					return false;
					}

				// 95.4 seconds truncates to 95 and shows as "1:35".
				m_TimeLeft.text = m_strLocaTimeLeft + " " + (iCurrTime / 60) + ":" + (iCurrTime % 60).ToString("00");
				return true;
			}
		else
			{
			// In the display phase the timer text is hidden, but running out still ends the game.
			m_fTimeLeft += -Time.deltaTime;
			int iCurrTime = (int)m_fTimeLeft;

			// low time
			if (iCurrTime == 30 && !m_bTicker)
				{
				SoundManager.Play("bg_sfx_19_ui_ticktack", true);
				m_bTicker = true;
				}
			// Time is over !
			if (m_fTimeLeft < 0)
				{
				SoundManager.StopSound("bg_sfx_19_ui_ticktack");
				SoundManager.Play("bg_sfx_20_ui_timeup");
				EndGame();
				return false;
				}
			}

		return true;
	}

	private void InitInputState()
	{
		// Hides every word, then switches all boxes to the active texture for input.
		for(int i = 0; i < GridSize; i++)
			{
			SwitchTextRenderer(i);
			}

		for(int i = 0; i < GridSize; i++)
			{
			SwitchTexture(i);
			}

		m_fTimeLeft = m_TimerDuration;
		
		m_bMemoPhase = false;
		m_bTicker = false;

		m_InputText.text = "";

		SetButtonPos();

		FadeInInputScene();
	}

	private void InitDisplayState()
	{
		for (int i = 0; i < GridSize; i++)
			{
			for(int j = 0; j < m_InactiveTex.Length; j++)
				{
					// Words still hidden were never found; they are revealed in red, while found
					// words were already shown by SwitchField.
					if (!m_WordField[i].Find("Word").GetComponent(typeof(TextMesh)).renderer.enabled)
					{
						m_WordField[i].Find("Word").GetComponent(typeof(TextMesh)).renderer.enabled = true;
						m_WordField[i].Find("Word").GetComponent(typeof(TextMesh)).renderer.material.color = Color.red;
					}
				}
			}

		m_fTimeLeft = m_TimerDuration;

		// The final message stays for m_fWrongWordTimer seconds, after which Update's lock
		// countdown hides it.
		m_bCorrect = true;
		m_fCountdownWrongSpelling = m_fWrongWordTimer;

		m_bDisplayPhase = true;

		SetButtonPos();

		string sFinalMsg = null;
		// 20 words with 5 left gives 100 - 25 = 75, which selects message 1; the five ranges cover
		// every value from 0 to 100.
		int iPercent = 100 - (int)(((float)m_iWordLeftCounter / (float)GridSize) * 100);

		if (iPercent >= 81)
			sFinalMsg = m_strLocaFinalMsg[0];
		if (iPercent >= 61 && iPercent <= 80)
			sFinalMsg = m_strLocaFinalMsg[1];
		if (iPercent >= 31 && iPercent <= 60)
			sFinalMsg = m_strLocaFinalMsg[2];
		if (iPercent >= 11 && iPercent <= 30)
			sFinalMsg = m_strLocaFinalMsg[3];
		if (iPercent <= 10)
			sFinalMsg = m_strLocaFinalMsg[4];

		m_FeedbackMsg.text = sFinalMsg;
		m_FeedbackMsg.renderer.enabled = true;
		m_FeedbackMsgBG.renderer.enabled = true;

		FadeInInputScene();
	}


	private void EndGame()
	{
		SoundManager.StopSound("bg_sfx_19_ui_ticktack");
		ChallengeCompleted(false, false);
	}

	private int IsInputInWordList()
	{
		// Returns the slot whose unfound word the input spells completely, -1 if the input is only
		// a prefix of some unfound word, and -2 otherwise; matching ignores case. Empty input
		// never enters the inner loop, so it yields -2.
		int iResult = -2;
		for(int i = 0; i < GridSize; i++)
			{
				if (m_bWordFlags[i])
					continue;

				string currInput = m_InputText.text.ToLower();
				string currInList = m_strWordArray[m_iPlayWordList[i]].ToLower();

				// Returns as soon as the word's last letter matches, so the first fully matched
				// unfound slot wins.
				for(int j = 0; j < currInput.Length; j++)
					{
						if (currInput[j] != currInList[j])
							break;
						else if ((j + 1) == currInList.Length)
							return i;
						else if ((j + 1) == currInput.Length)
							iResult = -1;
					}
			}

		return iResult;
	}


	// OnGUI() -> Text input, etc...
	public override void OnGameGUI()
	{
		// Keys are ignored during the memo phase and while the feedback lock is active.
		if (!m_bIsActive || m_bMemoPhase)
			return;

		if (m_bCorrect)
			return;

		Event currEvent = Event.current;

		// Key pressed
		if (currEvent.type == EventType.keyDown)
		{
			if(m_bKeyPressed)
				{
				// prevents multiple (positive) signal actions while holding down the key pressed
				return;
				}

			// Special keys handling
			if (currEvent.keyCode == KeyCode.Backspace)
				{
				ClearBtnPressed("");
				m_bKeyPressed = true;
				return;
				}
			else if (currEvent.keyCode == KeyCode.Return)
				return;
			else if (m_InputText.text.Length >= 9)
				return;
			else if (currEvent.numeric)
				return;

			// Listen for small letters
			char inputKey = HelperFunctions.HandelInput(currEvent);
			// These characters, and a zero char for keys that give no letter, add nothing.
			switch(inputKey)
				{
				case ' ':
				return;
				case ',':
				return;
				case '\n':
				return;
				case (char)0:
				return;
				}

			// Add current input to last...
			m_bKeyPressed = true;
			inputKey = char.ToLower(inputKey);

			// First input is upper if Shift is held
			if (m_InputText.text.Length == 0 && currEvent.shift)
			{
				inputKey = char.ToUpper(inputKey);
			}
			m_InputText.text += inputKey;

			// Check Input
			int iWordInList = IsInputInWordList();
			// The countdown starts only if none is running, so more wrong keys don't push back the
			// message.
			if (iWordInList == -2)
			{
				if (!m_bWrongSpelling)
				{
					m_bWrongSpelling = true;
					m_bIncomplete = false;
					m_fCountdownWrongSpelling = m_fWrongWordTimer;
				}
			}
			else if (iWordInList == -1)
			{
				if (!m_bIncomplete)
				{
					m_bIncomplete = true;
					m_bWrongSpelling = false;
					m_fCountdownIncomplete = m_fIncompleteTimer;
				}
			}
			else if (iWordInList >= 0)
			{
				m_bWrongSpelling = false;
				m_bIncomplete = false;

				// A word already visible counts as entered twice: the lock starts with no score.
				if (m_WordField[iWordInList].Find("Word").renderer.enabled)
				{
					// Double input
					m_bWrongSpelling = true;
					m_fCountdownWrongSpelling = m_fWrongWordTimer;
					m_bCorrect = true;
					return;
				}

				// Correct entry
				SoundManager.Play("bg_sfx_13_ui_correctanswer");
				SoundManager.Play("bg_sfx_41_prof_scribble");
				// A found word is revealed, flagged so it can't match again, pulsed and scored.
				m_iWordLeftCounter--;

				SwitchField(iWordInList);
				m_bWordFlags[iWordInList] = true;

				m_BoxPulsateScript.AddAnimObj(m_WordField[iWordInList], true);
				m_BoxPulsateScript.StartAnimation();

				CalculateTaskScore(true);

				// we dont use the timer, but we should init it with 1
				m_fCountdownWrongSpelling = 1.0f;

				m_InputText.text = "";

				// If all words were found -> Game Over
				if (m_iWordLeftCounter == 0)
				{
					DoneBtnPressed("");
				}
			}
		}
		else if (currEvent.type == EventType.keyUp)
			m_bKeyPressed = false;
	}


	// ButtonDown (mouse click callback, button id, etc... )
	public override void ButtonDown(string strIdent, string strCallbackParam)
	{
		if (!m_bIsActive)
			return;

		// The same Done button starts input in the memo phase and submits otherwise; "finish"
		// comes from the display-phase button.
		if (strCallbackParam.Equals("Done"))
		{
			if (m_bMemoPhase)
			{
				StartBtnPressed("");
			}
			else if (!m_bMemoPhase)
			{
				DoneBtnPressed("");
			}
		}
		else if (strCallbackParam.Equals("Clear"))
		{
			ClearBtnPressed("");
		}
		else if (strCallbackParam.Equals("finish"))
		{
			EndGame();
		}
	}

	public override void ButtonRelease(string strIdent, string strCallbackParam)
	{
		//Leave me empty !!!
	}


	// Buttons
	public void StartBtnPressed(string strArg)
	{
		if (m_bMemoPhase && m_bIsActive)
			{
			SoundManager.StopSound("bg_sfx_19_ui_ticktack");
			FadeOutMemoScene();
			}
	}

	/// <summary>
	/// Re-checks whatever text remains after removing one character; empty text is never flagged
	/// wrong or incomplete.
	/// </summary>
	public void ClearBtnPressed(string strArg)
	{
		// Corner case: "Sword", but "Wo" is input and clear button is pressed after
		m_bWrongSpelling = false;
		m_bIncomplete = false;

		// Remove the last char
		if (m_InputText.text.Length > 0)
			{
			m_InputText.text = m_InputText.text.Remove(m_InputText.text.Length - 1);
			SoundManager.Play("bg_sfx_02_ui_click");
			}

		int iWordInList = IsInputInWordList();
		if (iWordInList == -2)
			{
			if (!m_bWrongSpelling)
				{
				// Empty input cannot be a wrong entry
				if (m_InputText.text.Length > 0)
					m_bWrongSpelling = true;
				else
					m_bWrongSpelling = false;
			
				m_fCountdownWrongSpelling = m_fWrongWordTimer;
				}

			}
		else if (iWordInList == -1)
			{
			if (m_InputText.text.Length > 0)
				m_bIncomplete = true;
			else
				m_bIncomplete = false;				
			m_fCountdownIncomplete = m_fIncompleteTimer;
			}
		}

	public void DoneBtnPressed(string strArg)
	{
		// Scores the round and starts the fade-out that Update turns into the display phase.
		if (!m_bMemoPhase && m_bIsActive)
			{
			CalculateTaskScore(false);
			FadeOutInputScene();
			}
	}

	public override void StopLoopingSounds()
	{
		// The ticker is the only sound this class plays with the looping argument.
		SoundManager.StopSound("bg_sfx_19_ui_ticktack");
	}
}
