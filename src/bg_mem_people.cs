/*
 * Runs one round of a memory game about people. It spawns two to four figures with random names
 * and looks, hides them behind silhouettes once a countdown runs out, and then asks the player to
 * pick the right person. DisplayChallenge reads the difficulty parameters and calls DisplayPeople,
 * which records each person's picks in bg_Person.m_iParts. After the countdown, Update calls
 * DisplayQuestion and DisplayAnswers, which both read those picks and set m_iPersonWanted.
 * ButtonDown compares the pressed button with m_iPersonWanted and raises a flag. Update handles
 * that flag on the next frame.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class bg_Person {
	
	public Transform m_PersonDisplay;
	
	/// <summary>
	/// The slot order is name index, face, body, pants, item, hat. Each value is an index within
	/// its own group of five textures, except the name index, which selects from the name list.
	/// </summary>
	public int[] m_iParts;
	public bool[] m_bUniqueParts;
	
	public bg_Person() {
		m_iParts = new int[6];
		m_bUniqueParts = new bool[6];
	}
}

public class Mem_People: GameLogicBase {
	public Texture[] m_TexSilhouette = new Texture[5];
	/// <summary>
	/// Holds five groups of five textures, at the OFFSET_ constants: body 0-4, hat 5-9, face 10-14,
	/// item 15-19, pants 20-24. For example, face 3 is texture 13.
	/// </summary>
	public Texture[] m_TexDisplay = new Texture[MAX_TEXTURES];
	private ButtonScript[] m_Buttons = new ButtonScript[MAX_BUTTONS];
	
	public Transform[] m_Icons;
	public TextMesh[] m_QuestionText;
	public Transform m_PersonReference;
	public Transform m_ButtonRef;
	public Transform[] m_PersonPositions;
	public Transform[] m_ButtonPos;
	public Transform m_Background;
	public Transform m_Foreground;
	public Texture[] m_WindowTex;
	
	public TextMesh m_Timer;
	
	public AnimFading m_FadeInButtons;
	public AnimFading m_FadeOutButtons;
	public AnimScaling m_ScaleInButtons;
	public AnimScaling m_ScaleOutButtons;
	
	public AnimFading m_FadeInIcons;
	public AnimFading m_FadeOutIcons;
	public AnimScaling m_ScaleInIcons;
	public AnimScaling m_ScaleOutIcons;
	
	public AnimFading m_FadeInPersons;
	public AnimFading m_FadeOutPersons;
	public AnimPosition[] m_TransInPersons;
	public AnimPosition m_TransInQuestion;
	public AnimScaling m_ScaleInTimer;
	public AnimFading m_FadeInTimer;
	public AnimFading m_FadeOutTimer;
	
	string[] m_strNames;
	/// <summary>
	/// Starts empty, so the first ClearChallenge has no people to destroy.
	/// </summary>
	private bg_Person[] m_People = new bg_Person[0];
	/// <summary>
	/// DisplayQuestion first sets this to an index into m_People, and DisplayAnswers then changes
	/// it to the index of that person's button.
	/// </summary>
	int m_iPersonWanted;
	int m_iAttribAsked;
	int m_iNumAttribs; //Number of displayed people attributes
	int m_iNumPersons;
	int m_iCountDown;
	int m_iQuestionAttribs; //Number of question attributes
	
	bool m_bSuccess;
	bool m_bFailure;
	
	float m_fSilhouetteTime;
	
	const int OFFSET_BODY = 0;
	const int OFFSET_HAT = 5;
	const int OFFSET_FACE = 10;
	const int OFFSET_ITEM = 15;
	const int OFFSET_PANTS = 20;
	
	public const int MAX_BUTTONS = 7;
	public const int MAX_TEXTURES = 25;
	public const int NUM_SETS = 5;
	
	bool m_bPause;
	bool m_bTicker = false;
	
	// Update is called once per frame
	void Update () {
		// While paused, the countdown, the silhouette delay and the success and failure handling
		// all stop.
		if(m_bPause)
			return;
		
		// ButtonDown only sets these flags, so ChallengeCompleted runs once, from the next
		// unpaused frame.
		if(m_bSuccess)
		{
			m_bSuccess = false;
			ChallengeCompleted(true, true);
		}
		else if(m_bFailure)
		{
			m_bFailure = false;
			ChallengeCompleted(false, true);
		}
		
		if(m_iCountDown > 0)
		{
			if(!m_bTicker)
			{
				m_bTicker = true;
				SoundManager.Play("bg_sfx_19_ui_ticktack", true);
			}
			string str = m_Timer.text;
			// The cast binds before % and the minus comes last. With a countdown of 5 and 2.7
			// seconds gone, the result is 5 - 2 = 3, which the format turns into "00:03".
			m_Timer.text = (m_iCountDown - (int)m_fChallengeTime%60).ToString("00:00");
			// The timer only pulses when the shown second changes, and only while time is left.
			if(m_Timer.text != str && (m_iCountDown - (int)m_fChallengeTime%60) > 0)
			{
				m_FadeOutTimer.StartAnimation();
				m_ScaleInTimer.StartAnimation();	
			}

			// At zero, the people fade out and a one second delay starts before the question
			// phase.
			if((m_iCountDown - (int)m_fChallengeTime%60) <= 0)
			{
				SoundManager.StopSound("bg_sfx_19_ui_ticktack");
				SoundManager.Play("bg_sfx_04_ui_success");
				m_iCountDown = 0;
				ClearPeople();
				m_fSilhouetteTime = 1;
			}
		}
		
		// Once this delay runs out, the masks are switched, the silhouettes shown and the question
		// and answers set up, in that order.
		if(m_fSilhouetteTime > 0)
		{
			m_fSilhouetteTime -= Time.deltaTime;
			
			if(m_fSilhouetteTime <= 0)
			{
				SwitchMask();
				DisplaySilhouette();
				DisplayQuestion(m_iQuestionAttribs);
				DisplayAnswers();
			}
		}
	}
	
	public override void CleanupChallenge(float fTime)
	{
		m_FadeOutButtons.StartAnimation();
		m_ScaleOutButtons.StartAnimation();
		m_FadeOutIcons.StartAnimation();
		m_ScaleOutIcons.StartAnimation();
	}
	
	public override void PrepareGame()
	{
		//Set Up Data
		GetPeopleNames();
		
		//Creates Buttons
		CreateButtons();
		
		// This runs after CreateButtons because ClearChallenge goes through every entry in
		// m_Buttons.
		ClearChallenge();
		if(m_bJapFont)
		{
			for(int i = 0; i < 3; i++)
			{
				m_QuestionText[i].font = HelperFunctions.GetJapFont();
				m_QuestionText[i].renderer.material = HelperFunctions.GetJapFont().material;
			}
		}
		m_Timer.renderer.enabled = false;
	}
		
	public override void StartGame()
	{
		m_bTimerDefaultStartUp = false;
		
		SetupChallenge();
	}
	
	public override void Pause()
	{
		//stop sound (only works for timer ticker)
		SoundManager.StopSound("bg_sfx_19_ui_ticktack");
		// Clearing the flag lets Update start the tick sound again after Resume.
		m_bTicker = false;
		m_bPause = true;
	}
	
	public override void Resume()
	{
		m_bPause = false;
	}
	
	public override void NextChallenge()
	{
		ClearChallenge();
		SetupChallenge();
	}
	
	private void SetupChallenge()
	{
		DisplayChallenge();
		
		m_bSuccess = false;
		m_bFailure = false;
		m_bTicker = false;
		
		// Each person count uses its own block of entries in m_TransInPersons: 0-1 for two people,
		// 2-4 for three and 5-8 for four. These match the spawn positions chosen in DisplayPeople.
		if(m_iNumPersons == 2)
		{
			m_TransInPersons[0].SetAnimObject(m_People[0].m_PersonDisplay);
			m_TransInPersons[0].StartAnimation();
			m_TransInPersons[1].SetAnimObject(m_People[1].m_PersonDisplay);
			m_TransInPersons[1].StartAnimation();
		}
		else if(m_iNumPersons == 3)
		{
			m_TransInPersons[2].SetAnimObject(m_People[0].m_PersonDisplay);
			m_TransInPersons[2].StartAnimation();
			m_TransInPersons[3].SetAnimObject(m_People[1].m_PersonDisplay);
			m_TransInPersons[3].StartAnimation();
			m_TransInPersons[4].SetAnimObject(m_People[2].m_PersonDisplay);
			m_TransInPersons[4].StartAnimation();
		}
		else if(m_iNumPersons == 4)
		{
			m_TransInPersons[5].SetAnimObject(m_People[0].m_PersonDisplay);
			m_TransInPersons[5].StartAnimation();
			m_TransInPersons[6].SetAnimObject(m_People[1].m_PersonDisplay);
			m_TransInPersons[6].StartAnimation();
			m_TransInPersons[7].SetAnimObject(m_People[2].m_PersonDisplay);
			m_TransInPersons[7].StartAnimation();
			m_TransInPersons[8].SetAnimObject(m_People[3].m_PersonDisplay);
			m_TransInPersons[8].StartAnimation();
		}
		
		m_FadeInPersons.StartAnimation();
		
		m_ScaleInTimer.StartAnimation();
		m_FadeOutTimer.StartAnimation();
		
		m_Timer.renderer.enabled = true;
	}
	
	private void DisplayChallenge()
	{
		m_iCountDown = Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty, "countdown"));
		int iNum = Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty, "num_people"));
		int iAttribs = Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty, "people_attribs"));
		DisplayPeople(iNum, iAttribs);
		
		m_iQuestionAttribs = Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty, "question_attribs"));
		
		// During the memorize phase, window textures 6 and 7 are used whatever the number of
		// people. SwitchMask replaces them later.
		m_Background.renderer.material.SetTexture("_MainTex", m_WindowTex[6]);
		m_Foreground.renderer.material.SetTexture("_MainTex", m_WindowTex[7]);
		if(m_GameWindow) {
			m_GameWindow.renderer.material.SetTexture("_Mask", m_WindowTex[6]);
		}
	}
	
	private void SwitchMask()
	{
		// The texture pair depends on the person count: 0/1 for two, 2/3 for three, 4/5 for four.
		// Any other count leaves the textures as they were.
		switch(m_iNumPersons) {
		case 2:
			m_Background.renderer.material.SetTexture("_MainTex", m_WindowTex[0]);
			m_Foreground.renderer.material.SetTexture("_MainTex", m_WindowTex[1]);
			if(m_GameWindow) {
				m_GameWindow.renderer.material.SetTexture("_Mask", m_WindowTex[0]);
			}
			break;
		case 3:
			m_Background.renderer.material.SetTexture("_MainTex", m_WindowTex[2]);
			m_Foreground.renderer.material.SetTexture("_MainTex", m_WindowTex[3]);
			if(m_GameWindow) {
				m_GameWindow.renderer.material.SetTexture("_Mask", m_WindowTex[2]);
			}
			break;
		case 4:
			m_Background.renderer.material.SetTexture("_MainTex", m_WindowTex[4]);
			m_Foreground.renderer.material.SetTexture("_MainTex", m_WindowTex[5]);
			if(m_GameWindow) {
				m_GameWindow.renderer.material.SetTexture("_Mask", m_WindowTex[4]);
			}
			break;
		}
	}
	
	private void DisplayPeople(int iNum, int iAttribs)
	{
		m_iNumAttribs = iAttribs;
		m_iNumPersons = iNum;
		
		// Every attribute draws from its own list of the values 0-4. Each drawn value is removed,
		// so no two people in a round share a face, body, pants, item or hat. Names are drawn the
		// same way from all loaded names.
		List<int> iBodies = new List<int>();
		for(int i = 0; i < 5; i++) {
			iBodies.Add(i);
		}
		
		List<int> iHats = new List<int>();
		for(int i = 0; i < 5; i++) {
			iHats.Add(i);
		}
		
		List<int> iFaces = new List<int>();
		for(int i = 0; i < 5; i++) {
			iFaces.Add(i);
		}
		
		List<int> iItems = new List<int>();
		for(int i = 0; i < 5; i++) {
			iItems.Add(i);
		}
		
		List<int> iPants = new List<int>();
		for(int i = 0; i < 5; i++) {
			iPants.Add(i);
		}
		
		List<int> iNames = new List<int>();
		for(int i = 0; i < m_strNames.Length; i++) {
			iNames.Add(i);
		}
		
		int iIndex;
		int iVal = 0;
		

		
		m_People = new bg_Person[iNum];
		int j = 0;
		// The start index into m_PersonPositions is 0 for two people, 2 for three and 5 for four.
		// Four people therefore use positions 5-8.
		if(iNum == 3) {
			j = 2;
		} else if(iNum == 4) {
			j = 5;
		}
		for(int i = 0; i < iNum; i++) {
			//Spawn Person
			m_People[i] = new bg_Person();
			m_People[i].m_PersonDisplay = (Transform)Instantiate(m_PersonReference, m_PersonPositions[j+i].position, m_PersonReference.rotation);
			m_People[i].m_PersonDisplay.parent = m_RootObj.transform;
			
			//Set name
			iIndex = HelperFunctions.GetRandomNumber(0, iNames.Count);
			iVal = iNames[iIndex];
			iNames.RemoveAt(iIndex);
			TextMesh pName = (TextMesh)m_People[i].m_PersonDisplay.Find("Name").GetComponent("TextMesh");
			pName.text = m_strNames[iVal];
			
			pName.renderer.enabled = true;
			m_People[i].m_iParts[0] = iVal;
			
			//Set Face
			iIndex = HelperFunctions.GetRandomNumber(0, iFaces.Count);
			iVal = iFaces[iIndex];
			iFaces.RemoveAt(iIndex);
			Transform pTrans = m_People[i].m_PersonDisplay.Find("Head");
			pTrans.renderer.material.SetTexture("_MainTex", m_TexDisplay[iVal + OFFSET_FACE]);
			
			pTrans.renderer.enabled = true;
			m_People[i].m_iParts[1] = iVal;
			
			Transform pBody = m_People[i].m_PersonDisplay.Find("Body");
			Transform pPants = m_People[i].m_PersonDisplay.Find("Pants");
			Transform pItem = m_People[i].m_PersonDisplay.Find("Item");
			Transform pHat = m_People[i].m_PersonDisplay.Find("Hat");
			Transform pPants_Refl = m_People[i].m_PersonDisplay.Find("Pants_Refl");
			
			// Attributes are added in a fixed order: face always, then body at 2, pants at 3, item
			// at 4 and hat at 5. With iAttribs 3, for example, face, body and pants are shown, and
			// item and hat are hidden.
			if(iAttribs < 2) {
				pBody.renderer.enabled = false;
				pPants.renderer.enabled = false;
				pPants_Refl.renderer.enabled = false;
				pItem.renderer.enabled = false;
				pHat.renderer.enabled = false;
			} else {
				//Set Body
				iIndex = HelperFunctions.GetRandomNumber(0, iBodies.Count);
				iVal = iBodies[iIndex];
				iBodies.RemoveAt(iIndex);
				pBody.renderer.material.SetTexture("_MainTex", m_TexDisplay[iVal + OFFSET_BODY]);
				pBody.renderer.enabled = true;
				m_People[i].m_iParts[2] = iVal;
				if(iAttribs < 3) {
					pPants.renderer.enabled = false;
					pPants_Refl.renderer.enabled = false;
					pItem.renderer.enabled = false;
					pHat.renderer.enabled = false;
				} else {
					//Set Pants
					iIndex = HelperFunctions.GetRandomNumber(0, iPants.Count);
					iVal = iPants[iIndex];
					iPants.RemoveAt(iIndex);
					pPants.renderer.material.SetTexture("_MainTex", m_TexDisplay[iVal + OFFSET_PANTS]);
					pPants_Refl.renderer.material.SetTexture("_MainTex", m_TexDisplay[iVal + OFFSET_PANTS]);
					pPants.renderer.enabled = true;
					m_People[i].m_iParts[3] = iVal;
					if(iAttribs < 4) {
						pItem.renderer.enabled = false;
						pHat.renderer.enabled = false;
					} else {
						//Set Item
						iIndex = HelperFunctions.GetRandomNumber(0, iItems.Count);
						iVal = iItems[iIndex];
						iItems.RemoveAt(iIndex);
						pItem.renderer.material.SetTexture("_MainTex", m_TexDisplay[iVal + OFFSET_ITEM]);
						pItem.renderer.enabled = true;
						m_People[i].m_iParts[4] = iVal;
						if(iAttribs < 5) {
							pHat.renderer.enabled = false;
						} else {
							//Set Hat
							iIndex = HelperFunctions.GetRandomNumber(0, iHats.Count);
							iVal = iHats[iIndex];
							iHats.RemoveAt(iIndex);
							pHat.renderer.material.SetTexture("_MainTex", m_TexDisplay[iVal + OFFSET_HAT]);
							pHat.renderer.enabled = true;
							m_People[i].m_iParts[5] = iVal;
						}
					}
				}
			}
		}
		
		//Fade parts in
		for(int i = 0; i < iNum; i++) {
			// The shape fade-in starts only after every person is fully set up.
			Transform pPartsAni = m_People[i].m_PersonDisplay.Find("AnimFadeIn_PersonShape");
			((AnimFading)pPartsAni.GetComponent("AnimFading")).StartAnimation();
		}
	}
	
	private void DisplayQuestion(int iGiven)
	{
		int iTrue = 0;
		int iTextures = 0;
		
		//Display Queston
		m_iPersonWanted = HelperFunctions.GetRandomNumber(0, m_People.Length);
		
		Texture tx = null;
		int iNum = 0;
		// The first attribute asked is random within the shown attributes. Later icons wrap from
		// the last shown attribute back to face.
		int iStart = HelperFunctions.GetRandomNumber(1, m_iNumAttribs+1); //Start is the ONLY variable holding the random attribute we want to ask. DO NOT CHANGE THIS!
		// Shows up to three icons, one per attribute, beginning at iStart. For example, with 3
		// attributes, iStart 3 and iGiven 2, the icons are pants, then face after wrapping from 3
		// to 1. The loop stops with iStart at 1.
		for(int i = 0; i < 3; i++) {
			//Set Question Texture
			switch(iStart) {
			case 1:
				tx = m_TexDisplay[m_People[m_iPersonWanted].m_iParts[iStart] + OFFSET_FACE];
				break;
			case 2:
				tx = m_TexDisplay[m_People[m_iPersonWanted].m_iParts[iStart] + OFFSET_BODY];
				break;
			case 3:
				tx = m_TexDisplay[m_People[m_iPersonWanted].m_iParts[iStart] + OFFSET_PANTS];
				break;
			case 4:
				tx = m_TexDisplay[m_People[m_iPersonWanted].m_iParts[iStart] + OFFSET_ITEM];
				break;
			case 5:
				tx = m_TexDisplay[m_People[m_iPersonWanted].m_iParts[iStart] + OFFSET_HAT];
				break;
			}
			// iNum stays 0, so the icons fill from m_Icons[0] upward.
			m_Icons[iTextures+iNum].renderer.material.SetTexture("_MainTex", tx);
			m_Icons[iTextures+iNum].renderer.enabled = true;
			iTextures++;
			if(iTextures == iGiven) {
				break;
			}
			iStart++;
			if(iStart > m_iNumAttribs) {
				iStart = 1;
			}
		}
		
		// iTrue is never changed from 0, so m_iAttribAsked is 0 and DisplayAnswers takes its name
		// branch.
		m_iAttribAsked = iTrue;
		
		//Set text
		string str;
		// The question text follows iStart after the loop, which is the last attribute shown as an
		// icon: 1 asks for a face, 4 for an object, and every other value for clothing.
		if(iStart == 1) {
			 str = HelperFunctions.GetLocalization().GetLocalized("question_face", "02_mem_people_people");
		} else if(iStart == 4) {
			str = HelperFunctions.GetLocalization().GetLocalized("question_object", "02_mem_people_people");
		} else {
			str = HelperFunctions.GetLocalization().GetLocalized("question_clothing", "02_mem_people_people");
		}
		
		string question_text = str;
		string sb = HelperFunctions.SplitString(question_text, 24);
		
		for(int i = 0; i < m_QuestionText.Length; i++) {
			m_QuestionText[i].text = "";
		}
		// Only the first text mesh gets the question. The others stay empty.
		m_QuestionText[0].text = sb;
		
		//==>Start animation
		m_FadeInButtons.StartAnimation();
		m_ScaleInButtons.StartAnimation();
		m_FadeInIcons.StartAnimation();
		m_ScaleInIcons.StartAnimation();
		m_TransInQuestion.StartAnimation();
	}
	
	private void DisplayAnswers()
	{
		m_TimerScript.FadeTimerIn();
		StartTimer();
		
		// Sets the range of buttons used: 1-2 for two people, 4-6 for three, and 0-3 otherwise, as
		// with four people.
		int iSkip = 0;
		int iStop = 3;
		int iIndex = HelperFunctions.GetRandomNumber(0, m_iNumPersons);
		if(m_People.Length == 2) {
			iSkip = 1;
			iStop = 2;
		} else if(m_People.Length == 3) {
			iSkip = 4;
			iStop = 6;
		}
		// iIndex is a random start within the range, so the names land on the buttons in a rotated
		// order.
		iIndex += iSkip;
		
		bool bFound = false;
		//Assign textures and visibility
		for(int i = 0; i < MAX_BUTTONS; i++) {
			if(i < iSkip || i > iStop) {
				m_Buttons[i].SetButtonText("");
				m_Buttons[i].SetVisible(false, false);
			} else {
				// Names go to the rotating iIndex button in turn, while i walks the people. For
				// example, with three people and a random 2, iIndex starts at 6: person 0 gets
				// button 6, then iIndex wraps to 4 for person 1, and person 2 gets button 5.
				m_Buttons[iIndex].SetButtonText("");
				m_Buttons[iIndex].SetVisible(true, true);
				switch(m_iAttribAsked) {
				case 0:
					m_Buttons[iIndex].SetButtonTextColor(Color.black);
					m_Buttons[iIndex].SetButtonText(m_strNames[m_People[i-iSkip].m_iParts[0]]);
					// When the asked person's name is placed, m_iPersonWanted is changed to that
					// button's index. ButtonDown and ShowAnswers compare with that index.
					if(!bFound && m_iPersonWanted == i-iSkip) {
						m_iPersonWanted = iIndex;
						bFound = true;
					}
					iIndex++;
					if(iIndex > iStop) {
						iIndex = iSkip;
					}
					break;
				case 1:
					m_Buttons[i].SetButtonIconTex(m_TexDisplay[(m_People[i-iSkip].m_iParts[1])*OFFSET_FACE]);
					break;
				case 2:
					m_Buttons[i].SetButtonIconTex(m_TexDisplay[(m_People[i-iSkip].m_iParts[2])*OFFSET_BODY]);
					break;
				case 3:
					m_Buttons[i].SetButtonIconTex(m_TexDisplay[(m_People[i-iSkip].m_iParts[3])*OFFSET_PANTS]);
					break;
				case 4:
					m_Buttons[i].SetButtonIconTex(m_TexDisplay[(m_People[i-iSkip].m_iParts[3])*OFFSET_ITEM]);
					break;
				case 5:
					m_Buttons[i].SetButtonIconTex(m_TexDisplay[(m_People[i-iSkip].m_iParts[3])*OFFSET_HAT]);
					break;
				}
			}
		}
	}
	
	public override void ButtonRelease(string strIdent, string strCallbackParam) {}
	
	public override void ButtonDown(string strIdent, string strCallbackParam)
	{
		//Figure out and handle which button was pressed
		int iButtonPressed = Convert.ToInt32(strCallbackParam);
		if(iButtonPressed == m_iPersonWanted)
		{
			m_bSuccess = true;
			m_Buttons[iButtonPressed].SetTrueFalseTex(true);
		}
		else
		{
			// On a wrong pick, the right button is also marked so the player sees the answer.
			m_Buttons[iButtonPressed].SetTrueFalseTex(false);
			m_Buttons[m_iPersonWanted].SetTrueFalseTex(true);
			m_bFailure = true;
		}
	}
	
	private void ClearPeople()
	{
		for(int i = 0; i < m_People.Length; i++) {
			Transform pFrame = m_People[i].m_PersonDisplay.Find("AnimFadeOut_Person");
			((AnimFading)pFrame.GetComponent("AnimFading")).StartAnimation();
		}
	}
	
	private void DisplaySilhouette()
	{
		for(int i = 0; i < m_People.Length; i++) {
			// Silhouette textures 0-4 replace head, body, pants, item and hat, in that order. The
			// pants reflection and the name are hidden.
			m_People[i].m_PersonDisplay.Find("Head").renderer.material.SetTexture("_MainTex", m_TexSilhouette[0]);
			m_People[i].m_PersonDisplay.Find("Body").renderer.material.SetTexture("_MainTex", m_TexSilhouette[1]);
			m_People[i].m_PersonDisplay.Find("Pants").renderer.material.SetTexture("_MainTex", m_TexSilhouette[2]);
			m_People[i].m_PersonDisplay.Find("Item").renderer.material.SetTexture("_MainTex", m_TexSilhouette[3]);
			m_People[i].m_PersonDisplay.Find("Hat").renderer.material.SetTexture("_MainTex", m_TexSilhouette[4]);
			
			m_People[i].m_PersonDisplay.Find("Pants_Refl").renderer.enabled = false;
			
			m_People[i].m_PersonDisplay.Find("Name").renderer.enabled = false;
			
			Component pSil = m_People[i].m_PersonDisplay.Find("AnimFadeIn_PersonShape");
			((AnimFading)pSil.GetComponent("AnimFading")).StartAnimation();
		}
	}
	
	private void ClearChallenge()
	{
		if(m_TimerScript != null) {
			m_TimerScript.StopTimer();
		}
		for(int i = 0; i < m_QuestionText.Length; i++) {
			m_QuestionText[i].text = "";
		}
		for(int i = 0; i < MAX_BUTTONS; i++) {
			m_Buttons[i].SetVisible(false, false);
			m_Buttons[i].SetButtonText("");
			m_Buttons[i].SetNormalTex();
		}
		
		for(int i = 0; i < m_Icons.Length; i++) {
			m_Icons[i].renderer.enabled = false;
		}
		
		for(int i = 0; i < m_People.Length; i++) {
			// Destroys the person objects but leaves the m_People array in place. DisplayPeople
			// replaces it on the next round.
			Destroy(m_People[i].m_PersonDisplay.gameObject);
		}
	}
	
	private void CreateButtons()
	{
		//Loop for each
		for(int i = 0; i < MAX_BUTTONS; i++) {
			//Spawn
			Transform button = (Transform)Instantiate(m_ButtonRef, m_ButtonPos[i].position, m_ButtonPos[i].rotation);
			//Organize
			button.parent = m_RootObj.transform;
			
			//Set Params
			m_Buttons[i] = (ButtonScript)button.GetComponent("ButtonScript");
			// Pointing every button's callback at this object lets ButtonDown receive the index
			// below.
			m_Buttons[i].m_CallbackComponent = this; // the object that handles the button release
			m_Buttons[i].m_strCallbackParam = i.ToString();
			
			//Add to animation
			m_FadeInButtons.AddAnimObj(button.transform, false);
			m_FadeOutButtons.AddAnimObj(button.transform, false);
			m_ScaleInButtons.AddAnimObj(button.transform, false);
			m_ScaleOutButtons.AddAnimObj(button.transform, false);
		}
	}
	
	public void GetPeopleNames()
	{
		m_strNames = new string[24];
		// Builds keys with two-digit numbers: i = 7 gives "who_is_who_name_07" and i = 12 gives
		// "who_is_who_name_12".
		for(int i = 1; i <= 24; i++) {
			string num;
			if(i < 10) {
				num = "who_is_who_name_0" + i;
			} else {
				num = "who_is_who_name_" + i;
			}
			m_strNames[i-1] = HelperFunctions.GetLocalization().GetLocalized(num, m_strGameIdent);
		}
	}
	
	public override void ShowAnswers()
	{
		// By this point m_iPersonWanted already holds a button index, as set by DisplayAnswers.
		m_Buttons[m_iPersonWanted].SetTrueFalseTex(true);
	}
	
	
	public override void StopLoopingSounds() {
		SoundManager.StopSound("bg_sfx_19_ui_ticktack");
	}
}
