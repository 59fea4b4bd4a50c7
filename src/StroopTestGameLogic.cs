/*
 * Runs a Stroop color-naming round. A grid of boxes shows color words drawn in a random ink, and
 * the player presses the button for the ink, box by box from the highest grid index down to zero.
 * PrepareGame localizes the four color names and resets the running totals once. Each
 * NextChallenge rebuilds the boxes, reads the row and color counts for the difficulty, then
 * places, colors and fades the boxes in. Update runs the timed steps, while ButtonDown checks each
 * press and hands the result to CorrectAnswer, which advances the selection and scores the
 * challenge after its last box.
 */
using System;
using UnityEngine;

public class StroopTestGameLogic : GameLogicBase {
	/// <summary>
	/// Seconds the right/wrong marker stays visible after an answer; Update counts m_fTimer down
	/// from this value.
	/// </summary>
	private const float SHOW_RIGHT_WRONG_TIME			= 0.3f;
	
	public Transform m_BoxReference;
	public Transform m_GameWindowBG;
	public Transform m_Shadow;
	
	// Bg Images
	public Texture[] m_BGTex;
	
	// Box Textures
	public Texture[] m_BoxActiveTex;
	public Texture[] m_BoxInactiveTex;
	public Texture[] m_RightWrongTex;
	
	/// <summary>
	/// Needs at least seven buttons: SetButtons shows indexes 0 to 3 for four colors and indexes 4
	/// to 6 for three colors.
	/// </summary>
	public ButtonScript[] m_ButtonArray;
	
	// Color definitions
	private string[] m_strColorStringArray;
	/// <summary>
	/// Ink colors share their index with m_LocaColorArray, so ButtonDown compares a box's ink
	/// against the entry at the pressed color's index.
	/// </summary>
	public Color[] m_ColorArray = new Color[4];
	/// <summary>
	/// Localization keys, which are also given to the buttons as callback parameters and matched in
	/// ButtonDown after lowercasing.
	/// </summary>
	private string[] m_LocaColorArray	= new string[4];
	private int m_iNumColors;
	private int m_iNumRows;
	private int m_iActColor;
	/// <summary>
	/// Color index left out of boxes and buttons when only three colors are played, or -1 when all
	/// four are used, so that nothing is excluded.
	/// </summary>
	private int m_iForbiddenColor;
	/// <summary>
	/// Index of the box awaiting an answer; it counts down from the last used box, and a value
	/// below zero means the challenge is finished.
	/// </summary>
	private int m_iSelectedItem;
	/// <summary>
	/// Counted per challenge and reset in NextChallenge, while m_iCorrectAnswerCnt accumulates over
	/// all challenges for the final rating.
	/// </summary>
	private int m_iCorrectAnswers;
	private float m_fTimer;
	/// <summary>
	/// Time.time when the boxes started fading in; the buttons appear m_fAnimationDelay seconds
	/// later.
	/// </summary>
	private float m_fAnimationDelayTimer;
	private float m_fAnimationDelay = 0.4f;
	private bool m_bFadeInAnimationStarted;

	private int m_iChallengeCnt;
	public Transform m_ResultBox;
	public TextMesh m_ResultText;
	
	private bool m_bIsActive;
	private bool m_bShowCorrectWrong;
	private Transform []m_GameGrid;
	public Transform m_RightWrongDisplay;
	
	// Animations
	public AnimFading				m_ButtonFadeInScript;
	public AnimFading				m_ButtonFadeOutScript;
	public AnimScaling				m_ButtonScaleInScript;
	public AnimScaling				m_ButtonScaleOutScript;

	public AnimFading				m_BoxesFadeInScript;
	public AnimFading				m_BoxesFadeOutScript;
	public AnimScaling				m_BoxesScaleInScript;
	public AnimScaling				m_BoxesScaleOutScript;

	public AnimFading				m_ShadowFadeInScript;
	public AnimFading				m_ShadowFadeOutScript;
	
