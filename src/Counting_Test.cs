using UnityEngine;

using System;

public class Counting_Test : GameLogicBase
{
	private const float TEXT_DISPLAY_TIME = 1.5f;
	private const float BUTTON_HIDE_TIME = 2.0f;

	private bool m_bContinue = false;
	private bool m_bSuccess = false;
	private bool m_bFailure = false;
	private bool m_bRunning = false;
	private int m_iCount = 0;
	private float m_fTreshold = 0f;

    public TextMesh m_TextAnnounce = null;

	public ButtonScript m_DoneButton = null; //Object with ButtonScript that gets called when the user is completed
    public TextMesh m_Timer = null; //TextMesh that displays the time was used
	
	private float m_fTimer = 0f;
	
	public AnimScaling m_CounterPulsating = null; //Animation object for the timer when its pulsating
	public AnimScaling m_ButtonScaleIn = null; //Animation object for the DoneButton when moving up
	public AnimScaling m_ButtonScaleOut = null; //Animation object for the DoneButton when moving down
	public AnimScaling m_CounterScaleIn = null; //Animation object for the timer when moving up
	public AnimScaling m_CounterScaleOut = null; //Animation object for the timer when moving down
	
	public AnimFading m_ButtonFadingIn = null; //Animation object for the DoneButton when fading in
	public AnimFading m_ButtonFadingOut = null; //Animation object for the DoneButton when fading out
	
	public Font m_FontBlack = null; //Font used for the dispalying of time
	public Font m_FontRed = null; //Font used for the dispalying of time
	public Font m_FontGreen = null; //Font used for the dispalying of time

    public Transform m_ResultBox = null; //Transform of the result box (shows the result message)
    public TextMesh m_ResultText = null; //TextMesh that will display the result message

	public Transform m_InAncor = null;  //Anchor for right/wrong icon in
	public Transform m_OutAncor = null;  //Anchor for right/wrong icon out

	public Transform m_RightWrongIconTransform = null;
	
	private bool m_bPulsate = false; //Bool to prevent Timer from pulsating more than once in a 10 second cycle
	
	void Update()
	{
		if( m_bSuccess )
		{
     		m_bSuccess = false;
            m_bContinue = false;
            
   			m_Timer.font = m_FontGreen;
            m_Timer.renderer.material = m_FontGreen.material;
            
			//Set this for the time being...
			m_bRunning = false;
			ChallengeCompleted( true, true );
		}
		else if( m_bFailure )
		{
			m_bFailure = false;
            m_bContinue = false;
			m_bRunning = false;
            
			m_Timer.font = m_FontRed;
            m_Timer.renderer.material = m_FontRed.material;
			
            ChallengeCompleted( false, true );
            
			m_RightWrongIconTransform.position = m_InAncor.position;
		}
		
		if( m_bRunning )
		{
			//Display minutes:seconds
			int min = ( int )( m_fChallengeTime / 60.0f );
			// Whole seconds wrap at 60; minutes come from the raw time, so 125.4 seconds shows as
			// 02:05.
			int sec = ( int )( m_fChallengeTime ) % 60;
			
			// "00:" is a custom format whose colon is a literal, so 2 becomes "02:" and the
			// seconds are appended to it.
			m_Timer.text = min.ToString( "00:" );
			m_Timer.text += sec.ToString( "00" );
			
			//Pulsating timer every 10 seconds
			if( ( ( int )m_fChallengeTime ) % 10 == 0 && !m_bPulsate ){
				m_CounterPulsating.StartAnimation( );
				m_bPulsate = true;
			}else if( ( ( int )m_fChallengeTime ) % 10 != 0 ){
				m_bPulsate = false;
			}

		    // At five minutes without an answer the challenge is failed through the same path as a
		    // press that came too early.
		    if( m_fChallengeTime >= 300.0f ) {
		        m_bFailure = true;
		        m_TextAnnounce.renderer.enabled = false;
		        m_DoneButton.SetTrueFalseTex( false );
		        m_ResultBox.renderer.enabled = true;
		        m_ResultText.text = HelperFunctions.GetLocalization().GetLocalized( "too_fast_message", m_strGameIdent );
		    }
		}
	}
		
	public override void PrepareGame()
	{

		// The threshold is parsed with the base class's fixed culture so a decimal point in the
		// parameter reads the same on every system locale.
		m_fTreshold = ( float )Convert.ToDouble( HelperFunctions.GetGameplayParam( m_strGameIdent, m_iDifficulty, "treshold" ), m_CultureInfo );
		// The scoring curve runs out at five thresholds, the same point where the rating reaches
		// its last message.
		m_fCurveDuration = m_fTreshold * 5.0f;

		m_bContinue = false;
		// Clearing this stops the base class from starting its countdown timer for this game; the
		// elapsed time is shown on the local TextMesh instead.
		m_bTimerDefaultStartUp = false;
	}
	
	public override void StartGame()
	{
		SetupChallenge();
	}
	
	public override void Pause()
	{

	}
	
	public override void Resume()
	{
		
	}
	
	public override void NextChallenge() 
	{
		SetupChallenge();	
	}
	
