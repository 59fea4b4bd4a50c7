/*
 * Runs a memory game in which a follow camera walks a path of randomly turning waypoints, each
 * marked by a coloured obstacle, and then asks which way the walk turned at one of them.
 * NextChallenge resets state and builds every waypoint up front through CreateWaypoint. Update
 * then calls PositionReached each time the camera clip stops; that call plays the next turn clip,
 * places and reveals the next obstacle and hides the one before. After the extra house waypoint,
 * CreateQuestion shows one obstacle's question texture and stores its direction in
 * m_iCorrectAnswer, and ButtonDown compares the pressed button with it. Pause, Resume and the
 * timer flags keep the walk and the timer frozen or running together.
 */
using UnityEngine;
using System.Collections.Generic;

public class Mem_Way_Home : GameLogicBase
{
	/// <summary>
	/// Holds one step of the walk: the directions taken into and out of it, its cloned obstacle and
	/// reflection, and the textures and animators used when it is revealed. Directions use 0 for
	/// straight, 1 for left and 2 for right, the same codes that PositionReached and ButtonDown
	/// use.
	/// </summary>
	private class Waypoint
    {
		public int m_iWPPreviousDirection;
		public int m_iWPNextDirection;
        public Transform m_WPObstacle;
        /// <summary>
        /// Applied to the obstacle when it is spawned; the question object later shows
        /// m_WPQuestionTex, a separate texture drawn alongside it in CreateWaypoint.
        /// </summary>
        public Texture m_WPSiteTex;
        private Texture m_WPQuestionTex;
        public Transform m_WPReflection;
        public Vector3 m_vWPPosition;
        private AnimFading m_FadeScript;
        private AnimRotation m_RotationScript;
        private AnimRotation m_RotationScriptReflection;
        // Create a Constructor
        public Waypoint(Vector3 vPosition, int iPreviousDirection, int iNextDirection, Transform Obstacle, Texture SiteTex, Texture QuestionTex, AnimFading FadeScript, AnimRotation RotationScript, AnimRotation RotationReflection, Transform Reflection)
        {
            m_vWPPosition = vPosition;
            m_iWPPreviousDirection = iPreviousDirection;
            m_iWPNextDirection = iNextDirection;
            m_WPObstacle = Obstacle;
            m_WPSiteTex = SiteTex;
            m_WPQuestionTex = QuestionTex;
            m_FadeScript = FadeScript;
            m_RotationScript = RotationScript;
            m_RotationScriptReflection = RotationReflection;
            m_WPReflection = Reflection;
        }
		// Obsticle texture setter
        public void SetTexture()
        {
            // Only runs when the obstacle clone has a renderer; the reflection gets the same site
            // texture as both its main texture and its _Mask texture.
            if (m_WPObstacle && m_WPObstacle.renderer)
            {
                m_WPObstacle.renderer.material.SetTexture("_MainTex", m_WPSiteTex);
                m_WPReflection.renderer.material.SetTexture("_MainTex", m_WPSiteTex);
                m_WPReflection.renderer.material.SetTexture("_Mask", m_WPSiteTex);
            }
        }
		// Question texture getter
        public Texture GetQuestionTexture()
        {
            return m_WPQuestionTex;
        }
		// Create obstacle aftermath in sense of dependencies
        public void SetVisible(bool b)
        {
            // Hiding only disables the two renderers; showing also queues both clones on the
            // shared fade and rotation animators and starts them.
            if (m_WPObstacle && m_WPObstacle.renderer != null)
            {
                m_WPObstacle.renderer.enabled = b;
                m_WPReflection.renderer.enabled = b;
                if (b)
                {
                    m_FadeScript.AddAnimObj(m_WPObstacle, true);
                    m_FadeScript.AddAnimObj(m_WPReflection, true);
                    m_RotationScript.AddAnimObj(m_WPObstacle, true);
                    m_RotationScriptReflection.AddAnimObj(m_WPReflection, true);
                    m_RotationScript.StartAnimation();
                    m_RotationScriptReflection.StartAnimation();
                    m_FadeScript.StartAnimation();
                    // The pop-out sound plays only on reveal, not on hide.
                    SoundManager.Play("bg_sfx_16_ui_popout");
                }
            }
        }
    }
	// Strings for animation functions, controlled via scene node
    private const string LEFT = "left";
    private const string RIGHT = "right";
    private const string FOREWARD = "straight";
    private const string HOME = "home";
    // Regular camera for culling behind the Follow-Cam
    public Camera m_FollowCam;
    // Background 
    public Transform m_BG;
    // Foreground
    public Transform m_FG;
    // Create some container for counting from left to right
    private int m_iObstacleCnt;
	// Helper model in scene node
    public Transform m_Obstacle;
    // Helper model in scene node
    public Transform m_Reflection;
	// All possible positions
    public Transform m_LeftSitePosition;
    public Transform m_RightSitePosition;
    public Transform m_HousePosition;
    // List to chack that two colors don't exist two times
    private List<int> m_ObstacleTexList;
    /// <summary>
    /// Remaining indices into the three similar-colour arrays; each started similar pair uses up
    /// one entry.
    /// </summary>
    private List<int> m_SimilarObstacle1TexList;
	// array to store all colors
    public Texture[] m_ObstacleTex;
	//array to store similar colors
    public Texture[] m_SimilarObstacle1Tex;
    /// <summary>
    /// Partner textures of each similar pair share an index with m_SimilarObstacle1Tex, and the
    /// same holds for the similar question arrays below, while m_QuestionTex is read one index
    /// below m_ObstacleTex.
    /// </summary>
    public Texture[] m_SimilarObstacle2Tex;
    public Texture[] m_QuestionTex;
    public Texture[] m_QuestionSimilar1Tex;
    public Texture[] m_QuestionSimilar2Tex;
    /// <summary>
    /// Partners of similar pairs whose first member is already placed, waiting for a later
    /// waypoint; the question list below stays index-aligned with it, so both lists are always
    /// added to and removed from together.
    /// </summary>
    private List<Texture> m_SimilarTextureList;
    private List<Texture> m_SimilarQuestionTextureList;
	// This is a container for all waypoints
    private List<Waypoint> m_Waypoint;
	// Index of current Waypoint
    private int m_iWaypoint;
	// Index for total amount of waypoints
    private int m_iMaxWaypoints;
	// Container which indicates direction of animation
    private int m_iNextDirection;
    private int m_iPreviousDirection;
    // Scene Nodes of top animated buttons texture swapping
    public Transform m_ButtonLeft;
    public Transform m_ButtonMiddle;
    public Transform m_ButtonRight;
    // Container for checking the right answer
    private int m_iCorrectAnswer;
    /// <summary>
    /// Number of similar-colour pairs to place on the path, from the "similarity" parameter; zero
    /// or less gives every obstacle a distinct colour.
    /// </summary>
    private int m_iSimilarObstalces;
    // This is a helper container to prevent generating same colors again
    private int m_iOldRandTexture = -1;
    // This is a helper array for alpha mask changing via script
    public Texture[] m_AlphaTexturesBG = new Texture[2];
    public Texture[] m_AlphaTexturesFG = new Texture[2];
	// Scene Node object for text blocks
    public Transform m_TextField;
    public TextMesh m_QuestionText;
	// Special Transform object just for parenting
    public Transform m_AncorAnswer;
    public Transform m_QuestionObject;
    // State of camera movement and timer
    private bool m_bMoving;
    private bool m_bTimerRunning;
    // This is to "grab" and storage the animation rate
    private float m_fAnimationVelocity;
    // this is with using reference to AnimFadeIn.cs
    public AnimFading m_AnimFadeInScript;
    public AnimRotation m_AnimRotationScript;
    public AnimRotation m_AnimRotationReflScript;
	// this is with using reference to AnimFadeOut.cs
    public AnimFading m_AnimFadeOutScript_Qst;
    public AnimScaling m_AnimScaleOutScript_Qst;
    public AnimScaling m_AnimFadeOutScript_QstText;
    // this is with using reference to AnimFadeIn.cs for Top Animations
    public AnimFading m_AnimFadeInScript_Btn;
    public AnimFading m_AnimFadeOutScript_Btn;
    public AnimScaling m_AnimScaleInScript_Btn;
    public AnimScaling m_AnimScaleOutScript_Btn;
    public Transform m_Root;
    /// <summary>
    /// Starts the looping walk sound once per stretch of walking instead of on every
    /// PositionReached call; Pause clears it when it stops the sound.
    /// </summary>
    private bool m_bWalkSound;

