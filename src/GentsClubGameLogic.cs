/*
 * Runs a shell-game round: figures standing at numbered slots are shown with or without an egg,
 * hidden, swapped around in pairs by walk animations, and then clicked until every egg is found or
 * an empty figure is picked. PrepareGame must run first to create the slot lists. NextChallenge
 * then reads the difficulty parameters, rebuilds the figures and starts their in-animations.
 * Update moves a state value through start, introduction, Switch and request on timed delays, and
 * ButtonDown acts only in the request state, ending the round through SwitchToEndState. Index i in
 * the figure array, in both egg flag arrays and in each figure's callback parameter is kept
 * pointing at the same figure, which stands at slot m_PositionList[i].
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GentsClubGameLogic : GameLogicBase
{
    /// <summary>
    /// Holds one planned move as a pair of slot numbers (from and to), not array indices;
    /// AnimationPositions fills these.
    /// </summary>
    struct Anim
    {
        public int iOldPosition;
        public int iNewPosition;
    }
    /// <summary>
    /// Update compares m_iActGameState against these values and moves from start to introduction,
    /// introduction to Switch and end to nothing with ++, so the declared order matters.
    /// </summary>
    private enum GameStates
    {
        start,
        introduction,
        Switch,
        request,
        end,
        nothing
    }

    /// <summary>
    /// Wraps one spawned figure with its button component; the constructor stores the slot number
    /// it was spawned at, and script is set afterwards in InitGents.
    /// </summary>
    public class Gentleman
    {
        public int m_iLastPosition;
        public int m_iNewPosition;
        public GameObject m_goGentleman;
        public ButtonScript script;

        public Gentleman(GameObject goGentleman, int iLastPosition)
        {
            m_goGentleman = goGentleman;
            m_iLastPosition = iLastPosition;
        }
    }

    const int m_iMaxGents = 6;
    const string GENTS_TOOL_TIP = "vis_gents_club_buttons";

    /// <summary>
    /// One entry per figure for the current challenge; index i stands at slot m_PositionList[i],
    /// and entries are swapped along with the figures during the Switch state.
    /// </summary>
    public Gentleman[] m_Gentleman;
    Anim[] m_aPosition;
    /// <summary>
    /// Spawn anchors for each figure count; entry i is the spawn point for the figure that gets
    /// slot m_PositionList[i], so each array needs at least as many entries as figures for its
    /// count.
    /// </summary>
    public Transform[] m_AncorGents2;
    public Transform[] m_AncorGents3;
    public Transform[] m_AncorGents4;
    public Transform[] m_AncorGents5;
    public Transform[] m_AncorGents6;
    public Texture m_TexStandard;
    public Texture m_TexEgg;
    public Texture m_TexEmpty;
    public Texture m_TexHover;
    public GameObject m_goReference;
    /// <summary>
    /// Slot numbers from 1 to 6 in use, one per figure index; AnimationInArray and
    /// AnimationOutArray are indexed by slot minus one.
    /// </summary>
    List<int> m_PositionList;
    List<Anim> m_PositonSaferList;
    public AnimFading m_FadeInText;
    public AnimScaling m_ScaleInText;
    public AnimFading m_FadeOutText;
    public AnimScaling m_ScaleOutText;

    bool m_bIsFirstChallengeStarted;
    
    int m_iNumGents;
    int m_iMinSwitch;
    int m_iMaxSwitch;
    int m_iNumSwitch;
    int m_iNumEgg;
    
    /// <summary>
    /// True where the figure at that index carries an egg; swapped together with m_Gentleman so the
    /// flag follows the figure.
    /// </summary>
    bool[] m_bGentsWithMoneyArray;
    /// <summary>
    /// Starts equal to the egg flags and is cleared when that egg is found, so a second click on
    /// the same egg figure is ignored.
    /// </summary>
    bool[] m_bGentsWithMoneyArrayChange;
    bool m_bIsAnimating;
    bool m_bDoubleSwitch;
    bool m_bActive;
    /// <summary>
    /// Read from the gameplay parameters; 1 turns double swaps on, 0 turns them off, and any other
    /// value leaves m_bDoubleSwitch as it was.
    /// </summary>
    int m_iDoubleSwitchConfig;
    int m_iActGameState;

    float m_fWaitingTime;
    private float m_fStartUpTimeDelay = 1.5f;
    private float m_fNewAnimationTimeOffset = 1f;
    private float m_fShowTextTime = 2f;
    float m_fTimer;
    /// <summary>
    /// Time left before the next swap may start. It counts down only while no figure is animating,
    /// so each swap waits m_fNewAnimationTimeOffset seconds after all walks have ended. The last
    /// round leaves it at zero or below, so the first swap of a challenge starts at once.
    /// </summary>
    float m_fCurrentAnimationOffset;
    double m_fAnimationSpeed;

    string m_strMessage;

    public TextMesh m_Text;

    public AnimPosition[] AnimationInArray;
    public AnimPosition[] AnimationOutArray;
    bool m_bTimerShown;

    /// <summary>
    /// Runs the round as a timed state machine; nothing advances while m_bActive is false, which
    /// Pause sets.
    /// </summary>
    public void Update()
    {
        if (!m_bActive)
        {
            return;
        }

        switch(m_iActGameState)
        {
            case (int)GameStates.start:
                // Reveal phase: m_fStartUpTimeDelay seconds after NextChallenge set m_fTimer, the
                // egg textures are shown and the clock restarts for the next phase.
                if ((m_fTimer + m_fStartUpTimeDelay) <= Time.time)
                {
                    m_iActGameState++;
                    SwitchToShowState(true);
                    m_fTimer = Time.time;
                }
            break;
        case (int)GameStates.introduction:
                // After another m_fStartUpTimeDelay seconds the figures get the plain textures
                // again and the swapping starts.
                if ((m_fTimer + m_fStartUpTimeDelay) <= Time.time)
                {
                    m_iActGameState++;
                    SwitchToSwitchState();
                    m_fTimer = Time.time;
                }
            break;
        case (int)GameStates.Switch:
            {
                // Stays true only when no figure's animation is playing; any walk still playing
                // makes this frame wait.
                bool bIsWalking = true;
                for(int i = 0; i < m_Gentleman.Length; ++i)
                {
                    if(m_Gentleman[i].m_goGentleman.animation.isPlaying)
                    {
                        bIsWalking = false;
                    }
                }
                if(!bIsWalking)
                {
                    break;
                }

                this.m_fCurrentAnimationOffset -= Time.deltaTime;
                if(this.m_fCurrentAnimationOffset > 0)
                {
                    break;
                }

                // Decrementing before the test gives exactly the drawn number of swap rounds:
                // starting at 3, rounds run at 2, 1 and 0, and the value -1 moves on to the
                // question.
                m_iNumSwitch--;
                if (m_iNumSwitch < 0)
                {
                    SwitchToQuestionState();
                    break;
                }
					
                // Draws two different indices; this loop needs at least two figures to end.
                int iRandomGent = HelperFunctions.GetRandomNumber (0,m_PositionList.Count);
                int iRandomGent2;
                do
                {
                    iRandomGent2 = HelperFunctions.GetRandomNumber (0,m_PositionList.Count);
                }
                while(iRandomGent == iRandomGent2);
					
                // Clip names are built from the two slot numbers. Index 0 at slot 2 swapping with
                // index 1 at slot 5 plays "Pos02_05" on the first figure and "Pos05_02" on the
                // second, so the model needs a clip for every slot pair in use.
                m_Gentleman[iRandomGent].m_goGentleman.animation.Play("Pos0" + m_PositionList[iRandomGent] + "_0" + m_PositionList[iRandomGent2]);
                m_Gentleman[iRandomGent2].m_goGentleman.animation.Play("Pos0" + m_PositionList[iRandomGent2] + "_0" + m_PositionList[iRandomGent]);
					
                // After the walks each figure stands at the other's slot, so its array entry, egg
                // flags and callback parameter all move to the other index, keeping index i
                // matched to slot m_PositionList[i].
                Gentleman gentEx = m_Gentleman[iRandomGent];
                m_Gentleman[iRandomGent] = m_Gentleman[iRandomGent2];
                m_Gentleman[iRandomGent2] = gentEx;
					
                bool boolEx = m_bGentsWithMoneyArray[iRandomGent];
                m_bGentsWithMoneyArray[iRandomGent] = m_bGentsWithMoneyArray[iRandomGent2];
                m_bGentsWithMoneyArray[iRandomGent2] = boolEx;
					
                boolEx = m_bGentsWithMoneyArrayChange[iRandomGent];
                m_bGentsWithMoneyArrayChange[iRandomGent] = m_bGentsWithMoneyArrayChange[iRandomGent2];
                m_bGentsWithMoneyArrayChange[iRandomGent2] = boolEx;

                // Swapping the parameter strings makes each button report its new index: if index
                // a holds "a" and b holds "b", the figure that moved to a receives "a".
                string strEx = m_Gentleman[iRandomGent].script.m_strCallbackParam;
                m_Gentleman[iRandomGent].script.m_strCallbackParam = m_Gentleman[iRandomGent2].script.m_strCallbackParam;
                m_Gentleman[iRandomGent2].script.m_strCallbackParam = strEx;

                // Second swap in the same round, drawn from the indices the first swap left
                // unused; the two exclusion loops need at least four figures to end.
                if(m_bDoubleSwitch)
                {
                    int iRandomGent1;

                    do
                    {
                        iRandomGent1 = HelperFunctions.GetRandomNumber (0,m_PositionList.Count);
                    }
                    while(iRandomGent1 == iRandomGent || iRandomGent1 == iRandomGent2);

                    int iRandomGent3;

                    do
                    {
                        iRandomGent3 = HelperFunctions.GetRandomNumber (0,m_PositionList.Count);
                    }
                    while(iRandomGent3 == iRandomGent || iRandomGent3 == iRandomGent2 || iRandomGent3 == iRandomGent1);

                    m_Gentleman[iRandomGent1].m_goGentleman.animation.Play("Pos0" + m_PositionList[iRandomGent1] + "_0" + m_PositionList[iRandomGent3]);
                    m_Gentleman[iRandomGent3].m_goGentleman.animation.Play("Pos0" + m_PositionList[iRandomGent3] + "_0" + m_PositionList[iRandomGent1]);

                    gentEx = m_Gentleman[iRandomGent1];
                    m_Gentleman[iRandomGent1] = m_Gentleman[iRandomGent3];
                    m_Gentleman[iRandomGent3] = gentEx;

                    boolEx = m_bGentsWithMoneyArray[iRandomGent1];
                    m_bGentsWithMoneyArray[iRandomGent1] = m_bGentsWithMoneyArray[iRandomGent3];
                    m_bGentsWithMoneyArray[iRandomGent3] = boolEx;

                    boolEx = m_bGentsWithMoneyArrayChange[iRandomGent1];
                    m_bGentsWithMoneyArrayChange[iRandomGent1] = m_bGentsWithMoneyArrayChange[iRandomGent3];
                    m_bGentsWithMoneyArrayChange[iRandomGent3] = boolEx;

                    strEx = m_Gentleman[iRandomGent1].script.m_strCallbackParam;
                    m_Gentleman[iRandomGent1].script.m_strCallbackParam = m_Gentleman[iRandomGent3].script.m_strCallbackParam;
                    m_Gentleman[iRandomGent3].script.m_strCallbackParam = strEx;
                }
					 
                // Restarts the gap before the next round; it only counts down once these walks
                // finish.
                m_fCurrentAnimationOffset = m_fNewAnimationTimeOffset;
            }
            break;
        case (int)GameStates.request:
            break;
        case (int)GameStates.end:
            // The result stays shown for m_fShowTextTime seconds. The state then moves to nothing,
            // and Update does no more work this challenge.
            if ((m_fTimer + m_fShowTextTime) <= Time.time)
            {
                m_iActGameState++;
            }
            break;
        case (int)GameStates.nothing:
            break;
        }
    }
  
    /// <summary>
    /// Hands each figure's transform to the in-animation of its slot; with three figures at slots
    /// 2, 4 and 6, the entries used are 1, 3 and 5.
    /// </summary>
    void IntroAnimation()
    {
        for(int i=0;i<=m_PositionList.Count-1;i++)
        {
            AnimationInArray[m_PositionList[i]-1].m_AnimationObject = m_Gentleman[i].m_goGentleman.transform;
            AnimationInArray[m_PositionList[i]-1].StartAnimation();
        }
    }
    public override void StartGame()
    {
        NextChallenge ();
    }

    /// <summary>
    /// Creates the slot lists that ClearOutArrays and InitGents expect to exist, so this must run
    /// before the first NextChallenge.
    /// </summary>
    public override void PrepareGame()
    {
        m_PositionList = new List<int>();
        m_PositonSaferList = new List<Anim>();
        LoadStrings();
        m_Text.text = m_strMessage;
    }

    public override void NextChallenge()
    {
        m_bTimerShown = false;
        // Destroys the previous challenge's figures while m_Gentleman still points at them, before
        // the array is replaced below.
        ClearOutArrays();
        m_Text.renderer.enabled = false;
        
        m_iActGameState = (int)GameStates.start;

        m_bTimerDefaultStartUp = false;
        
        // Laden der Variationsparameter.
        m_iNumGents = Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty, "NumGents"));
        m_iMinSwitch = Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty, "MinSwitch"));
        m_iMaxSwitch = Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty, "MaxSwitch"));
        m_iNumEgg = Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty, "NumEgg"));
        m_fAnimationSpeed = Convert.ToDouble(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty, "AnimationSpeed"), m_CultureInfo);
        m_iDoubleSwitchConfig = Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty, "DoubleSwitch"));
        
        // Draws the number of swap rounds; the other draws here pass a count to get an index below
        // it, so the +1 lets MaxSwitch itself be chosen.
        m_iNumSwitch = HelperFunctions.GetRandomNumber(m_iMinSwitch, m_iMaxSwitch + 1);

        // Allokieren der Membervariablen.
        m_Gentleman = new Gentleman[m_iNumGents];
        m_aPosition = new Anim[m_iNumSwitch];

        if (m_iDoubleSwitchConfig == 1)
        {
            m_bDoubleSwitch = true;
        }
        else if (m_iDoubleSwitchConfig == 0)
        {
            m_bDoubleSwitch = false;
        }

        m_bActive = true;

        // Order matters: InitGents fills m_PositionList, which AnimationPositions and
        // IntroAnimation read, and m_fTimer starts the delay for the start state.
        InitGents();
        m_fTimer = Time.time;
        AnimationPositions();
        IntroAnimation();
        
    }

    /// <summary>
    /// Freezes play by stopping Update and setting every animation state of every figure to speed
    /// zero; the timer is paused only if it was shown in the question state.
    /// </summary>
    public override void Pause()
    {
        SoundManager.StopSound ("bg_sfx_30_tg_walk");
        m_bActive = false;
        if (m_Gentleman != null)
        {
            for (int i = 0; i < m_Gentleman.Length; ++i)
            {
                if ( m_Gentleman[i] != null)
                {
                    foreach(AnimationState animationState in m_Gentleman[i].m_goGentleman.animation)
                    {
                        animationState.speed = 0.0f;
                    }
                }
            }
        }
        if(m_bTimerShown && m_TimerScript != null)
        {
            m_TimerScript.PauseTimer();
        }
    }

    public override void Resume()
    {
        // The walking sound runs only while figures swap, so it is restarted only in that state.
        if (m_iActGameState == (int)GameStates.Switch)
        {
            SoundManager.Play ("bg_sfx_30_tg_walk", true);
        }
        if (m_Gentleman != null)
        {
            for (int i = 0; i < m_Gentleman.Length; ++i)
            {
                if ( m_Gentleman[i] != null)
                {
                    foreach(AnimationState animationState in m_Gentleman[i].m_goGentleman.animation)
                    {
                        // Restores the speed read from the difficulty parameters rather than 1.
                        animationState.speed = (float)m_fAnimationSpeed;
                    }
                }
            }
        }
        m_bActive = true;
        if(m_bTimerShown && m_TimerScript != null)
        {
            m_TimerScript.ResumeTimer();
        }
    }

    /// <summary>
    /// Gives each figure the egg or empty texture for all three button states; bStart adds the
    /// chicken sound only at the opening reveal, not at the end.
    /// </summary>
    private void SwitchToShowState(bool bStart)
    {
        if(m_TimerScript!= null)
        {
            m_TimerScript.PauseTimer();
        }
        
        // Loops over m_iNumGents, which matches m_Gentleman.Length because both come from the same
        // parameter read in NextChallenge.
        for(int i = 0; i < m_iNumGents; ++i)
        {
            if (m_bGentsWithMoneyArray[i] == true)
            {
                ButtonScript goButton = ((ButtonScript)m_Gentleman[i].m_goGentleman.GetComponent("ButtonScript"));
                goButton.ChangeTextureSet(m_TexEgg, m_TexEgg, m_TexEgg);
                m_Gentleman[i].m_goGentleman.renderer.material.SetTexture("_MainTex", m_TexEgg);
            }
            else
            {
                m_Gentleman[i].m_goGentleman.renderer.material.SetTexture("_MainTex", m_TexEmpty);
                ButtonScript goButton = ((ButtonScript)m_Gentleman[i].m_goGentleman.GetComponent("ButtonScript"));
                goButton.ChangeTextureSet(m_TexEmpty, m_TexEmpty, m_TexEmpty);
            }
        }
        if (bStart)
        {
            SoundManager.Play("bg_sfx_28_tg_chicken");
        }
    }

    /// <summary>
    /// Hides the eggs by giving every figure the standard texture with a hover variant, and starts
    /// the looped walking sound.
    /// </summary>
    private void SwitchToSwitchState()
    {
        for (int i = 0; i < m_iNumGents; ++i)
        {
            ButtonScript goButton = ((ButtonScript)m_Gentleman[i].m_goGentleman.GetComponent("ButtonScript"));
            goButton.ChangeTextureSet(m_TexStandard, m_TexHover, m_TexStandard);
            m_Gentleman[i].m_goGentleman.renderer.material.SetTexture("_MainTex", m_TexStandard);
        }

        SoundManager.Play ("bg_sfx_30_tg_walk", true);
    }

    /// <summary>
    /// Enters the question phase: starts the timer if one exists, fades and scales in the message,
    /// and gives every button the tooltip it lacked while the figures were moving.
    /// </summary>
    private void SwitchToQuestionState()
    {
        if (m_TimerScript != null)
        {
            m_TimerScript.FadeTimerIn();
            StartTimer();
            m_bTimerShown = true;
        }
        
        m_iActGameState = (int)GameStates.request;
        m_Text.renderer.enabled = true;
        m_FadeInText.StartAnimation();
        m_ScaleInText.StartAnimation();
        
        for(int i = 0; i < m_Gentleman.Length; ++i)
        {
            m_Gentleman[i].script.m_strToolTipIdent = GENTS_TOOL_TIP;
        }

        SoundManager.StopSound ("bg_sfx_30_tg_walk");
    }

    /// <summary>
    /// Reveals every figure, records the result through ChallengeCompleted and restarts m_fTimer so
    /// the end state can time the result display.
    /// </summary>
    private void SwitchToEndState(bool bTaskCorrect)
    {
        m_bTimerShown = false;
        
        SwitchToShowState(false);
        m_fTimer = Time.time;
        m_iActGameState = (int)GameStates.end;
        ChallengeCompleted(bTaskCorrect, true);
        if (m_TimerScript != null)
        {
            m_TimerScript.StopTimer ();
        }
    }

    /// <summary>
    /// Draws m_iNumSwitch random from/to slot pairs from distinct indices into m_aPosition and
    /// copies each into m_PositonSaferList; m_PositionList must be filled first.
    /// </summary>
    void AnimationPositions()
    {
        for(int i = 0; i < m_iNumSwitch; ++i)
        {
            int iOld = HelperFunctions.GetRandomNumber(0, m_iNumGents);
            int iNew;
            do
            {
                iNew = HelperFunctions.GetRandomNumber(0, m_iNumGents);
            }
            while(iNew == iOld);
            
            m_aPosition[i].iOldPosition = m_PositionList[iOld];
            m_aPosition[i].iNewPosition = m_PositionList[iNew];
            m_PositonSaferList.Add(m_aPosition[i]);
        }
    }

    /// <summary>
    /// Places the eggs, fills m_PositionList for the figure count, then spawns one figure per slot
    /// and wires its button to call back with its index.
    /// </summary>
    void InitGents()
    {
        m_bGentsWithMoneyArray = new bool[m_iNumGents];
        m_bGentsWithMoneyArrayChange = new bool[m_iNumGents];

        // Redraws until it hits a figure without an egg, so m_iNumEgg must not exceed m_iNumGents
        // or this loop never ends.
        for(int i = 0; i < m_iNumEgg; ++i)
        {
            int iRandomEgg;
            do
            {
                iRandomEgg = HelperFunctions.GetRandomNumber(0, m_iNumGents);
            }
            while(m_bGentsWithMoneyArray[iRandomEgg]);

            m_bGentsWithMoneyArray[iRandomEgg] = true;
            m_bGentsWithMoneyArrayChange[iRandomEgg] = true;
        }

        // These are the slot numbers used for each figure count, in the order of the matching
        // anchor array. A count outside 2 to 6 adds no slots and leaves the figures unset, which
        // then fails in the loop below.
        switch(m_iNumGents)
        {
        case 2:
            m_PositionList.Add(2);
            m_PositionList.Add(5);
            break;
        case 3:
            m_PositionList.Add(2);
            m_PositionList.Add(4);
            m_PositionList.Add(6);
            break;
        case 4:
            m_PositionList.Add(1);
            m_PositionList.Add(3);
            m_PositionList.Add(4);
            m_PositionList.Add(6);
            break;
        case 5:
            m_PositionList.Add(1);
            m_PositionList.Add(3);
            m_PositionList.Add(4);
            m_PositionList.Add(5);
            m_PositionList.Add(6);
            break;
        case 6:
            m_PositionList.Add(1);
            m_PositionList.Add(2);
            m_PositionList.Add(3);
            m_PositionList.Add(4);
            m_PositionList.Add(5);
            m_PositionList.Add(6);
            break;
        }
        for(int i = 0; i < m_iNumGents; ++i)
        {
            // Chooses the anchor array for the current figure count; index i of that array
            // supplies the spawn point for slot m_PositionList[i].
            switch (m_iNumGents)
            {
            case 2:
                GameObject go2;
                go2 = (UnityEngine.GameObject)Instantiate(m_goReference,m_AncorGents2[i].position,m_goReference.transform.rotation);
                go2.transform.parent = m_RootObj.transform;
                m_Gentleman[i] = new Gentleman(go2, m_PositionList[i]);
                break;
            case 3:
                GameObject go3;
                go3 = (UnityEngine.GameObject)Instantiate(m_goReference,m_AncorGents3[i].position,m_goReference.transform.rotation);
                go3.transform.parent = m_RootObj.transform;
                m_Gentleman[i] = new Gentleman(go3, m_PositionList[i]);
                break;
            case 4:
                GameObject go4;
                go4 = (UnityEngine.GameObject)Instantiate(m_goReference,m_AncorGents4[i].position,m_goReference.transform.rotation);
                go4.transform.parent = m_RootObj.transform;
                m_Gentleman[i] = new Gentleman(go4, m_PositionList[i]);
                break;
            case 5:
                GameObject go5;
                go5 = (UnityEngine.GameObject)Instantiate(m_goReference,m_AncorGents5[i].position,m_goReference.transform.rotation);
                go5.transform.parent = m_RootObj.transform;
                m_Gentleman[i] = new Gentleman(go5, m_PositionList[i]);
                break;
            case 6:
                GameObject go6;
                go6 = (UnityEngine.GameObject)Instantiate(m_goReference,m_AncorGents6[i].position,m_goReference.transform.rotation);
                go6.transform.parent = m_RootObj.transform;
                m_Gentleman[i] = new Gentleman(go6, m_PositionList[i]);
                break;
            }
            m_Gentleman[i].script = ((ButtonScript)m_Gentleman[i].m_goGentleman.GetComponent("ButtonScript"));
            // The callback parameter starts as the figure's index, which ButtonDown converts back
            // to index the egg arrays.
            m_Gentleman[i].script.m_strCallbackParam = Convert.ToString(i);
            m_Gentleman[i].script.m_CallbackComponent = this;
            // Stays empty until the question phase, so no tooltip shows during the reveal or the
            // swaps.
            m_Gentleman[i].script.m_strToolTipIdent = "";

            // Applies the difficulty's animation speed to every clip on the figure, which sets how
            // fast the walks run.
            foreach (AnimationState animationState in m_Gentleman[i].m_goGentleman.animation)
            {
                animationState.speed = (float)m_fAnimationSpeed;    
            }
        }
    }

    void LoadStrings()
    {
        m_strMessage = HelperFunctions.GetLocalization().GetLocalized("message", m_strGameIdent);
    }

    /// <summary>
    /// Empties the slot lists and destroys the last challenge's figures; the egg flags are reset
    /// here and then reallocated by InitGents.
    /// </summary>
    void ClearOutArrays()
    {
        m_PositionList.Clear();
        m_PositonSaferList.Clear();
        if (m_bGentsWithMoneyArray != null)
        {
            for(int i = 0; i < m_bGentsWithMoneyArray.Length; ++i)
            {
                if (m_bGentsWithMoneyArray != null)
                {
                    m_bGentsWithMoneyArray[i] = false;
                    m_bGentsWithMoneyArrayChange[i] = false;
                }
            }
        }
        if (m_Gentleman != null)
        {
            for(int i = 0; i < m_Gentleman.Length; ++i)
            {
                Destroy(m_Gentleman[i].m_goGentleman);
            }
        }
    }

    /// <summary>
    /// Handles a click on a figure; the parameter is the figure's current index as kept by the
    /// swaps in Update.
    /// </summary>
    public override void ButtonDown(string strIdent, string strCallbackParam)
    {
        // Set on any click, even outside the question phase; CleanupChallenge uses it to decide
        // whether to run the out-animations.
        m_bIsFirstChallengeStarted = true;
    
        if (m_iActGameState != (int)GameStates.request)
        {
            return;
        }

        int iCallbackParam;
        iCallbackParam = Convert.ToInt32(strCallbackParam);

        if (m_bGentsWithMoneyArray[iCallbackParam])
        {
            // A found egg has its change flag cleared, so clicking it again neither counts twice
            // nor ends the round.
            if(m_bGentsWithMoneyArrayChange[iCallbackParam] == false)
            {
                return;
            }

            m_Gentleman[iCallbackParam].m_goGentleman.renderer.material.SetTexture("_MainTex", m_TexEgg);
            ButtonScript goButton = ((ButtonScript)m_Gentleman[iCallbackParam].m_goGentleman.GetComponent("ButtonScript"));
            goButton.ChangeTextureSet(m_TexEgg, m_TexEgg, m_TexEgg);
            m_bGentsWithMoneyArrayChange[iCallbackParam] = false;
            // m_iNumEgg is reloaded in NextChallenge, so counting it down here affects only this
            // round; with two eggs, the second find reaches zero and ends the round as correct.
            m_iNumEgg--;
            SoundManager.Play ("bg_sfx_28_tg_chicken");
            if(m_iNumEgg <= 0)
            {
                SwitchToEndState(true);
            }
        }
        else
        {
            // A click on an empty figure reveals it and ends the round as wrong at once, however
            // many eggs were already found.
            m_Gentleman[iCallbackParam].m_goGentleman.renderer.material.SetTexture("_MainTex", m_TexEmpty);
            ButtonScript goButton = ((ButtonScript)m_Gentleman[iCallbackParam].m_goGentleman.GetComponent("ButtonScript"));
            goButton.ChangeTextureSet(m_TexEmpty, m_TexEmpty, m_TexEmpty);
            if(m_TimerScript != null)
            {
                m_TimerScript.StopTimer();
            }
            SwitchToEndState(false);
        }
    }

    public override void ButtonRelease(string strIdent, string strCallbackParam)
    {
    }

    /// <summary>
    /// Stops the walking sound and, once a click has set m_bIsFirstChallengeStarted, plays the text
    /// and figure out-animations, indexed by slot as in IntroAnimation.
    /// </summary>
    public override void CleanupChallenge(float fTime)
    {
        SoundManager.StopSound ("bg_sfx_30_tg_walk");
        
        if(m_bIsFirstChallengeStarted)
        {
            m_FadeOutText.StartAnimation();
            m_ScaleOutText.StartAnimation();
            m_Text.renderer.enabled = false;

            for(int i=0;i<=m_PositionList.Count-1;i++)
            {
                AnimationOutArray[m_PositionList[i]-1].m_AnimationObject = m_Gentleman[i].m_goGentleman.transform;
                AnimationOutArray[m_PositionList[i]-1].StartAnimation();
            }
        }
    }

    /// <summary>
    /// Sets each button's texture set from its current egg flag, which follows the figure through
    /// the swaps, so the eggs show where the figures ended up.
    /// </summary>
    public override void ShowAnswers()
    {
        for (int i = 0; i < m_Gentleman.Length; ++i)
        {
            ButtonScript goButton = ((ButtonScript)m_Gentleman[i].m_goGentleman.GetComponent("ButtonScript"));
            if (this.m_bGentsWithMoneyArray[i])
            {
                goButton.ChangeTextureSet(m_TexEgg, m_TexEgg, m_TexEgg);
            }
            else
            {
                goButton.ChangeTextureSet(m_TexEmpty, m_TexEmpty, m_TexEmpty);
            }
        }
    }

    /// <summary>
    /// Diese Funktion wird aufgerufen wenn die Pausentaste benutzt wird und der Sound gestoppt werden soll.
    /// </summary>
    public override void StopLoopingSounds()
    {
        SoundManager.StopSound ("bg_sfx_30_tg_walk");
    }
}
