/*
 * A same-colour clearing game on a 10×10 board of boxes. Hovering a box flood-fills its group of
 * orthogonally touching boxes of the same colour, makes the group blink and previews the points it
 * would earn. Pressing the box removes that group, adds those points to the score, plays splatter
 * effects and drops the boxes above into the gaps. Update does the timed follow-up steps. It
 * destroys the removed objects after 0.3 s, shifts emptied columns left after 0.5 s, and exits 3 s
 * after the game ends. EndGame runs once the board is completely empty. It stores the score and
 * shows the final message, highscore and trophy.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BrainstormGameLogic : GameLogicBase
{

    /// <summary>
    /// Colour indices that select entries of m_ColorTextures; the flood fill treats two boxes as
    /// matching only when these stored values are equal.
    /// </summary>
    private const int BLUE = 0;
    private const int GREEN = 1;
    private const int RED = 2;
    private const int YELLOW = 3;

    /// <summary>
    /// Component names passed to GetComponent(string) and GameObject.Find, so they must match the
    /// scene's script and object names exactly.
    /// </summary>
    private const string BUTTON_SCRIPT = "ButtonScript";
    private const string WS_PROFILE_HANDLER = "WS_ProfileHandler";

    /* INGAME TEXTS */
    private const string BRAINSTORM_IDENT = "02_casual_brainstorm";
    private const string WS_CONTROL_CENTER = "WS_ControlCenter";

    /*TROPHYS*/
    private const int TROPHY_GAMESCORE_BRONZE = 3000; // Bronze >= 3k
    private const int TROPHY_GAMESCORE_SILVER = 6000; // Silber >= 6k 
    private const int TROPHY_GAMESCORE_GOLD = 8500; // Gold >= 8,5k

    //Menus
    public Transform[] m_GamePositions;
    /// <summary>
    /// Template cloned for all 100 cells during setup and then destroyed, so it cannot be reused
    /// after PrepareGame.
    /// </summary>
    public GameObject m_InstanceBox;
    public Texture[] m_ColorTextures;
    public TextMesh m_Title;

    public TextMesh m_TextCombo;
    public TextMesh m_TextScore;

    public TextMesh m_DisplayCombo;
    public TextMesh m_DisplayScore;
    public TextMesh m_DisplayHighscore1st;
    public TextMesh m_DisplayHighscore2nd;
    public TextMesh m_DisplayHighscore3rd;

    public AnimScaling m_AnimScaleInCombo;
    public AnimScaling m_AnimScaleOutCombo;
    public AnimRotation m_AnimRotateScoreChange;
    public AnimFading m_AnimFadeInEnd;
    public AnimFading m_AnimFadeOutEnd;
    public AnimScaling m_AnimScaleInEnd;
    public AnimScaling m_AnimScaleOutEnd;

    //highscore
    public Texture m_HighscoreTexture;
    public Texture[] m_TrophyTextures;
    public GameObject m_HighscoreIcon;
    public TextMesh m_HighscoreText;

    //final message
    private const string FINAL_MESSAGE0 = "final_msg_0";
    private const string FINAL_MESSAGE1 = "final_msg_1";
    private const string FINAL_MESSAGE2 = "final_msg_2";
    private const string FINAL_MESSAGE3 = "final_msg_3";
    private const string FINAL_MESSAGE4 = "final_msg_4";
    private const int FINAL_MESSAGE_SCORE0 = 1000;
    private const int FINAL_MESSAGE_SCORE1 = 2000;
    private const int FINAL_MESSAGE_SCORE2 = 3000;
    private const int FINAL_MESSAGE_SCORE3 = 4000;
    private const int FINAL_MESSAGE_SCORE4 = 5000;
    public GameObject m_FinalMessageBox;
    public TextMesh m_FinalMessageText;

    public AnimScaling m_AnimScaleInHighscore;
    public AnimFading m_AnimFadeInHighscore;
    public AnimRotation m_AnimRotateHighscore;
	
	/// <summary>
	/// Accumulates time since columns were queued for a left shift; DoLeftShifts resets it to zero.
	/// </summary>
	double m_deltaTime;
    //GameField
    BrainstormBox[,] m_GameField = new BrainstormBox[10, 10];
    /// <summary>
    /// Group found by the last GetConnectedBoxes call; hover highlighting, scoring, removal and the
    /// blinking in Update all read this list.
    /// </summary>
    List<BrainstormBox> connectedBoxList = new List<BrainstormBox>();
    /// <summary>
    /// Boxes already taken off the board whose GameObjects wait for DestroyBoxes when the input
    /// block ends.
    /// </summary>
    List<BrainstormBox> destroyList = new List<BrainstormBox>();
    /// <summary>
    /// X indices of columns that RefreshGameField found completely empty; a non-empty list makes
    /// Update run DoLeftShifts.
    /// </summary>
    List<int> m_LeftShiftList = new List<int>();

    int m_Score = 0;
    double m_EndTimeCounter;
    bool m_GameIsFinished = false;
    /// <summary>
    /// Set by ButtonDown; while true, further presses are ignored until Update has counted
    /// m_UserInputBlockTimer past 0.3 s.
    /// </summary>
    bool m_UserInputIsBlocked = false;
    double m_UserInputBlockTimer;
    bool m_MouseIsOverElement;
    /// <summary>
    /// Time left before the score-up sound is stopped; set from the score rotation animation's
    /// duration.
    /// </summary>
    float m_fSoundTimer;
    WS_ControlCenter m_ControlCenter;

    public BrainstormGameLogic()
    {

    }

    /// <summary>
    /// Builds the board and the static texts, shows the stored top three scores, and caches the
    /// control center if one exists.
    /// </summary>
    public override void PrepareGame()
    {
        SetupGameBrainstormBoxes();
        LoadHighscores();

        GameObject CC = HelperFunctions.GetControlCenterObj();
        if (CC != null)
        {
            m_ControlCenter = (WS_ControlCenter)CC.GetComponent(WS_CONTROL_CENTER);
        }


    }

    /// <summary>
    /// Turns off the base class timer display and its default start-up.
    /// </summary>
    public override void StartGame()
    {
        m_bTimerDisp = false;
        m_bTimerDefaultStartUp = false;
    }

    public override void Pause()
    {


    }
    public override void Resume()
    {


    }

    public override void NextChallenge()
    {

    }

    public override void ButtonRelease(string strIdent, string strCallbackParam)
    {
    }

    /// <summary>
    /// The callback parameter is "x,y" as written by setup and the move methods. The order matters:
    /// the group must be found before RemoveCurrentBoxes nulls its cells, and RefreshGameField
    /// needs those nulls to drop the boxes above.
    /// </summary>
    public override void ButtonDown(string strIdent, string strCallbackParam)
    {
        if (m_UserInputIsBlocked) return;

        if (strIdent == "brainstormBox")
        {
            string[] indices = strCallbackParam.Split(',');

            GetConnectedBoxes(Convert.ToInt32(indices[0]), Convert.ToInt32(indices[1]));
            RemoveCurrentBoxes();
            RefreshGameField();

            // Blocks input until Update clears the flag after 0.3 s and destroys the boxes that
            // were just removed.
            m_UserInputIsBlocked = true;
        }

    }

    /// <summary>
    /// Finds the hovered box's group, starts its blinking and shows the points that pressing now
    /// would add.
    /// </summary>
    public override void MouseEnter(string strIdent, string strCallbackParam)
    {
        if (strIdent == "brainstormBox")
        {
            m_MouseIsOverElement = true;
            string[] indices = strCallbackParam.Split(',');

            GetConnectedBoxes(Convert.ToInt32(indices[0]), Convert.ToInt32(indices[1]));
            HighlightCurrentBoxes();
            m_AnimScaleInCombo.StartAnimation();
            // Same formula as RemoveCurrentBoxes, (10 + (n - 1) * 5) * n: one box gives 10, three
            // give 60, five give 150.
            m_DisplayCombo.text = ((10 + (connectedBoxList.Count - 1) * 5) * connectedBoxList.Count).ToString();
        }
    }
    /// <summary>
    /// Clears the whole highlight instead of only the last group. Every remaining box stops
    /// blinking and has its IconPlane alpha set back to 0.
    /// </summary>
    public override void MouseLeave(string strIdent, string strCallbackParam)
    {

        if (strIdent == "brainstormBox")
        {
            m_MouseIsOverElement = false;
            m_AnimScaleOutCombo.StartAnimation();
            m_DisplayCombo.text = "";

            for (int x = 0; x < 10; x++)
            {
                for (int y = 0; y < 10; y++)
                {
                    if (m_GameField[x, y] != null)
                    {
                        Transform animBlink = m_GameField[x, y].m_BoxObject.transform.Find("AnimFade_Blinking");
                        AnimFading fading = (AnimFading)animBlink.GetComponent("AnimFading");
                        fading.StopAnimation();

                        Transform colored = m_GameField[x, y].m_BoxObject.transform.Find("IconPlane");
                        Color c = colored.renderer.material.color;
                        c.a = 0;
                        colored.renderer.material.color = c;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Destroys every box object still stored on the board; called at the end of EndGame.
    /// </summary>
    public void Cleanup()
    {
        for (int x = 0; x < 10; x++)
        {
            for (int y = 0; y < 10; y++)
            {
                if (m_GameField[x, y] != null)
                {
                    Destroy(m_GameField[x, y].m_BoxObject);
                }
            }
        }
    }

    public override void CleanupChallenge(float fFadeoutTime)
    {
        
    }
    
    /// <summary>
    /// Runs every frame through the steps that depend on time: input unblock and box destruction,
    /// group blinking, delayed left shift, end-of-game countdown and the score sound timer.
    /// </summary>
    void Update()
    {
        if (m_UserInputIsBlocked)
        {
            // The removed boxes stay alive for 0.3 s so their splatter and explode animations can
            // play before DestroyBoxes removes them.
            if (m_UserInputBlockTimer < 0.3)
            {
                m_UserInputBlockTimer += Time.deltaTime;
            }
           
            else
            {
                m_UserInputBlockTimer = 0;
                m_UserInputIsBlocked = false;
                DestroyBoxes();
            }
        }

        // Restarts any blink animation that has finished, so the hovered group keeps blinking
        // while the pointer stays over a box.
        if (connectedBoxList.Count > 0 && !m_GameIsFinished && m_MouseIsOverElement)
        {
            foreach (BrainstormBox box in connectedBoxList)
            {
                Transform animBlink = box.m_BoxObject.transform.Find("AnimFade_Blinking");
                AnimFading fading = (AnimFading)animBlink.GetComponent("AnimFading");
                if(!fading.IsAnimating())
                {
                    fading.StartAnimation();
                }
            }
        }

        if (m_LeftShiftList.Count > 0)
        {
            m_deltaTime += Time.deltaTime;

            // A delay of half a second before the shift, so boxes start falling before the columns
            // slide left.
            if (m_deltaTime > 0.5 && m_LeftShiftList.Count > 0)
            {
                DoLeftShifts();
            }
        }

        // For 3 s after EndGame, "Prof" bubbles are cleared and the mouse is disabled every frame.
        // Exit(true) then runs once, the mouse is re-enabled, and the flag is cleared so the
        // branch does not repeat.
        if (m_GameIsFinished)
        {
            m_EndTimeCounter += Time.deltaTime;
            if (m_ControlCenter != null)
            {
                m_ControlCenter.m_CharacterManager.CleanUpBubbles("Prof");
            }
            if (m_ControlCenter != null)
            {
                m_ControlCenter.m_MouseScript.SetMouseEnabled(false);
            }
            if (m_EndTimeCounter > 3)
            {
                Exit(true);
                if (m_ControlCenter != null)
                {
                    m_ControlCenter.m_MouseScript.SetMouseEnabled(true);
                }
                m_GameIsFinished = false;
            }
        }
        // When the timer set in RemoveCurrentBoxes runs below zero, the looping score-up sound is
        // stopped; until then the timer counts down.
        if(m_fSoundTimer < 0)
        {
            SoundManager.StopSound("bg_sfx_38_tg_ scoreup");
        }
        else
        {
            m_fSoundTimer -= Time.deltaTime;
        }
    }

    //gameplay functions
    //------------------
    private void SetupGameBrainstormBoxes()
    {
        // Creates one box per cell at its slot position under the scene root, with a random
        // colour.
        for (int x = 0; x < 10; x++)
        {
            for (int y = 0; y < 10; y++)
            {
                GameObject instance = (GameObject)GameObject.Instantiate(m_InstanceBox, GetTransform(x, y).position, m_InstanceBox.transform.rotation);
                instance.transform.parent = m_SceneRoot.transform;

                // The same colour texture is used for all three button states and for the six
                // splatter parts, which stay hidden until PlaySplatter shows them.
                int boxcolor = GetRandomColor();

                ((ButtonScript)instance.GetComponent(BUTTON_SCRIPT)).m_TexInactiv = m_ColorTextures[boxcolor];
                ((ButtonScript)instance.GetComponent(BUTTON_SCRIPT)).m_TexHover = m_ColorTextures[boxcolor];
                ((ButtonScript)instance.GetComponent(BUTTON_SCRIPT)).m_TexPressed = m_ColorTextures[boxcolor];
                
                Transform animBox = instance.transform.Find("Box_Animation");
                for (int i = 1; i <= 6; i++)
                {
                    string splatterNo = "splatter0" + i;
                    Transform splatter = animBox.Find(splatterNo);
                    splatter.renderer.material.mainTexture = m_ColorTextures[boxcolor];
                    splatter.renderer.enabled = false;
                }

                ((ButtonScript)instance.GetComponent(BUTTON_SCRIPT)).m_strCallbackParam = x + "," + y;
                ((ButtonScript)instance.GetComponent(BUTTON_SCRIPT)).m_strToolTipParam = x + "," + y;

                // The "x,y" callback parameter set just above must match this cell; ButtonDown and
                // MouseEnter parse it back into board indices.
                m_GameField[x, y] = new BrainstormBox(boxcolor, instance);
                m_GameField[x, y].m_X = x;
                m_GameField[x, y].m_Y = y;
            }
        }

        m_HighscoreIcon.renderer.enabled = false;
        m_HighscoreText.renderer.enabled = false;

        m_FinalMessageBox.renderer.enabled = false;
        m_FinalMessageText.renderer.enabled = false;

        m_TextCombo.text = HelperFunctions.GetLocalization().GetLocalized("brainstorm_ingame_text_current_combo", BRAINSTORM_IDENT);
        m_TextScore.text = HelperFunctions.GetLocalization().GetLocalized("brainstorm_ingame_text_current_score", BRAINSTORM_IDENT);

        // Destroys the template only after all 100 clones exist.
        Destroy(m_InstanceBox);
    }

    /// <summary>
    /// Breadth-first flood fill from (x, y). A box is marked when it is enqueued, so each box
    /// enters the queue at most once, and UnmarkAll first clears marks left by the previous search.
    /// For example, a blue box with two blue boxes in a row to its right and no other blue
    /// neighbours gives a group of 3.
    /// </summary>
    private void GetConnectedBoxes(int x, int y)
    {
        int count = 0;
        // A new list replaces the previous group; callers that need the previous group must use it
        // before the next search.
        connectedBoxList = new List<BrainstormBox>();

        UnmarkAll();
        Queue q = new Queue();

        q.Enqueue(m_GameField[x, y]);
        m_GameField[x, y].IsMarked = true;

        while (q.Count > 0)
        {
            count++;

            BrainstormBox box = (BrainstormBox)q.Dequeue();
            if (!connectedBoxList.Contains(box))
            {
                connectedBoxList.Add(box);
            }

            BrainstormBox[] neighbours = GetUnmarkedNeighbours(box.m_X, box.m_Y);
            foreach (BrainstormBox n in neighbours)
            {
                q.Enqueue(n);
                n.IsMarked = true;
            }

            // Since no box is enqueued twice and the board has 100 cells, these guards end the
            // loop only if the marking rule changes.
            if (q.Count > 101) return;  //worst case
            if (count > 1000) return; //can never reach higher value
        }
    }

    /// <summary>
    /// Starts the blink animation on each box of the current group.
    /// </summary>
    private void HighlightCurrentBoxes()
    {
        foreach (BrainstormBox box in connectedBoxList)
        {
            Transform animBlink = box.m_BoxObject.transform.Find("AnimFade_Blinking");
            AnimFading fading = (AnimFading)animBlink.GetComponent("AnimFading");
            fading.StartAnimation();
        }
    }

    /// <summary>
    /// Scores the current group, chooses a sound by group size, takes the boxes off the board and
    /// queues their objects for later destruction. After it returns, connectedBoxList is empty.
    /// </summary>
    private void RemoveCurrentBoxes()
    {
        m_DisplayScore.transform.rotation = m_DisplayCombo.transform.rotation;
        // n boxes add (10 + (n - 1) * 5) * n points, so each extra box is worth more: 4 boxes give
        // 100 and 10 boxes give 550.
        m_Score += (10 + (connectedBoxList.Count - 1) * 5) * connectedBoxList.Count;
        m_DisplayScore.text = m_Score.ToString();
        m_AnimRotateScoreChange.StartAnimation();


        // Groups of 3–4, 5–8, 9–14 and 15 or more each play a different sound; groups of 1 or 2
        // only play the score-up sound below.
        if (connectedBoxList.Count > 2 && connectedBoxList.Count < 5)
        {
            SoundManager.Play("bg_sfx_13_ui_correctanswer");
        }
        else if (connectedBoxList.Count > 4 && connectedBoxList.Count < 9)
        {
            SoundManager.Play("bg_sfx_09_ui_starthotseat");
        }
        else if (connectedBoxList.Count > 8 && connectedBoxList.Count < 15)
        {
            SoundManager.Play("bg_sfx_10_ui_gamestart");
        }
        else if (connectedBoxList.Count > 14)
        {
            SoundManager.Play("bg_sfx_17_ui_newhighscore");
        }

        SoundManager.Play("bg_sfx_38_tg_ scoreup");
        // The score-up sound lasts as long as the score rotation animation; Update stops it when
        // this timer drops below zero.
        m_fSoundTimer = m_AnimRotateScoreChange.m_fDuration;

        // Clearing the idents stops removed boxes from matching "brainstormBox" in the input
        // handlers while they play their effects. Nulling the cell leaves a gap for
        // RefreshGameField.
        foreach (BrainstormBox box in connectedBoxList)
        {
            ((ButtonScript)box.m_BoxObject.GetComponent(BUTTON_SCRIPT)).m_strIdent = "";
            ((ButtonScript)box.m_BoxObject.GetComponent(BUTTON_SCRIPT)).m_strToolTipIdent = "";
            destroyList.Add(box);
            PlaySplatter(box.m_BoxObject);
            m_GameField[box.m_X, box.m_Y] = null;
        }
        connectedBoxList.Clear();

    }

    /// <summary>
    /// Applies gravity column by column, from the bottom row upward. Each box moves down by the
    /// number of gaps below it. With gaps at y 9 and 7, the box at y 8 moves to 9 and the box at y
    /// 6 moves to 8.
    /// </summary>
    private void RefreshGameField()
    {
        m_LeftShiftList.Clear();
        for (int x = 0; x < 10; x++)
        {
            int count = 0;
            for (int y = 9; y >= 0; y--)
            {
                if (m_GameField[x, y] == null)
                {
                    count++;
                }
                else if (count > 0)
                {
                    MoveBoxDown(x, y, count);
                }

                // count reaches 10 only at the top row of a column with no boxes at all, so each
                // empty column is added once.
                if (count == 10)
                {
                    m_LeftShiftList.Add(x);
                }

            }

        }

    }

    /// <summary>
    /// Returns true only when all 100 cells are empty.
    /// </summary>
    private bool CheckIfGameIsFinished()
    {
        int count = 0;

        for (int x = 0; x < 10; x++)
        {
            for (int y = 0; y < 10; y++)
            {
                if (m_GameField[x, y] == null)
                {
                    count++;
                }
            }

        }

        if (count == 100) return true;
        return false;
    }

    /// <summary>
    /// Saves the score, shows the final message, and checks whether the score is a new highscore or
    /// trophy. It then sets m_GameIsFinished, which starts the exit countdown in Update.
    /// </summary>
    private void EndGame()
    {
        GameObject ProfileHandlerObj = GameObject.Find(WS_PROFILE_HANDLER);
        WS_ProfileHandler m_pProfileHandler = null;
        if (ProfileHandlerObj != null)
        {
            m_pProfileHandler = (WS_ProfileHandler)ProfileHandlerObj.GetComponent(WS_PROFILE_HANDLER);
        }
        // The score is stored before GetTopScores is called, so the ranking below includes this
        // game's result.
        m_pProfileHandler.SetScore(BRAINSTORM_IDENT, m_Score);

        //final message
        m_FinalMessageBox.renderer.enabled = true;
        m_FinalMessageText.renderer.enabled = true;

        // Each later check overwrites the earlier text, so the highest threshold reached wins:
        // 2500 gets final_msg_2, 4200 gets final_msg_0.
        if (m_Score < FINAL_MESSAGE_SCORE0)
        {
            m_FinalMessageText.text = HelperFunctions.GetLocalization().GetLocalized(FINAL_MESSAGE4, BRAINSTORM_IDENT);
        }
        if (m_Score >= FINAL_MESSAGE_SCORE0)
        {
            m_FinalMessageText.text = HelperFunctions.GetLocalization().GetLocalized(FINAL_MESSAGE3, BRAINSTORM_IDENT);
        }
        if (m_Score >= FINAL_MESSAGE_SCORE1)
        {
            m_FinalMessageText.text = HelperFunctions.GetLocalization().GetLocalized(FINAL_MESSAGE2, BRAINSTORM_IDENT);
        }
        if (m_Score >= FINAL_MESSAGE_SCORE2)
        {
            m_FinalMessageText.text = HelperFunctions.GetLocalization().GetLocalized(FINAL_MESSAGE1, BRAINSTORM_IDENT);
        }
        if (m_Score >= FINAL_MESSAGE_SCORE3)
        {
            m_FinalMessageText.text = HelperFunctions.GetLocalization().GetLocalized(FINAL_MESSAGE0, BRAINSTORM_IDENT);
        }

        m_AnimScaleInEnd.StartAnimation();
        m_AnimFadeInEnd.StartAnimation();

        ScoreData[] topScore = m_pProfileHandler.GetTopScores(m_GameMgr.m_strGameIdent);

        // A new first place must equal the top entry, be above zero and differ from the second
        // entry, so a tie with an older best does not count.
        if (m_Score == topScore[0].score && m_Score > 0 && m_Score != topScore[1].score)
        {

            m_HighscoreIcon.renderer.enabled = true;
            m_HighscoreIcon.renderer.material.mainTexture = m_HighscoreTexture;
            m_HighscoreText.renderer.enabled = true;
            m_HighscoreText.text = HelperFunctions.GetLocalization().GetLocalized("result_new_highscore", "");
            //trophies
            int newTrophyId = 0;
            // Later checks overwrite earlier ones, and a trophy is set only when it is higher than
            // the one already held. For example, 7000 points with bronze already held gives
            // silver, id 2.
            if (m_Score >= TROPHY_GAMESCORE_BRONZE && m_pProfileHandler.getAchievedGameTrophy(BRAINSTORM_IDENT) < 1) newTrophyId = 1;
            if (m_Score >= TROPHY_GAMESCORE_SILVER && m_pProfileHandler.getAchievedGameTrophy(BRAINSTORM_IDENT) < 2) newTrophyId = 2;
            if (m_Score >= TROPHY_GAMESCORE_GOLD && m_pProfileHandler.getAchievedGameTrophy(BRAINSTORM_IDENT) < 3) newTrophyId = 3;

            if (newTrophyId > 0)
            {
                m_HighscoreIcon.renderer.material.mainTexture = m_TrophyTextures[newTrophyId - 1];
                m_HighscoreText.text = HelperFunctions.GetLocalization().GetLocalized("result_new_trophy", "");
                m_pProfileHandler.setAchievedGameTrophy(BRAINSTORM_IDENT, newTrophyId);
            }
            m_AnimScaleInHighscore.StartAnimation();
            m_AnimFadeInHighscore.StartAnimation();
            m_AnimRotateHighscore.StartAnimation();
        }
        else
        {
            // A score stored as second or third (this game's entry, the newest of its scores)
            // shows the highscore icon, but it never awards a trophy.
            if (Array.IndexOf(topScore, m_pProfileHandler.GetScores(BRAINSTORM_IDENT)[0]) > 0 && m_Score > 0)
            {
                m_HighscoreIcon.renderer.enabled = true;
                m_HighscoreIcon.renderer.material.mainTexture = m_HighscoreTexture;
                m_HighscoreText.renderer.enabled = true;
                m_HighscoreText.text = HelperFunctions.GetLocalization().GetLocalized("result_new_highscore", "");

                m_AnimScaleInHighscore.StartAnimation();
                m_AnimFadeInHighscore.StartAnimation();
                m_AnimRotateHighscore.StartAnimation();
            }
            else
            {
                m_HighscoreIcon.renderer.enabled = false;
                m_HighscoreText.renderer.enabled = false;
            }

        }

        // Cleanup runs after the flag is set, so the result screen stays up while Update counts
        // down to Exit.
        m_GameMgr.GetControlCenter().TriggerEvent("Chars_CasualResult");
        m_GameIsFinished = true;
        Cleanup();
    }

    /// <summary>
    /// Shows the three best stored scores in the highscore displays; GetTopScores is expected to
    /// return at least three entries.
    /// </summary>
    private void LoadHighscores()
    {

        GameObject ProfileHandlerObj = GameObject.Find(WS_PROFILE_HANDLER);
        WS_ProfileHandler m_pProfileHandler = null;
        if (ProfileHandlerObj != null)
        {
            m_pProfileHandler = (WS_ProfileHandler)ProfileHandlerObj.GetComponent(WS_PROFILE_HANDLER);
        }

        ScoreData[] topScore = m_pProfileHandler.GetTopScores(m_GameMgr.m_strGameIdent);
        m_DisplayHighscore1st.text = topScore[0].score.ToString();
        m_DisplayHighscore2nd.text = topScore[1].score.ToString();
        m_DisplayHighscore3rd.text = topScore[2].score.ToString();

    }

    /// <summary>
    /// Returns the in-bounds, non-empty, unmarked boxes directly left, right, above and below (x,
    /// y) that have the same colour; diagonal boxes never join a group.
    /// </summary>
    private BrainstormBox[] GetUnmarkedNeighbours(int x, int y)
    {
        List<BrainstormBox> neighbours = new List<BrainstormBox>();

        if (x > 0 && m_GameField[x - 1, y] != null && m_GameField[x - 1, y].m_Color == m_GameField[x, y].m_Color && !m_GameField[x - 1, y].IsMarked)
        {
            neighbours.Add(m_GameField[x - 1, y]);
        }

        if (x < 9 && m_GameField[x + 1, y] != null && m_GameField[x + 1, y].m_Color == m_GameField[x, y].m_Color && !m_GameField[x + 1, y].IsMarked)
        {
            neighbours.Add(m_GameField[x + 1, y]);
        }

        if (y > 0 && m_GameField[x, y - 1] != null && m_GameField[x, y - 1].m_Color == m_GameField[x, y].m_Color && !m_GameField[x, y - 1].IsMarked)
        {
            neighbours.Add(m_GameField[x, y - 1]);
        }

        if (y < 9 && m_GameField[x, y + 1] != null && m_GameField[x, y + 1].m_Color == m_GameField[x, y].m_Color && !m_GameField[x, y + 1].IsMarked)
        {
            neighbours.Add(m_GameField[x, y + 1]);
        }

        return neighbours.ToArray();

    }

    /// <summary>
    /// Row-major lookup: cell (3, 2) reads slot 23.
    /// </summary>
    private Transform GetTransform(int x, int y)
    {
        return m_GamePositions[x + y * 10];
    }

    /// <summary>
    /// Draws one of the four colour indices, from BLUE through YELLOW.
    /// </summary>
    private int GetRandomColor()
    {
        return HelperFunctions.GetRandomNumber(BLUE, YELLOW + 1);
    }

    /// <summary>
    /// Resets marks on all remaining boxes so a new flood fill can visit them again.
    /// </summary>
    private void UnmarkAll()
    {
        for (int x = 0; x < 10; x++)
        {
            for (int y = 0; y < 10; y++)
            {
                if (m_GameField[x, y] != null)
                {
                    m_GameField[x, y].IsMarked = false;
                }

            }

        }

    }

    /// <summary>
    /// Animates the box from where it is now to the slot moveDownDistance rows lower, then updates
    /// its stored row, its callback parameters and the board entry. The source cell is read before
    /// it is set to null.
    /// </summary>
    private void MoveBoxDown(int x, int y, int moveDownDistance)
    {
        Transform animateBox = m_GameField[x, y].m_BoxObject.transform.Find("AnimTransformFall_Box");
        AnimPosition position = (AnimPosition)animateBox.GetComponent("AnimPosition");
        position.m_StartPos = m_GameField[x, y].m_BoxObject.transform;
        position.m_EndPos = GetTransform(x, y + moveDownDistance);
        position.StartAnimation();
        m_GameField[x, y].m_Y += moveDownDistance;
        ((ButtonScript)m_GameField[x, y].m_BoxObject.GetComponent(BUTTON_SCRIPT)).m_strCallbackParam = x + "," + (y + moveDownDistance).ToString();
        ((ButtonScript)m_GameField[x, y].m_BoxObject.GetComponent(BUTTON_SCRIPT)).m_strToolTipParam = x + "," + (y + moveDownDistance).ToString();

        m_GameField[x, y + moveDownDistance] = m_GameField[x, y];
        m_GameField[x, y] = null;
    }

    /// <summary>
    /// Works like MoveBoxDown, but along x: it animates to the slot moveLeftDistance columns to the
    /// left and updates m_X, the callback parameters and the board.
    /// </summary>
    private void MoveBoxLeft(int x, int y, int moveLeftDistance)
    {
        Transform animateBox = m_GameField[x, y].m_BoxObject.transform.Find("AnimTransformMove_Box");
        AnimPosition position = (AnimPosition)animateBox.GetComponent("AnimPosition");
        position.m_StartPos = m_GameField[x, y].m_BoxObject.transform;
        position.m_EndPos = GetTransform(x - moveLeftDistance, y);
        position.StartAnimation();
        m_GameField[x, y].m_X -= moveLeftDistance;
        ((ButtonScript)m_GameField[x, y].m_BoxObject.GetComponent(BUTTON_SCRIPT)).m_strCallbackParam = (x - moveLeftDistance).ToString() + "," + y;
        ((ButtonScript)m_GameField[x, y].m_BoxObject.GetComponent(BUTTON_SCRIPT)).m_strToolTipParam = (x - moveLeftDistance).ToString() + "," + y;

        m_GameField[x - moveLeftDistance, y] = m_GameField[x, y];
        m_GameField[x, y] = null;
    }

    /// <summary>
    /// Moves each column left by the number of emptied columns to its left. With columns 2 and 5
    /// emptied, column 3 moves to 2 and column 6 moves to 4. Going through x in ascending order
    /// means every target column has already been vacated.
    /// </summary>
    private void DoLeftShifts()
    {
        SoundManager.Play("bg_sfx_16_ui_popout");
        for (int x = 0; x < 10; x++)
        {
            int shiftLeft = CountSmallerShiftItems(x);
            if (shiftLeft > 0)
            {
                for (int y = 0; y < 10; y++)
                {
                    if (m_GameField[x, y] != null)
                    {
                        MoveBoxLeft(x, y, shiftLeft);
                    }
                }
            }
        }
        // Clearing the list and the timer stops Update from calling this again until
        // RefreshGameField queues new columns; the end check runs only here, after the shift.
        m_LeftShiftList.Clear();
        m_deltaTime = 0d;
        if(CheckIfGameIsFinished())
        {
            EndGame();
        }
    }

    /// <summary>
    /// Counts the queued empty columns whose index is less than x.
    /// </summary>
    private int CountSmallerShiftItems(int x)
    {
        int result = 0;
        foreach (int shiftX in m_LeftShiftList)
        {
            if (shiftX < x) result++;
        }

        return result;
    }

    /// <summary>
    /// Hides the box mesh, shows and plays the splatter parts, starts the explode fade, and clears
    /// any blink highlight, so the box looks gone before DestroyBoxes removes it.
    /// </summary>
    private void PlaySplatter(GameObject brainstormBox)
    {

        brainstormBox.renderer.enabled = false;

        Transform animateParts = brainstormBox.transform.Find("Box_Animation");
        for (int i = 1; i <= 6; i++)
        {
            string splatterNo = "splatter0" + i;
            Transform splatter = animateParts.Find(splatterNo);
            splatter.renderer.enabled = true;
        }

        Animation animation = animateParts.GetComponent(typeof(Animation)) as Animation;
        animation.Play();

        Transform animateScale = brainstormBox.transform.Find("AnimFadeOut_Explode");
        AnimFading scale = (AnimFading)animateScale.GetComponent("AnimFading");
        scale.StartAnimation();

        Transform animBlink = brainstormBox.transform.Find("AnimFade_Blinking");
        AnimFading fading = (AnimFading)animBlink.GetComponent("AnimFading");
        fading.StopAnimation();

        Transform colored = brainstormBox.transform.Find("IconPlane");
        Color c = colored.renderer.material.color;
        c.a = 0;
        colored.renderer.material.color = c;

    }

    /// <summary>
    /// Called from Update when the input block ends; destroys the objects of removed boxes and
    /// empties the list for the next press.
    /// </summary>
    private void DestroyBoxes()
    {
        foreach (BrainstormBox box in destroyList)
        {
            Destroy(box.m_BoxObject);
        }
        destroyList.Clear();

    }

}
