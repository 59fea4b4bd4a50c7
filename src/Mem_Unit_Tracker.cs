using UnityEngine;
using System;
using System.Collections.Generic;

public class Mem_Unit_Tracker : GameLogicBase, UpdateMgr
{
    // Attributes
    public GameObject[] m_FruitFall;
    public GameObject[] m_FruitDrop;
    public GameObject m_NumPad;
    public Texture[] m_FruitTextures;
    public GameObject m_SearchedFruitTypeObj;
    private int m_iSearchedFruitType;
    private int m_iSearchedFruitCount;
    public GameObject m_Question;
    public TextMesh m_InfoL1;
    public TextMesh m_InfoL2;
    public Transform m_Basket;
    private Basket m_BigBasket;
    private float m_fAniBasketTime;
    private Quaternion m_qBasket;
    public AnimPosition m_AniTransBasketIn;
    public AnimPosition m_AniTransBasketOut;
    public AnimScaling m_AniScaleQuestionOut;
    public AnimScaling m_AniScaleFruitIn;
    public AnimFading m_AniFadeQuestionOut;
    public AnimFading m_AniFadeFruitIn;
    public AnimFading m_AniFadeFruitOut;
    // Determine whether the animation transformation started.
    // This will determine if the back will start rocking or not. (Any animation interupts the holding sequence)
    private bool m_bIsAniTransformStarted;
    public Transform m_StartPos;
    public GameObject m_ButtonRestart; 
    private ButtonScript m_ButtonScript;
    public Transform m_GameWindowBG;
    public Transform m_GameWindowFG;
    public Texture2D m_TextureBG1;
    public Texture2D m_TextureBG2;
    public Texture2D m_TextureFG1;
    public Texture2D m_TextureFG2;
    // own script attributes
    private NumpadScript	m_NumpadScript;
    private float				m_fTime;
    private bool	bLeft;			//fruit spawn left or right
    private float 	fSwingRate = 1.0f;				// swing time
    private float	dropTime;
    private int 	iCntSwing;
    private float 	fnextSwing;
    private List<UnitTrackerApple>	m_UnitTrackerFruits = new List<UnitTrackerApple>();
    private UnitTrackerApple uta;
    private DifficultyLevel m_CurrentDifficulty;
    private List<int> m_AvailableFruitTypes = new List<int>();
    private List<Event> m_Events = new List<Event>();
    
