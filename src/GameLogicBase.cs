using UnityEngine;
using System;
using System.Globalization;


/// <summary>
/// Runs the shared challenge loop: timing, the transition after each result, adaptive difficulty
/// and score totals. GameMgr calls UpdateBase every frame to run it.
/// </summary>
public abstract class GameLogicBase : CBGInterface
{
	protected const float TRESHOLD_HIGH = 0.95f;
	protected const float TRESHOLD_LOW	= 0.01f;
	
    [HideInInspector]
    private bool m_bTimeBonus = true;

    [HideInInspector]
    protected float m_fCurveBegin = 1.0f;

    [HideInInspector]
    protected float m_fCurveDuration = 10f;

	[HideInInspector]
    private int[] m_iScoreValues = { 25, 50, 60, 70, 80, 90 };

    [HideInInspector]
    public float m_fFadeOutTime = 0.5f;

	//Time which the right wrong icon stays opaque
    [HideInInspector]
	public float m_fRwDisplayTime = 1.0f;

	protected string m_strLanguage;
    protected bool m_bJapFont = false;

	//difficulty adjustment constants
	[HideInInspector]
    protected int m_iDifficulty = 2; //start off easyish, but put attention on the game from the start

	[HideInInspector]
    private bool m_bNewChallenge = true;
    [HideInInspector]
    protected bool m_bDefaultScoreCalculation = true;
    [HideInInspector]
    public int m_iHighestDA = 2;

	private bg_ScoreData m_ScoreData;
	protected float m_fScoreMultiplier;
    private float m_fCurveParam;
    public Texture m_AlphaTex;

	protected string m_strGameIdent;
	protected GameObject m_GameWindow;
	protected GameMgr m_GameMgr;
	public GameObject m_RootObj = null;
	public GameObject m_MouseScriptObj = null;

	bool 	m_bExitGame = false;
	bool 	m_bDisplayScore = false;
	
	bool 	m_bNextFrameNewChallenge = false;	// deals with the transition from challenge completed to display score
	
	bool	m_bWaitOnChallengeCompleted = false; //Waits for the right/wrong icon to flap in before showing next challenge
	
	bool 	m_bFadingOut = false;
	
    protected float m_fChallengeCompletedDisplayTime;
    protected float m_fChallengeTime = 0.0f;
	
	public int m_iGameSuccesses = 0; //num successes in a row

	private MouseScript m_MouseScript;

	//For controlling the timer display/initialisation
	public float m_fTimerStartValue = 0.0f;
	public float m_fTimerValue = 0.0f;
	bool m_bTimerInitialized = false;
	
	public bool m_bTimerDefaultStartUp = true;
	public bool m_bTimerDisp = false;

	bool m_bIsCompleted = false;

    /// <summary>
    /// A fixed culture makes numeric parameters parse the same on any system locale.
    /// </summary>
    protected System.Globalization.CultureInfo m_CultureInfo = new System.Globalization.CultureInfo( "en-AU" );
    private int m_iStroopCorrect = 0;
    private int m_iStroopTotal = 0;

    private WS_STATE m_CurrentGameState;

    #region startup_functions
	public abstract void PrepareGame();
	public abstract void StartGame ();
	public abstract void Pause();
	public abstract void Resume();
	public abstract void NextChallenge();

    public virtual void CleanupChallenge( float fFadeoutTime ) { }
    public virtual void StopLoopingSounds( ) { }

    public virtual int RetrieveHighscore( ref bg_ScoreData score )
    {
        return RetrieveGenericHighscore( ref score );

    }
    public override bool IsGameInterface()
    {
        return true;
    }

    public bool IsDisplayScore()
    {
        return m_bDisplayScore;
    }
        
	public WS_Timer m_TimerScript = null;

