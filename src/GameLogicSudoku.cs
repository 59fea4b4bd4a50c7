using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/**
 * Game logic class (see GameLogicBase).
 * This is the actual game's code.
 */ 
public class GameLogicSudoku : GameLogicBase { 
	
	string m_strEasy = "e01";
	string m_strMedium = "m01";
	string m_strHard = "h01";
	string m_strLineDifficulty = ";sd_pocket_";
	
	int iSec;
	
	// model objects (3d) and their behaviours
	public Transform m_Numpad;
	public NumpadScript m_NumpadScript;
	public GameObject m_SudokuBlockGO;
	public Transform[] m_Anchors;
	private GameObject[] m_SudokuBlock;
	private ButtonScript m_ButtonScript;
	private Transform m_ActiveButton;
	private Transform m_BlinkCursor;
	
	// is blinking cursor visible
	private bool m_bIsBlink;
	
	//[blink time]	
	private const float BLINK_TIME = 0.5f;
	private float m_fBlinkTime;
	//blink time[]
	
	// choose button or numpad
	private bool m_bChooseButton;
	
	// [regular textures]
	public Texture2D m_TexPressed;
	public Texture2D m_TexInactive;
	// regular textures[]
	
	// [file]
	private TextReader m_TxtFile;
	// file[]
	
	// [sudoku's blocks]
	private const int MAX_BLOCKS = 9;
	private string[] m_strBlockNumberUnfilled;
	private string[] m_strBlockNumberFilled;
	
	private int[] m_iNumberUnfilled;
	private int[] m_iNumberFilled;
	
	/// <summary>
	/// Solution digits in row order (index 9 * row + column), filled from the file's solved lines.
	/// </summary>
	private List<int> m_lNumberFilled;
	/// <summary>
	/// Current digits in row order, 0 for empty; index it through iDifferents, not with the
	/// block-ordered cell index.
	/// </summary>
	private List<int> m_lNumberFilledByUser;
	
	private int m_iNumberOfBlock;
	private int m_iNumberOfButton;
	// sudoku's blocks[]
	
	// [sudoku's field/cells]
	private const int MAX_FIELD = 9;
	private class Field{
		public Transform m_Field;
		public TextMesh textMesh;
		
		public int m_iBlockNumber;
		public int m_iFieldNumber;
		
		public bool m_bIsGenerateNumber;
		public bool m_bIsBlocked;
		
		public int m_iNumber;
		
		public Color m_FontColor;
		
		public ButtonScript m_NotesButtonScript;
		private ButtonScript m_ButtonScript;
		public List<int> lClickedNote = new List<int>();
		public FieldText m_FieldText;
		
		public int iDisabledNotes;
		public bool m_bIsNotesEnabled;
		public bool m_bIsAlreadyDisabled;
		
		public Field (Transform field, int iBlock, int iField, int iNum)
		{
			m_Field = field;
			m_iNumber = iNum;
			m_bIsGenerateNumber = false;
			
			m_iBlockNumber = iBlock;
			m_iFieldNumber = iField;
			
			textMesh = (TextMesh)m_Field.transform.Find("TextTransform").GetComponent("TextMesh");
			m_FieldText = (FieldText)m_Field.Find("TextTransform").GetComponent("FieldText");
			m_bIsBlocked = false;
			
			m_ButtonScript = (ButtonScript)m_Field.GetComponent("ButtonScript");
			for (int i = 0; i < MAX_FIELD; i++)
			{
				m_NotesButtonScript = (ButtonScript)m_Field.transform.Find("Notes/Note"+(i+1)).GetComponent("ButtonScript");
				m_NotesButtonScript.m_CallbackComponent	= m_ButtonScript.m_CallbackComponent;
				m_NotesButtonScript.m_strCallbackParam	= Convert.ToString(i);
				m_NotesButtonScript.m_strIdent			= "NoteButton";
			}
			
			m_bIsNotesEnabled	= false;
		}
		
		// changes the color of the number inside the field
		public void ChangeFontColor(Color c)
		{
			m_FontColor = c;
			TextMesh textMesh = (TextMesh)m_Field.transform.Find("TextTransform").GetComponent("TextMesh");
			
			textMesh.renderer.material.color = m_FontColor;
		}
		
