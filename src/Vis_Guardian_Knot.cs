/*
 * Runs a rope-choosing round in Unity. For the current difficulty it reads a rope count and a
 * texture-index range, spawns numbered buttons, shows one randomly placed string with a correct
 * texture among strings with false textures, and scores the button the player presses. PrepareGame
 * builds five Guardian_Slot texture pools, one per string in m_aStrings, and starts the first
 * round. Each round runs NextChallenge, which calls CleanUp, ProduceButtons, ProduceKnot and
 * IntroAnimation in that order. ProduceKnot returns the winning button index, kept in
 * m_iCorrectRope. ButtonDown compares the pressed button's ident with that index and accepts one
 * answer per round through m_bMyInputPossible.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/*
* This script provides controllable mesh-planes, which shows strings.
* Each slot draws its textures at random from a pool and refills the pool once all of them have been shown,
* or once the limits change.
*/
public class Vis_Guardian_Knot : GameLogicBase
{
    /// <summary>
    /// Holds a spawned button and the parts found under it. Being a struct, entries in m_aButton
    /// are changed in place through m_aButton[i].field; copying one into a local and editing that
    /// copy would leave the array untouched.
    /// </summary>
    public struct Buttons
    {
        public AnimFading m_ButtonFadeInScript;
        public AnimScaling m_ButtonScaleInScript;
        public AnimFading m_ButtonFadeOutScript;
        public AnimScaling m_ButtonScaleOutScript;
        public Transform m_ButtonText;
        public Transform m_Button;
    }

    /// <summary>
    /// Paired correct and false texture sets per string slot; PrepareGame hands pair N to
    /// m_Slot[N-1]. GetRope indexes these with numbers from the configured LowerLimit/UpperLimit
    /// range, so each array needs at least UpperLimit entries.
    /// </summary>
    public Texture[] m_Slot1RopesCorrect;
    public Texture[] m_Slot1RopesFalse;
    public Texture[] m_Slot2RopesCorrect;
    public Texture[] m_Slot2RopesFalse;
    public Texture[] m_Slot3RopesCorrect;
    public Texture[] m_Slot3RopesFalse;
    public Texture[] m_Slot4RopesCorrect;
    public Texture[] m_Slot4RopesFalse;
    public Texture[] m_Slot5RopesCorrect;
    public Texture[] m_Slot5RopesFalse;

    /// <summary>
    /// Spawn positions for buttons: ProduceButtons uses m_AncorButtonThree for three buttons,
    /// m_AncorButtonFour for four and this array for five, indexed by button number, so each needs
    /// at least that many entries.
    /// </summary>
    public Transform[] m_AncorButton;
    public Transform[] m_AncorButtonThree;
    public Transform[] m_AncorButtonFour;
    public Transform m_ButtonPrefab;
    public Texture[] m_ButtonTex;
    private Transform[] m_ButtonList;

    /// <summary>
    /// One textured plane per slot, indexed like m_Slot. ProduceKnot textures and shows the ones in
    /// play; CleanUp hides and clears every one that has a texture.
    /// </summary>
    public Transform[] m_aStrings;

    /// <summary>
    /// Five pools, created in PrepareGame and reused across rounds, so the indices still left in
    /// each pool carry over from one round to the next.
    /// </summary>
    private Guardian_Slot[] m_Slot;
    /// <summary>
    /// Keeps, per string slot, the not-yet-shown indices into its correct and false texture arrays,
    /// so within one range each texture is shown once before any repeats.
    /// </summary>
    public class Guardian_Slot
    {// Array of all guardian slots. Provide all correct and false textures. Number of ropes is dependent on difficulty.
        public Texture[] m_SlotRopeCorrect;
        public Texture[] m_SlotRopeFalse;
        public List<int> m_SlotRopesCorrectVisited;
        public List<int> m_SlotRopesFalseVisited;
        public int m_iEasyRopes;
        public int m_iMediumRopes;
        public int m_iHardRopes;
        /// <summary>
        /// Set by ProduceKnot once the slot has its texture for this round, so the false-texture
        /// loop skips it; ProduceKnot clears it on all five slots first.
        /// </summary>
        public bool m_bIsSet;
        /// <summary>
        /// Limits the pools were last filled with; both start at 0, and GetRope refills when the
        /// requested limits differ from these.
        /// </summary>
        public int m_iLowerLimit;
        public int m_iUpperLimit;

