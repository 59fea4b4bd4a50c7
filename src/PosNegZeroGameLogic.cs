/*
 * Runs a round in which several signed numbers appear scattered over a 4x4 grid and the player
 * says whether their sum is positive, negative or zero. PrepareGame must run first, because it
 * clones the text and background templates into 16 pooled slots that every round reuses. StartGame
 * shows the answer buttons and calls NextChallenge, which reads the difficulty parameters, builds
 * a number list whose sum equals m_target, and lays the numbers out. Answers come through
 * ButtonDown, from the buttons or from keys in OnGameGUI, and m_bIsActive lets only one answer
 * count per challenge.
 */
using System;
using UnityEngine;

public class PosNegZeroGameLogic : GameLogicBase
{
	public TextMesh				m_TextReference;
	public Transform			m_AnchorUpperLeft;
	public Transform			m_AnchorBottomRight;
	public Transform			m_root;
	
	public AnimScaling			ButtonScaleUpScript;
	public AnimScaling			ButtonScaleDownScript;
	
	public ButtonScript[]		ButtonArray;
	
	public Transform			m_NumberBackgroundReference;
	public Texture[]			NumberBackgroundTextureArray;

	private int					m_iNumNumbers;
	private int					m_iNumberRange;
	private int					m_iMinOffset;
	private int					m_iMaxOffset;
	private int					m_iDA;
	/// <summary>
	/// Sum of the numbers shown; its sign picks the correct button (0 pos, 1 neg, 2 zero).
	/// </summary>
	private int					m_target;

	private bool				m_bIsActive;
	
	/// <summary>
	/// Only the first m_iNumNumbers entries belong to the current challenge; the rest hold stale
	/// values.
	/// </summary>
	private int[]				m_iNumberArray;
	
	private TextMesh[]			m_TextArray;
	private Transform[]			m_NumberBackgroundArray;

	/// <summary>
	/// The layout grid is m_iGridStep by m_iGridStep cells, so 16 cells match the 16 pooled slots
	/// in m_iMaxNumbers.
	/// </summary>
	private int					m_iGridStep = 4;
	private int					m_iMaxNumbers = 16;
	
	// ========================================	
	// Instantiate items
	public override void PrepareGame()
	{
		// for Japanese we need to overwrite fonts
		if(m_strLanguage == "JAP") {
			// The template is changed before cloning, so every clone inherits the Japanese font
			// and material.
			m_TextReference.font = HelperFunctions.GetJapFont();
			m_TextReference.renderer.material = HelperFunctions.GetJapFont().material;
		}
		
		// move Text to the upper left corner
		m_TextReference.transform.position = m_AnchorUpperLeft.position;

		// allocate structures
		m_iNumberArray = new int[m_iMaxNumbers];
		// Slots are allocated once at the maximum size and reused; a challenge may ask for at most
		// this many numbers.
		m_TextArray = new TextMesh[m_iMaxNumbers];
		m_NumberBackgroundArray = new Transform[m_iMaxNumbers];

		// create all objects
		for(int i = 0; i < m_iMaxNumbers; i++ )
		{
			// create Text Object
			m_TextArray[i] = (TextMesh)Instantiate( m_TextReference );
			// Alpha is set on each clone's own material after cloning, so the template keeps its
			// original colour.
			Color c = m_TextArray[i].renderer.material.color;
			c.a = 100;
			m_TextArray[i].renderer.material.color = c;
			m_TextArray[i].transform.parent = m_root;
			
			// do the same for Number Background
			m_NumberBackgroundArray[i] = (Transform)Instantiate( m_NumberBackgroundReference );
			// Both clones sit under m_root, and CleanUpArrays and InitDisplay only toggle their
			// renderers rather than destroy them.
			m_NumberBackgroundArray[i].parent = m_root;
		}
	}