	/// <summary>
	/// Runs for the first challenge and for each following one, so every flag and visual set by the
	/// previous result is put back here.
	/// </summary>
	private void SetupChallenge()
	{

		//Reset timer display
		TextMesh m_temp = ( TextMesh )m_Timer.GetComponent( "TextMesh" );
		m_temp.text = "00:00";
		
		m_Timer.font = m_FontBlack;
        m_Timer.renderer.material = m_FontBlack.material;

       	//Get challenge text from interface
       	DisplayChallenge();
				
		//Set flags

		m_bSuccess = false;
		m_bFailure = false;
		// Both flags must be true for a button press to be rated; clearing either one makes
		// ButtonDown ignore or restart the count.
		m_bContinue = true;
		m_bRunning = true;
		
		//Hide the result box
        m_ResultBox.renderer.enabled = false;

        m_TextAnnounce.renderer.enabled = true;
		
		// The right/wrong icon is parked at the out anchor and only moved in by a failure in
		// Update.
		m_RightWrongIconTransform.position = m_OutAncor.position;
		
		//Animate the timer and button in
		m_CounterScaleIn.StartAnimation( );
		m_ButtonScaleIn.StartAnimation( );
		m_ButtonFadingIn.StartAnimation( );
		
		m_DoneButton.SetNormalTex( );
		
	}
	
	private void DisplayChallenge()
	{

        // The target number comes from the parameters for the current difficulty, so it changes
        // when the difficulty is adjusted.
        m_iCount = Convert.ToInt32( HelperFunctions.GetGameplayParam( m_strGameIdent, m_iDifficulty, "number" ) );

        string strAnnounceText = HelperFunctions.GetLocalization().GetLocalized( "announcement", m_strGameIdent );
        // The placeholder is swapped for the target count; a text without the placeholder is shown
        // unchanged.
        strAnnounceText = strAnnounceText.Replace( "[game_desc_counting_number]", m_iCount.ToString( ) );

        if( m_strLanguage == "JAP" )
        {
            m_TextAnnounce.font = HelperFunctions.GetJapFont( );
            m_TextAnnounce.renderer.material = HelperFunctions.GetJapFont( ).material;
        }

        m_TextAnnounce.text = strAnnounceText;
        
    }
	
	public override void ButtonDown( string strIdent, string strParam )
	{

		// Presses after a result, and before the next challenge is set up, are ignored; Update
		// clears this flag once the result is handled.
		if( !m_bContinue )
		{
			return;
		}

		// When the count is not running, a press only restarts it from zero and gives no rating.
		if( !m_bRunning )
		{
            m_bRunning = true;
			m_fChallengeTime = 0f;
			return;

		}

        m_TextAnnounce.renderer.enabled = false;

        if( m_strLanguage == "JAP" )
        {
            m_ResultText.font = HelperFunctions.GetJapFont( );
            m_ResultText.renderer.material = HelperFunctions.GetJapFont( ).material;
        }

		// A press at or below the threshold fails even when the count was right, because the
		// player cannot have counted that fast.
		if( m_fChallengeTime <= m_fTreshold )
		{
			//Failure! Answered too fast!
			m_bFailure = true;
         	m_DoneButton.SetTrueFalseTex( false );

			HelperFunctions.LogNote( "Failure with " + m_fChallengeTime + " seconds. Treshold = " + m_fTreshold );
            
            m_ResultBox.renderer.enabled = true;
            m_ResultText.text = HelperFunctions.GetLocalization().GetLocalized( "too_fast_message", m_strGameIdent );
		}
		else
        {
            m_ResultBox.renderer.enabled = true;
			// The result is only flagged here; Update reports it on the next frame so the flags
			// and timer colour change in one place.
			m_bSuccess = true;

			// The ratings step by multiples of the threshold: with a threshold of 2 s, under 3 s
			// gives message 0, under 4 s message 1, under 6 s message 2, under 8 s message 3 and
			// anything later message 4.
			if( m_fChallengeTime < ( m_fTreshold * 1.5f ) )
			{
				m_ResultText.text = HelperFunctions.GetLocalization().GetLocalized( "final_msg_0", m_strGameIdent );
			}
			else if( m_fChallengeTime < ( m_fTreshold * 2.0f ) )
			{
				m_ResultText.text = HelperFunctions.GetLocalization().GetLocalized( "final_msg_1", m_strGameIdent );
			}
			else if( m_fChallengeTime < ( m_fTreshold * 3.0f ) )
			{
				m_ResultText.text = HelperFunctions.GetLocalization().GetLocalized( "final_msg_2", m_strGameIdent );
			}
			else if( m_fChallengeTime < ( m_fTreshold * 4.0f ) )
			{
				m_ResultText.text = HelperFunctions.GetLocalization().GetLocalized( "final_msg_3", m_strGameIdent );
			}
			else
			{
				m_ResultText.text = HelperFunctions.GetLocalization().GetLocalized( "final_msg_4", m_strGameIdent );
			}
			m_DoneButton.SetTrueFalseTex( true );


        }
	}
	
	public override void ButtonRelease( string strIdent, string strParam )
	{

	}
	
	/// <summary>
	/// All three out-animations take the fade time passed in by the base class so they end together
	/// with the right/wrong icon.
	/// </summary>
	public override void CleanupChallenge( float fTime )
	{
		m_ButtonScaleOut.m_fDuration = fTime;
		m_ButtonFadingOut.m_fDuration = fTime;
		m_CounterScaleOut.m_fDuration = fTime;
		
		m_CounterScaleOut.StartAnimation( );
		m_ButtonScaleOut.StartAnimation( );
		m_ButtonFadingOut.StartAnimation( );

	}
	
}