	public void Start()
	{
        m_fChallengeCompletedDisplayTime = m_fRwDisplayTime;
        
        //colour screen
        m_GameWindow = GameObject.Find("a_whitespace_gamewindow");
		if (m_GameWindow != null)
		{
			GameObject.Destroy(m_MouseScriptObj);
			m_MouseScript = ( MouseScript )GameObject.Find( "WS_ControlCenter" ).GetComponent("MouseScript");
			
			//DEBUG!! DISBALE LIGHT FOR SPRITE RENDER TO WORK
			Light litTest = ( Light )GameObject.Find( "Directional light" ).GetComponent("Light");
			if( litTest )
			{
				litTest.enabled = false;
			}
		}
		
		// Starting as already faded out keeps the display countdown from calling CleanupChallenge
		// before any challenge has finished.
		m_bFadingOut = true;
	}
	
	public void SetAlphaMask( Texture Tex )
	{
		m_GameWindow = GameObject.Find("a_whitespace_gamewindow");
		if (m_GameWindow != null)
		{
			m_GameWindow.renderer.material.SetTexture("_Mask", Tex);
		}
		
	}
	
    #endregion
	
	public void UpdateBase()
	{
	    // The challenge time runs on every frame, even between challenges; the transition and the
	    // scoring reset it to zero.
	    m_fChallengeTime += Time.deltaTime;
	    
		//Sorts out the access to timer object resolution changes
		if ( m_TimerScript == null )
		{	
			GameObject go = GameObject.Find("WS_Timer");
			
			if (go != null)
				m_TimerScript = (WS_Timer)go.GetComponent("WS_Timer");

			if ( m_bTimerDefaultStartUp && m_TimerScript != null )
			{
                //THIS SHOULD ONLY HAPPEN IN THE DEFAULT CASE
                m_bTimerDisp = true;
                StartTimer( );
			}
			
		}			
		
		
		//Display the next challenge if the challenge completed transition has occurred
	    if( m_bNextFrameNewChallenge )
	    {
	    	m_bNextFrameNewChallenge = false;

            // When the manager reports no further challenge, input stays blocked and only the
            // score display below can follow.
            if( m_bNewChallenge )
            {

                SetInput( true );

                if( m_MouseScript )
                {	
                    m_MouseScript.SetAnswerButtonsActive( true );
                }
			
                m_fChallengeTime = 0f;

		        ShowRightWrongTimerClock( false );
                
                //if there's a numpadscript in the child chain, tell it to unblock input
                NumpadScript npScript = (NumpadScript)m_RootObj.GetComponentInChildren( typeof( NumpadScript ) );
                if( npScript != null  )
                {
                    npScript.SetBlock( false, -1 );
                }
            
                NextChallenge();


				if( m_bTimerDefaultStartUp && m_TimerScript != null )
				{
                    //ditto as above
                    m_bTimerDisp = true;
                    StartTimer();

                }
										  
            }
            if( m_bDisplayScore )
            {
                m_GameMgr.DisplayScore ();

            }


	    }
	    
	    // Counts down the time the right/wrong icon is shown: the fade starts when the remaining
	    // time falls to the fade time, and the icon is taken back when it reaches zero.
	    if( m_fChallengeCompletedDisplayTime >= 0.0f )
	    {
	        m_fChallengeCompletedDisplayTime -= Time.deltaTime;
	        
	        //Fade out the correct / false after tt seconds.
	        if( m_fChallengeCompletedDisplayTime <= m_fFadeOutTime && !m_bFadingOut )
	        {
                CleanupChallenge( m_fFadeOutTime );
                
                m_GameMgr.FadeOutCorrectFalseTex();

                m_bFadingOut = true;
            }


			//The new challenge button is pressed and the next challenge starts
	        if( m_fChallengeCompletedDisplayTime <= 0.0f  && m_bIsCompleted )
	        {
				m_bIsCompleted = false;

                //PHYSICALLY TAKE BACK THE RIGHT/WRONG ICON (THEN START NEXT GAME UP)
                if( m_GameMgr )
                {
                    m_GameMgr.DisplayChallengeCompleted( false, false );
                }

				if( m_bWaitOnChallengeCompleted )
                {
                    m_bNextFrameNewChallenge = true;
                }

				
	        }
	    }
	    
	    
	    if( m_bExitGame )
	    {
            if( m_TimerScript != null )
            {
                m_TimerScript.FadeTimerOut();
            }

            Exit(true);
            return ;

        }
		
	}