	// ========================================	
	public override void NextChallenge()
	{
		// Set before anything else so that answers are accepted again; ButtonDown clears it after
		// the first answer.
		m_bIsActive = true;
		
		// Cleanup
		CleanUpArrays();
		
		// grab config values
		m_iNumNumbers   = System.Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty, "numbers"));
		// "range" bounds the magnitude of each shown number, and the offsets bound the magnitude
		// of a nonzero target; InitNumberArray only checks whether its argument is zero.
		m_iNumberRange  = System.Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty, "range"));
		m_iMinOffset    = System.Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty, "min_offset"));
		m_iMaxOffset    = System.Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty, "max_offset"));

		// find number list
		InitNumberArray(HelperFunctions.GetRandomNumber(0, 3) - 1);

		// Display Raw Challenge
		InitDisplay();
	}

	// ========================================	
	public override void StartGame()
	{
		// Buttons are revealed once per game, and later challenges only reset their textures in
		// CleanUpArrays.
		for(int i = 0; i < ButtonArray.Length; i++) {
			ButtonArray[i].SetVisible(true, true);
		}

		NextChallenge();
	}

	// ========================================
	public override void Pause() { }

	// ========================================
	public override void Resume() { }
	
	// ========================================
	public override void CleanupChallenge(float fTime)
	{
		// Popout animations run on the slots the current challenge used, and the answer buttons
		// shrink with them.
		for(int i = 0; i < m_iNumNumbers; i++) {
			AnimScaling ScaleAni;
			ScaleAni = (AnimScaling)m_TextArray[i].transform.Find("AnimScale_Popout_110%").GetComponent(typeof(AnimScaling));
				// The popout starts from the end scale the popup reached, which InitDisplay
				// randomised, so a number shrinks from its actual size without a jump.
				ScaleAni.m_fScaleStart = ((AnimScaling)m_TextArray[i].transform.Find("AnimScale_Popup_110%").GetComponent(typeof(AnimScaling))).m_fScaleEnd;	
				ScaleAni.StartAnimation();

			ScaleAni = (AnimScaling)m_NumberBackgroundArray[i].transform.Find("AnimScale_Popout_110%").GetComponent(typeof(AnimScaling));
				ScaleAni.StartAnimation();
			
			ButtonScaleDownScript.StartAnimation();
		}
	}

	// ========================================
	private void InitNumberArray(int target) {
		// Builds the list so that all its values add up to m_target, with signs alternating and no
		// zero, duplicate or out-of-range entry.
		int i;
		int iTarget;
		int iArrIdx;
		bool bNegate;
		iArrIdx = 0;

		// Clears old values so that stale entries can't count as duplicates.
		for(; iArrIdx < m_iNumNumbers; iArrIdx++) {
			m_iNumberArray[iArrIdx] = 0;
		}

		// bNegate decides the sign of the next generated number and flips after each one.
		bNegate = false;
		// Target != 0
		if(target != 0) {
			// The incoming value is replaced by a fresh random magnitude, so only zero versus
			// nonzero carries over, and a negative target makes the first number negative too.
			target = HelperFunctions.GetRandomNumber(m_iMinOffset, m_iMaxOffset);
			if(HelperFunctions.GetRandomNumber(0, 2) > 0) {
				target = -target;
				bNegate = true;
			}
		}
		// The list is built to sum to -target; for example, a target of -5 gives m_target 5.
		m_target = -target;
		
		iTarget = target;
		
		// Every entry except the last is random, and the last is forced so that the sum comes out
		// right.
		for(iArrIdx = 0; iArrIdx < (m_iNumNumbers - 1); iArrIdx++) {
			do {
				// Redrawn until IsValueInList accepts it. Skipping the previous entry in the
				// duplicate check is harmless, because adjacent entries always have opposite
				// signs.
				i = HelperFunctions.GetRandomNumber(1, m_iNumberRange) + 1;
				if(bNegate) {
					i = -i;
				}
			} while(IsValueInList(i, iArrIdx - 1));
			
			m_iNumberArray[iArrIdx] = i;
			iTarget += m_iNumberArray[iArrIdx];
			// Example with target -5: entries -3 and 6 leave iTarget = -5 - 3 + 6 = -2, so the
			// last entry is 2 and -3 + 6 + 2 = 5 = m_target.
			bNegate = !bNegate;
		}
		
		// If the forced last value is zero, out of range or a repeat, the whole list is
		// regenerated, with a new magnitude when nonzero but the same zero or nonzero case.
		if(IsValueInList(-iTarget, iArrIdx)) { // handle case that generated number list was not correct
			InitNumberArray(m_target);
		} else {
			m_iNumberArray[iArrIdx] = -iTarget;
		}
	}
	
	// --------------------------------
	private bool IsValueInList(int iValue, int iSize) {
		
		// Zero and values outside plus or minus m_iNumberRange count as "in list", so one call
		// rejects both bad values and repeats.
		if(iValue > m_iNumberRange  ||
			iValue < -m_iNumberRange ||
			iValue == 0) {
			return(true);
		}
		
		// With iSize zero or negative the loop is skipped and only the range test applies.
		for(int i = 0; i < iSize; i++) {
			if(m_iNumberArray[i] == iValue) {
				return(true);
			}
		}
		
		return(false);
	}

	// ========================================
	private void InitDisplay()
	{
		// Marks the grid cells already taken during this layout, indexed x + y * m_iGridStep.
		bool[] bPos = new bool[m_iGridStep * m_iGridStep];
		for(int i = 0; i < m_iGridStep * m_iGridStep; i++) {
			bPos[i] = false;
		}

		// Cell sizes come from the distance between the two anchors; the text template sits at the
		// upper-left anchor, which serves as the grid origin.
		float fStepSizeX = (m_AnchorBottomRight.position.x - m_AnchorUpperLeft.position.x) / m_iGridStep;
		float fStepSizeY = (m_AnchorBottomRight.position.y - m_AnchorUpperLeft.position.y) / m_iGridStep - 1;
		
		AnimScaling ScaleAni;
		Texture tmpTex;
		float posX;
		float posY;
		float jitterX;
		float jitterY;
		int newposX;
		int newposY;
		// Clear number display
		for(int i = 0; i < m_iMaxNumbers; i++) {
			// All 16 slots are hidden first, so slots left over from a longer previous challenge
			// stay hidden.
			m_TextArray[ i ].renderer.enabled = false;
		}
		// Draw random numbers
		for(int i = 0; i < m_iNumNumbers; i++) {
			m_TextArray[i].text = m_iNumberArray[i].ToString();
			
			// Generate new Pos
			do {
				// Rejection sampling over free cells; this needs m_iNumNumbers to be at most 16,
				// or no free cell remains.
				newposX = HelperFunctions.GetRandomNumber(0, m_iGridStep);
				newposY = HelperFunctions.GetRandomNumber(0, m_iGridStep);
			} while(bPos[ newposX + (newposY * m_iGridStep) ] == true);
			
			bPos[ newposX + (newposY * m_iGridStep) ] = true;

			// Position relative to the grid origin, before jitter is added.
			posX = newposX * fStepSizeX;
			posY = newposY * fStepSizeY;
		
			// find jitter
			int offX = 0;
			while(true) {
				// The offset is shifted down by 10 so that it can point either way.
				offX = HelperFunctions.GetRandomNumber(0, 21) - 10;
				// A rightward offset is redrawn when the cell to the right is already taken, so
				// numbers don't drift toward an occupied neighbour.
				if(newposX + 1 + (newposY * m_iGridStep) < bPos.Length &&
					newposX + 1 + (newposY * m_iGridStep) > 0 &&
					bPos[ newposX + 1 + (newposY * m_iGridStep) ] == true) {
					if(offX > 0) {
						continue;
					}
				}
				// Likewise, a leftward offset is redrawn when the left cell is taken; only cells
				// placed earlier in this loop count.
				if(newposX - 1 + (newposY * m_iGridStep) < bPos.Length &&
					newposX - 1 + (newposY * m_iGridStep) > 0 &&
					bPos[ newposX - 1 + (newposY * m_iGridStep) ] == true &&
					offX < 0) {
					continue;
				}
				break;
			}

			int offY = 0;
			while(true) {
				// The same rule on the Y axis, using the rows below and above.
				offY = HelperFunctions.GetRandomNumber(0, 21) - 10;
				if(newposX + ((newposY + 1) * m_iGridStep) < bPos.Length &&
					newposX + ((newposY + 1) * m_iGridStep) > 0 &&
					bPos[ newposX + ((newposY + 1) * m_iGridStep) ] == true) {
					if(offY > 0) {
						continue;
					}
				}
				if(newposX + ((newposY - 1) * m_iGridStep) < bPos.Length &&
					newposX + ((newposY - 1) * m_iGridStep) > 0 &&
					bPos[ newposX + ((newposY - 1) * m_iGridStep) ] == true &&
					offY < 0) {
					continue;
				}
				break;
			}
			// The offset becomes a fraction of a cell; for example, offX 10 moves by 10/150, one
			// fifteenth of a step.
			jitterX = offX * fStepSizeX /150.0f;
			jitterY = offY * fStepSizeY /150.0f;
						
			// set Number at new position
			m_TextArray[i].transform.position = new Vector3(posX + jitterX, posY + jitterY, 0.0f) + m_TextReference.transform.position;
			m_NumberBackgroundArray[i].position = new Vector3(posX + jitterX, posY + jitterY, 0.0f) + m_TextReference.transform.position;

			m_TextArray[i].renderer.enabled = true;
			m_NumberBackgroundArray[i].renderer.enabled = true;

			// find BG texture
			float randomness = (1.0f + ((HelperFunctions.GetRandomNumber(0, 550) - 350) / 1000.0f));
			tmpTex = null;
			// The random scale also picks the background, so texture tracks size. For example, a
			// raw 50 gives 0.7 and index 0, 100 gives exactly 0.75 and index 1, and 400 gives 1.05
			// and index 2. The array needs at least three textures.
			if(randomness < 0.750f) {
				tmpTex = NumberBackgroundTextureArray[0];
			} else if(randomness < 1.0f) {
				tmpTex = NumberBackgroundTextureArray[1];
			} else {
				tmpTex = NumberBackgroundTextureArray[2];
			}
			
			// Each background has its own material instance, so the textures differ per slot.
			m_NumberBackgroundArray[i].renderer.material.SetTexture("_MainTex", tmpTex);

			// start animations for numbers	and bg
			ScaleAni = (AnimScaling)m_TextArray[i].transform.Find("AnimScale_Popup_110%").GetComponent(typeof(AnimScaling));
				// The popup grows the number to this random scale, which CleanupChallenge later
				// reuses as the popout start.
				ScaleAni.m_fScaleEnd = randomness;
				ScaleAni.StartAnimation();
			
			ScaleAni = (AnimScaling)m_NumberBackgroundArray[i].transform.Find("AnimScale_Popup_110%").GetComponent(typeof(AnimScaling));
				ScaleAni.StartAnimation();
			
			// The button animation is restarted once per number, not once per challenge.
			ButtonScaleUpScript.StartAnimation();
		}
		
	}


	// ========================================
	public override void ButtonDown(string strIdent, string strArg)
	{
		// Locks out further answers after the first, from both buttons and keys.
		if(!m_bIsActive) {
			return;
		}
		
		if(strArg == "pos") {
			m_bIsActive = false;
			// The pressed button shows right or wrong; when it is wrong, the correct button is
			// also marked so the player sees the answer.
			ChallengeCompleted(m_target > 0, true);
			ButtonArray[0].SetTrueFalseTex(m_target > 0);
			// Only one sign can hold, so at most one extra button gets marked.
			if(m_target < 0) {
				ButtonArray[1].SetTrueFalseTex(m_target < 0);
			}
			else if(m_target == 0) {
				ButtonArray[2].SetTrueFalseTex(m_target == 0);
			}
		}
		else if(strArg == "neg") {
			m_bIsActive = false;
			ChallengeCompleted(m_target < 0, true);
			ButtonArray[1].SetTrueFalseTex(m_target < 0);
			if(m_target > 0) {
				ButtonArray[0].SetTrueFalseTex(m_target > 0);
			}
			else if(m_target == 0) {
				ButtonArray[2].SetTrueFalseTex(m_target == 0);
			}
		}
		else if(strArg == "zero") {
			m_bIsActive = false;
			ChallengeCompleted(m_target == 0, true);
			ButtonArray[2].SetTrueFalseTex(m_target == 0);
			if(m_target < 0) {
				ButtonArray[1].SetTrueFalseTex(m_target < 0);
			}
			else if(m_target > 0) {
				ButtonArray[0].SetTrueFalseTex(m_target > 0);
			}
		}
	}
	
	// --------------------------------
	public override void ButtonRelease(string strIdent, string strArg)
	{
	}

	// ========================================
	public override void OnGameGUI()
	{
		// Keys answer only while buttons would, as a click would be refused otherwise.
		if(!m_bIsActive || !IsInputEnabled()) {
			return;
		}
		
		// get Event
		Event e = Event.current;
		// Only KeyDown events count, so holding a key or other GUI events don't answer.
		if (e.type == EventType.KeyDown) {
			char c = e.character;
			
			// Keys other than '+', '-' and '0' leave this empty, and ButtonDown matches none of
			// its branches for an empty string, so it does nothing.
			String button = "";
			if(c == '+') {
				button = "pos";
			}
			else if(c == '-') {
				button = "neg";
			}
			else if(c == '0') {
				button = "zero";
			}

			// Routed through ButtonDown, so keys get the same one-answer lock and feedback as
			// clicks.
			ButtonDown("", button);
		}
	}

	// ========================================
	private void CleanUpArrays() {
		// Setup Buttons
		
		for(int i = 0; i < ButtonArray.Length; i++) {
			// Clears the right or wrong marks from the previous answer.
			ButtonArray[i].SetNormalTex();
		}
		
		// Both slot arrays were allocated with the same length in PrepareGame, so one bound serves
		// both.
		for(int i = 0; i < m_NumberBackgroundArray.Length; i++) {
			m_TextArray[i].renderer.enabled = false;
			m_NumberBackgroundArray[i].renderer.enabled = false;
		}
		
	}
	
	// ========================================
	public override void ShowAnswers()
	{
		// Marks only the correct button, leaving the others unchanged.
		if(m_target == 0) {
			ButtonArray[2].SetTrueFalseTex(true);
		}
		else if(m_target < 0) {
			ButtonArray[1].SetTrueFalseTex(true);	
		}
		else if(m_target > 0) {
			ButtonArray[0].SetTrueFalseTex(true);
		}
	}
}