	/// <summary>
	/// Set once the buttons animate in; Update then waits for the box fade-in to end before raising
	/// and pulsing the first selected box.
	/// </summary>
	private bool m_FirstPulse = false;
	public int m_iMaxItems;
	/// <summary>
	/// Sum of the boxes of every challenge so far; it is the base of the final rating bands.
	/// </summary>
	public int m_iTotalMaxItems;
	private int m_iCorrectAnswerCnt;
	
	/// <summary>
	/// Keeps the manager's right/wrong icon so NextChallenge can restore it after CorrectAnswer
	/// clears it at the end of a challenge.
	/// </summary>
	private Transform m_TmpRightWrongIcon;
	
	public override void StartGame() {
		NextChallenge();
	}

	public override void PrepareGame() {
		// Define Colors
		m_LocaColorArray[0] = "red";
		m_LocaColorArray[1] = "blue";
		m_LocaColorArray[2] = "green";
		m_LocaColorArray[3] = "yellow";
		m_strColorStringArray = new string[4];
		
		for( int j = 0; j < 4; j++ ) {
			// Fills the display names by index, so m_strColorStringArray[i] and
			// m_LocaColorArray[i] always name the same color.
			m_strColorStringArray[j] = HelperFunctions.GetLocalization().GetLocalized(m_LocaColorArray[j], m_strGameIdent);
		}
		
		// Select Fonts
		if ( m_strLanguage == "JAP" ) {
			// Only the template box's text mesh is switched, because every box is later
			// instantiated from it.
			TextMesh textMesh = (TextMesh)m_BoxReference.GetComponentInChildren(typeof(TextMesh));
			textMesh.font = HelperFunctions.GetJapFont();
			textMesh.renderer.material = HelperFunctions.GetJapFont().material;
		}
		
		m_TmpRightWrongIcon = m_GameMgr.m_RightWrongIcon;
		
		// Fixed at 15 boxes, so the "rows" parameter can be at most 5; SetBoxPosition and
		// InitColors index up to rows*3-1.
		m_GameGrid = new Transform[15];
		m_bDefaultScoreCalculation = false;
		
		m_iMaxItems = 0;
		m_iTotalMaxItems = 0;
		m_iCorrectAnswerCnt = 0;
	}