        public Guardian_Slot(Texture[] correctRopeTex, Texture[] falseRopeTex, int iEasyRopes, int iMediumRopes, int iHardRopes)
        {
            m_SlotRopeCorrect = new Texture[correctRopeTex.Length];
            // The slot keeps a reference to the caller's array, since arrays are reference types.
            m_SlotRopeCorrect = correctRopeTex;
            m_SlotRopeFalse = new Texture[falseRopeTex.Length];
            m_SlotRopeFalse = falseRopeTex;
            m_iEasyRopes = iEasyRopes;
            m_iMediumRopes = iMediumRopes;
            m_iHardRopes = iHardRopes;
            m_SlotRopesCorrectVisited = new List<int>();
            m_SlotRopesFalseVisited = new List<int>();
            m_bIsSet = false;
        }
        /// <summary>
        /// Replaces the chosen pool with every index from iLowerLimit up to but not including
        /// iUpperLimit; limits 2 and 5 give [2, 3, 4]. It stores the limits for both pools even
        /// when only one pool is refilled.
        /// </summary>
        public void FillVisitedRopes(bool bCorrectRopes, int iLowerLimit, int iUpperLimit)
        {// insert into list of all possible ropes
            m_iLowerLimit = iLowerLimit;
            m_iUpperLimit = iUpperLimit;
            if (bCorrectRopes){
                m_SlotRopesCorrectVisited = new List<int>();
                for (int i = iLowerLimit; i < iUpperLimit; i++){
                    m_SlotRopesCorrectVisited.Add(i);
                }
            }
            else{
                m_SlotRopesFalseVisited = new List<int>();
                for (int i = iLowerLimit; i < iUpperLimit; i++){
                    m_SlotRopesFalseVisited.Add(i);
                }
            }
        }
        /// <summary>
        /// Draws a random texture index without repeats. Once a pool is empty, or the limits
        /// change, it is refilled from [iLowerLimit, iUpperLimit). Each index in the range must be
        /// a valid position in the matching texture array.
        /// </summary>
        public Texture GetRope(bool bCorrectRope, int iLowerLimit, int iUpperLimit)
        {// get and remove visited textures from list
            Texture m_CurTexture = null;
            // Both pools are refilled here, whichever kind is requested, when empty or when the
            // limits have changed with the level. An empty range (lower >= upper) leaves the pool
            // empty, and the indexing below then fails.
            bool bNewLimits = iLowerLimit != m_iLowerLimit || iUpperLimit != m_iUpperLimit;
            // bNewLimits is taken before either refill: the first FillVisitedRopes call already
            // stores the new limits, so comparing again here would skip refilling the false pool.
            if(m_SlotRopesCorrectVisited.Count <= 0 || bNewLimits){
                 FillVisitedRopes(true, iLowerLimit, iUpperLimit);
            }
            if(m_SlotRopesFalseVisited.Count <= 0 || bNewLimits){
                FillVisitedRopes(false, iLowerLimit, iUpperLimit);
            }
            // The draw is a position in the pool list, not a texture index; it must fall below the
            // pool's Count for the lookup below.
            int iRandomNo = 0;
            if (bCorrectRope){
                iRandomNo = HelperFunctions.GetRandomNumber(0, (m_SlotRopesCorrectVisited.Count));
            }
            else{
                iRandomNo = HelperFunctions.GetRandomNumber(0, (m_SlotRopesFalseVisited.Count));
            }
            if (bCorrectRope){
                // Example: pool [2, 3, 4] and draw 1 gives texture index 3; removing position 1
                // leaves [2, 4], so index 3 cannot come again until a refill.
                m_CurTexture = m_SlotRopeCorrect[m_SlotRopesCorrectVisited[iRandomNo]];
                m_SlotRopesCorrectVisited.RemoveAt(iRandomNo);
            }
            else{
                m_CurTexture = m_SlotRopeFalse[m_SlotRopesFalseVisited[iRandomNo]];
                m_SlotRopesFalseVisited.RemoveAt(iRandomNo);
            }
            return m_CurTexture;
        }
    }

