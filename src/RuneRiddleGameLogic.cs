using System;

using UnityEngine;

#region GameLogic

// ---------------------------------------------------------------------
// RuneRiddleGameLogic
// ---------------------------------------------------------------------

public class RuneRiddleGameLogic : GameLogicBase
{
    private const string BUTTONSCRIPT = "ButtonScript";

    public Transform 	m_Anchor_Map_BR; 		// Bottom R corner of game map
    public Transform 	m_Anchor_Map_UL; 		// Upper L corner of game map
    public Transform 	m_Anchor_Answer_BR; 	// Bottom R corner of 1st answer
    public Transform 	m_Anchor_Answer_UL; 	// Upper L corner of 1st answer
    public Transform    m_AnchorNumbers;		// Gamegrid anchor
  	public Transform    m_Root;  				// Object to attach new GO's to
 	public Transform[]  m_ButtonSlots;			// Buttons slots
	public Transform[]  m_NumberSlots;			// Number slots
	public Transform 	m_GameWindow_BG;  		// Window background
	public GameObject   m_GameGrid;
	public GameObject   m_RuneReference;		// RuneReference
	public GameObject[] m_AnswerBackground; 	// Answerbutton background
	public Material[] 	m_matArray;   			// Rune materials
	public Material[]   m_matNumbers;			// Number material
	public Texture[] 	m_GridTextureArray; 	// Different patterns for the grid
	public Texture[]	m_AlphaMaskArray;		// Different alpha masks

	//--- private Variables ---//
	private GameObject[,] m_goGameGrid;					// GO references
	private GameObject[] m_goNumbers;					// Numbers
	private GameObject[,] m_goAnswerGrid;
	private GameObject[] m_goAnswerButton;				// Solution buttons

	private int[,] m_iGameGrid;							// Game grid
	private int[,] m_iAnswerGrid;						// Solution grid
	private int[] m_iNumbers;							// Numbers

	private int m_iRows;								// Currently active rows
	private int m_iColumns;							// Currently active lines
	private int m_iNumAnswerButtons;					// Number of the answer buttons
	private int m_iAnswerButtonSize;					// Size of the answer buttons
	private int m_iCorrectAnswer;						// Index of correct answer
	private bool m_bIsActive;							// Active play time
	private int iGameGridMaxColumns = 5;				   // An estimated maximum value
	
	//--- Animation scripts ---//
	public AnimFading FadeInScript; 
	public AnimFading FadeOutScript; 
 	public AnimScaling ScaleInScript; 
	public AnimScaling ScaleOutScript; 

	//--- Methods ---//
	public override void PrepareGame()
	{
		// The pools are sized once for the largest layout: 4 rows, 3 answers and 5 columns. Each
		// challenge only enables the part it uses.
		m_iGameGrid = new int[4, iGameGridMaxColumns];
		m_goGameGrid = new GameObject[4, iGameGridMaxColumns];
		m_iAnswerGrid = new int[3, iGameGridMaxColumns];
		m_goAnswerGrid = new GameObject[3, iGameGridMaxColumns];
		m_goAnswerButton = new GameObject[3];
		m_goNumbers = new GameObject[4];
		m_iNumbers = new int[4];

		for (int i = 0; i < 4; ++i)
		{
			for (int j = 0; j < iGameGridMaxColumns; ++j)
			{
				m_goGameGrid[i, j] = (GameObject)Instantiate(m_RuneReference);	
				m_goGameGrid[i, j].transform.parent = m_Root;					
				
				FadeInScript.AddAnimObj(m_goGameGrid[i, j].transform, false);	
				FadeOutScript.AddAnimObj(m_goGameGrid[i, j].transform, false);	
				ScaleInScript.AddAnimObj(m_goGameGrid[i, j].transform, false);	
				ScaleOutScript.AddAnimObj(m_goGameGrid[i, j].transform, false);	
			}
			
			m_goNumbers[i] = (GameObject)Instantiate(m_RuneReference);	
			m_goNumbers[i].transform.parent = m_Root;					

			FadeInScript.AddAnimObj(m_goNumbers[i].transform, false);	
			FadeOutScript.AddAnimObj(m_goNumbers[i].transform, false);	
			ScaleInScript.AddAnimObj(m_goNumbers[i].transform, false);	
			ScaleOutScript.AddAnimObj(m_goNumbers[i].transform, false);	
		}
			
		for (int k = 0; k < 3; ++k)
		{
			for (int l = 0; l < iGameGridMaxColumns; ++l)
			{	
				m_goAnswerGrid[k, l] = (GameObject)Instantiate(m_RuneReference);	
				m_goAnswerGrid[k, l].transform.parent = m_Root; 		
				
				FadeInScript.AddAnimObj(m_goAnswerGrid[k, l].transform, false);		
				FadeOutScript.AddAnimObj(m_goAnswerGrid[k, l].transform, false);	
				ScaleInScript.AddAnimObj(m_goAnswerGrid[k, l].transform, false);	
				ScaleOutScript.AddAnimObj(m_goAnswerGrid[k, l].transform, false);	
			}
		}

		// Prepare stuff
		for (int m = 0; m < m_AnswerBackground.Length; ++m)
		{
			// The prefabs in m_AnswerBackground are hidden. Only the copies made in
			// CreateAnswerButtons are shown.
			ButtonScript theScript = (ButtonScript)m_AnswerBackground[m].GetComponent(BUTTONSCRIPT);
			theScript.SetVisible(false, false);
		}
	}