	public override void NextChallenge() {
		// Destroys the previous challenge's boxes before 15 fresh copies are made; on the first
		// call the slots are still null and are skipped.
		ClearOut();
		CreateBoxes();
		
		// Restores the icon that CorrectAnswer set to null when the previous challenge ended.
		m_GameMgr.m_RightWrongIcon = m_TmpRightWrongIcon;
		SetInput(true);
		
		m_iNumRows = Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty, "rows"));
		
		// Number of colors can be 3 or 4
		m_iNumColors = Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty, "colors"));
		// For 3 colors stroopp gets harder
		if( m_iNumColors == 3 ) {
			// Picks one color index to leave out; SetButtonDescription, InitColors and NextColor
			// all skip it.
			m_iForbiddenColor = HelperFunctions.GetRandomNumber( 0, 4 );
		}
		
		else {
			m_iForbiddenColor = -1;
		}
		
		// -1 matches no color, so the first NextColor call in InitColors has no previous ink to
		// avoid.
		m_iActColor = -1;
		m_iCorrectAnswers = 0;
		
		// Set Text
		SetButtonDescription();
		
		SetBoxPosition();
		InitColors();
		AddBoxesToAnimation();
		
		// Answering starts at the last used box. For example, 4 rows give 12 boxes, so the
		// selection starts at index 11 and the challenge ends after index 0.
		m_iSelectedItem = m_iNumRows*3 - 1;
		m_iMaxItems = m_iNumRows*3;
		m_iTotalMaxItems += m_iMaxItems;
		
		// Toggles the starting box from its inactive to its active texture.
		SetBoxActive( m_iSelectedItem );
		FadeInScene();
		m_RightWrongDisplay.renderer.enabled = false;
		m_bShowCorrectWrong = false;
		
		m_bIsActive = true;
		m_FirstPulse = false;
		
		// Make sure all buttons use the normal color
		for( int j = 0; j < m_ButtonArray.Length; j++ ) {
			// All buttons start hidden; SetButtons reveals the right subset once the fade-in delay
			// has passed.
			m_ButtonArray[j].SetVisible(false, false);
			m_ButtonArray[j].SetNormalTex();
		}
	}

	public override void Pause() {}

	public override void Resume() {}
	
	public void Update() {
		if( m_bShowCorrectWrong ) {
			m_fTimer -= Time.deltaTime;
			
			if ( m_fTimer <= 0f ) {
				m_bShowCorrectWrong = false;
				m_RightWrongDisplay.renderer.enabled = false;
			}
		}
		
		// Runs once per fade-in: 0.4 seconds after FadeInScene the buttons are set up and animated
		// in, and the flag is cleared so this block does not repeat.
		if ( m_fAnimationDelayTimer + m_fAnimationDelay <= Time.time && m_bFadeInAnimationStarted) {
			
			StartButtonAnimation();
			
			m_bFadeInAnimationStarted = false;
			m_FirstPulse = true;
		}
		
		if ( m_FirstPulse ) {
			if (m_BoxesFadeInScript.IsAnimating()) {
				// Leaves Update while the boxes are still fading in, keeping m_FirstPulse set so
				// the check repeats next frame.
				return ;
			}
			
			m_FirstPulse = false;
			if (m_GameGrid [m_iSelectedItem] != null) {
				// Moves the selected box 0.1 along z; CorrectAnswer moves it back by the same
				// amount once it is answered.
				m_GameGrid [m_iSelectedItem].Translate (0, 0, 0.1f);
			}

			Transform tmp;
			AnimScaling tmpAnimScaling;
			tmp = m_GameGrid[m_iSelectedItem].Find("AnimScale_PulseUp");
			tmpAnimScaling = (AnimScaling) tmp.GetComponent(typeof(AnimScaling));
			if ( tmpAnimScaling != null ) {
				tmpAnimScaling.StartAnimation();
			}
		}
	}
	
	private void FadeInScene() {
		m_BoxesFadeInScript.StartAnimation();
		m_BoxesScaleInScript.StartAnimation();
		m_ShadowFadeInScript.StartAnimation();
		
		m_fAnimationDelayTimer = Time.time;
		m_bFadeInAnimationStarted = true;
	}
	
	private void StartButtonAnimation() {
		SetButtons();
		m_ButtonFadeInScript.StartAnimation();
		m_ButtonScaleInScript.StartAnimation();
	}
	
	private void FadeOutScene() {
		m_ButtonFadeOutScript.StartAnimation();
		m_ButtonScaleOutScript.StartAnimation();
	
		m_BoxesFadeOutScript.StartAnimation();
		m_BoxesScaleOutScript.StartAnimation();
	
		m_ShadowFadeOutScript.StartAnimation();
	}
	
	public override void CleanupChallenge(float fTime){
		// Fades out the buttons, the boxes and the shadow together.
		FadeOutScene();
	}
	
	private void CorrectAnswer( bool flag ) {
		Transform tmp = null;
		AnimScaling tmpAnimScaling = null;
		
		// Switches the answered box back to its inactive texture, undoing the toggle made when it
		// was selected.
		SetBoxActive( m_iSelectedItem );
		
			m_GameGrid[m_iSelectedItem].Translate(0, 0, -0.1f);
			tmp = m_GameGrid[m_iSelectedItem].Find("AnimScale_PulseUp");
			tmpAnimScaling = (AnimScaling) tmp.GetComponent(typeof(AnimScaling));
			// Stops a pulse-up that may still be running before the pulse-down starts.
			if ( tmpAnimScaling.IsAnimating() ) {
				tmpAnimScaling.StopAnimation();
			}
			
			tmp = m_GameGrid[m_iSelectedItem].Find("AnimScale_PulseDown");
			tmpAnimScaling = (AnimScaling) tmp.GetComponent(typeof(AnimScaling));
			if ( tmpAnimScaling != null ) {
				tmpAnimScaling.StartAnimation();
			}
			
			tmp = m_GameGrid[m_iSelectedItem].Find("Word");
			// Greys the answered word; ButtonDown reads the ink of the selected box only, so this
			// does not affect later checks.
			tmp.renderer.material.color = Color.grey;
		
      tmp=m_RightWrongDisplay;
      // Places the marker beside the answered box, offset by 7 on x, 2 on y and -0.1 on z.
      tmp.position=m_GameGrid[m_iSelectedItem].transform.position+new Vector3(7, 2 ,-0.1f);
			
			m_fTimer = SHOW_RIGHT_WRONG_TIME;
			
			m_bShowCorrectWrong = true;
			m_RightWrongDisplay.renderer.enabled = true;
			if ( flag ) {
				// Texture 0 marks a correct answer and texture 1 a wrong one.
				m_RightWrongDisplay.renderer.material.mainTexture = m_RightWrongTex[0];
			}
			
			else {
				m_RightWrongDisplay.renderer.material.mainTexture = m_RightWrongTex[1];
			}
		
		// Moves the selection to the next box down; at -1 the challenge is over.
		m_iSelectedItem--;
		
		// Mark the next box as button
		if ( m_iSelectedItem >= 0 ) {
			m_GameGrid[m_iSelectedItem].Translate(0, 0, 0.1f);
			
			tmp = m_GameGrid[m_iSelectedItem].Find("AnimScale_PulseUp");
			tmpAnimScaling = (AnimScaling) tmp.GetComponent(typeof(AnimScaling));
			if ( tmpAnimScaling != null ) {
				tmpAnimScaling.StartAnimation();
			}
		}
			
		if ( m_iSelectedItem >= 0 ) {
			
			SetBoxActive( m_iSelectedItem );			
		}
			
			
		if ( flag ) {
			m_iCorrectAnswers++;
			m_iCorrectAnswerCnt++;
		}

		if ( m_iSelectedItem < 0 ) {
			// Clears the manager's icon for the end of the challenge; NextChallenge restores it
			// from m_TmpRightWrongIcon.
			m_GameMgr.m_RightWrongIcon = null;
			SetInput(false);
			
			m_iChallengeCnt++;
			if( m_iChallengeCnt == m_GameMgr.GetQuantity() ) {
				m_ResultBox.renderer.enabled = true;
				m_ResultText.renderer.enabled = true; 
				
				// The rating bands are tenths of all boxes played. With 30 boxes the step is 3:
				// more than 24 correct gives final_msg_0, more than 18 final_msg_1, more than 9
				// final_msg_2, more than 3 final_msg_3, and otherwise final_msg_4.
				float fStep = m_iTotalMaxItems/10.0f;
				if ( m_iCorrectAnswerCnt > m_iTotalMaxItems - (2.0f * fStep) ) {
					m_ResultText.text = HelperFunctions.GetLocalization().GetLocalized("final_msg_0", m_strGameIdent);
				}
				
				else if ( m_iCorrectAnswerCnt > m_iTotalMaxItems - (4.0f * fStep) ) {
					m_ResultText.text = HelperFunctions.GetLocalization().GetLocalized("final_msg_1", m_strGameIdent);
				}
				
				else if ( m_iCorrectAnswerCnt > m_iTotalMaxItems - (7.0f * fStep) ) {
					m_ResultText.text = HelperFunctions.GetLocalization().GetLocalized("final_msg_2", m_strGameIdent);
				}
				
				else if ( m_iCorrectAnswerCnt > m_iTotalMaxItems - (9.0f * fStep) ) {
					m_ResultText.text = HelperFunctions.GetLocalization().GetLocalized("final_msg_3", m_strGameIdent);
				}
				
				else {
					m_ResultText.text = HelperFunctions.GetLocalization().GetLocalized("final_msg_4", m_strGameIdent);
				}
			}
			// The last answer is scored before the challenge is reported complete.
			CalculateTaskScore(flag);
			ChallengeCompleted(true, true);
			
			m_bIsActive = false;
		}
		
		else {
			CalculateTaskScore(flag);	
		}
	}
	
	public override void ButtonDown( string strIdent, string strCallbackParam ){
		if( !m_bIsActive ) {
			return;
		}

		// Ignores presses after the last box has been answered and before the next challenge
		// starts.
		if( m_iSelectedItem < 0 ) {
			return;
		}

		// Lowercased to match the keys the buttons received in SetButtonDescription; a parameter
		// that matches none of the four colors does nothing.
		strCallbackParam = strCallbackParam.ToLower();		
    if( strCallbackParam.Equals("red") ) {
      
			// The answer is right when the pressed color equals the box's ink, whatever word is
			// written on it.
			if( ColorEquals(((TextMesh)(m_GameGrid[m_iSelectedItem].GetComponentInChildren(typeof(TextMesh)))).renderer.material.color, m_ColorArray[0]) ) {
				CorrectAnswer(true);
			}
			else {
				CorrectAnswer(false);
			}
		}
		
		else if( strCallbackParam.Equals("blue") ) {
			if( ColorEquals(((TextMesh)(m_GameGrid[m_iSelectedItem].GetComponentInChildren(typeof(TextMesh)))).renderer.material.color, m_ColorArray[1]) ) {
				CorrectAnswer(true);
			}
			else {
				CorrectAnswer(false);
			}
		}
		
		else if( strCallbackParam.Equals("green") ) {
			if( ColorEquals(((TextMesh)(m_GameGrid[m_iSelectedItem].GetComponentInChildren(typeof(TextMesh)))).renderer.material.color, m_ColorArray[2]) ) {
				CorrectAnswer(true);
			}
			else {
				CorrectAnswer(false);
			}
		}
		
		else if( strCallbackParam.Equals("yellow") ) {
			if( ColorEquals(((TextMesh)(m_GameGrid[m_iSelectedItem].GetComponentInChildren(typeof(TextMesh)))).renderer.material.color, m_ColorArray[3]) ) {
				CorrectAnswer(true);
			}
			else {
				CorrectAnswer(false);
			}
		}
	}

	public override void ButtonRelease( string strIdent, string strCallbackParam ){}
	
	private void SetButtons() {
		bool flag = true;
		
		// If we use only 3 colors we need to display 4 of the 7 buttons
		if( m_iNumColors == 3 ) {
			flag = false;
		}
		
		// With four colors flag starts true, so buttons 0 to 3 show and 4 to 6 hide. With three
		// colors it starts false and flips at index 4, so buttons 0 to 3 hide and 4 to 6 show.
		for( int j = 0; j < 7; j++ ) {
			// From button 4 to 6 there are the optional buttons
			// The current one alternates between visible and not visible
			if ( j == 4 ) {
				flag = !flag;
			}
			
			m_ButtonArray[j].SetVisible(flag, flag);
		}
	}
	
	/// <summary>
	/// Sets the popup windows description. Uses spare windows if we have only 3 colors
	/// </summary>
	private void SetButtonDescription() {
		int iIndex = -1;
		
		if( m_iNumColors == 3 ) {
			m_GameWindowBG.renderer.material.mainTexture = m_BGTex[0];
			
      SetAlphaMask(m_BGTex[0]);

			// Labels buttons 4 to 6 with the three allowed colors in index order. For example,
			// with forbidden color 1 they get indexes 0, 2 and 3.
			for( int j = 0; j < 3; j++ ) {
				iIndex = iIndex+1;
				
				while( iIndex == m_iForbiddenColor ) {
					iIndex = iIndex+1;
				}
				
				m_ButtonArray[j+4].SetButtonText( m_strColorStringArray[iIndex] );
				m_ButtonArray[j+4].m_strCallbackParam = m_LocaColorArray[iIndex];
			}
		}
	
		else {
			for( int j = 0; j < 4; j++ ) {
				m_ButtonArray[j].SetButtonText( m_strColorStringArray[j] );
				m_ButtonArray[j].m_strCallbackParam = m_LocaColorArray[j];
			}
			
			m_GameWindowBG.renderer.material.mainTexture = m_BGTex[1];
            SetAlphaMask(m_BGTex[1]);
		}		
	}
	
	private void CreateBoxes() {
		for( int a = 0; a < 15; a++ ) {
			// Each box is a copy of m_BoxReference placed under the game's root object.
			m_GameGrid[a] = (Transform) Instantiate(m_BoxReference);
			m_GameGrid[a].parent = m_RootObj.transform;
		}
		
		for( int a = 14; a >= 0; a-- ) {
			m_BoxesFadeInScript.AddAnimObj(m_GameGrid[a], true);
			m_BoxesFadeOutScript.AddAnimObj(m_GameGrid[a], true);
			
			m_BoxesScaleInScript.AddAnimObj(m_GameGrid[a], true);
			m_BoxesScaleOutScript.AddAnimObj(m_GameGrid[a], true);
		}
	}

	private void SetBoxPosition() {
		float f_Between3FieldsX = -16.4f;
		float f_Between5FieldsY = 6.2f;
		float f_Initial = 10f;

		for( int j = 0; j < m_iNumRows; j++ ) {
			// Clear enabled textures
			if ( j == 0 ) {
				// Only the outer boxes of the first and last rows get the listed inactive
				// textures; all other boxes keep the template's texture.
				m_GameGrid[j*3].renderer.material.mainTexture		= m_BoxInactiveTex[1];
				m_GameGrid[j*3+2].renderer.material.mainTexture		= m_BoxInactiveTex[0];
			}
			else if ( j == m_iNumRows - 1) {
				m_GameGrid[j*3].renderer.material.mainTexture		= m_BoxInactiveTex[3];
				m_GameGrid[j*3+2].renderer.material.mainTexture		= m_BoxInactiveTex[2];
			}
				
			// The three columns sit at x 16.4, 0 and -16.4. Rows step 6.2 up from 10, shifted down
			// by (m_iNumRows-1)/2 rows using integer division. For example, 4 rows give a shift of
			// 1, so the rows sit at y 3.8, 10, 16.2 and 22.4.
			m_GameGrid[j*3].localPosition 							= new Vector3( -1f*f_Between3FieldsX,  (j-(m_iNumRows-1)/2)*f_Between5FieldsY+f_Initial, -1f);
			m_GameGrid[j*3+1].localPosition							= new Vector3( 0,  					   (j-(m_iNumRows-1)/2)*f_Between5FieldsY+f_Initial, -1f);
			m_GameGrid[j*3+2].localPosition							= new Vector3( 1f*f_Between3FieldsX,   (j-(m_iNumRows-1)/2)*f_Between5FieldsY+f_Initial, -1f);
		
			SetBoxTextVisible(j*3, true);
			SetBoxTextVisible(j*3+1, true);
			SetBoxTextVisible(j*3+2, true);
			SetBoxVisible(j*3, true);
			SetBoxVisible(j*3+1, true);
			SetBoxVisible(j*3+2, true);
		}
		
		Vector3 tmpPos = m_Shadow.localPosition;
		// Puts the shadow two row steps below the bottom row; with 4 rows its y is (-2-1)*6.2+10 =
		// -8.6.
		tmpPos.y = (-2-(m_iNumRows-1)/2)*f_Between5FieldsY+f_Initial;
		m_Shadow.localPosition = tmpPos;
	}
	
	public void AddBoxesToAnimation() {
		// Registers only the used boxes, from the highest index down.
		for( int j = m_iNumRows-1; j >= 0; j-- ) {
			for( int p = 2; p >= 0; p-- ) {
				m_BoxesFadeInScript.AddAnimObj(m_GameGrid[j*3+p], true);
				m_BoxesFadeOutScript.AddAnimObj(m_GameGrid[j*3+p], true);
				
				m_BoxesScaleInScript.AddAnimObj(m_GameGrid[j*3+p], true);
				m_BoxesScaleOutScript.AddAnimObj(m_GameGrid[j*3+p], true);
			}
		}
	}
	
	/// <summary>
	/// Sets the textmesh component visible
	/// </summary>
	/// <param name="index">
	/// Index of Gameobject in StroopTestGameLogic.m_GameGrid[]<see cref="System.Int32"/>
	/// </param>
	/// <param name="flag">
	/// Visibilty
	/// </param>
	private void SetBoxTextVisible(int index, bool flag) {
		// Indexes outside the grid are ignored.
		if( index < 0 || index > m_GameGrid.Length-1 ) {
			return;
		}
		
		((TextMesh)m_GameGrid[index].GetComponentInChildren(typeof(TextMesh))).renderer.enabled = flag;
	}
	
	private void SetBoxVisible(int index, bool flag) {
		if( index < 0 || index > m_GameGrid.Length-1 ) {
			return;
		}
		m_GameGrid[index].renderer.enabled = flag;
	}
		
	private void SetBoxActive(int index) {
		// Swaps the texture between the matching active and inactive entries by texture name; a
		// texture found in neither array is left unchanged.
		for( int j = 0; j < m_BoxActiveTex.Length; j++ ) {
			if( m_GameGrid[index].renderer.material.mainTexture.name.Equals(m_BoxActiveTex[j].name) ) {
				m_GameGrid[index].renderer.material.mainTexture = m_BoxInactiveTex[j];
			}
			
			else if( m_GameGrid[index].renderer.material.mainTexture.name.Equals(m_BoxInactiveTex[j].name) ) {
				m_GameGrid[index].renderer.material.mainTexture = m_BoxActiveTex[j];
			}
		}
	}
	
	private void InitColors() {
		int index = -1;
		
		for( int j = 0; j < m_iNumRows; j++ ) {
			for( int k = 0; k < 3; k++ ) {
				// Each ink differs from that of the box before it in index order, so two boxes
				// answered in a row never share an ink.
				NextColor();
				((TextMesh)(m_GameGrid[j*3+k].GetComponentInChildren(typeof(TextMesh)))).renderer.material.color  = m_ColorArray[m_iActColor];
				
				// Find a color to put on the text on the box
				do {
					// The word is random among the allowed colors and may match its own ink.
					index = HelperFunctions.GetRandomNumber(0, 4 );
				} while (index == m_iForbiddenColor);
				
				((TextMesh)(m_GameGrid[j*3+k].GetComponentInChildren(typeof(TextMesh)))).text			= m_strColorStringArray[index];
			}
		}
	}
	
	private void SetColorText(TextMesh textMesh, int iColor) {
		if( textMesh == null ) {
			return;
		}

		switch( iColor ) {
      case 0:{break;}
      case 1:{break;}
      case 2:{break;}
      case 3:{break;}
		}
	}

  /// <summary>
  /// Retries until the index is neither the forbidden color nor the previous ink; with three
  /// allowed colors, two choices remain after the first box.
  /// </summary>
  private void NextColor() {
		int old = m_iActColor;
		do {
			m_iActColor = HelperFunctions.GetRandomNumber( 0, 4 );
		} while( m_iActColor == m_iForbiddenColor || m_iActColor == old);
	}
	
	/// <summary>
	/// Exact comparison of all four channels works here because InitColors copies each ink straight
	/// from m_ColorArray.
	/// </summary>
	private bool ColorEquals(Color c1, Color c2) {
		if( c1.r != c2.r ) {
			return false;
		}
		
		if( c1.g != c2.g ) {
			return false;
		}
		
		if( c1.b != c2.b ) {
			return false;
		}
		
		if( c1.a != c2.a ) {
			return false;
		}
		
		return true;
	}
  
  public void ClearOut(){
    // Needs m_GameGrid, which PrepareGame creates; slots that are still null are skipped.
    for( int j = 0; j < m_GameGrid.Length; j++ ) {
      if( m_GameGrid[j] != null ) {
        Destroy(m_GameGrid[j].gameObject);
      }
    }
  }
}