		// sets the number of the field
		public void SetNumber(int iNum)
		{
			m_iNumber = iNum;
			if(iNum != 0)
				textMesh.text = iNum.ToString();
			else
				textMesh.text = "";
		}

		
		// enables/disables the Notes-Objects
		public void EnabledNotes(bool bIsEnabled)
		{
			m_Field.Find("Notes").gameObject.SetActiveRecursively(bIsEnabled);
			if(bIsEnabled)
				m_bIsNotesEnabled = true;
			else
				m_bIsNotesEnabled = false;
		}
		
		// enables/disables the colliders of the Notes-Objects
		public void EnabledNotesCollider(bool bIsEnabled)
		{
			for(int i = 0; i < MAX_FIELD; i++)
			{
				m_Field.Find("Notes/Note" + (i+1) + "/CollisionPlane").gameObject.active = bIsEnabled;
			}
		}
		
		/// <summary>
		/// Toggles one pencil note off or on. Striking all nine resets the note set and shows every
		/// note again.
		/// </summary>
		public void DisabledSpecialNote(int iNote)
		{
			bool bIsAlreadyDis = false;
			int iTmp = 0;
			for(int i = 0; i < lClickedNote.Count; i++)
			{
				if(lClickedNote[i] == iNote)
				{
					bIsAlreadyDis = true;
					iTmp = i;
				}
			}
			if(!bIsAlreadyDis)
			{
				m_Field.Find("Notes/Note" + (iNote+1) + "/TextTransform").gameObject.active = false;
				lClickedNote.Add(iNote);
				this.iDisabledNotes += 1;
			}
			else
			{
				m_Field.Find("Notes/Note" + (iNote+1) + "/TextTransform").gameObject.active = true;
				lClickedNote.RemoveAt(iTmp);
				this.iDisabledNotes -= 1;
			}
			// All nine notes struck leaves no candidate, so the full set is restored.
			if(iDisabledNotes == 9)
			{
				iDisabledNotes = 0;
				EnabledNotes(true);
				EnabledNotesCollider(true);
				lClickedNote.Clear();
			}
		}
	}
	/// <summary>
	/// Cells in block order: index 9 * block + box, with boxes numbered left to right, top to
	/// bottom inside each block.
	/// </summary>
	private Field[] m_Field;
	
	/// <summary>
	/// Maps a block-ordered cell index (9 * block + box) to the row-ordered list index, indexed by
	/// cell % 27 since the pattern repeats per band of three blocks. Example: block 0 box 3 is cell
	/// 3, and 3 + 6 = 9 is row 1 column 0; block 1 box 0 is cell 9, and 9 - 6 = 3 is row 0 column
	/// 3.
	/// </summary>
	private int[] iDifferents = { 0,0,0,6,6,6,12,12,12,-6,-6,-6,0,0,0,6,6,6,-12,-12,-12,-6,-6,-6,0,0,0 };
	// sudoku's fields/cells[]
	
	// [colors]
	public Color m_cBlack;
	public Color m_cBlue;
	public Color m_cGreen;
	public Color m_cRed;
	// colors[]
	
	private FieldText m_FieldText;
	
	/// <summary>
	/// Counts non-empty cells; Check treats 81 or more as a full board, so every fill and clear
	/// must move it by exactly one.
	/// </summary>
	private int m_iFilledCellCounter;
	private bool m_bIsFilledCompletely;
	
	private WS_ProfileHandler m_ProfileHandler;
	private WS_ControlCenter m_ControlCenter;
	
	private int iLastField;
	private int iField;
	
	private bool m_bEndGame;
	private float m_fEndTimer = 3f;
	
	//############### TROPHIES ###############
	private const string SUDOKU_IDENT = "01_casual_sudoku";
	
	private const int TROPHY_GAMESCORE_GOLD 	= 20;
	private const int TROPHY_GAMESCORE_SILVER	= 10;
	private const int TROPHY_GAMESCORE_BRONZE	= 2;
	//########################################
	
	public override void StartGame()
	{
	}
	
	// called when user ingame selects the pause game. Other then that it will never be called
	public override void Pause()
	{
	}
	
	// resume is called when pause is finished
	public override void Resume ()
	{
	}
	
	/**
	 * Called by Unity3d for every GUI event, the only place where Event.current is set.
	 */
	public override void OnGameGUI () {
		// Event for the numberinput e.g. keyboard
		Event e = Event.current;
		if(e.type == EventType.KeyUp)
		{
			switch(e.keyCode)
			{
			case KeyCode.Backspace:
				ClearNumber();
				break;
			}
		}
	}
	