    // Attributes
    private List<UpdateReceiver> m_UpdateReceivers = new List<UpdateReceiver>();
    private bool bIsFinishedEvents;
    private float fTimer;
    private bool m_bPausedGame;
    private bool m_bShowNumpad;
    private bool m_bPauseFruitAni;
    private bool m_bEnabledTimer;
    private bool m_bChallengeCompletetedCorrect;
    private GameMgr m_GameManager;
	// Methods
    public override void PrepareGame()
    {
        m_bTimerDefaultStartUp = false;
    }
    public override void StartGame()
    {
		m_GameManager = (GameMgr)GameObject.Find("GameRootPrefab").GetComponent("GameMgr");
        m_NumpadScript = (NumpadScript)m_NumPad.GetComponent("NumpadScript");
        // rotation init
        m_qBasket = Quaternion.Euler(16.0f, 180.0f, 10.0f);
        // set up the look of the background
        NextChallenge();
    }
    public override void NextChallenge()
    {
        // resetting default button
        m_ButtonScript = (ButtonScript)m_ButtonRestart.transform.GetComponent("ButtonScript");
        m_ButtonScript.SetNormalTex();
        m_BigBasket = new Basket(m_Basket);
        // reseting the class attributes
		bIsFinishedEvents = false;
		m_bPausedGame = false;
        m_bShowNumpad = false;
        m_GameManager.m_RightAnswerDisplay.gameObject.SetActiveRecursively(true);
        // The timer starts at -0.5, so play begins half a second after the basket's fly-in
        // duration has elapsed.
        fTimer = -0.5f;
        iCntSwing = 0;
        m_GameWindowBG.renderer.material.SetTexture("_MainTex", m_TextureBG1);
        m_GameWindowFG.renderer.material.SetTexture("_MainTex", m_TextureFG1);
        SetAlphaMask(m_TextureBG1);

        // reseting numpad
        if (m_NumPad != null)
        {
            m_NumpadScript.ResetInput();
            m_NumPad.gameObject.SetActiveRecursively(false);
            m_Question.gameObject.SetActiveRecursively(false);
            m_ButtonRestart.gameObject.active = true;
        }
        // Retreiving parameters
        int iApplesMax = Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty, "Number_Of_Fruits_Max"));
        int iApplesMin = Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty, "Number_Of_Fruits_Min"));
        float fApplesAddDurationMin = (float)Convert.ToDouble(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty, "Add_Duration_Min"), m_CultureInfo);
        float fApplesAddDurationMax = (float)Convert.ToDouble(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty, "Add_Duration_Max"), m_CultureInfo);
        int iDifferentFruits = Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty, "Different_Fruits"));
        int fruitsPerThrowMin = Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty, "Fruits_Per_Throw_Min"));
        int fruitsPerThrowMax = Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty, "Fruits_Per_Throw_Max"));
        int ChanceOfDrop = Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty, "Chance_Per_Drop"));
        int fruitsPerDropMin = Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty, "Fruits_Per_Drop_Min"));
        int fruitsPerDropMax = Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty, "Fruits_Per_Drop_Max"));
        int iUsedFallSlots = Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty, "Used_Fall_Slots"));
        int iAmountSequences = Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty, "Number_Sequences"));
        int iNumberMinLeave = Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty, "Number_Min_Leave_Apples"));
        // create the challenge object
        m_CurrentDifficulty = new DifficultyLevel(iAmountSequences, iApplesMin, iApplesMax, fApplesAddDurationMin, fApplesAddDurationMax, iDifferentFruits, fruitsPerThrowMin, fruitsPerThrowMax, ChanceOfDrop, fruitsPerDropMin, fruitsPerDropMax, iUsedFallSlots, iNumberMinLeave);

        UnitTrackerApple.SetGameObjects(m_RootObj, m_FruitFall, m_FruitDrop, m_CurrentDifficulty.m_iUsedFallSlots);
        UnitTrackerApple.SetUpdateMgr(this);

        // Determine the apple that will be asked
        SelectAvailableFruitTypes();
        m_iSearchedFruitType = GetRandomFruitType();
        m_iSearchedFruitCount = 0;
        m_SearchedFruitTypeObj.renderer.material.SetTexture("_MainTex", m_FruitTextures[m_iSearchedFruitType]);
        m_InfoL1.renderer.enabled = false;
        m_InfoL2.renderer.enabled = false;
        m_SearchedFruitTypeObj.renderer.enabled = false;

        // Calculate events
        // First wait till all fruits should be ongoing (first fruit will fall until second row is reached
        int iSeqTime = m_CurrentDifficulty.m_iSequences * 2;
        m_Events = new List<Event>();
        m_Events.Add(new FinishedEvent(iSeqTime + 4.0f));
        // Now insert the events in which fruits will be added/removed
        int iNumberOfApples = HelperFunctions.GetRandomNumber(m_CurrentDifficulty.m_iNumberApplesMin, m_CurrentDifficulty.m_iNumberApplesMax + 1);
        List<Event> addEvents = new List<Event>();

        // Inserting adding Events
        List<float> times = CreateEventTimes(iNumberOfApples, (int)(iSeqTime - m_CurrentDifficulty.m_fAppleAddDurationMax), 0.5f);
        iNumberOfApples = times.Count;
        for (int i = 0; i < times.Count; i++)
        {
            // Only the count of times returned by CreateEventTimes is kept. The values are
            // replaced by an even spacing of 2 / fruitsPerThrow seconds; with 3 per throw that
            // gives 0, 0.667, 1.333 and so on. The integer divisor is promoted to float, so
            // m_ifruitsPerThrow must be nonzero or the times become infinite or NaN.
            times[i] = 2.0f / m_CurrentDifficulty.m_ifruitsPerThrow * i;
        }
        for (int i = 0; i < times.Count; i++)
        {
            int duration = HelperFunctions.GetRandomNumber((int)(m_CurrentDifficulty.m_fAppleAddDurationMin * 100), (int)(m_CurrentDifficulty.m_fAppleAddDurationMax * 100));
            int fruittype = GetRandomFruitType();
            AddingEvent Eventi = new AddingEvent(times[i], ((float)duration) / 100.0f, fruittype);
            addEvents.Add(Eventi);
        }
        InsertEventsSorted(addEvents, m_Events);
        // Now insert removing events

        // Well, this looks not like a straigt full algorythm ... but i could not find a better way yet ...
        // The general approach is:
        // - Take a condition that should never be viol
        // - Create the eventlist
        // - Place the single apples so the condition will be met later
        // - Handover the events
        // e.g.:    (REMOVING EVENT)           The ADDING events: A  A  A  A  A  A  I  I
        // End result @ SLOT:                                     0  0  0  0  0  0  1  1 

        // calculate how many apples have to leave
        int iLeaveApples = Mathf.Min(m_CurrentDifficulty.m_iApplesLeaveMax, iNumberOfApples);
        // The upper bound is passed as max + 1, so the count is drawn inclusively between the
        // configured minimum and min(leave max, apples thrown).
        int iNumberLeave = HelperFunctions.GetRandomNumber(m_CurrentDifficulty.m_iApplesLeaveMin, iLeaveApples + 1);

        // Create the slot list
        // condition: if there is an type A apple in the basket at position P, then there must be an apple type A in position P+n where n represents the amount apples of Type A in the basket. The 3 additional slots have to be the basket, and at least 3 slots left to the basket filled with one of the remaining apples ...
        // Be carefull that apples can only drop when the time are a multiple number of "duration" of fall (1-6)
        LeaveSlot[] m_LeaveSlots = new LeaveSlot[iSeqTime+3];
        // Initialize all slots first
        for (int i = 0; i < m_LeaveSlots.Length; i++)
        {
            m_LeaveSlots[i] = new LeaveSlot();
        }

        // Calc the number of apples that will leave
        // By design this is possible since every apple that leaves will create one adding event before the timeline ends (it is more or less exactly one fall time, but do not relay on it)
        //  mininum leaving set as robustness fall back if something comes up
        int iCntLeaveApples = iNumberLeave;


        // Procedure: Determine the positions that the different apples types are placed (use the random generator, BUT take enough care that you still get all the fruit types, somehow hacky at the moment) 
        // (REMOVING EVENT)           The ADDING events: A  A  A  A  A  A  I  I

        // which apples will leave
        List<int> iFruitsLeaving  = new List<int>();
        // This is selection sampling. Each index is picked with a chance of still-needed /
        // still-remaining, so exactly iCntLeaveApples indices get picked, in ascending order, as
        // long as that count does not exceed iNumberOfApples. For example, with 5 apples and 2 to
        // leave, the first index is taken when rand in 1..5 is at most 2, which is a chance of
        // 2/5.
        for (int i = 0; i < iNumberOfApples; i++)
        {
            int rand = HelperFunctions.GetRandomNumber(1, iNumberOfApples - i + 1);
            if (rand <= iCntLeaveApples)    // then the next slot is an leaving apple
            {
                iFruitsLeaving.Add(i);
                iCntLeaveApples--;
            }
        }

        // Create the apple that will leave
        LeaveApple[] m_LeaveApples = new LeaveApple[iNumberLeave];
        for (int i = 0; i < m_LeaveApples.Length; i++)
        {
            m_LeaveApples[i] = new LeaveApple();
            int iEventIndex = iFruitsLeaving[i];
            AddingEvent ati = (AddingEvent)addEvents[iEventIndex];
            // An apple can leave at the earliest in the first whole second after it has landed.
            // For example, thrown at 1.333 with a 1.2 s fall, it lands at 2.533, so its first slot
            // is 3.
            m_LeaveApples[i].m_iFirstSlotAvailable = (int)Mathf.Ceil(ati.m_fTime + ati.m_fAddDuration);
            m_LeaveApples[i].m_iFruitType = ati.m_iFruitType;
        }

        // Now start placing the apples
        for (int i = m_LeaveApples.Length - 1; i >= 0; i--)
        {
            int iSlotPossibilities = 0;
            // Every empty slot counts as one possibility, and each slot also adds its free
            // removing capacity. The drawn iSlot then selects among these weights.
            for (int iStart = m_LeaveApples[i].m_iFirstSlotAvailable; iStart < m_LeaveSlots.Length; iStart++)
            {
                if (m_LeaveSlots[iStart].m_iAppleDroppingType == -1)    // empty slot
                {
                    iSlotPossibilities++;
                }
                iSlotPossibilities += m_LeaveSlots[iStart].m_iAppleRemovingFree;
            }

            int iSlot = HelperFunctions.GetRandomNumber(0, iSlotPossibilities);
            int iTemp = iSlot;
            // When the first available slot equals the slot count, both slot loops are skipped, so
            // this apple gets no slot.
            if (m_LeaveApples[i].m_iFirstSlotAvailable == m_LeaveSlots.Length)
            {
                Debug.LogError("Apple cannot leave since the first available slot is after the last possible one");
            }
            bool bPlaced = false;
            // thats a quite cryptic segment. It basically does:
            // wandering throuh all possible slots. if empty decreased the probability to get hit (by one) accumulate the steps to pass empty slots and use them for one removing apples and continue from there, until the slot is found
            for (int iStart = m_LeaveApples[i].m_iFirstSlotAvailable; iStart < m_LeaveSlots.Length; iStart++)
            {
                // iTemp counts down once per empty slot passed. The apple lands in the iSlot-th
                // empty slot (counting from 0) at or after its first available slot. For example,
                // iSlot 2 with empty slots 4, 5, 7 picks slot 7.
                if (iTemp <= 0 && m_LeaveSlots[iStart].m_iAppleDroppingType == -1) // we found the slot for dropping
                {
                    // Found and placed the apple
                    bPlaced = true;
                    m_LeaveSlots[iStart].m_iAppleDroppingType = m_LeaveApples[i].m_iFruitType;
                    break;
                }
                else if (m_LeaveSlots[iStart].m_iAppleDroppingType == -1)   // if empty
                {
                    iTemp--;
                }
                iTemp -= m_LeaveSlots[iStart].m_iAppleRemovingFree;

                // A slot with free removing capacity can take the apple once the countdown is used
                // up. Each such slot records the fruit type, and more than 3 types in one slot is
                // logged as an error.
                if (iTemp <= 0 && m_LeaveSlots[iStart].m_iAppleRemovingFree > 0) // we found the slot for removing
                {
                    // Found and placed the apple
                    bPlaced = true;
                    m_LeaveSlots[iStart].m_iAppleRemovingFree--;
                    m_LeaveSlots[iStart].m_iApplesRemovingTypes.Add(m_LeaveApples[i].m_iFruitType);
                    if(m_LeaveSlots[iStart].m_iApplesRemovingTypes.Count > 3)
                    {
                        Debug.LogError("Removing too much apples");
                    }
                    break;
                }
            }
            if (!bPlaced)
            {
                Debug.LogError("Apple did not leave");
            }
            if (iTemp > 0)
            {
                Debug.LogError("No slot found for apple! (possibilities " + iSlotPossibilities + ", taken " + iSlot);
            }
        }

        // Now create the removing events and put them into the event list
        List<Event> removeEvents = new List<Event>();
        for (int i = 0; i < m_LeaveSlots.Length; i++)
        {
            // set the appledrop event if exists
            if (m_LeaveSlots[i].m_iAppleDroppingType != -1)
            {
                // One DropEvent per occupied slot. Its time is the slot index, so drops always
                // happen on whole seconds.
                removeEvents.Add(new DropEvent(i, m_LeaveSlots[i].m_iAppleDroppingType));
            }
        }
        // Now just merge the lists as we did before ...
        InsertEventsSorted(removeEvents, m_Events);
		
        // Reset that the first several test clicks are counted correct if not ...
        m_fTime = 0.0f;
        // The numpad is cleared and unblocked for the new challenge; the answer is only known once
        // all events have run.
        m_NumpadScript.ResetInput();
        m_NumpadScript.SetBlock(false, 0);

        // Finish animate
        m_Basket.transform.rotation = m_qBasket;
        m_AniTransBasketIn.StartAnimation();
        m_bIsAniTransformStarted = true;
    }
    private List<float> CreateEventTimes(int iCount, int iDuration, float fMinDelta)
    {
        List<float> ret = new List<float>();
        // The number of grid points is iDuration / fMinDelta; a duration of 6 with steps of 0.5
        // gives 12 points at 0.0 to 5.5.
        int iTotal = (int)(iDuration / fMinDelta);
        for (int i = 0; i < iTotal; i++)
        {
            // This uses the same selection sampling as the leaving apples. Exactly min(iCount,
            // iTotal) grid points are chosen, and they are returned in ascending time.
            int rand = HelperFunctions.GetRandomNumber(1, iTotal - i + 1);
            if(rand <= iCount)
            {
                ret.Add(i*fMinDelta);
                iCount--;
            }
        }

        return ret;
    }
    private void InsertEventsSorted(List<Event> NewEvents, List<Event> EventList)
    {
        for (int i = 0; i < NewEvents.Count; i++) 
        {
            int iIndex = 0;
           
            for (; iIndex < EventList.Count; iIndex++ )
            {
                // Insert the event if the current one is earlier then the event that already exists
                if (NewEvents[i].m_fTime < EventList[iIndex].m_fTime)
                {
                    break;
                }
            }
            if (iIndex == EventList.Count)
            {
                EventList.Add(NewEvents[i]);
            }
            else
            {
                EventList.Insert(iIndex, NewEvents[i]);
            }
        }
    }
    private void InstBasket()
    {
        m_BigBasket = new Basket(m_Basket);
    }
    public void Update()
    {
        if (m_bPausedGame)	// game pause update
        {
			m_BigBasket.StopAnimation();
            return;
        }

        if (m_BigBasket == null)
        {
            m_BigBasket = new Basket(m_Basket);
        }

        // Nothing below runs until fTimer passes the fly-in duration. AbortGame relies on this by
        // setting fTimer far negative.
        fTimer += Time.deltaTime;
        // start the game
        if ( fTimer > m_AniTransBasketIn.m_fDuration )
        {
            dropTime += Time.deltaTime;	// for timing spawn
            m_fAniBasketTime += Time.deltaTime;	// for timing of animation
            if ( m_BigBasket != null && !bIsFinishedEvents && m_bIsAniTransformStarted)
            {
                m_BigBasket.PlayAnimation();
            }
            // The basket sequence advances every 2 seconds, the same length per sequence that
            // NextChallenge uses to build the timeline.
            if (m_fAniBasketTime >= 2.0f)
            {
                m_BigBasket.m_Sequence++;
                m_fAniBasketTime = 0.0f;
            }
            // now count the timing for         the spawn body
            // should count 4 times false (spawn left) + 4 times true (spawn right)
            if ( Time.time > fnextSwing)
            {
                fnextSwing = Time.time + fSwingRate;
                iCntSwing++;
            }
            // iCntSwing rises once every fSwingRate seconds. Counts ending in 1 and 2 (mod 4)
            // spawn on the right, and 3 and 0 spawn on the left, so each side gets two swings in
            // turn.
            if ( iCntSwing % 4 == 2 || iCntSwing % 4 == 1)
            {
                bLeft = false;
            }
            if ( iCntSwing % 4 == 0 || iCntSwing % 4 == 3)
            {
                bLeft = true;
            }
			m_fTime += Time.deltaTime;

			// let all update receivers update
			for(int i = 0; i < m_UpdateReceivers.Count; i++)
			{
				m_UpdateReceivers[i].Update(Time.deltaTime);
			}
			
			// All events that are due are handled in the same frame, in order, so a long frame
			// cannot skip any. Each event is removed once handled.
			while(m_Events.Count > 0 && m_fTime > m_Events[0].m_fTime)
			{
				if(m_Events[0] is AddingEvent)
				{
					AddingEvent Evnt = (AddingEvent)m_Events[0];
					
					Texture FruitTexture = m_FruitTextures[Evnt.m_iFruitType];
					uta = new UnitTrackerApple(UnitTrackerApple.AppleType.APPLE_ADDING, Evnt.m_fAddDuration, FruitTexture, bLeft);
					m_UnitTrackerFruits.Add(uta);
					
					// This is a running count of the asked-for fruit currently in the basket.
					// After the last event it is the answer the child must enter.
					if(Evnt.m_iFruitType == m_iSearchedFruitType)
					{
						m_iSearchedFruitCount++;
					}

                    // set the time when the apples fell out
                    if (m_Events.Count > 1 && m_Events[1] is FinishedEvent)
                    {
                        ((FinishedEvent)m_Events[1]).m_fTime = m_fTime + Evnt.m_fAddDuration + 1.0f;
                    }
				}
				else if(m_Events[0] is DropEvent)
				{
					DropEvent Evnt = (DropEvent)m_Events[0];
                    Texture FruitTexture = m_FruitTextures[Evnt.m_iFruitType];
                    uta = new UnitTrackerApple(UnitTrackerApple.AppleType.APPLE_DROPPING, 0.0f, FruitTexture, bLeft);
                    m_UnitTrackerFruits.Add(uta);

                    // A dropped fruit of the asked-for type lowers the expected answer.
                    if (Evnt.m_iFruitType == m_iSearchedFruitType)
                    {
                        m_iSearchedFruitCount--;
                    }

                    // set the time when the apples fell out
                    if (m_Events.Count > 1 && m_Events[1] is FinishedEvent)
                    {
                        ((FinishedEvent)m_Events[1]).m_fTime = m_fTime + UnitTrackerApple.GetDropDuration() + 1.0f;
                    }
				}
				else if(m_Events[0] is FinishedEvent)
				{
                    // Display searched Fruit
                    m_InfoL1.renderer.enabled = true;
                    m_InfoL2.renderer.enabled = true;
                    m_SearchedFruitTypeObj.renderer.enabled = true;
                    m_SearchedFruitTypeObj.renderer.material.color = Color.white;

                    // Show numpad
                    if (m_NumPad != null)
                    {
                        m_bShowNumpad = true;
                        m_NumpadScript.SetCorrectResult(m_iSearchedFruitCount, 2);
                        m_ButtonRestart.gameObject.active = false;
                        m_NumPad.gameObject.SetActiveRecursively(true);
                        SoundManager.Play("bg_sfx_15_ui_popup");
                        m_Question.gameObject.SetActiveRecursively(true);
                        // Question text
                        String strTmp = HelperFunctions.GetLocalization().GetLocalized("question_fruit", m_strGameIdent);
                        // The localized question is split into lines of up to 60 characters. Only
                        // the first two lines are shown, and the second text mesh is hidden when
                        // there is no second line.
                        String[] strSubText = HelperFunctions.SplitBubbleStringArray(strTmp, 60);
                        Transform tQ1 = m_Question.transform.Find("Question_Line1");
                        Transform tQ2 = m_Question.transform.Find("Question_Line2");
                        TextMesh texttmp1 = (TextMesh)tQ1.GetComponent(typeof(TextMesh));
                        TextMesh texttmp2 = (TextMesh)tQ2.GetComponent(typeof(TextMesh));
                        texttmp1.text = strSubText[0];
                        if (strSubText.Length > 1)
                        {
                            texttmp2.renderer.enabled = true;
                            texttmp2.text = strSubText[1];
                        }
                        else
                        {
                            texttmp2.renderer.enabled = false;
                        }

                        m_GameWindowBG.renderer.material.SetTexture("_MainTex", m_TextureBG2);
                        m_GameWindowFG.renderer.material.SetTexture("_MainTex", m_TextureFG2);
                        SetAlphaMask(m_TextureBG2);

                        m_BigBasket.StopAnimation();
                        // enable callback & start animation
                        m_AniScaleFruitIn.m_CallbackScript = this;
                        m_AniScaleFruitIn.m_strCallbackIdent = "EnableTimer";
                        m_AniFadeFruitIn.StartAnimation();
                        m_AniScaleFruitIn.StartAnimation();

                        // This stops the basket from restarting its animation in later frames.
                        bIsFinishedEvents = true;
                    }
				}
				
				m_Events.RemoveAt(0);
			}   
        }
    }
	private void PauseFruitAnimation()
	{
		
	}
    public override void Pause()
    {
		if(m_TimerScript != null)
		{
			if(m_bEnabledTimer)
				m_TimerScript.StopTimer();
		}
        m_bPausedGame = true;

        m_BigBasket.PauseAnimation();
        foreach (UnitTrackerApple fruit in m_UnitTrackerFruits)
        {
            fruit.PauseAnimation();
        }

        // Pause and Resume both choose the alpha texture that matches the background currently
        // shown: the question background once the numpad is up, the play background before that.
        if (m_bShowNumpad)
        {
            m_AlphaTex = m_TextureBG2;
        }
        else
        {
            m_AlphaTex = m_TextureBG1;
        }
    }
    public override void Resume()
    {
		if(m_TimerScript != null)
		{
			if(m_bEnabledTimer)
				m_TimerScript.ResumeTimer();
		}
        m_bPausedGame = false;

        m_BigBasket.ResumeAnimation();
        foreach (UnitTrackerApple fruit in m_UnitTrackerFruits)
        {
            fruit.ResumeAnimation();
        }
		
        if (m_bShowNumpad)
        {
            m_AlphaTex = m_TextureBG2;
        }
        else
        {
            m_AlphaTex = m_TextureBG1;
        }
    }
    // Called from the callback of the fruit scale-in animation
    private void EnableTimer()
    {
        if ( m_TimerScript != null)
        {
            m_TimerScript.FadeTimerIn();
        }
        StartTimer();
        // Clearing the pause flag here lets Update run again after the question is shown.
        // m_bEnabledTimer lets Pause and Resume stop and restart the timer from now on.
        m_bPausedGame = false;
        m_bEnabledTimer = true;
    }
	public void AddUpdateReceiver(UpdateReceiver Recv)
	{
		// Receivers are compared by reference. Adding the same receiver twice is ignored, so it is
		// updated only once per frame.
		for(int i = 0; i < m_UpdateReceivers.Count; i++)
		{
			if(m_UpdateReceivers[i] == Recv)
			{
				return;
			}
		}
		
		m_UpdateReceivers.Add(Recv);
	}
	public void RemoveUpdateReceiver(UpdateReceiver Recv)
	{
		for(int i = 0; i < m_UpdateReceivers.Count; i++)
		{
			if(m_UpdateReceivers[i] == Recv)
			{
				// Only the first match is removed; duplicates cannot exist because
				// AddUpdateReceiver refuses them.
				m_UpdateReceivers.RemoveAt(i);
				break;
			}
		}
	}
    public void InputTimeout()
    {
    }
    private class Basket
    {
        private Transform basket;
        public int m_Sequence;
        public Animation m_Ani;
        private float m_fAnimationVelocity;

        public Basket(Transform tbasket)
        {
            basket = tbasket;
            m_Sequence = 0;
            m_Ani = (Animation)basket.transform.GetComponent("Animation");
            m_fAnimationVelocity = m_Ani["Rotate"].speed;
        }
        public void PlayAnimation()
        {
            m_Ani.Play();
        }
        public void StopAnimation()
        {
            m_Ani.Stop();
        }
        public void PauseAnimation()
        {
            m_Ani["Rotate"].speed = 0.0f;
        }
        public void ResumeAnimation()
        {
            m_Ani["Rotate"].speed = m_fAnimationVelocity;
        }
        public void ResetBasket(Quaternion r)
        {
            basket.rotation = r;
        }
    }
    private void PlayAnimationOut()
    {
        m_AniTransBasketOut.StartAnimation();
        m_AniScaleQuestionOut.StartAnimation();
        m_AniFadeQuestionOut.StartAnimation();
        m_AniFadeFruitOut.StartAnimation();
    }
    private void SelectAvailableFruitTypes()
    {
        m_AvailableFruitTypes = new List<int>();
        List<int> TempList = new List<int>();
        for (int i = 0; i < m_FruitTextures.Length; i++)
        {
            TempList.Add(i);
        }

        // Fruit types are drawn without replacement, so all selected types differ.
        // m_iDifferentFruits must not exceed the number of fruit textures.
        for (int i = 0; i < m_CurrentDifficulty.m_iDifferentFruits; i++)
        {
            int rand = HelperFunctions.GetRandomNumber(0, TempList.Count);
            int ins = TempList[rand];
            TempList.RemoveAt(rand);
            m_AvailableFruitTypes.Add(ins);
        }
    }
    private int GetRandomFruitType()
    {
        int rand = HelperFunctions.GetRandomNumber(0, m_AvailableFruitTypes.Count);
        return m_AvailableFruitTypes[rand];
    }
    private void NumpadInputHandling(int iNumberTyped)
    {
        // An answer given before the asked fruit has grown in keeps EnableTimer from starting a
        // countdown after it.
        m_AniScaleFruitIn.m_CallbackScript = null;
        // is the point correct or not
        if (iNumberTyped == m_iSearchedFruitCount)
        {
            m_bChallengeCompletetedCorrect = true;
            SetRightAnswer("");
            m_NumpadScript.SetBlock(true, 1);
            ChallengeCompleted(true, true);
        }
        else
        {
            m_bChallengeCompletetedCorrect = false;
            ChallengeCompleted(false, true);
            m_NumpadScript.SetBlock(true, 1);
            SetRightAnswer( m_iSearchedFruitCount.ToString() );
        }
    }
	public void InputTyped(int Input)
	{
        // An entry is judged wrong as soon as it has as many digits as the answer and still
        // differs from it. For example, with the answer 12, typing 1 waits for another digit and
        // 13 is wrong. With the answer 5, typing 3 is wrong at once.
        if (("" + Input).Length >= ("" + m_iSearchedFruitCount).Length && Input != m_iSearchedFruitCount)
        {
            ChallengeCompleted(false, true);
        }
        else if(m_iSearchedFruitCount == Input)
		{
			ChallengeCompleted(true, true);
		}
	}
    private void NumpadTimeOutHandling()
    {
        ChallengeCompleted(false, true);
        m_NumpadScript.SetBlock(true, 2);
        SetRightAnswer( m_iSearchedFruitCount.ToString() );
    }
    private void AbortGame()
    {
        // set the timer low so the basket no longer will be visible without the big basket
        fTimer = -100.0f;
        for (int i = 0; i < m_UnitTrackerFruits.Count; i++)
        {
            GameObject.Destroy(m_UnitTrackerFruits[i].m_GameObject.gameObject);
        }
        ChallengeCompleted(false, true);
        if (m_TimerScript != null)
        {
            m_TimerScript.StopTimer();
        }
        m_bEnabledTimer = false;
    }
    public override void ButtonRelease(string strIdent, string strCallback)
    {
    }
    public override void ButtonDown(string strIdent, string strCallback)
    {
        if (strIdent == "abort")
        {
            m_GameManager.m_RightAnswerDisplay.gameObject.SetActiveRecursively(false);
            AbortGame();
        }
    }
	public override void CleanupChallenge(float fFadeoutTime)
	{
        m_BigBasket.StopAnimation();
        PlayAnimationOut();
        m_UnitTrackerFruits.Clear();
        m_BigBasket.m_Sequence = 0;
        m_bEnabledTimer = false;
        m_TimerScript.FadeTimerOut();
	}
    public override void ShowAnswers()
    {
        if (!m_bChallengeCompletetedCorrect)
        {
            m_NumpadScript.SetBlock(true, 1);
            SetRightAnswer(m_iSearchedFruitCount.ToString());
        }
    }





    // A few classes that will only be used here
    private class DifficultyLevel
    {
        public int m_iNumberApplesMin;
        public int m_iNumberApplesMax;
        public int m_iApplesAddMin;
        public int m_iApplesAddMax;
        public int m_iApplesLeaveMin;
        public int m_iApplesLeaveMax;
        public int m_iApplesTakeOut;
        public float m_fAppleAddDurationMin;
        public float m_fAppleAddDurationMax;
        public int m_iDifferentFruits;
        public int m_iChallengeDurationMin;
        public int m_iChallengeDurationMax;
        public int m_ifruitsPerThrow;
        public int m_iChanceOfDrop;
        public int m_ifruitsPerDrops;
        public int m_iUsedFallSlots;
        public int m_iSequences;

        private float fChanceOfDrop;

        public DifficultyLevel(int iSequences, int NumberOfApplesMin, int NumberOfApplesMax, float fAppleAddDurationMin, float fAppleAddDurationMax, int iDifferentFruits, int iFruitsPerThrowMin, int iFruitsPerThrowMax, int iChanceOfDrop, int iFruitPerDropMin, int iFruitPerDropMax, int iUsedFallSlots, int iMinLeaveApples)
        {
            m_iSequences = iSequences;
            m_iNumberApplesMin = NumberOfApplesMin;
            m_iNumberApplesMax = NumberOfApplesMax;
            // The throw limits are scaled by the number of sequences. With 4 sequences and 1 to 3
            // fruits per throw, between 4 and 12 fruits can be added.
            m_iApplesAddMin = m_iSequences * iFruitsPerThrowMin;
            m_iApplesAddMax = m_iSequences * iFruitsPerThrowMax;
            m_fAppleAddDurationMin = fAppleAddDurationMin;
            m_fAppleAddDurationMax = fAppleAddDurationMax;
            m_iDifferentFruits = iDifferentFruits;
            m_ifruitsPerThrow = HelperFunctions.GetRandomNumber(iFruitsPerThrowMin, iFruitsPerThrowMax + 1);
            // The drop chance is jittered by up to 10 points around the configured percentage.
            m_iChanceOfDrop = HelperFunctions.GetRandomNumber(iChanceOfDrop - 10, iChanceOfDrop + 10);
            m_ifruitsPerDrops = HelperFunctions.GetRandomNumber(iFruitPerDropMin, iFruitPerDropMax + 1);
            m_iUsedFallSlots = iUsedFallSlots;
            fChanceOfDrop = m_iChanceOfDrop * 0.01f;
            m_iApplesLeaveMin = iMinLeaveApples;
            // The most apples that may leave is the maximum added times the drop chance,
            // truncated. For example, 12 × 0.25 gives 3.
            m_iApplesLeaveMax = (int)((float)(m_iApplesAddMax) * fChanceOfDrop);
        }
    }
    private class Event
    {
        public float m_fTime;
        public Event(float fTime)
        {
            m_fTime = fTime;
        }
    }
    private class AddingEvent : Event
    {
        public float m_fAddDuration;
        public int m_iFruitType;
        public AddingEvent(float fTime, float fAddDuration, int iFruitType)
            : base(fTime)
        {
            m_fAddDuration = fAddDuration;
            m_iFruitType = iFruitType;
        }
    }
    private class DropEvent : Event
    {
        public int m_iFruitType;
        public DropEvent(float fTime, int iFruitType)
            : base(fTime)
        {
            m_iFruitType = iFruitType;
        }
    }
    private class RemoveEvent : Event
    {
        public int[] m_FruitTypes;
        public RemoveEvent(float fTime, int[] FruitTypes)
            : base(fTime)
        {
            m_FruitTypes = FruitTypes;
        }
    }
    private class FinishedEvent : Event
    {
        public FinishedEvent(float fTime)
            : base(fTime)
        {
        }
    }
    private class LeaveSlot
    {
        public int m_iAppleRemovingFree;
        public List<int> m_iApplesRemovingTypes = new List<int>();
        /// <summary>
        /// -1 marks a slot in which no apple drops. Any other value is the fruit type that drops at
        /// that second.
        /// </summary>
        public int m_iAppleDroppingType = -1;
    }
    private class LeaveApple
    {
        public int m_iFirstSlotAvailable;
        public int m_iFruitType;
    }
}