	// Called every frame, check if camera moving has reached its target
	void Update()
    {
        if (m_bMoving)
        {
            // Each camera clip is started by PositionReached, so the end of a clip is the signal
            // to advance to the next waypoint.
            if (!m_FollowCam.animation.isPlaying)
            {
                PositionReached();
            }
        }
    }
	// Pause animation movements
    public override void Pause()
    {
        // Setting every clip speed to zero freezes the camera mid-move; clearing m_bMoving keeps
        // Update from treating the frozen clip as finished.
        foreach (AnimationState a in m_FollowCam.animation)
        {
            a.speed = 0.0f;
        }
        m_bMoving = false;
		SoundManager.StopSound("bg_sfx_30_tg_walk");
        m_bWalkSound = false;
        if (m_TimerScript != null)
        {
            m_TimerScript.PauseTimer();
        }
    }
	// Resume animation movements
    public override void Resume()
    {
        foreach (AnimationState a in m_FollowCam.animation)
        {
            // Restores the difficulty's velocity instead of a fixed speed, matching the speed
            // PositionReached gives each clip.
            a.speed = m_fAnimationVelocity;
        }
        // Only the walk moves on; once the question is set it stays as it is.
        m_bMoving = m_iCorrectAnswer == -1;
        if (m_TimerScript != null)
        {
            // The timer is resumed only if it was started for the question and not stopped by an
            // answer.
            if (m_bTimerRunning)
            {
                m_TimerScript.ResumeTimer();
            }
        }
    }
	// Some minor neccessary Init
    override public void PrepareGame()
    {
        // The lists are created only here, and later challenges just clear and refill them, so
        // PrepareGame has to run before NextChallenge.
        m_Waypoint = new List<Waypoint>();
        m_ObstacleTexList = new List<int>();
        m_SimilarTextureList = new List<Texture>();
        m_SimilarQuestionTextureList = new List<Texture>();
        m_SimilarObstacle1TexList = new List<int>();
        SetInput(false);
    }
	// Start Game
    public override void StartGame()
    {
        NextChallenge();
    }
	// set texture for Obstacle 
	// parameter from waypoint
    public Texture GetTex(int iRandomTex)
    {
        // An empty slot in the texture array logs a message and yields null; an index outside the
        // array throws instead.
        if (m_ObstacleTex[iRandomTex] != null)
            return m_ObstacleTex[iRandomTex];
        else
        {
            Debug.Log("GetTex error: iRandomColor");
            return null;
        }
    }
	// Texture Container for later creation of predefined texture-index
    private void FillTextures()
    {
        // Appends to the lists, so CleanUp has to clear them first or indices from the previous
        // challenge would stay in the pool.
        for (int i = 0; i < m_ObstacleTex.Length; i++)
        {
            m_ObstacleTexList.Add(i);
        }
        for (int i = 0; i < m_SimilarObstacle1Tex.Length; i++)
        {
            m_SimilarObstacle1TexList.Add(i);
        }
    }
    // Fresh Challenge
    public override void NextChallenge()
    {
        // Clearing the timer and walk-sound flags lets PositionReached start the sound and the
        // timer afresh for this challenge.
        m_bTimerRunning = false;
		m_bTimerDefaultStartUp = false;
        m_bWalkSound = false;
        // Resume restores clip speeds, in case the previous challenge ended while paused.
        Resume();
		// get help content for current challenge
        WS_ControlCenter WsCC = null;
        // The control center object may be absent; its tooltip is removed only when the object is
        // found.
        GameObject cc = HelperFunctions.GetControlCenterObj();
        if (cc)
        {
            WsCC = (WS_ControlCenter)cc.GetComponent("WS_ControlCenter");
            WsCC.DestroyToolTip("", "");	// Destroy old tooltip
        }
        m_bTimerDefaultStartUp = false;
		// Reset Alpha Masks
		SetAlphaMask(m_AlphaTexturesBG[0]);
        m_BG.renderer.material.mainTexture = m_AlphaTexturesBG[0];
        m_FG.renderer.material.mainTexture = m_AlphaTexturesFG[0];
		//enable textmesh object and set all text strings
        m_QuestionText.renderer.enabled = false;
        m_TextField.renderer.enabled = true;
        TextMesh tMtxtField = (TextMesh)m_TextField.GetComponent("TextMesh");
        // For the JAP language the text mesh takes the Japanese font and its material; other
        // languages keep the scene's font.
        if (m_strLanguage == "JAP")
        {
            tMtxtField.font = HelperFunctions.GetJapFont();
            tMtxtField.renderer.material = HelperFunctions.GetJapFont().material;
        }
        tMtxtField.text = HelperFunctions.GetLocalization().GetLocalized("welcomeMsg", m_strGameIdent);
        // CleanUp must come before FillTextures: it destroys the previous waypoint clones and
        // empties the lists that FillTextures then refills.
        CleanUp(); // Renew some definded stuff
        FillTextures();
        // Start TextField animation
		m_TextField.BroadcastMessage("StartAnimation");
        //Hide Answer Object
        m_QuestionObject.renderer.enabled = false;
        // Set Top Animations of Buttons to false
        ButtonScript bTscript = (ButtonScript)m_ButtonLeft.GetComponent("ButtonScript");
        bTscript.SetVisible(false, false);
        bTscript = (ButtonScript)m_ButtonMiddle.GetComponent("ButtonScript");
        bTscript.SetVisible(false, false);
        bTscript = (ButtonScript)m_ButtonRight.GetComponent("ButtonScript");
        bTscript.SetVisible(false, false);
        // Initalize containers for waypoint behavior
        m_iNextDirection = -1;
        m_iPreviousDirection = -1;
        m_iWaypoint = 0;
        m_iObstacleCnt = 0;
        m_iCorrectAnswer = -1;
        m_bMoving = true;
        // Wait for correct answer
        SetInput(false);
        // retrieve gameplay parameters
        m_iMaxWaypoints = System.Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty, "waypoints"), m_CultureInfo);
        m_iSimilarObstalces = System.Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty, "similarity"), m_CultureInfo);
        m_fAnimationVelocity = (float)System.Convert.ToDouble(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty, "velocity"), m_CultureInfo);
        // Waypoints 0 to m_iMaxWaypoints - 1 draw their colours from the pools; with 5 waypoints,
        // for example, indices 0 to 4 are coloured this way and index 5 is the house.
        for (int i = 0; i < m_iMaxWaypoints; i++)
        {
            CreateWaypoint(i);
        }
        CreateWaypoint(m_iMaxWaypoints); // generate extra Waypoint for Question object
    }
	// Here we create the question object, shuffle answer Buttons 
	// and switch things on a off
    private void CreateQuestion()
    {
        // Stops the looping walk sound and swaps the masks and textures to index 1, the question
        // phase.
        SoundManager.StopSound("bg_sfx_30_tg_walk");
        m_TextField.renderer.enabled = false;
		SetAlphaMask(m_AlphaTexturesBG[1]);
        m_BG.renderer.material.mainTexture = m_AlphaTexturesBG[1];
        m_FG.renderer.material.mainTexture = m_AlphaTexturesFG[1];
        if (m_strLanguage == "JAP")
        {
            m_QuestionText.font = HelperFunctions.GetJapFont();
            m_QuestionText.renderer.material = HelperFunctions.GetJapFont().material;
        }
        // shuffle your question texture according to last Waypoint
        int iRandomObject = HelperFunctions.GetRandomNumber(0, m_iMaxWaypoints);
        string tmpQuestion = HelperFunctions.GetLocalization().GetLocalized("question", m_strGameIdent);
        tmpQuestion = HelperFunctions.SplitString(tmpQuestion, 30);
        m_QuestionText.renderer.enabled = true;
        m_QuestionText.text = "";
        m_QuestionText.text = tmpQuestion;
        m_QuestionObject.renderer.material.SetTexture("_MainTex",m_Waypoint[iRandomObject].GetQuestionTexture());
        m_QuestionObject.renderer.enabled = true;
        m_QuestionObject.BroadcastMessage("StartAnimation");
        m_TextField.BroadcastMessage("StartAnimation");
		// here all the top animations of the Buttons get enabled
        ButtonScript bTscript = (ButtonScript)m_ButtonLeft.GetComponent("ButtonScript");
        bTscript.SetVisible(true, true);
        bTscript = (ButtonScript)m_ButtonMiddle.GetComponent("ButtonScript");
        bTscript.SetVisible(true, true);
        bTscript = (ButtonScript)m_ButtonRight.GetComponent("ButtonScript");
        bTscript.SetVisible(true, true);
        m_AnimFadeInScript_Btn.AddAnimObj(m_ButtonLeft, true);
        m_AnimFadeInScript_Btn.AddAnimObj(m_ButtonMiddle, true);
        m_AnimFadeInScript_Btn.AddAnimObj(m_ButtonRight, true);
        m_AnimScaleInScript_Btn.AddAnimObj(m_ButtonLeft, true);
        m_AnimScaleInScript_Btn.AddAnimObj(m_ButtonMiddle, true);
        m_AnimScaleInScript_Btn.AddAnimObj(m_ButtonRight, true);
        m_AnimFadeInScript_Btn.StartAnimation();
        m_AnimScaleInScript_Btn.StartAnimation();
        // Storing the answer also ends the walking phase as far as Resume is concerned, which then
        // keeps m_bMoving false. For example, if that waypoint turned left (1), only the left
        // button is correct.
        m_iCorrectAnswer = m_Waypoint[iRandomObject].m_iWPNextDirection;
    }
    // We draw randomly Waypoints from list and eliminate duplicates
    private void CreateWaypoint(int iWaypoint)
    {
        int iRanNumber = -1, iRanTexture = -1;
        Transform instantiate = null, instantiateRefl = null;
        Texture randTex = null, randQstTex = null;
        // Draws until the direction differs from the previous waypoint's: values below 34 give 0
        // (straight), 34 to 66 give 1 (left), and 67 and up give 2 (right). A draw matching the
        // previous direction leaves m_iNextDirection equal to it, because the last call copied
        // next into previous, so the loop repeats and consecutive waypoints never share a
        // direction. On the first call both are -1, so the first draw ends the loop.
        do
        {
            iRanNumber = HelperFunctions.GetRandomNumber(0, 99);
            if (iRanNumber < 34)
            {
                m_iNextDirection = 0;
            }
            else if (iRanNumber > 33 && iRanNumber < 67 && m_iPreviousDirection != 1)
            {
                m_iNextDirection = 1;
            }
            else if (iRanNumber > 66 && m_iPreviousDirection != 2)
            {
                m_iNextDirection = 2;
            }
        } while (m_iNextDirection == m_iPreviousDirection);
        // Fill in dis shit now
        instantiate = (Transform)Instantiate(m_Obstacle, m_Obstacle.position, m_Obstacle.rotation);
        instantiateRefl = (Transform)Instantiate(m_Reflection, m_Reflection.position, m_Reflection.rotation);
        instantiate.parent = m_Root;
        instantiateRefl.parent = m_Root;

        // Without similar pairs, each colour comes from m_ObstacleTexList and is removed after
        // use; these draws start at list position 1, while the house waypoint below reads position
        // 0.
        if (m_iSimilarObstalces <= 0 && iWaypoint < m_iMaxWaypoints)
        {
            iRanTexture = HelperFunctions.GetRandomNumber(1, m_ObstacleTexList.Count);
            int count = 0;
            // Also keeps a colour from following the one drawn just before.
            while (m_ObstacleTexList[iRanTexture] == m_iOldRandTexture)
            {
                iRanTexture = HelperFunctions.GetRandomNumber(1, m_ObstacleTexList.Count);
                count++;
                // Gives up after more than 1000 redraws and returns before any waypoint is added
                // for this index.
                if (count > 1000)
                {
                    return;
                }
            }
            m_iOldRandTexture = m_ObstacleTexList[iRanTexture];
            randTex = GetTex(m_ObstacleTexList[iRanTexture]);
            // Question textures sit one index below their obstacle texture; for example, obstacle
            // index 3 pairs with m_QuestionTex[2].
            randQstTex = m_QuestionTex[m_ObstacleTexList[iRanTexture] - 1];
            m_ObstacleTexList.RemoveAt(iRanTexture);
        }
        else if (m_iSimilarObstalces > 0 && iWaypoint < m_iMaxWaypoints)
        {
            // tmpSize is the number of slots left after reserving two waypoints for each pair not
            // yet started and one for each partner still waiting. With 6 waypoints and 1 pair, the
            // start gives 6 - 2*1 - 0 - 0 = 4, so any colour may be drawn; after four plain
            // colours it gives 6 - 2 - 4 - 0 = 0, and a pair must be started.
            int tmpSize = m_iMaxWaypoints - 2 * (m_iSimilarObstalces - m_SimilarTextureList.Count) - m_Waypoint.Count - m_SimilarTextureList.Count;
            // If not necessary generate more similar colors
            if (tmpSize > 0)
            {
                int iRanSim = HelperFunctions.GetRandomNumber(0, 100);
                // With free slots, a coin flip chooses a plain colour or starts a pair; once all
                // pairs are started, only plain colours are drawn. Starting a pair places the
                // first similar texture now and queues its partner from the second arrays.
                if (iRanSim < 50 || m_SimilarTextureList.Count >= m_iSimilarObstalces)
                {
                    iRanTexture = HelperFunctions.GetRandomNumber(1, m_ObstacleTexList.Count);
                    randTex = GetTex(m_ObstacleTexList[iRanTexture]);
                    randQstTex = m_QuestionTex[m_ObstacleTexList[iRanTexture] - 1];
                    m_ObstacleTexList.RemoveAt(iRanTexture);
                }
                else
                {
                    iRanTexture = HelperFunctions.GetRandomNumber(0, m_SimilarObstacle1TexList.Count);
                    randTex = m_SimilarObstacle1Tex[m_SimilarObstacle1TexList[iRanTexture]];
                    randQstTex = m_QuestionSimilar1Tex[m_SimilarObstacle1TexList[iRanTexture]];
                    m_SimilarTextureList.Add(m_SimilarObstacle2Tex[m_SimilarObstacle1TexList[iRanTexture]]);
                    m_SimilarQuestionTextureList.Add(m_QuestionSimilar2Tex[m_SimilarObstacle1TexList[iRanTexture]]);
                    m_SimilarObstacle1TexList.RemoveAt(iRanTexture);
                }
            }
            else
            {
                // With no free slots, a pair may be started or a waiting partner placed while more
                // waypoints remain than pairs or nothing is waiting; otherwise a waiting partner
                // must be placed. In the example, the fifth waypoint gives borderValue 6 - 4 - 0 =
                // 2 with an empty queue, so a pair starts; the sixth gives tmpSize 6 - 0 - 5 - 1 =
                // 0 and borderValue 0, so the partner is placed.
                int borderValue = m_iMaxWaypoints - m_Waypoint.Count - m_SimilarTextureList.Count;
                if (borderValue > m_iSimilarObstalces || m_SimilarTextureList.Count == 0)
                {
                    int rand = HelperFunctions.GetRandomNumber(0, 100);
                    // An empty queue forces a new pair, since there is no partner to place.
                    if (rand < 50 || m_SimilarTextureList.Count == 0)
                    {
                        iRanTexture = HelperFunctions.GetRandomNumber(0, m_SimilarObstacle1TexList.Count);
                        randTex = m_SimilarObstacle1Tex[m_SimilarObstacle1TexList[iRanTexture]];
                        randQstTex = m_QuestionSimilar1Tex[m_SimilarObstacle1TexList[iRanTexture]];
                        m_SimilarTextureList.Add(m_SimilarObstacle2Tex[m_SimilarObstacle1TexList[iRanTexture]]);
                        m_SimilarQuestionTextureList.Add(m_QuestionSimilar2Tex[m_SimilarObstacle1TexList[iRanTexture]]);
                        m_SimilarObstacle1TexList.RemoveAt(iRanTexture);
                    }
                    else
                    {
                        iRanTexture = HelperFunctions.GetRandomNumber(0, m_SimilarTextureList.Count);
                        randTex = m_SimilarTextureList[iRanTexture];
                        randQstTex = m_SimilarQuestionTextureList[iRanTexture];
                        m_SimilarTextureList.RemoveAt(iRanTexture);
                        m_SimilarQuestionTextureList.RemoveAt(iRanTexture);
                    }
                }
                else
                {
                    iRanTexture = HelperFunctions.GetRandomNumber(0, m_SimilarTextureList.Count);
                    randTex = m_SimilarTextureList[iRanTexture];
                    randQstTex = m_SimilarQuestionTextureList[iRanTexture];
                    m_SimilarTextureList.RemoveAt(iRanTexture);
                    m_SimilarQuestionTextureList.RemoveAt(iRanTexture);
                }
            }
        }
        // The extra house waypoint takes the first remaining entry of m_ObstacleTexList and leaves
        // randQstTex null.
        if (iWaypoint == m_iMaxWaypoints)
        {
            randTex = GetTex(m_ObstacleTexList[0]);
        }

		//Here we generate the waypoint objects
        if (iWaypoint == m_iMaxWaypoints)
            m_Waypoint.Add(new Waypoint(m_Obstacle.position, m_iPreviousDirection, m_iNextDirection, instantiate, randTex, randQstTex, m_AnimFadeInScript, m_AnimRotationScript, m_AnimRotationReflScript, instantiateRefl));
        else
            m_Waypoint.Add(new Waypoint(m_Obstacle.position, m_iPreviousDirection, m_iNextDirection, instantiate, randTex, randQstTex, m_AnimFadeInScript, m_AnimRotationScript, m_AnimRotationReflScript, instantiateRefl));
        // Copying next into previous here is what the direction loop above relies on for the
        // following waypoint.
        m_iPreviousDirection = m_iNextDirection;
        // The clone stays hidden until PositionReached spawns it; hiding does not queue any
        // animation.
        m_Waypoint[iWaypoint].SetVisible(false);
    }
	// Called when the camera animation has stopped, renders and animates
	// the next waypoint
    private void PositionReached()
    {
        // Does nothing until NextChallenge has filled the list. Each call handles the waypoint at
        // m_iWaypoint and then advances it, so with 5 waypoints, calls 0 to 4 play turn clips,
        // call 5 plays the home clip and call 6 sets up the question.
        if (m_Waypoint.Count > 0)
        {
            if (!m_bWalkSound)
            {
                SoundManager.Play("bg_sfx_30_tg_walk", true);
                m_bWalkSound = true;
            }
            m_bMoving = true;
			// If animation has reached the correct path
            if (m_iWaypoint >= m_iMaxWaypoints+1)
            {
                CreateQuestion();
                SetInput(true);
                if (m_TimerScript != null)
                    m_TimerScript.FadeTimerIn();
                if (!m_bTimerRunning)
                {
                    StartTimer();
                    m_bTimerRunning = true;
                }
                m_bMoving = false;
                return;
            }			
            // if animation has reached the question object
            else if (m_iWaypoint == m_iMaxWaypoints)
            {
                // Rewind and Sample put the camera on the clip's first frame before it plays, so
                // the home walk starts from the beginning of the clip rather than where the last
                // clip stopped.
                m_FollowCam.animation[HOME].speed = m_fAnimationVelocity;
                m_FollowCam.animation.Rewind(HOME);
                m_FollowCam.animation.Sample();
                m_FollowCam.animation.Play(HOME);
                // SpawnObstacle places this waypoint at m_HousePosition because m_iWaypoint equals
                // m_iMaxWaypoints here.
                SpawnObstacle(m_Waypoint[m_iWaypoint].m_WPObstacle);
                m_Waypoint[m_iWaypoint].SetTexture();
                m_Waypoint[m_iWaypoint - 1].SetVisible(false);
            }
            else if (m_iWaypoint > 0)
            {
                // Only the obstacle just passed is hidden, so the newest obstacle is the one that
                // stays shown.
                m_Waypoint[m_iWaypoint - 1].SetVisible(false);
            } // aren't we the first item?
			// Here the main part of animation handling is done
            if (m_iWaypoint < m_iMaxWaypoints)
            {
				// preparing the animations of the camera object 
                switch (m_Waypoint[m_iWaypoint].m_iWPNextDirection)
                {
                    case 0:
                        m_FollowCam.animation[FOREWARD].speed = m_fAnimationVelocity;
                        m_FollowCam.animation.Rewind(FOREWARD);
                        m_FollowCam.animation.Sample();
                        m_FollowCam.animation.Play(FOREWARD);
                        break;
                    case 1:
                        m_FollowCam.animation[LEFT].speed = m_fAnimationVelocity;
                        m_FollowCam.animation.Rewind(LEFT);
                        m_FollowCam.animation.Sample();
                        m_FollowCam.animation.Play(LEFT);
                        break;
                    case 2:
                        m_FollowCam.animation[RIGHT].speed = m_fAnimationVelocity;
                        m_FollowCam.animation.Rewind(RIGHT);
                        m_FollowCam.animation.Sample();
                        m_FollowCam.animation.Play(RIGHT);
                        break;
                    default:
                        Debug.Log("PositionReached error: m_iNextDirection");
                        return;
                }
                // The obstacle appears as its turn clip starts, and then it gets its site texture.
                SpawnObstacle(m_Waypoint[m_iWaypoint].m_WPObstacle);
                m_Waypoint[m_iWaypoint].SetTexture();
            }
            m_iWaypoint++;

        }
    }
	//Here we check if the callback value equals the correct answer and set accordingly Button Texture
    public override void ButtonDown(string strIdent, string strCallback)
    {
		// parsing integer from string in a comprehensible way
        int iChoose = -1;
        // Any callback other than "0", "1" or "2" leaves iChoose at -1.
        if (string.Compare(strCallback, "1") == 0)
            iChoose = 1;
        else if (string.Compare(strCallback, "0") == 0)
            iChoose = 0;
        else if (string.Compare(strCallback, "2") == 0)
            iChoose = 2;
        // Every answer stops the timer and clears m_bTimerRunning, so a later Resume does not
        // restart it.
        if (m_TimerScript != null)
            m_TimerScript.StopTimer();
        m_bTimerRunning = false;
		// Check for right answer
        if (iChoose == m_iCorrectAnswer)
        {
			// get the button of the correct answer
            ButtonScript bTscript;
            // Direction codes map to buttons as 0 middle, 1 left and 2 right, with the middle
            // button as the fallback.
            if (m_iCorrectAnswer == 0)
            {
                bTscript = (ButtonScript)m_ButtonMiddle.GetComponent("ButtonScript");
            }
            else if (m_iCorrectAnswer == 1)
            {
                bTscript = (ButtonScript)m_ButtonLeft.GetComponent("ButtonScript");
            }
            else if (m_iCorrectAnswer == 2)
            {
                bTscript = (ButtonScript)m_ButtonRight.GetComponent("ButtonScript");
            }
            else
                bTscript = (ButtonScript)m_ButtonMiddle.GetComponent("ButtonScript");
			// parsing correct bool value to send right texture
            bTscript.SetTrueFalseTex(true);
            ChallengeCompleted(true, true);
            // Close Input for Answers
            SetInput(false);
        }
        else
        {
            ButtonScript bTscript;
            // A wrong answer marks the correct button as true first and then the chosen button as
            // false.
            if (m_iCorrectAnswer == 0)
            {
                bTscript = (ButtonScript)m_ButtonMiddle.GetComponent("ButtonScript");
            }
            else if (m_iCorrectAnswer == 1)
            {
                bTscript = (ButtonScript)m_ButtonLeft.GetComponent("ButtonScript");
            }
            else if (m_iCorrectAnswer == 2)
            {
                bTscript = (ButtonScript)m_ButtonRight.GetComponent("ButtonScript");
            }
            else
                bTscript = (ButtonScript)m_ButtonMiddle.GetComponent("ButtonScript");
            bTscript.SetTrueFalseTex(true);
			// Same procedure as above
            if (iChoose == 0)
            {
                bTscript = (ButtonScript)m_ButtonMiddle.GetComponent("ButtonScript");
            }
            else if (iChoose == 1)
            {
                bTscript = (ButtonScript)m_ButtonLeft.GetComponent("ButtonScript");
            }
            else if (iChoose == 2)
            {
                bTscript = (ButtonScript)m_ButtonRight.GetComponent("ButtonScript");
            }
            bTscript.SetTrueFalseTex(false);
            ChallengeCompleted(false, true);
            // Close Input for Answers
            SetInput(false);
        }
    }
	// For later use
    public override void ButtonRelease(string strIdent, string strCallback)
    {
    }
	// Destroy model containers for counting, Waypoints and similar colors
    private void CleanUp()
    {
        // Destroys the clones from the previous path before the list is cleared; on the first
        // challenge the list is empty, so nothing is destroyed.
        for (int i = 0; i < m_Waypoint.Count; i++)
        {
            Destroy(m_Waypoint[i].m_WPObstacle.gameObject);
            Destroy(m_Waypoint[i].m_WPReflection.gameObject);
        }
        m_ObstacleTexList.Clear();
        m_Waypoint.Clear();
        m_SimilarTextureList.Clear();
        m_SimilarObstacle1TexList.Clear();
        m_SimilarQuestionTextureList.Clear();
		// Set Answer Buttons to normal texture
        ButtonScript bTscript = (ButtonScript)m_ButtonMiddle.GetComponent("ButtonScript");
        bTscript.SetNormalTex();
        bTscript = (ButtonScript)m_ButtonRight.GetComponent("ButtonScript");
        bTscript.SetNormalTex();
        bTscript = (ButtonScript)m_ButtonLeft.GetComponent("ButtonScript");
        bTscript.SetNormalTex();
        m_bTimerRunning = false;
    }
    // Creation of Obstacle and setting vectors to right position
    private void SpawnObstacle(Transform Object) 
    {
        // The house waypoint is always moved to m_HousePosition; any other obstacle goes to the
        // left site when the draw is below 51 and to the right site otherwise, with its reflection
        // moved to the same spot.
        int alpha = HelperFunctions.GetRandomNumber(0, 100);
        if (m_iWaypoint == m_iMaxWaypoints)
        {
            m_Waypoint[m_iWaypoint].m_WPObstacle.position = m_HousePosition.position;
            m_Waypoint[m_iWaypoint].m_WPReflection.position = m_HousePosition.position;
        }
        else if (alpha < 51)
        {
            m_Waypoint[m_iWaypoint].m_WPObstacle.position = m_LeftSitePosition.position;
            m_Waypoint[m_iWaypoint].m_WPReflection.position = m_LeftSitePosition.position;
        }
        else
        {
            m_Waypoint[m_iWaypoint].m_WPObstacle.position = m_RightSitePosition.position;
            m_Waypoint[m_iWaypoint].m_WPReflection.position = m_RightSitePosition.position;
        }
        m_Waypoint[m_iWaypoint].SetVisible(true);                // When spawned then set visible
        m_iObstacleCnt++;
    }
	// usesd to play out animations
    public override void CleanupChallenge(float f)
    {
        // f sets one duration on every question and button out-animation so they finish together;
        // the buttons are queued before their animators start.
        m_AnimFadeOutScript_Qst.m_fDuration = f;
        m_AnimFadeOutScript_Qst.StartAnimation();
        m_AnimScaleOutScript_Qst.m_fDuration = f;
        m_AnimScaleOutScript_Qst.StartAnimation();
        m_AnimFadeOutScript_QstText.m_fDuration = f;
        m_AnimFadeOutScript_QstText.StartAnimation();
        m_AnimFadeOutScript_Btn.AddAnimObj(m_ButtonLeft, true);
        m_AnimFadeOutScript_Btn.AddAnimObj(m_ButtonMiddle, true);
        m_AnimFadeOutScript_Btn.AddAnimObj(m_ButtonRight, true);
        m_AnimScaleOutScript_Btn.AddAnimObj(m_ButtonLeft, true);
        m_AnimScaleOutScript_Btn.AddAnimObj(m_ButtonMiddle, true);
        m_AnimScaleOutScript_Btn.AddAnimObj(m_ButtonRight, true);
        m_AnimFadeOutScript_Btn.m_fDuration = f;
        m_AnimScaleOutScript_Btn.m_fDuration = f;
        m_AnimFadeOutScript_Btn.StartAnimation();
        m_AnimScaleOutScript_Btn.StartAnimation();
        SoundManager.StopSound("bg_sfx_30_tg_walk");
    }
	// used to set the right correct answer in ControlCenter
    public override void ShowAnswers()
    {
        // Uses the same direction-to-button mapping as ButtonDown and marks only the correct
        // button.
        ButtonScript bTscript;
        if (m_iCorrectAnswer == 0)
        {
            bTscript = (ButtonScript)m_ButtonMiddle.GetComponent("ButtonScript");
        }
        else if (m_iCorrectAnswer == 1)
        {
            bTscript = (ButtonScript)m_ButtonLeft.GetComponent("ButtonScript");
        }
        else if (m_iCorrectAnswer == 2)
        {
            bTscript = (ButtonScript)m_ButtonRight.GetComponent("ButtonScript");
        }
        else
            bTscript = (ButtonScript)m_ButtonMiddle.GetComponent("ButtonScript");
        bTscript.SetTrueFalseTex(true);
    }

	// use external hook to stop looping sounds
    public override void StopLoopingSounds()
    {
        SoundManager.StopSound("bg_sfx_30_tg_walk");
    }
}