	/**
	 * Called by Unity3d on every frame.
	 */
	private void Update () {
		// disabling mouse and closing game
		if(m_bEndGame)
		{
			if(m_fEndTimer > 0.0f)
			{
				m_fEndTimer -= Time.deltaTime;
				m_ControlCenter.m_CharacterManager.CleanUpBubbles("Prof");
				if(m_ControlCenter != null)
				{
					m_ControlCenter.m_MouseScript.SetMouseEnabled(false);
				}
				return;
			}
			if(m_ControlCenter != null)
			{
				m_ControlCenter.m_MouseScript.SetMouseEnabled(true);
			}

			Exit(true);
		}
		
	}
	
	/**
	 * clear the number in the field
	 */
	private void ClearNumber(){
		
		int i = 0;
		int j = 0;
		int fieldVektor = 0;
		
		// A given or hinted cell is not the active button and stays as it is.
		if(!m_Field[iField].m_FieldText.m_bIsWritable)
			return;
		TextMesh textMesh = (TextMesh) m_ActiveButton.transform.Find("TextTransform").GetComponent("TextMesh");
		// nur Wenn das Feld einen Wert hat dann wird auch der Decrement durchgeführt
		// Decrement Counter um eins erniedrigen weil der Wert entfernt wird
		if(textMesh.text != "")
		{
			m_iFilledCellCounter -= 1;
			SoundManager.Play("bg_sfx_01_ui_ok");
		}
		else
		{
			Debug.Log("Field is already empty");
		}
		textMesh.text = "";
		m_bChooseButton = true;
		m_NumpadScript.ResetInput();
		
		// Block-ordered cell index of the active box, translated below into the row-ordered list
		// index.
		fieldVektor = MAX_FIELD * m_iNumberOfBlock + m_iNumberOfButton;
		
		i = fieldVektor % (3 * MAX_FIELD);
		j = fieldVektor + iDifferents[i];
		// Remove then insert keeps the list at 81 entries while zeroing this cell.
		m_lNumberFilledByUser.RemoveAt(j);
		m_lNumberFilledByUser.Insert(j, 0);
		
		
		// Unblocking lets the notes reappear when the cell is selected again.
		m_Field[fieldVektor].m_bIsBlocked = false;
		m_Field[fieldVektor].iDisabledNotes = 0;
		m_Field[fieldVektor].lClickedNote.Clear();
		m_Field[fieldVektor].EnabledNotes(true);
		m_Field[fieldVektor].EnabledNotesCollider(true);
	}
	
	/**
	 * Prepare things needed to play a minigame, including adding a tutorial.
	 * The function will get called by the game manager before the first challenge in a game is passed in
	 */
	public override void PrepareGame()
	{
		// The puzzle file stays open as a reader for InstPuzzle, which scans forward from its
		// current position, and is closed once NextChallenge has read the puzzle.
		m_TxtFile			= File.OpenText("Assets/Games/Config_Files/BG_sudoku_pocket.txt");
		
		// Blocks
		m_SudokuBlock		= new GameObject[MAX_BLOCKS];
		
		// assignments for the easy game
		m_strBlockNumberUnfilled = new string[MAX_BLOCKS];
		m_strBlockNumberFilled	= new string[MAX_BLOCKS];
		
		m_iNumberUnfilled = new int[MAX_BLOCKS];
		m_iNumberFilled = new int[MAX_BLOCKS];
		
		m_lNumberFilledByUser = new List<int>();
		m_lNumberFilled = new List<int>();
		
		m_Field = new Field[MAX_BLOCKS*MAX_FIELD];
		
		m_iFilledCellCounter = 0;
		m_bIsFilledCompletely = false;

		// Sudokus: use WS_ProfileHandler
		GameObject ControlCenter = HelperFunctions.GetControlCenterObj();
		if(ControlCenter != null)
		{
			m_ControlCenter = (WS_ControlCenter) ControlCenter.GetComponent("WS_ControlCenter");
		}	
		// Dereferenced without a null check, so a missing control center fails here.
		m_ProfileHandler = m_ControlCenter.m_ProfileHandler;
		
		
		// Due to our current GMS we need to workaround how to get the control center...
		TextMesh txtSolvedCnt = (TextMesh) GameObject.Find("GameRootPrefab/TextProgression").GetComponent("TextMesh");
		// "Du hast schon [puzzles_solved] Rätsel geloest."
		txtSolvedCnt.text = HelperFunctions.GetLocalization().GetLocalized("sudoku_ingame_text_solved", m_strGameIdent);
		txtSolvedCnt.text = txtSolvedCnt.text.Replace("[puzzles_solved]", m_ProfileHandler.GetSudokuWonCnt().ToString());
		
		NextChallenge();
		m_TxtFile.Close();
	}
	