	/// <summary>
	/// Ends the current challenge: blocks input, stops the timer, reports the result to the
	/// manager, books the score and adjusts the difficulty. With bWait false the next challenge
	/// starts on the next frame without waiting for the icon display.
	/// </summary>
	public float ChallengeCompleted( bool correct, bool bWait )
	{
		
		ShowAnswers();
		
		//if there's a numpadscript in the child chain, tell it to block input
		//Might as well leave it blocked until next game
		NumpadScript npScript = ( NumpadScript )m_RootObj.GetComponentInChildren( typeof( NumpadScript ) );
		if( npScript != null  )
		{
			npScript.SetBlock( true, -1 );
		}
		
		
        // Clearing this re-arms the fade-out for this result's display countdown.
        m_bFadingOut = false;
		
		//When calling ChallengeCompleted with this flag the
		//ChallengeCompleted function will directly show a new
		//instance of the game (chosen by DA)
		m_bWaitOnChallengeCompleted = bWait;
		
		
		//Stop timer object
        if( m_TimerScript != null )
        {
            m_TimerScript.StopTimer();
        }

        if( !m_bTimerDefaultStartUp )
        {
            if( m_bTimerDisp )
            {
                m_bTimerDisp = false;
                if( m_TimerScript != null )
                {
                    m_TimerScript.FadeTimerOut();
                }
            }
		}

		m_fTimerStartValue = 0f;
		
		//Stop answers
        SetInput( false );
		if( m_MouseScript )
		{
			m_MouseScript.SetAnswerButtonsActive( false );
		}
		
		//Pass the bad news to the framework gamelogic, so it can adjust the current task
		//difficulty level, and check the victory condition
        if( m_GameMgr )
        {
			// The manager decides whether another challenge follows, and that decides what
			// UpdateBase does after the display time.
			m_bNewChallenge = m_GameMgr.ChallengeCompleted( m_fChallengeTime, correct );

			//Show the Right/Wrong icon...and animate it
            m_GameMgr.DisplayChallengeCompleted( true, correct );
        }

        m_fChallengeCompletedDisplayTime = m_fRwDisplayTime;

        m_bIsCompleted = true;
		
        if( !bWait )
        {
            m_bNextFrameNewChallenge = true;
        }
		
		// Games that do not use the default scoring only get the stroop handling below. The
		// remaining stroop items are booked as failed so the total matches the maximum item count.
		if( m_bDefaultScoreCalculation )
		{

			//This function will add the score to the bg_ScoreData class
            CalculateTaskScore( correct );

		}
        else
        {
			
			//Glitch in sequence collecting logic... I have to essentially stump it here...
			if( m_strGameIdent == "01_daily_stroop_test" )
			{
				int iStart = m_iStroopTotal;
				int iMax = ((StroopTestGameLogic)(this)).m_iMaxItems;
		 		
				for( int i = iStart; i < iMax; i++ )
				{
					m_ScoreData.iFailedTaskPenalty += m_iScoreValues[ 0 ];
					m_ScoreData.iFailedTasks += 1;
					m_iStroopTotal += 1;
				}
				
				m_fChallengeTime = 0.0f;
			}
			
            
		}

        //Now decide, whether you're going to upgrade or downgrade, or stay nearby the current difficulty range...
        AdjustDifficulty( correct );

		// The challenge time is returned after scoring, which has usually set it to zero already.
		return m_fChallengeTime;
	}

	// Ends the challenge and waits for the icon display before the next one.
	public float ChallengeCompleted( bool correct )
	{
		return ChallengeCompleted( correct, true );
	}
	