    /// <summary>
    /// Entry and exit animations for the strings group and the goal; IntroAnimation starts the in
    /// pairs, CleanupChallenge the out pairs.
    /// </summary>
    public AnimFading m_FadeIn_Strings;
    public AnimScaling m_ScaleIn_Strings;
    public AnimFading m_FadeOut_Strings;
    public AnimScaling m_ScaleOut_Strings;
    public AnimFading m_FadeIn_Goal;
    public AnimScaling m_ScaleIn_Goal;
    public AnimFading m_FadeOut_Goal;
    public AnimScaling m_ScaleOut_Goal;
    private Buttons[] m_aButton;

    /// <summary>
    /// True only between NextChallenge and the first accepted press.
    /// </summary>
    private bool m_bMyInputPossible = false;
    /// <summary>
    /// Button index, not slot index, of the right answer; set by ProduceKnot.
    /// </summary>
    private int m_iCorrectRope;

    /// <summary>
    /// Texture-index range read once per round and passed to every GetRope call in that round.
    /// </summary>
    private int m_iConfigLowerLimit;
    private int m_iConfigUpperLimit;
    private bool m_bIsFirstChallengeStarted = false;

    private void Update()
    {

    }

    /// <summary>
    /// Only pauses the timer from the base class, when one is assigned.
    /// </summary>
    public override void Pause()
    {
        if (m_TimerScript != null)
        {
            m_TimerScript.PauseTimer();
        }
    }

    /// <summary>
    /// Counterpart of Pause; resumes the same timer if present.
    /// </summary>
    public override void Resume()
    {
        if (m_TimerScript != null)
        {
            m_TimerScript.ResumeTimer();
        }
    }

    /// <summary>
    /// Runs before the first round: sizes the button and slot arrays at five, matching the five
    /// strings, then builds the pools and starts a round.
    /// </summary>
    public override void PrepareGame()
    {
        // Buttons entries start as default structs with all references null; IntroAnimation,
        // CleanUp and CleanupChallenge rely on those null checks for buttons that were never
        // spawned.
        m_aButton = new Buttons[5];
        m_Slot = new Guardian_Slot[5];
        if (m_Slot1RopesCorrect == null || m_Slot1RopesFalse == null || m_Slot2RopesCorrect == null ||
            m_Slot2RopesFalse == null || m_Slot3RopesCorrect == null || m_Slot3RopesFalse == null ||
            m_Slot4RopesCorrect == null || m_Slot4RopesFalse == null || m_Slot5RopesCorrect == null ||
            m_Slot5RopesFalse == null)
        {
            Debug.Log("Prepare game: texture list null!");
        }
        // Vorbereitung der Lösungs-Slots
        m_Slot[0] = new Guardian_Slot(m_Slot1RopesCorrect, m_Slot1RopesFalse, 2, 2, 1);
        m_Slot[1] = new Guardian_Slot(m_Slot2RopesCorrect, m_Slot2RopesFalse, 2, 2, 1);
        m_Slot[2] = new Guardian_Slot(m_Slot3RopesCorrect, m_Slot3RopesFalse, 2, 2, 1);
        m_Slot[3] = new Guardian_Slot(m_Slot4RopesCorrect, m_Slot4RopesFalse, 2, 2, 1);
        m_Slot[4] = new Guardian_Slot(m_Slot5RopesCorrect, m_Slot5RopesFalse, 2, 2, 1);

        // Called last because ProduceKnot reads m_Slot, which must be filled by now.
        NextChallenge();
    }

    public override void StartGame()
    { }