	/**
	 * selects a random and not played yet sudoku and instantiates it
	 */
	public override void NextChallenge()
	{
		m_Numpad.gameObject.SetActiveRecursively(true);
		int randomNumber = 0;
		switch(m_iDifficulty)
		{
			case(1):
			{
				//easy
				m_strLineDifficulty += m_strEasy;
				randomNumber = HelperFunctions.GetRandomNumber(1, 31);
				break;
			}
			case(2):
			{
				//medium
				m_strLineDifficulty += m_strMedium;
				randomNumber = HelperFunctions.GetRandomNumber(1, 41);
				break;
			}
			case(3):
			{
				//hard
				m_strLineDifficulty += m_strHard;
				randomNumber = HelperFunctions.GetRandomNumber(1, 31);
				break;
			}
			default:
			{
				Debug.Log("no DA");
				return;
			}
		}
		
		// The key becomes e.g. ";sd_pocket_e01_0909_007" for puzzle 7, or "..._012" for puzzle 12;
		// it must match the header line in the file exactly.
		m_strLineDifficulty += "_0909_";
		
		if(randomNumber > 9)
			m_strLineDifficulty += "0" + randomNumber;
		else
			m_strLineDifficulty += "00" + randomNumber;
		
		InstPuzzle(m_strLineDifficulty);
		
		Transform box1 = m_Field[0].m_Field;
		
		// The cursor only starts on the first cell when that cell is empty and writable.
		if(m_Field[0].m_FieldText.m_bIsWritable)
		{
			m_BlinkCursor = box1.Find("Cursor");
			
			m_ActiveButton = m_BlinkCursor.transform.parent;
			m_bChooseButton = true;
		}
	}
	
	/**
	 * instantiates the sudoku's puzzle
	 * 
	 * @param strFileLine string line with puzzle information
	 */
	private void InstPuzzle(string strFileLine)
	{
		int iTmp = 0;
		// Every line is compared with the header. After 2000 lines the method returns without
		// building the board.
		while(m_TxtFile.ReadLine() != strFileLine)
		{
			if(iTmp >= 2000)
				return;
			iTmp += 1;
		}
		// read unfilled numbers for every block from txt file
		for(int i = 0; i < MAX_BLOCKS; i++)
			m_strBlockNumberUnfilled[i] = m_TxtFile.ReadLine();
		// read filled numbers for every block from txt file
		for(int i = 0; i < MAX_BLOCKS; i++)
			{
			m_strBlockNumberFilled[i] = m_TxtFile.ReadLine();
			m_iNumberFilled[i] = Convert.ToInt32(m_strBlockNumberFilled[i], m_CultureInfo);
			FillInAllNumbers(m_strBlockNumberFilled[i]);
			}
		
		int iBlock = 0;
		int vektor = 0;
	
		foreach(Transform tr in m_Anchors)
		{
			m_SudokuBlock[iBlock] = (GameObject) GameObject.Instantiate(m_SudokuBlockGO, tr.position, tr.rotation);
			m_SudokuBlock[iBlock].transform.parent = m_RootObj.transform;
			m_SudokuBlock[iBlock].name = "Block" + (iBlock+1);
			
				
			for(int i = 0; i < MAX_FIELD; i++)
			{
				m_ButtonScript = (ButtonScript) m_SudokuBlock[iBlock].transform.Find("Box" + (i+1)).GetComponent("ButtonScript");
				Transform sudokuField = (Transform) m_SudokuBlock[iBlock].transform.Find("Box" + (i+1)).GetComponent("Transform");
				// [Callbacks]
				m_ButtonScript.m_CallbackComponent	= this;
				// The callback carries the block index as its parameter and the box index as its
				// ident; ButtonDown rebuilds the cell index from both.
				m_ButtonScript.m_strCallbackParam	= Convert.ToString(iBlock);
				m_ButtonScript.m_strIdent			= Convert.ToString(i);
				vektor = (i + (iBlock*MAX_FIELD));
				m_Field[vektor] = new Field(sudokuField, iBlock, i, 0);
				m_Field[vektor].EnabledNotes(false);
				// Callbacks[]
			}
			
			
			iBlock += 1;
		}
		// Must run after the cells exist, because it writes into m_Field.
		FillInRows();
	}
	