    private void AdjustDifficulty( bool correct )
    {
		
		if( m_strGameIdent == "01_daily_stroop_test" )
        {

            // Stroop difficulty goes up when at most one item of the set was missed, and down when
            // the share correct is 65% or less. Both counters are cleared afterwards for the next
            // set.
            if( ( m_iStroopTotal <= ( m_iStroopCorrect + 1 ) )&&( m_iDifficulty < 5 ) )
            {
               
                m_iDifficulty++;
                
				if( m_iDifficulty > m_iHighestDA )
                {
                    m_iHighestDA = m_iDifficulty;
                }

            }
            else
			if( m_iDifficulty > 1 )
            {

                float fScore = ( ( float )m_iStroopCorrect / ( float )m_iStroopTotal );
                
                if( fScore <= 0.65 )
                {
                    m_iDifficulty--;
                }

            }
              
            //reset the variables
            m_iStroopTotal = 0;
            m_iStroopCorrect = 0;

        }
        else if( m_strGameIdent == "06_daily_counting_test" )
        {

            // The counting game moves only the highest level by one per result, within 1 to 5, and
            // leaves the current difficulty as it is.
            if( correct )
            {
                if( m_iHighestDA < 5 )
                {
                    m_iHighestDA++;
                }
            }
            else if( m_iHighestDA > 1 )
            {
                m_iHighestDA--;
            }

        }
		else if( m_strGameIdent == "05_daily_word_memorization" )
		{
			
            int iGridSize = ( ( WordMemorizationGameLogic )( this ) ).GetGridSize( );
			
            float fScore = ( float )( m_ScoreData.iCorrectTasks ) / ( float )( iGridSize );
			
			if( ( fScore <= 0.5f )&&( m_iHighestDA > 1 ) )
            {

        		m_iHighestDA--;

            }
            else if( ( fScore >= 0.75f )&&( m_iHighestDA < 5 ) )
            {

                m_iHighestDA++;

            }
		}

        else
        if( correct )
        {
		    // Number of successive wins needed to step up: 3 in an online session, 2 below the
		    // highest level already reached, otherwise a quarter of the challenge count but at
		    // least 3; for 16 challenges that is 4.
		    int iQ;

			if( m_GameMgr.m_ControlCenter.GetState() == WS_STATE.WS_ONLINE_SESSION )
			{
				iQ = 3;
			}
			else
			{
			    if( m_iDifficulty < m_iHighestDA )
				{

	    			iQ = 2;	//Only two sucessive wins on previously
				}						//used difficulty will increase it
				else
				{

					iQ = GetQuantity() / 4;

				    if( iQ < 3 )
				    {
    					iQ = 3;
    				}
				}
			}

            m_iGameSuccesses += 1;

            if( m_iGameSuccesses >= iQ )
			{
                if( m_iDifficulty < 5 )
				{
                    m_iDifficulty += 1 ;
				}

				if( m_iDifficulty > m_iHighestDA )
				{
					m_iHighestDA = m_iDifficulty;
				}

                m_iGameSuccesses = 0;
			}
        }
        else
        {
            // Any failure clears the win streak and drops one level, but never below 1.
            m_iGameSuccesses = 0;
			if( m_iDifficulty > 1 )
            {
                m_iDifficulty -= 1 ;
            }
        }
    }

    
    //Yes, its based upon curve... open to more adjustment from you guys
    public void CalculateTaskScore( bool bCorrect )
    {
		
        string strDummy = HelperFunctions.GetGameplayParam( m_strGameIdent, m_iDifficulty, "curve_start" );
        if( strDummy != "" )
        {
            m_fCurveBegin = ( float )Convert.ToDouble( HelperFunctions.GetGameplayParam( m_strGameIdent, m_iDifficulty, "curve_start" ), m_CultureInfo );
        }

		bool bStroop = false;
		//check for StroopTask...
		if( m_strGameIdent == "01_daily_stroop_test" )
		{
			
            if( bCorrect )
            {
                m_iStroopCorrect += 1;
            }

			m_iStroopTotal += 1;
			
			if( m_iStroopTotal == ( ( StroopTestGameLogic )( this ) ).m_iMaxItems )
			{
			
				//Check for time bonus!
				m_bTimeBonus = true;
			
				m_ScoreData.fTimeUsed += m_fChallengeTime;
			
			}
			else
			{

				//If not the last stroop, set time bonus to false
				m_bTimeBonus = false;
			
			}
			
			bStroop = true;

		}

        if( !bStroop )
        {

	        m_ScoreData.fTimeUsed += m_fChallengeTime;

        }
        
		// The difficulty indexes the score table directly, so it must be between 0 and 5.
		int iPointsCurrent = m_iScoreValues[ ( m_iDifficulty ) ];
	    
	    int iPointDifference = 0;
	    if( bCorrect || bStroop )
	    {
            float fIntercept, fSlope, fInvSlope;
            float fTimeBonus;

	        if( m_bTimeBonus )
	        {
				if( bStroop )
				{
					iPointsCurrent = ( m_iScoreValues[ ( m_iDifficulty ) ] ) * ( m_iStroopCorrect );
				}

	            if( m_fChallengeTime <= m_fCurveBegin )
	            {
	                // Worked example: with 80 points and curve_start 2 s, an answer at 1 s gives
	                // 80 - 4/2*1 = 78 as the bonus.
	                float fLimit = ( iPointsCurrent) - ( iPointsCurrent * TRESHOLD_HIGH );

			        fIntercept = fLimit / m_fCurveBegin;
			        fTimeBonus = fIntercept * m_fChallengeTime;
			        iPointDifference = ( int )( ( iPointsCurrent) - ( fTimeBonus ) );

	                m_ScoreData.iTimeBonus += iPointDifference;
	            }
	            else
	            {
			        fInvSlope = m_fChallengeTime - m_fCurveBegin;
			        float fDuration = m_fCurveDuration - m_fCurveBegin;

			        fSlope = ( iPointsCurrent * TRESHOLD_HIGH );

			        // Worked example: with 80 points, curve_start 2 and duration 10, an answer at
			        // 6 s gives 76 - 76/8*4 = 38.
			        fTimeBonus = fSlope - ( ( fSlope ) / ( fDuration ) ) * ( fInvSlope );
					if( fTimeBonus <= 0 )
					{
    					fTimeBonus = 0;
					}
					
					iPointDifference = ( int )fTimeBonus;
			        
	                m_ScoreData.iTimeBonus += iPointDifference;
	            }
	        }
	               
	        if( bCorrect )
	        {
				iPointsCurrent = m_iScoreValues[ ( m_iDifficulty )];
				
	            m_ScoreData.iCorrectTaskPoints += iPointsCurrent;
	            m_ScoreData.iCorrectTasks += 1;
	        }

			//send task score
			GameObject go = HelperFunctions.GetControlCenterObj();
			if (go)
				go.SendMessage("DeliverTaskScore",m_iDifficulty);


	    }

	    // A failure costs the level-0 points, whatever the difficulty.
	    if( !bCorrect )
	    {
	        m_ScoreData.iFailedTaskPenalty += m_iScoreValues[ 0 ];

            m_ScoreData.iFailedTasks += 1;
	    }

		//Check for word memorization task
		if( m_strGameIdent == "05_daily_word_memorization" )
		{
            //We alter the score calculation here a bit. The Time bonus is now considered for each encounter (and the sum is returned)

			//colloect the required data
            m_ScoreData.fTimeUsed = m_fChallengeTime;

            // Word memorization replaces the running totals with values for the whole grid on each
            // call, rather than adding to them per task.
            m_ScoreData.iFailedTasks = ( ( WordMemorizationGameLogic )( this ) ).GetGridSize( ) - m_ScoreData.iCorrectTasks;
            m_ScoreData.iFailedTaskPenalty = m_iScoreValues[ 0 ] * m_ScoreData.iFailedTasks ;

            if( !bCorrect )
            {


                // The mean time per correct word is used; with no correct words this divides by
                // zero.
                float fMeanTimeInterval = m_fChallengeTime / m_ScoreData.iCorrectTasks;
                
                if( fMeanTimeInterval <= m_fCurveBegin )
                {
                    float fLimit = ( iPointsCurrent) - ( iPointsCurrent * TRESHOLD_HIGH );

                    float fIntercept = fLimit / m_fCurveBegin;
                    float fTimeBonus = fIntercept * fMeanTimeInterval;
                    iPointDifference = ( int )( ( iPointsCurrent) - ( fTimeBonus ) );
                    
                    m_ScoreData.iTimeBonus = iPointDifference * m_ScoreData.iCorrectTasks;

                }
                else
                {
                    
                    //This is the highest time bonus send back at a fixed rate; power factor will multiply this later
                    float fUpper = ( iPointsCurrent * TRESHOLD_HIGH );
                    float fLower = ( iPointsCurrent * TRESHOLD_LOW );

                    float fLimit = fLower - fUpper;
                 
                    // Past curve_start the bonus falls with the square root of the time, from 95%
                    // of the points down to 1% at the curve duration.
                    m_fCurveParam = fLimit / ( Mathf.Pow( m_fCurveDuration - m_fCurveBegin, 0.5f ) );
                    float fTimeBonus = m_fCurveParam * ( Mathf.Pow( fMeanTimeInterval - m_fCurveBegin, 0.5f ) ) + fUpper ;

                    if( fTimeBonus <= 0 )
                    {
                        fTimeBonus = 0;
                    }
                    
                    iPointDifference = ( int )fTimeBonus;
                    
                    m_ScoreData.iTimeBonus = ( int )( fTimeBonus ) * m_ScoreData.iCorrectTasks;

                }

                m_GameMgr.UpdateProgressionDisplay( 1 );
            }
		}
		else if( !bStroop ) //Stroop already sets the stopwatch to zero
		{
			m_fChallengeTime = 0.0f;
		}
    }