	public override void Resume() {}
	public override void Pause() {}

	public override void StartGame()
	{
		m_GameGrid.renderer.enabled = true;
		NextChallenge();
    }
    
	public override void NextChallenge()
	{
		// This must run first. It stops old animations, hides the pooled runes and destroys the
		// previous answer buttons before CreateAnswerButtons replaces them.
		ClearOutArrays();
		
		m_bIsActive = true;
		
		// Generate the grid with the source material
		m_iRows = Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty, "rows"));
		m_iColumns = Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty, "columns"));

		// Generate the answer row grid
		m_iNumAnswerButtons = Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty, "answers"));
		m_iAnswerButtonSize = m_iColumns;
		
		//--- Set the mask for the GameGrid for correct pixeling ---//
		SetAlphaMask(m_AlphaMaskArray[m_iDifficulty-1]);
		
		m_GameWindow_BG.renderer.material.SetTexture("_MainTex", m_AlphaMaskArray[m_iDifficulty-1]);

		CreateAnswerButtons();		

		// Init the grid with values
		InitGameGridValues();
		// The counts must exist before GenerateAnswers, because the allowances are derived from
		// them.
		GenerateNumbers();

		// Create the answer texture
		GenerateAnswers();

		SetGameGridPosition();
		// This runs after SetGameGridPosition, because each answer rune copies the x position of
		// its game-grid column.
		SetAnswerGridPosition();

		
		//--- Start the Animations ---//
		ScaleInScript.StartAnimation();
		FadeInScript.StartAnimation();
	}

    public override void CleanupChallenge( float fTime )
    {
      for (int i = 0; i < m_iNumAnswerButtons; ++i)
      {
        //--- Move all buttons to the Animtool ---//
        ScaleOutScript.AddAnimObj(m_goAnswerButton[i].transform, true);
        FadeOutScript.AddAnimObj(m_goAnswerButton[i].transform, true);
      }
      
      ScaleOutScript.StartAnimation();
			FadeOutScript.StartAnimation();
    }

     //-----------------------------------------------------------------

	private void CreateAnswerButtons()
	{
		// Prepare for a maximum of 3 buttons
		for (int i = 0; i < m_iNumAnswerButtons; ++i)
		{
			m_goAnswerButton[i] = (GameObject)Instantiate(m_AnswerBackground[m_iDifficulty-1]);
			m_goAnswerButton[i].transform.parent = m_Root;
			
			FadeInScript.AddAnimObj(m_goAnswerButton[i].transform, true);
			FadeOutScript.AddAnimObj(m_goAnswerButton[i].transform, true);
			ScaleInScript.AddAnimObj(m_goAnswerButton[i].transform, true);
			ScaleOutScript.AddAnimObj(m_goAnswerButton[i].transform, true);
			
			ButtonScript varScript = (ButtonScript)m_goAnswerButton[i].GetComponent(BUTTONSCRIPT);
			// The slot index is used as the callback argument. ButtonDown parses it back to
			// compare it with m_iCorrectAnswer.
			varScript.m_strCallbackParam = i.ToString();
		}
	}
	
	 //-----------------------------------------------------------------

	private void InitGameGridValues()
	{
		// Fill mapgrid
		for (int i = 0; i < m_iRows; ++i)
		{
			for (int j = 0; j < m_iColumns; ++j)
			{
				m_iGameGrid[i, j] = HelperFunctions.GetRandomNumber(0, 6); // Zero based
			}
			// Rows are compared column by column, so two rows count as equal only if they match in
			// every column.
			if (CheckMultiValues(i))
			{
				// This generates the same row again until no rune takes more than half of it.
				--i;
			}
		}

		// No same rows are allowed!!!
		if (RowsAreEqual())
			InitGameGridValues();
	}
	
	 //-----------------------------------------------------------------

	private bool CheckMultiValues(int row)
	{
		// There are six counters, so rune values must stay between 0 and 5. They also index
		// m_matArray.
		int[] cntArray = new int[6];
		for (int i = 0; i < 6; ++i)
		{
			cntArray[i] = 0;
		}
		
		for (int j = 0; j < m_iColumns; ++j)
		{
			cntArray[m_iGameGrid[row, j]] += 1;
		}
		
		for (int k = 0; k < 6; ++k)
		{
			// Integer division applies. With 5 columns, a rune appearing more than 2 times rejects
			// the row; with 4 columns, more than 2 also rejects it.
			if (cntArray[k] > m_iColumns / 2)
			{
				return true;
			}
		}
		return false;
	}
	
	 //-----------------------------------------------------------------

	private bool RowsAreEqual()
	{
		for (int i = 0; i < m_iRows; ++i)
		{
			for (int j = i + 1; j < m_iRows; ++j)
			{
				int cnt = 0;
				for (int k = 0; k < m_iColumns; ++k)
				{
					if (m_iGameGrid[i, k] == m_iGameGrid[j, k])
					{
						++cnt;
					}
				}
				if (cnt == m_iColumns)
				{
					return true;
				}
			}
		}
		return false;
	}
	
	 //-----------------------------------------------------------------

	private void GenerateNumbers()
	{
		// Generate empty fields
		int dt = m_iAnswerButtonSize - m_iRows;
		for (int i = 0; i < m_iRows; ++i)
		{
			// Only the first m_iRows entries are reset. The rest stay at -1 from ClearOutArrays.
			m_iNumbers[i] = 0;	// Generate a zero-sum first
		}
		for (int j = dt; j > 0; --j)	// Distribute the difference to the different sums
		{
			int tmp = HelperFunctions.GetRandomNumber(0, m_iRows);
			++m_iNumbers[tmp];
		}
	}
	
	 //-----------------------------------------------------------------

	private void GenerateCorrectAnswer(int buttonIndex)
	{
		// Generate each line of the AnswerGrid as itself with dt = 1.
		// I.e. for each line the amount of blocks to add to each runic block is:

		int[] varDt = new int[m_iRows];
		
		// The allowances add up to m_iColumns, so the loop below always finds a row with picks
		// left for every column.
		for (int j = 0; j < m_iRows; ++j)
		{
			varDt[j] = m_iNumbers[j] + 1;
		}

		for (int i = 0; i < m_iColumns; ++i)
		{
			int randRow;
			do
			{
				randRow = HelperFunctions.GetRandomNumber(0, m_iRows);
			}while (varDt[randRow] <= 0);

			--varDt[randRow];
			// Column i always takes its rune from column i of the chosen row, which keeps runes in
			// column order.
			m_iAnswerGrid[buttonIndex, i] = m_iGameGrid[randRow, i];
		}
	}
	
	 //-----------------------------------------------------------------
	 
	private void GenerateFalseAnswer(int buttonIndex)
	{
		// Generate the correct answer
		GenerateCorrectAnswer(buttonIndex);
		
		// Now generate some false answers
		int randNumOfWrongValues = HelperFunctions.GetRandomNumber(1, m_iColumns + 1);
		
		do
		{
			int randRow = HelperFunctions.GetRandomNumber(0, m_iRows);
			int randColumn = HelperFunctions.GetRandomNumber(0, m_iColumns);
			int randRune;
			do
			{
				randRune = HelperFunctions.GetRandomNumber(0, 6);
			} while (m_iGameGrid[randRow, randColumn] == randRune);
			
			m_iAnswerGrid[buttonIndex, randColumn] = randRune;
			
			--randNumOfWrongValues;
		} while (randNumOfWrongValues > 0);
	}

 	//-----------------------------------------------------------------
 	
	private void GenerateAnswers()
	{
		bool tooManyFalseAnswers = false; // Everything okay, but there simply were to many false values.
		
		// Get a random slot in which to generate the correct variation
		m_iCorrectAnswer = HelperFunctions.GetRandomNumber(0, m_iNumAnswerButtons);
		
		// Generate random answers
		for (int j = 0; j < m_iNumAnswerButtons; ++j)
		{
			// The cap is 1000 tries per button. If it is reached, the whole challenge is rebuilt
			// through NextChallenge.
			int tmpCrtl = 0;
			do
			{
				if (m_iCorrectAnswer == j)
				{
					GenerateCorrectAnswer(j);
				}
				else
				{
					GenerateFalseAnswer(j);
				}
				++tmpCrtl;
			} while (tmpCrtl < 1000 && IsCorrectAnswer(j)); // Set abort to prevent endless loop
			if (tmpCrtl >= 1000)
			{
				tooManyFalseAnswers = true;
			}
		}
		
		if (tooManyFalseAnswers)
		{
			// Retry
			NextChallenge();
		}
	}

	//-----------------------------------------------------------------
	
	private bool IsCorrectAnswer(int answer)
	{
		// Check if the question isn't the same as the answer
		if (!QuestionDiffersAnswer(answer))
		{
			// The quesiton is the same as the answer
			return true;
		}
		
		// Check if we are checking the right answer
		if (answer == m_iCorrectAnswer)
		{
			return false;
		}
		
		// Now check if the proposal can be solved at all or if that's not possible
		// Same initialization as in createAnswer, but we also get the index of the question block that is taken as the answer block.
		int[] varDt = new int[m_iRows];
		
		for (int d = 0; d < m_iRows; ++d)
		{
			varDt[d] = m_iNumbers[d] + 1;
		}
		
		int[] blockLines = new int[m_iColumns];
		for (int j = 0; j < m_iColumns; ++j)
		{
			blockLines[j] = -1;
		}
		
		int i = 0;
		// Backtracking search over columns. blockLines[i] is the row whose rune is used for column
		// i, and -1 means no row has been tried yet. varDt holds the picks still allowed for each
		// row.
		while (i < m_iColumns)
		{
			// Check if we find an answer in our row - if so we add for next check with a wrong question set
			blockLines[i] = IsRuneInRow(blockLines[i] + 1, m_iRows, i, answer);
			
			// This column has no usable row left, so go back to the previous column. Its allowance
			// is returned, and the loop then tries that column's next matching row.
			if (blockLines[i] >= m_iRows)
			{
				// If we ran through each of the three possible values and either didn't find a valid permutation in total, or found one but still the next block didn't fit, then we got to delete the first attempts and test again
				while (blockLines[i] >= m_iRows)
				{
					blockLines[i] = -1;
					// Only the column being left is reset to -1. The column stepped back into
					// keeps its index, so its search continues after it.
					--i;
					
					if (i < 0)
					{
						// It really can't be solved
						return false;
					}
					else
					{
						// Add this value back cause we decreased it a moment before when checking if it drove any value below zero in here:
						++varDt[blockLines[i]];
					}
				}
			}
			else
			{
				// No error in here
				--varDt[blockLines[i]];
				
				// A pick that would take a row's allowance below zero is undone, and the same
				// column is searched again from the next row.
				bool isValid = true;
				
				// Check if no negativ values
				for (int j = 0; j < m_iRows; ++j)
				{
					if (varDt[j] < 0)
					{
						isValid = false;
					}
				}
				
				if (isValid)
				{
					++i;
					
					// Every column got a matching row within the allowances, so the runes of this
					// answer can be taken from the rows.
					if (i >= m_iColumns)
					{
						// Valid combination found
						return true;
					}
					
				}
				else
				{
					++varDt [blockLines[i]];
				}
			}
		}
		
		// This point is reached only if the loop ends on its condition. Every return inside the
		// loop covers the solved and unsolvable cases.
		return false;
		
	}

 	//-----------------------------------------------------------------

	private bool QuestionDiffersAnswer(int buttonIndex)
	{
		for (int i = 0; i < m_iRows; ++i)
		{
			int retty = 0;
			for (int j = 0; j < m_iColumns; ++j)
			{
				if (m_iAnswerGrid[buttonIndex, j] == m_iGameGrid[i, j])
				{
					++retty;
				}
			}
			if (retty == m_iColumns)
			{
				return false;
			}
		}
		return true;
	}
	
	 //-----------------------------------------------------------------

	private int IsRuneInRow(int start, int end, int column, int answerIndex)
	{
		for (int i = start; i < end; ++i)
		{
			if (m_iAnswerGrid[answerIndex, column] == m_iGameGrid[i, column])
			{
				return i;
			}
		}
		return end;
	}
	
	//-----------------------------------------------------------------

	private void SetGameGridPosition()
	{
		m_GameGrid.renderer.material.SetTexture("_MainTex", m_GridTextureArray[m_iDifficulty-1]);

		// Spacing between cells requires at least two columns and two rows, because of the
		// division by count minus one.
		float delta_x = ((m_Anchor_Map_UL.position).x - m_Anchor_Map_BR.position.x) / (m_iColumns - 1);
		float delta_y = ((m_Anchor_Map_UL.position).y - m_Anchor_Map_BR.position.y) / (m_iRows - 1);
		
		for (int i = 0; i < m_iColumns; ++i)
		{
			for (int j = 0; j < m_iRows; ++j)
			{
				m_goGameGrid[j, i].renderer.material = m_matArray[m_iGameGrid[j,i]];
				m_goGameGrid[j, i].renderer.enabled = true;
				m_goGameGrid[j, i].transform.position = (m_Anchor_Map_UL.position) - new Vector3(i * delta_x, j * delta_y, 0);
				
				// Number
				m_goNumbers[j].renderer.enabled = true;
				m_goNumbers[j].renderer.material = m_matNumbers[m_iNumbers[j]];
				var varPos = (m_Anchor_Map_UL.position) - new Vector3(0, j * delta_y, 0);
				// Numbers share their row's y position but sit in a fixed x slot for each
				// difficulty.
				varPos.x = m_NumberSlots[m_iDifficulty-1].position.x;

				m_goNumbers[j].transform.position = varPos;
			}
		}
		
		//--- Offset the Gamegrid to suit the edges ---//
		if (m_iDifficulty == 1)
		{
			// These are hand-tuned offsets for each difficulty layout, so that runes line up with
			// the grid texture.
			m_goNumbers[0].transform.Translate(0, -delta_y/2.9f, 0);
			m_goNumbers[1].transform.Translate(0, delta_y/3.2f , 0);
		
			for(int i = 0; i < m_iRows; ++i)
				for(int j = 0; j < m_iAnswerButtonSize; ++j)
				{
					if(i == 0)
						m_goGameGrid[i,j].transform.Translate(0, -delta_y/2.9f, 0);
						
					else if(i == 1)
						m_goGameGrid[i,j].transform.Translate(0, delta_y/3.2f, 0);
					
					if(j == 0)
						m_goGameGrid[i,j].transform.Translate(delta_x/2.75f, 0, 0);

					else if(j == 1)
						m_goGameGrid[i,j].transform.Translate(-delta_x/2.75f, 0, 0);
				}
		}
		
		else if (m_iDifficulty == 2)
		{
			m_goNumbers[0].transform.Translate(0, -delta_y/3, 0);
			m_goNumbers[1].transform.Translate(0, delta_y/3 , 0);
		
			for(int i = 0; i < m_iRows; ++i)
				for(int j = 0; j < m_iAnswerButtonSize; ++j)
				{
					if(i == 0)
						m_goGameGrid[i,j].transform.Translate(0, -delta_y/3, 0);
						
					else if(i == 1)
						m_goGameGrid[i,j].transform.Translate(0, delta_y/3.2f, 0);
					
					if(j == 0)
						m_goGameGrid[i,j].transform.Translate(delta_x/1.9f, 0, 0);

					else if(j == 1)
						m_goGameGrid[i,j].transform.Translate(delta_x/36, 0, 0);
					
					else if(j == 2)
						m_goGameGrid[i,j].transform.Translate(-delta_x/2.1f, 0, 0);
				}
		}
		
		else if (m_iDifficulty == 3)
		{
			m_goNumbers[0].transform.Translate(0, -delta_y/3, 0);
			m_goNumbers[2].transform.Translate(0, delta_y/3 , 0);
		
			for(int i = 0; i < m_iRows; ++i)
				for(int j = 0; j < m_iAnswerButtonSize; ++j)
				{
					if(i == 0)
						m_goGameGrid[i,j].transform.Translate(0, -delta_y/3.3f, 0);
						
					else if(i == 2)
						m_goGameGrid[i,j].transform.Translate(0, delta_y/4, 0);
					
					if(j == 0)
						m_goGameGrid[i,j].transform.Translate(delta_x/1.9f, 0, 0);

					else if(j == 1)
						m_goGameGrid[i,j].transform.Translate(delta_x/36, 0, 0);
					
					else if(j == 2)
						m_goGameGrid[i,j].transform.Translate(-delta_x/2.1f, 0, 0);
				}
		}
		
		else if (m_iDifficulty == 4)
		{
			m_goNumbers[0].transform.Translate(0, -delta_y/3, 0);
			m_goNumbers[2].transform.Translate(0, delta_y/3 , 0);
		
			for(int i = 0; i < m_iRows; ++i)
				for(int j = 0; j < m_iAnswerButtonSize; ++j)
				{
					if(i == 0)
						m_goGameGrid[i,j].transform.Translate(0, -delta_y/2.8f, 0);
						
					else if(i == 2)
						m_goGameGrid[i,j].transform.Translate(0, delta_y/3, 0);
					
					if(j == 0)
						m_goGameGrid[i,j].transform.Translate(delta_x/2.3f, 0, 0);

					else if(j == 1)
						m_goGameGrid[i,j].transform.Translate(delta_x/6, 0, 0);

					else if(j == 2)
						m_goGameGrid[i,j].transform.Translate(-delta_x/10, 0, 0);

					else if(j == 3)
						m_goGameGrid[i,j].transform.Translate(-delta_x/2.6f, 0, 0);
				}
		}
	}
	
	//-----------------------------------------------------------------

	private void SetAnswerGridPosition()
	{
		float delta_y = ((m_Anchor_Answer_UL.position).y - m_Anchor_Answer_BR.position.y) / (m_iNumAnswerButtons - 1);
		float delta_x = ((m_Anchor_Answer_UL.position).x - m_Anchor_Answer_BR.position.x) / (m_iAnswerButtonSize - 1);

		for (int i = 0; i < m_iNumAnswerButtons; ++i)
		{

			ButtonScript varScript = (ButtonScript)m_goAnswerButton[i].GetComponent(BUTTONSCRIPT);
			varScript.SetVisible(true, true);
			
			//--- Puzzle the buttons in each of the slots ---//
			Vector3 varButtonPos = new Vector3(m_ButtonSlots[i].position.x, 
			(m_Anchor_Answer_UL.position).y - (i * delta_y), -3);
		
			// With two buttons, the y positions come from slots 3 and 4, so m_ButtonSlots needs at
			// least five entries.
			if(m_iNumAnswerButtons == 2)
				varButtonPos.y = m_ButtonSlots[i+3].position.y;
			
			else
				varButtonPos.y = m_ButtonSlots[i].position.y;
			
			m_goAnswerButton[i].transform.position = varButtonPos;
		
			//--- Puzzle the grids in the buttons ---//
			for (int j = 0; j < m_iAnswerButtonSize; ++j)
			{
				m_goAnswerGrid[i,j].renderer.material = m_matArray[m_iAnswerGrid[i,j]];
				m_goAnswerGrid[i,j].renderer.enabled = true;
				
				Vector3 varButtonGridPos = new Vector3((m_Anchor_Answer_UL.position).x - j * delta_x, varButtonPos.y, -3.5f);
				
				// The x position set on the line above is overwritten so that answer runes sit
				// under the columns of the game grid.
				varButtonGridPos.x = m_goGameGrid[0,j].transform.position.x;
				
				m_goAnswerGrid[i,j].transform.position = varButtonGridPos;
			}
		}
	}
	
	public void InitFading(float start, float end)
	{
		// Control main game field
		for (int i = 0; i < m_iRows; ++i)
		{
			for (int j = 0; j < m_iColumns; ++j)
			{
				AnimFading fade =(AnimFading)m_goGameGrid[i,j].GetComponentInChildren(typeof(AnimFading));
				fade.m_fStartTransp = start;
				fade.m_fEndTransp = end;
				fade.StartAnimation();
			}
		}

		// Control answer fields
		for (int a = 0; a < m_iNumAnswerButtons; ++a)
		{
			for (int b = 0; b < m_iColumns; ++b)
			{
				AnimFading fade =(AnimFading)m_goAnswerGrid[a,b].GetComponentInChildren(typeof(AnimFading));
				fade.m_fStartTransp = start;
				fade.m_fEndTransp = end;
				fade.StartAnimation();
			}
			
			AnimFading anim =(AnimFading)m_goAnswerButton[a].GetComponentInChildren(typeof(AnimFading));
			if (anim)
			{
				anim.m_fStartTransp = start;
				anim.m_fEndTransp = end;
				anim.StartAnimation();
			}
		}

		AnimFading anim2 =(AnimFading)m_GameGrid.GetComponentInChildren(typeof(AnimFading));
		if (anim2)
		{
			anim2.m_fStartTransp = start;
			anim2.m_fEndTransp = end;
			anim2.StartAnimation();
		}
	}
	
	//-----------------------------------------------------------------

	public override void ButtonDown(string strIdent, string strArg)
	{
		// Only the first tap of a challenge is counted, because m_bIsActive is cleared before
		// scoring.
		if ((!m_bIsActive) || (strArg == "") || (strArg == null)) return;

		int iTap = Convert.ToInt32(strArg);
		
		m_bIsActive = false;
		if (iTap == m_iCorrectAnswer)
		{
			// Set texture marking the correct answer
			ButtonScript varScript = (ButtonScript)m_goAnswerButton[iTap].GetComponent(BUTTONSCRIPT);
			varScript.SetTrueFalseTex(true);
		}
		else
		{
			// Wrong answer
			ButtonScript varScript = (ButtonScript)m_goAnswerButton[iTap].GetComponent(BUTTONSCRIPT);
			varScript.SetTrueFalseTex(false);
			// On a wrong pick, the correct button is also marked so the player sees the solution.
			varScript = (ButtonScript)m_goAnswerButton[m_iCorrectAnswer].GetComponent(BUTTONSCRIPT);
			varScript.SetTrueFalseTex(true);
		}
		ChallengeCompleted((iTap == m_iCorrectAnswer), true);
	}

	//-----------------------------------------------------------------

    public override void ButtonRelease(string strIdent, string strArg)
    {
    }
    
	//-----------------------------------------------------------------
	
	private void ClearOutArrays()
	{
		// Stop last animations
		FadeInScript.StopAnimation();
		FadeOutScript.StopAnimation();
		
		// One machting grid only
		for (int i = 0; i < 4; ++i)
		{
			for (int j = 0; j < iGameGridMaxColumns; ++j)
			{
				// -1 marks cells that are unused by the current rows and columns.
				m_iGameGrid[i, j] = -1;
				m_goGameGrid[i, j].renderer.enabled = false;
			}
				m_goNumbers[i].renderer.enabled = false;
				m_iNumbers[i] = -1;
		}
				
		for (int i = 0; i < 3; ++i)
		{
			for (int j = 0; j < iGameGridMaxColumns; ++j)
			{
				m_iAnswerGrid[i, j] = -1;
				m_goAnswerGrid[i, j].renderer.enabled = false;
			}
			
			// Destroy buttons for further animation
			if(m_goAnswerButton[i] != null)
			{
				// The buttons are registered as owned by the animations in CleanupChallenge. They
				// are destroyed here, when the next challenge starts.
				Destroy(m_goAnswerButton[i]);
			}
		}
	}
	
	//-----------------------------------------------------------------
	
	public override void ShowAnswers()
	{
		ButtonScript varScript = (ButtonScript)m_goAnswerButton[m_iCorrectAnswer].GetComponent(BUTTONSCRIPT);
		varScript.SetTrueFalseTex(true);
	}
}

#endregion