	/**
	 * fill the Strings with the solved numbers into a List
	 * 
	 * @param strNumbers string of solved numbers
	 */
	private void FillInAllNumbers(string strNumbers)
	{
		for(int i = 0; i < MAX_FIELD; i++)
		{
			// Each character must be a digit; a shorter line throws from Substring.
			string tmp = strNumbers.Substring(i, 1);
			int iNum = Convert.ToInt32(tmp);
			m_lNumberFilled.Add(iNum);
		}
	}
	
	/**
	 * fill the sudoku with the correct numbers in the same order
	 */
	private void FillInRows(){
		int vektor = 0;
		int x = 0;
		int iNum = 0;
		
		for(int i = 0; i < m_strBlockNumberUnfilled.Length; i++)
		{
			for(int j = 0; j < MAX_FIELD; j++)
			{
				string tmp = m_strBlockNumberUnfilled[i].Substring(j, 1);
				m_iNumberUnfilled[j] = Convert.ToInt32(tmp);
				m_lNumberFilledByUser.Add(m_iNumberUnfilled[j]);
			}
		}
		
		// Walks the row-ordered givens and places each one in block order: row 3k+l, column 3n+o
		// goes to cell 27k + 9n + 3l + o.
		for (int k = 0; k < 3; k++)
		{
			for (int l = 0; l < 3; l++)
			{
				for (int n = 0; n < 3; n++)
				{
					for (int o = 0; o < 3; o++)
					{
						x = o + (n * MAX_FIELD) + (l * 3) + (k * 3 * MAX_FIELD);
						vektor = o + (n * 3) + (l * MAX_FIELD) + (k * 3 * MAX_FIELD);
						iNum = m_lNumberFilledByUser[vektor];
						
						if(iNum == 0)
						{
							m_Field[x].SetNumber(0);
							m_Field[x].m_bIsGenerateNumber = false;
							m_Field[x].m_FieldText.SetIsWritable(true);
						}
						else
						{
							m_Field[x].SetNumber(iNum);
							m_Field[x].m_bIsGenerateNumber = true;
							m_Field[x].m_FieldText.SetIsWritable(false);
							m_Field[x].ChangeFontColor(m_cBlack);
							// Givens count as filled so that 81 is reached only when the player
							// has filled the rest.
							m_iFilledCellCounter += 1;
						}
					}
				}
			}
		}
	}
	
	/**
	 * fill the block with the needed numbers
	 * 
	 * @param block current block
	 * @param strNumbers string of numbers
	 * @param iBlockNumber represents the block
	 */
	private void FillInBlock(GameObject block, string strNumbers, int iBlockNumber)
	{
		int[] iTmpNumbers = new int[9];
		for(int i = 0; i < iTmpNumbers.Length; i++)
		{
			string tmp = strNumbers.Substring(i, 1);
			m_iNumberUnfilled[i] = Convert.ToInt32(tmp);
			if(m_iNumberUnfilled[i] != 0)
				m_iFilledCellCounter += 1;
			m_lNumberFilledByUser.Add(m_iNumberUnfilled[i]);
		}

		for(int i = 0; i < m_iNumberUnfilled.Length; i++)
		{
			// iFieldnumber
			int iTmp = i + (MAX_FIELD * iBlockNumber);
			
			if(m_iNumberUnfilled[i] == 0)
			{
				m_Field[iTmp].SetNumber(0);
				m_Field[iTmp].m_bIsGenerateNumber = false;
				m_Field[iTmp].m_FieldText.SetIsWritable(true);
			}
			else
			{
				m_Field[iTmp].SetNumber(m_iNumberUnfilled[i]);
				m_Field[iTmp].m_bIsGenerateNumber = true;
				m_Field[iTmp].m_FieldText.SetIsWritable(false);
				m_Field[iTmp].ChangeFontColor(m_cBlack);
			}
		}
		
	}
	