    public int RetrieveGenericHighscore( ref bg_ScoreData scoreData )
    {
        //At this point the new adapted score
        //should be calculated w.r.t to the number of 
        //challenges in the task, i.e. after completing 5 challenges
        //points are not multiplied by factor 1 (which will be the default if you choose Standard DA as compared to
        //scaled DA
        
        //Also takes into account the variable number of games; which means that there should be a score
        //calculation that returns a score according to the maximum score. That means that a score multiplier has to be
        //introduced, that when a game runs less than 14 tasks (which means less than 14 points coming out of 
        //the game leos) is scaled to an equivalent 14 tasks.
		
        if( m_strGameIdent == "01_daily_stroop_test" )
        {
            //colloect the required data
            //will need to normalise
            m_fScoreMultiplier = ( ( 14.0f ) / ( ( ( StroopTestGameLogic )( this ) ).m_iTotalMaxItems ) );
        }

        // The multiplier scales every total to an equivalent of 14 tasks, so 7 challenges count
        // double. Online sessions use a fixed factor of 2.
        m_ScoreData.iCorrectTaskPoints = ( int )( ( m_ScoreData.iCorrectTaskPoints ) * ( m_fScoreMultiplier ) );
        m_ScoreData.iTimeBonus = ( int )( ( m_ScoreData.iTimeBonus ) * ( m_fScoreMultiplier ) );
        m_ScoreData.iFailedTaskPenalty = ( int )( ( m_ScoreData.iFailedTaskPenalty ) * ( m_fScoreMultiplier ) );

        m_ScoreData.iTotalScore = m_ScoreData.iCorrectTaskPoints + m_ScoreData.iTimeBonus - m_ScoreData.iFailedTaskPenalty;

        // The total never goes negative, even when penalties exceed the points.
        if( m_ScoreData.iTotalScore < 0 )
            m_ScoreData.iTotalScore = 0;
        
        scoreData = m_ScoreData;

        return m_ScoreData.iTotalScore;
    }