    /// <summary>
    /// Starts a round. CleanUp must run before ProduceButtons, because it destroys the buttons
    /// stored in m_aButton before they are overwritten with new ones.
    /// </summary>
    public override void NextChallenge()
    {// prepare game
        CleanUp();
        m_bMyInputPossible = true;
        int iRopes = 0;

        // Read rope count
        iRopes = (Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty, "RopeCnt")));
        // Values come from the gameplay parameters for the current game and difficulty and are
        // converted to int.
        m_iConfigLowerLimit = Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty, "LowerLimit"));
        m_iConfigUpperLimit = Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty, "UpperLimit"));
        ProduceButtons(iRopes);
        if (m_aButton.Length > 0)
        {
            // Sets the first iRopes newly spawned buttons to their normal texture.
            for (int i = 0; i < iRopes; i++)
            {
                ButtonScript m_ButtonScript = (ButtonScript)m_aButton[i].m_Button.GetComponent("ButtonScript");
                m_ButtonScript.SetNormalTex();
            }
        }
        // ProduceKnot returns a button index, not a slot index; ButtonDown and ShowAnswers compare
        // against it.
        m_iCorrectRope = ProduceKnot(iRopes);
        IntroAnimation();
    }

    /// <summary>
    /// Plays the entry animations for strings and goal, then for each button entry whose four
    /// references are set; entries ProduceButtons did not fill stay null and are skipped.
    /// </summary>
    private void IntroAnimation()
    {
        m_FadeIn_Strings.StartAnimation();
        m_ScaleIn_Strings.StartAnimation();
        m_FadeIn_Goal.StartAnimation();
        m_ScaleIn_Goal.StartAnimation();

        for (int i = 0; i < m_aButton.Length; i++)
        {
            if (m_aButton[i].m_ButtonFadeInScript != null &&
                m_aButton[i].m_ButtonScaleInScript != null &&
                m_aButton[i].m_ButtonText != null &&
                m_aButton[i].m_Button != null)
            {
                m_aButton[i].m_ButtonFadeInScript.StartAnimation();
                m_aButton[i].m_ButtonScaleInScript.StartAnimation();
                m_aButton[i].m_Button.GetComponent<MeshRenderer>().renderer.enabled = true;
                m_aButton[i].m_ButtonText.GetComponent<MeshRenderer>().renderer.enabled = true;
            }
        }
    }

    /// <summary>
    /// Textures the strings for the current difficulty and returns which button is correct. The
    /// layout differs by difficulty: 1 and 2 use slots 1 to 3, 3 and 4 use slots 0, 1, 3 and 4, and
    /// 5 uses all five. Difficulty 0 returns 1 without texturing anything, and any other value
    /// returns -1.
    /// </summary>
    private int ProduceKnot(int iRopeCnt)
    {// produce configuration of trues and false. Final return is correct
        Texture m_CurTexture;

        int iFirstIndex = 0;
        // Clears last round's marks so every slot can take a texture again.
        for (int i = 0; i < 5; i++)
        {
            if (m_Slot[i] != null)
                m_Slot[i].m_bIsSet = false;
        }
        int iCorrectRope = -1;
        switch (m_iDifficulty)
        {
            case 0: // recognition - is not supposed to be used anymore, here for completness
                Debug.Log("ProduceKnot 0 difficulty");
                return 1;
            case 1: // remembering
                iFirstIndex = 1;
                // Maps the draw to a slot in three bands: below 33 picks slot 1, 33 to 65 slot 2,
                // the rest slot 3.
                int iRandomNo = HelperFunctions.GetRandomNumber(0, 99);
                if (iRandomNo < 33)
                    iCorrectRope = 1;
                else if (iRandomNo > 32 && iRandomNo < 66)
                    iCorrectRope = 2;
                else
                    iCorrectRope = 3;

                // The correct slot gets a texture from its correct pool and is marked set so the
                // loop below leaves it alone.
                m_CurTexture = m_Slot[iCorrectRope].GetRope(true, m_iConfigLowerLimit, m_iConfigUpperLimit);
                m_Slot[iCorrectRope].m_bIsSet = true;
                m_aStrings[iCorrectRope].renderer.material.SetTexture("_MainTex", m_CurTexture);
                m_aStrings[iCorrectRope].GetComponent<MeshRenderer>().renderer.enabled = true;
                m_aStrings[iCorrectRope].parent = m_RootObj.transform.Find("Strings");

                // Fills the other slots from 1 to iRopeCnt inclusive with false textures; a rope
                // count of 3 covers slots 1, 2 and 3. m_Slot[iRopeCnt] must exist, so the count
                // can be at most 4 here.
                for (int i = iFirstIndex; i <= iRopeCnt; i++)
                {
                    if (!m_Slot[i].m_bIsSet)
                    {
                        m_CurTexture = m_Slot[i].GetRope(false, m_iConfigLowerLimit, m_iConfigUpperLimit);
                        m_aStrings[i].renderer.material.SetTexture("_MainTex", m_CurTexture);
                        m_aStrings[i].GetComponent<MeshRenderer>().renderer.enabled = true;
                        m_aStrings[i].parent = m_RootObj.transform.Find("Strings");
                    }
                }

                // map slot index to button index
                iCorrectRope -= 1;
                // Example: slot 2 becomes button 1, which ProduceButtons labels "2".
                break;

            // Same steps as difficulty 1: correct slot among 1 to 3, false textures on the rest up
            // to iRopeCnt, then shifted down by one.
            case 2: //familiy
                iFirstIndex = 1;
                int iRandomNo2 = HelperFunctions.GetRandomNumber(0, 99);
                if (iRandomNo2 < 33)
                    iCorrectRope = 1;
                else if (iRandomNo2 > 32 && iRandomNo2 < 66)
                    iCorrectRope = 2;
                else
                    iCorrectRope = 3;

                m_CurTexture = m_Slot[iCorrectRope].GetRope(true, m_iConfigLowerLimit, m_iConfigUpperLimit);
                m_Slot[iCorrectRope].m_bIsSet = true;
                m_aStrings[iCorrectRope].renderer.material.SetTexture("_MainTex", m_CurTexture);
                m_aStrings[iCorrectRope].GetComponent<MeshRenderer>().renderer.enabled = true;
                m_aStrings[iCorrectRope].parent = m_RootObj.transform.Find("Strings");

                for (int i = iFirstIndex; i <= iRopeCnt; i++)
                {
                    if (!m_Slot[i].m_bIsSet)
                    {
                        m_CurTexture = m_Slot[i].GetRope(false, m_iConfigLowerLimit, m_iConfigUpperLimit);
                        m_aStrings[i].renderer.material.SetTexture("_MainTex", m_CurTexture);
                        m_aStrings[i].GetComponent<MeshRenderer>().renderer.enabled = true;
                        m_aStrings[i].parent = m_RootObj.transform.Find("Strings");
                    }
                }

                // map slot index to button index
                iCorrectRope -= 1;
                break;
            case 3:
                iFirstIndex = 0;
                // Marking slot 2 before any draw keeps it out of both the correct pick and the
                // false loop, so this method neither textures nor shows the middle string.
                m_Slot[2].m_bIsSet = true; // mitte ist immmer gleich
                // Four bands over the draw: below 26 slot 0, 26 to 50 slot 1, 51 to 75 slot 3, the
                // rest slot 4. Slot 2 is never correct.
                int iRandomNo3 = HelperFunctions.GetRandomNumber(0, 100);
                if (iRandomNo3 < 26)
                    iCorrectRope = 0;
                else if (iRandomNo3 > 25 && iRandomNo3 < 51)
                    iCorrectRope = 1;
                else if (iRandomNo3 > 50 && iRandomNo3 < 76)
                    iCorrectRope = 3;
                else
                    iCorrectRope = 4;

                m_CurTexture = m_Slot[iCorrectRope].GetRope(true, m_iConfigLowerLimit, m_iConfigUpperLimit);
                m_aStrings[iCorrectRope].renderer.material.SetTexture("_MainTex", m_CurTexture);
                m_aStrings[iCorrectRope].GetComponent<MeshRenderer>().renderer.enabled = true;
                m_aStrings[iCorrectRope].parent = m_RootObj.transform.Find("Strings");
                m_Slot[iCorrectRope].m_bIsSet = true;

                // Inclusive bound again: a rope count of 4 walks slots 0 to 4, skipping slot 2 and
                // the correct slot.
                for (int i = iFirstIndex; i <= iRopeCnt; i++)
                {
                    if (!m_Slot[i].m_bIsSet)
                    {
                        m_CurTexture = m_Slot[i].GetRope(false, m_iConfigLowerLimit, m_iConfigUpperLimit);
                        m_aStrings[i].renderer.material.SetTexture("_MainTex", m_CurTexture);
                        m_aStrings[i].GetComponent<MeshRenderer>().renderer.enabled = true;
                        m_aStrings[i].parent = m_RootObj.transform.Find("Strings");
                    }
                }

                // map slot index to button index
                if (iCorrectRope > 1)
                    iCorrectRope -= 1;
                // Slot 2 has no button, so slots 3 and 4 move down to buttons 2 and 3 while slots
                // 0 and 1 keep their numbers. For example, slot 3 becomes button 2, labeled "3".
                break;
            // Same as difficulty 3, except that the correct slot is marked before its texture is
            // set rather than after.
            case 4:
                iFirstIndex = 0;
                m_Slot[2].m_bIsSet = true; // mitte ist immmer gleich
                int iRandomNo4 = HelperFunctions.GetRandomNumber(0, 100);
                if (iRandomNo4 < 26)
                    iCorrectRope = 0;
                else if (iRandomNo4 > 25 && iRandomNo4 < 51)
                    iCorrectRope = 1;
                else if (iRandomNo4 > 50 && iRandomNo4 < 76)
                    iCorrectRope = 3;
                else
                    iCorrectRope = 4;

                m_CurTexture = m_Slot[iCorrectRope].GetRope(true, m_iConfigLowerLimit, m_iConfigUpperLimit);
                m_Slot[iCorrectRope].m_bIsSet = true;
                m_aStrings[iCorrectRope].renderer.material.SetTexture("_MainTex", m_CurTexture);
                m_aStrings[iCorrectRope].GetComponent<MeshRenderer>().renderer.enabled = true;
                m_aStrings[iCorrectRope].parent = m_RootObj.transform.Find("Strings");

                for (int i = iFirstIndex; i <= iRopeCnt; i++)
                {
                    if (!m_Slot[i].m_bIsSet)
                    {
                        m_CurTexture = m_Slot[i].GetRope(false, m_iConfigLowerLimit, m_iConfigUpperLimit);
                        m_aStrings[i].renderer.material.SetTexture("_MainTex", m_CurTexture);
                        m_aStrings[i].GetComponent<MeshRenderer>().renderer.enabled = true;
                        m_aStrings[i].parent = m_RootObj.transform.Find("Strings");
                    }
                }
                // map slot index to button index
                if (iCorrectRope > 1)
                    iCorrectRope -= 1;
                break;

            case 5:
                iFirstIndex = 0;
                // Five equal bands of 20: below 21 slot 0, 21 to 40 slot 1, 41 to 60 slot 2, 61 to
                // 80 slot 3, the rest slot 4.
                int iRandomNo5 = HelperFunctions.GetRandomNumber(0, 100);
                if (iRandomNo5 < 21)
                    iCorrectRope = 0;
                else if (iRandomNo5 > 20 && iRandomNo5 < 41)
                    iCorrectRope = 1;
                else if (iRandomNo5 > 40 && iRandomNo5 < 61)
                    iCorrectRope = 2;
                else if (iRandomNo5 > 60 && iRandomNo5 < 81)
                    iCorrectRope = 3;
                else
                    iCorrectRope = 4;

                m_CurTexture = m_Slot[iCorrectRope].GetRope(true, m_iConfigLowerLimit, m_iConfigUpperLimit);
                m_aStrings[iCorrectRope].renderer.material.SetTexture("_MainTex", m_CurTexture);
                m_aStrings[iCorrectRope].GetComponent<MeshRenderer>().renderer.enabled = true;
                // parentring to the moving strings, so they don't crash into each other
                m_aStrings[iCorrectRope].parent = m_RootObj.transform.Find("Strings");
                m_Slot[iCorrectRope].m_bIsSet = true;

                // Unlike the other cases the bound is exclusive, so a rope count of 5 covers slots
                // 0 to 4.
                for (int i = iFirstIndex; i < iRopeCnt; i++)
                {
                    if (!m_Slot[i].m_bIsSet)
                    {
                        m_CurTexture = m_Slot[i].GetRope(false, m_iConfigLowerLimit, m_iConfigUpperLimit);
                        m_aStrings[i].renderer.material.SetTexture("_MainTex", m_CurTexture);
                        m_aStrings[i].GetComponent<MeshRenderer>().renderer.enabled = true;
                        m_aStrings[i].parent = m_RootObj.transform.Find("Strings");
                    }
                }
                // No mapping step: with five buttons, slot index and button index are the same.
                break;
        }

        // Stays -1 for a difficulty outside 0 to 5.
        return (iCorrectRope);
    }

    /// <summary>
    /// Spawns iButtonCnt copies of the prefab. The switch is on the total count, not on i, so one
    /// anchor array serves the whole row; counts 3, 4 and 5 each have their own.
    /// </summary>
    private void ProduceButtons(int iButtonCnt)
    {
        for (int i = 0; i < iButtonCnt; i++)
        {
            switch (iButtonCnt)
            {
                case 3:
                    m_aButton[i].m_Button = (Transform)Instantiate(m_ButtonPrefab, m_AncorButtonThree[i].position, m_ButtonPrefab.rotation);
                    // Children are looked up by name, so the prefab must contain TextTransform and
                    // the four animation children named below.
                    m_aButton[i].m_ButtonText = m_aButton[i].m_Button.Find("TextTransform");
                    m_aButton[i].m_Button.parent = m_RootObj.transform;
                    m_aButton[i].m_ButtonFadeInScript = m_aButton[i].m_Button.Find("AnimFadeIn_Button").GetComponent<AnimFading>();
                    m_aButton[i].m_ButtonScaleInScript = m_aButton[i].m_Button.Find("AnimScaleIn_Button").GetComponent<AnimScaling>();
                    m_aButton[i].m_ButtonFadeOutScript = m_aButton[i].m_Button.Find("AnimFadeOut_Button").GetComponent<AnimFading>();
                    m_aButton[i].m_ButtonScaleOutScript = m_aButton[i].m_Button.Find("AnimScaleOut_Button").GetComponent<AnimScaling>();

                    TextMesh m_ButtonTextMesh = (TextMesh)m_aButton[i].m_ButtonText.GetComponent("TextMesh");
                    m_ButtonTextMesh.text = "";
                    // Labels are 1-based while the ident set after the switch is 0-based: the
                    // third button reads "3" and reports "2".
                    m_ButtonTextMesh.text = Convert.ToString((i + 1));
                    break;
                case 4:
                    m_aButton[i].m_Button = (Transform)Instantiate(m_ButtonPrefab, m_AncorButtonFour[i].position, m_ButtonPrefab.rotation);
                    m_aButton[i].m_ButtonText = m_aButton[i].m_Button.Find("TextTransform");
                    m_aButton[i].m_ButtonFadeInScript = m_aButton[i].m_Button.Find("AnimFadeIn_Button").GetComponent<AnimFading>();
                    m_aButton[i].m_ButtonScaleInScript = m_aButton[i].m_Button.Find("AnimScaleIn_Button").GetComponent<AnimScaling>();
                    m_aButton[i].m_ButtonFadeOutScript = m_aButton[i].m_Button.Find("AnimFadeOut_Button").GetComponent<AnimFading>();
                    m_aButton[i].m_ButtonScaleOutScript = m_aButton[i].m_Button.Find("AnimScaleOut_Button").GetComponent<AnimScaling>();
                    TextMesh m_ButtonTextMesh2 = (TextMesh)m_aButton[i].m_ButtonText.GetComponent("TextMesh");
                    m_ButtonTextMesh2.text = "";
                    m_ButtonTextMesh2.text = Convert.ToString((i + 1));
                    m_aButton[i].m_Button.parent = m_RootObj.transform;
                    break;
                case 5:
                    m_aButton[i].m_Button = (Transform)Instantiate(m_ButtonPrefab, m_AncorButton[i].position, m_ButtonPrefab.rotation);
                    m_aButton[i].m_ButtonText = m_aButton[i].m_Button.Find("TextTransform");
                    m_aButton[i].m_Button.parent = m_RootObj.transform;
                    m_aButton[i].m_ButtonFadeInScript = m_aButton[i].m_Button.Find("AnimFadeIn_Button").GetComponent<AnimFading>();
                    m_aButton[i].m_ButtonScaleInScript = m_aButton[i].m_Button.Find("AnimScaleIn_Button").GetComponent<AnimScaling>();
                    m_aButton[i].m_ButtonFadeOutScript = m_aButton[i].m_Button.Find("AnimFadeOut_Button").GetComponent<AnimFading>();
                    m_aButton[i].m_ButtonScaleOutScript = m_aButton[i].m_Button.Find("AnimScaleOut_Button").GetComponent<AnimScaling>();
                    TextMesh m_ButtonTextMesh3 = (TextMesh)m_aButton[i].m_ButtonText.GetComponent("TextMesh");
                    m_ButtonTextMesh3.text = "";
                    m_ButtonTextMesh3.text = Convert.ToString((i + 1));
                    break;
            }
            // The ident is the button's array index as a string, which ButtonDown parses back to
            // compare with m_iCorrectRope; the callback routes presses to this component.
            ButtonScript m_ButtonScript = (ButtonScript)m_aButton[i].m_Button.GetComponent("ButtonScript");
            m_ButtonScript.m_strIdent = Convert.ToString(i);
            m_ButtonScript.m_CallbackComponent = this;
        }
    }

    /// <summary>
    /// Destroys each button left from the last round; on the first call every entry is a default
    /// struct, so nothing is destroyed. The entries keep their references afterwards, since nothing
    /// here resets them.
    /// </summary>
    private void CleanUp()
    {
        for (int i = 0; i < m_aButton.Length; i++)
        {
            if (m_aButton[i].m_Button != null)
            {
                MonoBehaviour.Destroy(m_aButton[i].m_Button.gameObject);
            }
        }
        // Hides and clears each string that currently has a main texture, so strings unused in the
        // next layout don't keep last round's image; every m_aStrings entry must be non-null.
        for (int i = 0; i < m_aStrings.Length; i++)
        {
            if (m_aStrings[i].renderer.material.GetTexture("_MainTex") != null)
            {
                m_aStrings[i].GetComponent<MeshRenderer>().renderer.enabled = false;
                m_aStrings[i].renderer.material.mainTexture = null;
            }
        }
    }

    /// <summary>
    /// Plays the exit animations for strings, goal and buttons, but only once ButtonDown has been
    /// called at least once. The flag is never cleared in this class, so every later round
    /// animates.
    /// </summary>
    public override void CleanupChallenge(float fTime)
    {
        if (m_bIsFirstChallengeStarted)
        {
            m_FadeOut_Strings.StartAnimation();
            m_ScaleOut_Strings.StartAnimation();
            m_FadeOut_Goal.StartAnimation();
            m_ScaleOut_Goal.StartAnimation();

            for (int i = 0; i < m_aButton.Length; i++)
            {
                if (m_aButton[i].m_ButtonFadeOutScript != null &&
                    m_aButton[i].m_ButtonScaleOutScript != null)
                {
                    m_aButton[i].m_ButtonFadeOutScript.StartAnimation();
                    m_aButton[i].m_ButtonScaleOutScript.StartAnimation();
                }
            }
        }
    }

    /// <summary>
    /// Handles a button press; the first accepted press blocks further input until NextChallenge
    /// sets m_bMyInputPossible again.
    /// </summary>
    public override void ButtonDown(string strIdent, string strCallbackParam)
    {
        // Set before the input check, so even an ignored press enables the exit animations in
        // CleanupChallenge.
        m_bIsFirstChallengeStarted = true;
        if (!m_bMyInputPossible)
        {
            return;
        }

        // Could only be right, because CallbackComponent = this
        if (m_iCorrectRope == Convert.ToInt32(strIdent))
        {
            // Correct answer: report success, mark the pressed button as true and stop the timer.
            m_bMyInputPossible = false;
            ChallengeCompleted(true, true);
            ButtonScript m_ButtonScript = (ButtonScript)m_aButton[Convert.ToInt32(strIdent)].m_Button.GetComponent("ButtonScript");
            m_ButtonScript.SetTrueFalseTex(true);
            if (m_TimerScript != null)
            {
                m_TimerScript.StopTimer();
            }
        }
        else
        {
            // Wrong answer: report failure, mark the pressed button false and the correct one
            // true, so the player sees both.
            m_bMyInputPossible = false;
            ChallengeCompleted(false, true);
            ButtonScript m_ButtonScript = (ButtonScript)m_aButton[Convert.ToInt32(strIdent)].m_Button.GetComponent("ButtonScript");
            m_ButtonScript.SetTrueFalseTex(false);
            ButtonScript m_ButtonScript2 = (ButtonScript)m_aButton[m_iCorrectRope].m_Button.GetComponent("ButtonScript");
            m_ButtonScript2.SetTrueFalseTex(true);
            if (m_TimerScript != null)
            {
                m_TimerScript.StopTimer();
            }
        }
    }

    // no need for ButtonUp
    public override void ButtonRelease(string strIdent, string strParam)
    { }

    /// <summary>
    /// Relies on m_iCorrectRope holding a button index from the latest ProduceKnot call.
    /// </summary>
    public override void ShowAnswers()
    {
        // Displays only the correct button as correct.
        ButtonScript m_ButtonScript = (ButtonScript)m_aButton[m_iCorrectRope].m_Button.GetComponent("ButtonScript");
        m_ButtonScript.SetTrueFalseTex(true);
    }
}