	/**
	 * compares the solved numbers in a List with the filled in options by the user
	 */
	private void CompareNumbers(){
		
		// counter for modulo
		int i = 0;
		int tmpiDiffVektor = 0;
		
		// counter vektor from options which was filled in
		for(int j = 0; j < m_lNumberFilledByUser.Count; j++)
		{
			// Here j is the row-ordered index and the table is applied the other way; the offsets
			// are symmetric within each band, so the same table maps back to the cell.
			i = j % (MAX_FIELD * 3);
			tmpiDiffVektor = j + iDifferents[i];
			if(m_lNumberFilledByUser[j] != m_lNumberFilled[j])
			{
				m_Field[tmpiDiffVektor].ChangeFontColor(m_cRed);
			}
			else if(m_lNumberFilledByUser[j] == m_lNumberFilled[j] && m_Field[tmpiDiffVektor].m_bIsGenerateNumber == false)
			{
				m_Field[tmpiDiffVektor].ChangeFontColor(m_cGreen);
			}
		}
	}
	
	/**
	 * Hints for solving the sudoku.
	 */
	private void Hint()
	{
		// random Field
		int randomField = 0;
		int modulo = 0;
		// [Random]
		randomField = HelperFunctions.GetRandomNumber(0, (MAX_BLOCKS * MAX_FIELD));
		int iTries = 0;
		
		// search for an empty field
		while(m_Field[randomField].m_bIsGenerateNumber || m_Field[randomField].m_bIsBlocked)
		{
			randomField = HelperFunctions.GetRandomNumber(0, (MAX_BLOCKS*MAX_FIELD));
			
			if(iTries > 1000)
			{
				Debug.Log("sec hang");
				return;
			}
			iTries += 1;
		}
		
		modulo = randomField % (MAX_FIELD * 3);
		
		// fill in the correct number
		m_Field[randomField].m_bIsGenerateNumber = true;
		m_Field[randomField].SetNumber(m_lNumberFilled[randomField + iDifferents[modulo]]);
		m_Field[randomField].ChangeFontColor(m_cBlack);
		
		AnimFading AnimFadeIn_Hint = (AnimFading) m_Field[randomField].m_Field.Find("AnimFadeIn_Hint").GetComponent("AnimFading");
		AnimScaling AnimScaleIn_Hint = (AnimScaling) m_Field[randomField].m_Field.Find("AnimScaleIn_Hint").GetComponent("AnimScaling");
		m_Field[randomField].m_FieldText.SetIsWritable(false);
		m_Field[randomField].EnabledNotes(false);
		AnimFadeIn_Hint.StartAnimation();
		AnimScaleIn_Hint.StartAnimation();
		
		// The hinted digit is written into the row-ordered list so Check sees it as a correct
		// entry.
		m_lNumberFilledByUser.RemoveAt(randomField + iDifferents[modulo]);
		m_lNumberFilledByUser.Insert(randomField + iDifferents[modulo], m_lNumberFilled[randomField + iDifferents[modulo]]);
		// +1 for the new value of the user
		m_iFilledCellCounter += 1;
		
		Check();
		
		if(iSec > 1000)
		{
			Debug.Log("return");
			return;
		}
		iSec += 1;
	}
	