    #region endgame_management
    /// <summary>
    /// Without a score display the game exits on the next UpdateBase. With one, only the timer is
    /// stopped and the score is shown after the next transition.
    /// </summary>
    public void MarkForExit( bool bScoreDisplay )
    {
        if( !bScoreDisplay )
        {
            m_bExitGame = true;
        }
        else
        {
            m_bDisplayScore = true;
            if( m_TimerScript != null )
            {
                m_bTimerDisp = false;
                m_TimerScript.FadeTimerOut();
                m_TimerScript.StopTimer();
            }
        }
    }

	public void DestroyGame()
	{
		if( m_bTimerDisp )
		{
			m_TimerScript.FadeTimerOut();
			SoundManager.StopSound( "bg_sfx_19_ui_ticktack" );
		}
		

		GameObject.Destroy( m_RootObj );

        //You dont have to clean up anything, because the game destroys itself 
    }

    public override void Exit( bool bRegular )
    {
        this.StopLoopingSounds();

		GameObject go = HelperFunctions.GetControlCenterObj();
		if (go)
			go.SendMessage("LeaveGame",bRegular);
        
        DestroyGame();
    }
    
    public void KillExit()
    {
        this.StopLoopingSounds();

				GameObject go = HelperFunctions.GetControlCenterObj();
				if (go)
					go.SendMessage("LeaveGameAfterKill");
        
        m_GameMgr.GetResultScreenScript().HideScreen();

        DestroyGame();
    }
    #endregion