	/**
	 * check if all cells are filled
	 */
	private void Check()
	{
		bool bIsSame = false;
		
		// A full board triggers the result exactly once per fill; m_bEndGame then blocks further
		// input and Update closes the game after the timer.
		if(m_iFilledCellCounter >= 81)
		{
			m_bIsFilledCompletely = true;
		}
		if(m_bIsFilledCompletely && !m_bEndGame)
		{
			// bIsSame ends true only if the loop finds no mismatch; the first mismatch colors the
			// board and stops.
			for(int i = 0; i < m_lNumberFilled.Count; i++)
			{
				if(m_lNumberFilledByUser[i] != m_lNumberFilled[i])
				{
					bIsSame = false;
					CompareNumbers();
					break;
				}
				else
				{
					bIsSame = true;
					CompareNumbers();
				}
			}
			
			if(bIsSame)
			{
				m_GameMgr.m_RightWrongIcon.renderer.material.SetTexture("_MainTex", m_GameMgr.m_TexSuccess);
				// [winning scorer]
				
				// [+Win] {keep track of how many sudokus were won}
				
				m_ProfileHandler.IncSudokuWonCnt();
			
				// winning scorer[]
				
				if(m_GameMgr.m_RightAnswerDisplay!=null)
				{
					m_GameMgr.m_RightAnswerDisplay.renderer.enabled = false;
				}
				
				if(m_GameMgr.m_FadeInScript!=null)
				{
					m_GameMgr.m_FadeInScript.StartAnimation();
				}
				if(m_GameMgr.m_ScaleInScript!=null)
				{
					m_GameMgr.m_ScaleInScript.StartAnimation();
				}
				if(m_GameMgr.m_RightWrongIcon)
				{			
					m_GameMgr.m_RightWrongIcon.renderer.enabled = true;
				}
				// EndGame reads the won count, so the increment above must run first.
				EndGame();
				m_bEndGame = true;
				m_bIsFilledCompletely = false;
			}
			else
			{
				m_GameMgr.m_RightWrongIcon.renderer.material.SetTexture("_MainTex", m_GameMgr.m_TexFailed);
				if(m_GameMgr.m_RightAnswerDisplay!=null)
				{
					m_GameMgr.m_RightAnswerDisplay.renderer.enabled = false;
				}
				
				if(m_GameMgr.m_FadeInScript!=null)
				{
					m_GameMgr.m_FadeInScript.StartAnimation();
				}
				if(m_GameMgr.m_ScaleInScript!=null)
				{
					m_GameMgr.m_ScaleInScript.StartAnimation();
				}
				if(m_GameMgr.m_RightWrongIcon)
				{			
					m_GameMgr.m_RightWrongIcon.renderer.enabled = true;
				}
				m_bEndGame = true;
				m_bIsFilledCompletely = false;
			}
		}
		
		if(iSec > 1000)
		{
			Debug.Log("return");
			return;
		}
		iSec += 1;
	}
	
	/**
	 * EndGame
	 * 
	 * Triggering the end of the game and Saving the statistics for the Sudoku-game in the user-profile.
	 * And awarding trophies.
	 */
	private void EndGame()
	{
		// The won count already includes this win, so a second solved puzzle reaches the bronze
		// threshold of 2.
		int iScore = m_ProfileHandler.GetSudokuWonCnt();
		
		// End game and trigger next char
		m_GameMgr.GetControlCenter().TriggerEvent("Chars_CasualResult");

		m_ProfileHandler.SetScore(SUDOKU_IDENT, iScore);
		
		int iTrophy = 0;
		
		// [setting the Trophy] {decide on new pokal based on amount of games won}
		// --gold---
		if(iScore >= TROPHY_GAMESCORE_GOLD && m_ProfileHandler.getAchievedGameTrophy(SUDOKU_IDENT) < 3)
		{
			iTrophy = 3;
		}
		
		// --silver---
		else if(iScore >= TROPHY_GAMESCORE_SILVER && m_ProfileHandler.getAchievedGameTrophy(SUDOKU_IDENT) < 2)
		{
			iTrophy = 2;
		}
			
		// --bronze---
		else if((iScore >= TROPHY_GAMESCORE_BRONZE) && m_ProfileHandler.getAchievedGameTrophy(SUDOKU_IDENT ) < 1)
		{
			iTrophy = 1;
		}
		
		// set new Trophie
		if(iTrophy > 0)
		{
			m_ProfileHandler.setAchievedGameTrophy(SUDOKU_IDENT , iTrophy);
		}
		// setting the Trophy[]
		
		if(iSec > 1000)
		{
			Debug.Log("return");
			return;
		}
		iSec += 1;
	}

	
	/**
	 * get input and handle it
	 * 
	 * @param iNumberTyped user input
	 */
	private void NumpadInputHandling(int iNumberTyped)
	{
		int i = 0;
		int tmpVektor = 0;
		// A zero from the numpad means no digit was chosen; only the result check runs then.
		if(m_bChooseButton && iNumberTyped != 0 && m_Field[iField].m_FieldText.m_bIsWritable)
		{
			SoundManager.Play("bg_sfx_41_prof_scribble");
			TextMesh textMesh = (TextMesh) m_ActiveButton.transform.Find("TextTransform").GetComponent("TextMesh");
			textMesh.renderer.material.color = m_cBlue;
			textMesh.text = iNumberTyped.ToString();
			
			m_ButtonScript = (ButtonScript) m_ActiveButton.GetComponent("ButtonScript");
			
			int diff = MAX_FIELD * m_iNumberOfBlock + m_iNumberOfButton;
			tmpVektor = diff;
			i = diff % (MAX_FIELD * 3);
			
			diff += iDifferents[i];
			
			// increment only for new values
			if(m_lNumberFilledByUser[diff] == 0)
			{
				m_iFilledCellCounter += 1;
			}
			m_lNumberFilledByUser.RemoveAt(diff);
			m_lNumberFilledByUser.Insert(diff, iNumberTyped);
			// Blocked cells are skipped by Hint and show no notes until cleared.
			m_Field[tmpVektor].m_bIsBlocked = true;
			m_Field[tmpVektor].EnabledNotes(false);
			
			m_NumpadScript.ResetInput();
		}

		Check();
	}