    public int GetDifficulty( )
    {
        return m_iDifficulty;
    }

    public void SetDifficulty( int iDifficulty, int iHighestDA )
    {
        m_iHighestDA = iHighestDA;
        m_iDifficulty = iDifficulty;
    }

    public void SetGameIdent( string strIdent )
    {
        m_strGameIdent = strIdent;
		WS_ControlCenter cc = null; 

		GameObject go = HelperFunctions.GetControlCenterObj();
		if (go)
		{
			cc = (WS_ControlCenter)go.GetComponent("WS_ControlCenter");
			m_CurrentGameState = cc.GetState();
			if( m_CurrentGameState == WS_STATE.WS_ONLINE_SESSION )
			{
				m_fScoreMultiplier = 2.0f;
			}
			else
			{ 
				// GetQuantity must not be zero here, or the multiplier becomes infinite.
				m_fScoreMultiplier = ( 14.0f ) / ( m_GameMgr.GetQuantity() );
			}
		}

		//Forcibly set curve start to default value; the difficuty can be overriden later in the PrepareGUI step
        string strDummy = HelperFunctions.GetGameplayParam( m_strGameIdent, 0, "curve_start" );
        if( strDummy != "" )
        {
            m_fCurveBegin = ( float )Convert.ToDouble( HelperFunctions.GetGameplayParam( m_strGameIdent, 0, "curve_start" ), m_CultureInfo );
        }

    }

	public int GetQuantity()
	{
		return m_GameMgr.GetQuantity();
	}
		
	public void SetGameMgr( GameMgr gm )
	{
		m_GameMgr = gm;
	}
	
	public void SetRightAnswer( string strAnswer )
	{
		m_GameMgr.SetRightAnswer( strAnswer );
	}

	public string GetGameIdent()
	{
		return m_strGameIdent;
	}
	


	public void StartTimer()
	{
     
		if( m_TimerScript == null )
		    return;

        m_fTimerStartValue = ( float )Convert.ToDouble( HelperFunctions.GetGameplayParam( m_strGameIdent, m_iDifficulty, "timer_duration" ), m_CultureInfo );

		m_fTimerValue = m_fTimerStartValue;
			
		// A timer duration of zero or less starts no countdown and keeps the game's curve duration,
		// but the challenge time is still reset below.
		if ( m_fTimerValue >0 )
		{

            m_TimerScript.SetTimerDuration( m_fTimerValue, this );

			if ( m_bTimerDefaultStartUp && !m_bTimerInitialized )
			{
				m_bTimerInitialized = true;
                
                m_TimerScript.FadeTimerIn();
			}

            m_TimerScript.StartTimer();

			m_bTimerDisp = true;

		}

       // The timer duration replaces any curve duration set by the game, so for timed games the
       // scoring curve ends when the countdown does.
       if( m_fTimerStartValue > 0 )
       {
           m_fCurveDuration = m_fTimerStartValue;
       }
       m_fChallengeTime = 0;

	}
	
	public void ShowRightWrongTimerClock( bool flag )
	{
        if (m_GameMgr != null && m_GameMgr.m_RightWrongIcon != null)
        {
            Transform tfChild = m_GameMgr.m_RightWrongIcon.Find("Icon_TimeOut");
            if (tfChild != null)
            {
								//don't need it gone - just hidden
						        tfChild.renderer.enabled = flag;
            }
        }
    }

    public void ShowTimer( bool bShow )
    {
        if( m_TimerScript != null )
        {
            m_TimerScript.ShowTimer( bShow );
        }
    }


	public void OnGUI()
	{	
		OnGameGUI();
	}
	
	public virtual void OnGameGUI(){}
	public virtual void ShowAnswers(){}
	

}