	/**
	 * Callback function of the menu items, called by the MenuScript class.
	 * 
	 * @param strIdent identity of the button
	 * @param strCallback parameter of the button
	 */
	public override void ButtonRelease(string strIdent, string strCallback)
	{       
		// do nothing
	}
	
	/**
	 * Button down action
	 * Handles pressing one box and.
	 * Using "Clear", "Check" and "Help".
	 * Also handeling the notes system
	 * 
	 * @param strIdent identity of the button
	 * @param strCallback parameter of the button
	 */
	public override void ButtonDown(string strIdent, string strCallback)
	{
		//NO INPUT IF GAME IS OVER
		if(m_bEndGame)
			return;
		
		// [if Field is pressed]
		if(strIdent != "ClearButton"
			&& strIdent != "CheckButton"
			&& strIdent != "HelpButton"
			&& strIdent != "NoteButton")
		{	
			// Resets the texture of the previously pressed box before another one takes the
			// pressed texture.
			m_ButtonScript.SetNormalTex();

			if(m_BlinkCursor)
			{
				m_BlinkCursor.renderer.enabled = false;
				iLastField = iField;
				// The cell being left keeps its notes visible but unclickable, and its own
				// collider comes back so it can be selected again.
				m_Field[iLastField].EnabledNotesCollider(false);
				m_Field[iLastField].m_Field.Find("CollisionPlane").gameObject.active = true;
			}
			
			m_NumpadScript.SetBlock(false, 1);			
			m_NumpadScript.ResetInput();

			m_iNumberOfBlock = Convert.ToInt32(strCallback, m_CultureInfo);
			m_iNumberOfButton = Convert.ToInt32(strIdent, m_CultureInfo);
			 
			iField = MAX_FIELD * this.m_iNumberOfBlock + this.m_iNumberOfButton;
			Transform box = m_Field[iField].m_Field;
			
			if(m_Field[iField].m_FieldText.m_bIsWritable)
			{
				m_BlinkCursor = box.Find("Cursor");
			
				m_ActiveButton = m_BlinkCursor.transform.parent;
				m_bChooseButton = true;
			}
			m_ButtonScript = (ButtonScript) box.GetComponent("ButtonScript");
			m_ButtonScript.m_TexInactiv = m_TexPressed;
			if(!m_Field[iField].m_bIsGenerateNumber 
				&& !m_Field[iField].m_bIsNotesEnabled 
				&& !m_Field[iField].m_bIsBlocked)
			{
				m_Field[iField].EnabledNotes(true);
			}
			m_Field[iField].EnabledNotesCollider(true);
			// The selected cell's own collider is turned off so clicks reach the note buttons on
			// top of it.
			m_Field[iField].m_Field.Find("CollisionPlane").gameObject.active = false;
		}
		// [others]
		if(strIdent == "NoteButton")
		{
			int note = Convert.ToInt32(strCallback, m_CultureInfo);
			m_Field[iField].DisabledSpecialNote(note);
		}
		if(strIdent == "ClearButton")
		{
			ClearNumber();
		}
		if(strIdent == "CheckButton")
		{
			m_NumpadScript.ResetInput();
			CompareNumbers();
		}
		if(strIdent == "HelpButton")
		{
			// A hint clears the numpad target so a following digit is not written into the
			// selected cell.
			if(m_Field[iField].m_FieldText.m_bIsWritable)
			{
				m_bChooseButton = false;
				m_BlinkCursor.renderer.enabled = false;
			}
			Hint();
		}
		// others[]
		// Field is pressed[]
	}
	
	/** 
	 * This function cleans up all objects and data used for a single challenge.
	 * The minigame manager will call this function to prepare the minigame for the 
	 * next challenge. Perform your cleanup here, including all game objects you
	 * instantiated during the PrepareGame() function.
	 *  
	 * @param fFadeoutTime Time in seconds scenery should take to fade out
	 * @return void 
	 */
	public override void CleanupChallenge(float fFadeoutTime)
	{
	}
	
}
