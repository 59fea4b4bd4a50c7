/*
 * Runs a make-the-change challenge in whole cents, where the player clicks coin buttons to build
 * the change between a random price and the amount handed over. SetupChallenge draws a price and
 * payment, computes the expected coins with a greedy pass into m_ResultList, then builds the coin
 * buttons, shows the handed-over money and starts the intro animations. Each click goes through
 * ButtonDown to DisplayChangeCoin, which checks it against m_ResultList and sets success or
 * failure flags. Update reports those flags, slides clicked coins into place and counts the
 * displayed price up. m_iPaymentDisplay is one shared slot cursor that each display routine resets
 * before use.
 */
using System.Collections.Generic;
using UnityEngine;

public class Calc_Change : GameLogicBase
{
   	/// <summary>
   	/// Number of change-slot movement entries; ClearChallenge also touches slot index MAX_COINS
   	/// itself, so m_ChangeSlots needs MAX_COINS + 1 entries.
   	/// </summary>
   	private const int MAX_COINS = 8;
	/// <summary>
	/// Coin slide speed in world units per second, also used as the per-frame snap distance in
	/// Update.
	/// </summary>
	private const float VEL_ANIM = 250;
	
	public Texture[] m_TexChange;
	public Texture m_TexEuro5;
	
	private float m_fPrice;
	private float m_fAmountPaid;
	private float m_fChange;
	private int m_iSmallestCoin;
	private int m_iMinCoins;
	private float m_fPreviousPrice;
	/// <summary>
	/// Next free slot index, reused in turn by DisplaySelection, DisplayChallenge and
	/// DisplayChangeCoin.
	/// </summary>
	private int m_iPaymentDisplay;
	private bool m_bFailure;
	private bool m_bSuccess;
	private bool m_bPriceDisplay;
	
	private float m_fPriceDisplayTime;
	private float m_fCurrentPriceVal;
	
	public TextMesh m_DisplayPaidText;
	public TextMesh m_DisplayChangeText;
	public TextMesh m_Price;
	public ButtonScript[] m_InputCoins;
	public Transform[] m_ChangeSlots;
	public Transform[] m_Given;
	public Transform m_PayButton;
	public Transform[] m_PayButtonAnchor;
	public Transform m_Root;
	
	public AnimFading m_FadeInButtons;
	public AnimFading m_FadeInGiven;
	public AnimScaling m_ScaleInButtons;
	public AnimScaling m_ScaleInGiven;
	
	public AnimFading m_FadeOutButtons;
	public AnimFading m_FadeOutGiven;
	public AnimScaling m_ScaleOutButtons;
	public AnimScaling m_ScaleOutGiven;
	public AnimFading m_FadeOutChange;
	public AnimScaling m_ScaleOutChange;
	
	private MouseScript m_MouseScriptOwn = null;
	
	/// <summary>
	/// Per-difficulty parameters, indexed by difficulty minus one and filled in PrepareGame.
	/// </summary>
	private int[] m_iPriceMin = new int[5];
	private int[] m_iPriceMax = new int[5];
	private int[] m_iMultiplier = new int[5];
	private int[] m_iNumCoins = new int[5];
	/// <summary>
	/// Coin values in cents; m_ResultList, button callback params and m_TexChange all use indices
	/// into this table rather than values.
	/// </summary>
	private int[] m_aValues = new int[9] { 1, 2, 5, 10, 20, 50, 100, 200, 500 };
	/// <summary>
	/// Sorted coin indices still expected from the player; CheckResult removes one entry per
	/// correct click.
	/// </summary>
	private List<int> m_ResultList = new List<int>();
	private List<Transform> m_PayButtonList = new List<Transform>();
	
	/// <summary>
	/// Per change slot: whether it is still sliding and where it must end up.
	/// </summary>
	private bool[] m_bCoinMoving = new bool[MAX_COINS];
	private Vector3[] m_VecMoveTo = new Vector3[ MAX_COINS ];
	
	private bool m_bRing = false;
	// **************************
	// HANDLING
	// **************************
   public override void CleanupChallenge( float fTime )
   {
   		// Queues the current pay buttons for fade and scale out before the out animations start.
   		for( int i=0; i<m_PayButtonList.Count; i++ )
		{
			m_FadeOutButtons.AddAnimObj( m_PayButtonList[i], true );
			m_ScaleOutButtons.AddAnimObj( m_PayButtonList[i], true );
		}
   		
   		m_FadeOutButtons.StartAnimation();
		m_FadeOutGiven.StartAnimation();
		m_ScaleOutButtons.StartAnimation();
		m_ScaleOutGiven.StartAnimation();
		m_ScaleOutChange.StartAnimation();
		m_FadeOutChange.StartAnimation();
		
		// Stops the price counter so Update no longer writes to m_Price.
		m_bPriceDisplay = false;
		m_fPriceDisplayTime = 0;
		m_fCurrentPriceVal = 0;
   }
   
   public override void PrepareGame()
   {
		// Japanese text needs both the font and its material swapped so the glyphs render.
		if( m_strLanguage == "JAP")
		{
			m_DisplayPaidText.font = HelperFunctions.GetJapFont();
			m_DisplayPaidText.renderer.material = HelperFunctions.GetJapFont().material;
			
			m_DisplayChangeText.font = HelperFunctions.GetJapFont();
			m_DisplayChangeText.renderer.material = HelperFunctions.GetJapFont().material;
		}

		m_DisplayPaidText.text = "";
		m_DisplayChangeText.text = "";

		m_DisplayPaidText.text = HelperFunctions.GetLocalization().GetLocalized( "paid", m_strGameIdent );
		m_DisplayChangeText.text = HelperFunctions.GetLocalization().GetLocalized( "change", m_strGameIdent );
		
		// Hides all slots and destroys leftover buttons before the first challenge is set up.
		ClearChallenge();
		
		//DifficultyParams
		for( int i=0; i<5; i++ )
		{
			// Levels 1 to 5 are requested by number and stored at index level minus one.
			m_iPriceMin[i] = System.Convert.ToInt32( HelperFunctions.GetGameplayParam( m_strGameIdent, i+1, "price_min" ) );
			m_iPriceMax[i] = System.Convert.ToInt32( HelperFunctions.GetGameplayParam( m_strGameIdent, i+1, "price_max" ) );
			m_iMultiplier[i] = System.Convert.ToInt32( HelperFunctions.GetGameplayParam( m_strGameIdent, i+1, "multiplier" ) );
			m_iNumCoins[i] = System.Convert.ToInt32( HelperFunctions.GetGameplayParam( m_strGameIdent, i+1, "num_coins" ) );
		}
   }
   
   
   
	/// <summary>
	/// Caches the mouse script when a control center object exists; later calls to it are skipped
	/// while it is null.
	/// </summary>
	public override void StartGame()
	{
		GameObject ObjWsControlCenter = HelperFunctions.GetControlCenterObj();
		if( ObjWsControlCenter )
		{
			WS_ControlCenter ScriptWsControlCenter = (WS_ControlCenter)ObjWsControlCenter.GetComponent( "WS_ControlCenter" );
			m_MouseScriptOwn = ScriptWsControlCenter.m_MouseScript;
		}
		
		SetupChallenge();
	}
	
	public override void Pause()
	{
		SetInput( false );
	}
	
	public override void Resume()
	{
		SetInput( true );
	}
	
	/// <summary>
	/// Clears the old challenge before SetupChallenge so DisplaySelection starts with an empty
	/// button list.
	/// </summary>
	public override void NextChallenge()
	{
		ClearChallenge();
		if( m_MouseScriptOwn )
			m_MouseScriptOwn.SetAnswerButtonsActive( true );
		
		SetupChallenge();
		
		// Lets the price sound play once more for the new challenge.
		m_bRing = false;
	}
	
	private void SetupChallenge()
	{	
		m_iMinCoins = System.Convert.ToInt32( HelperFunctions.GetGameplayParam( m_strGameIdent, m_iDifficulty, "min_coins_to_click" ) );

		// Redraws until the price differs from the last challenge and the change needs at least
		// min_coins_to_click coins.
		do
		{
			CalculateChallenge();
			BuildResultList();
		}
		while( m_fPreviousPrice == m_fPrice || m_ResultList.Count < m_iMinCoins );
		
		m_fPreviousPrice = m_fPrice;
		
		DisplaySelection();

		DisplayChallenge();
		
		IntroAnimations();
		
		m_iPaymentDisplay = 0;
		
		m_bSuccess = false;
		m_bFailure = false;
	}
	
	/// <summary>
	/// Picks a random base price for the current difficulty, scales it by the level multiplier,
	/// then chooses the payment.
	/// </summary>
	private void CalculateChallenge()
	{	
		int Rand = 0;
		
		switch( m_iDifficulty )
		{
		case 1:
			Rand = HelperFunctions.GetRandomNumber( m_iPriceMin[m_iDifficulty-1], m_iPriceMax[m_iDifficulty-1] );
			break;
		case 2:
			Rand = HelperFunctions.GetRandomNumber( m_iPriceMin[m_iDifficulty-1], m_iPriceMax[m_iDifficulty-1] );
			break;
		case 3:
			
			// Rand starts at 0, which is divisible by 20, so at least one draw always happens; the
			// loop rejects multiples of 20 here and multiples of 5 on levels 4 and 5.
			while( Rand%20 == 0 )
				Rand = HelperFunctions.GetRandomNumber( m_iPriceMin[m_iDifficulty-1], m_iPriceMax[m_iDifficulty-1] );
   			break; 
   		case 4:
   			while( Rand%5 == 0 )
				Rand = HelperFunctions.GetRandomNumber( m_iPriceMin[m_iDifficulty-1], m_iPriceMax[m_iDifficulty-1] );
   			break;
   		case 5:
			while( Rand%5 == 0 )
				Rand = HelperFunctions.GetRandomNumber( m_iPriceMin[m_iDifficulty-1], m_iPriceMax[m_iDifficulty-1] );
   			break;
		}
		
		// Example: a draw of 47 with multiplier 5 gives a price of 235 cents.
		m_fPrice = Rand * m_iMultiplier[m_iDifficulty-1];

		CalculatePaidAmount();
	}
	
	/// <summary>
	/// Sets m_fAmountPaid above the price in whole hundreds of cents.
	/// </summary>
	private void CalculatePaidAmount()
	{
   		switch( m_iDifficulty )
		{
		//avoid <100
		case 1:
			// Level 1 picks the smallest of 100, 200 or 500 by price band, e.g. a price of 150
			// gives 200.
			if( m_fPrice >= 200 )
				m_fAmountPaid = 500;
			else
			if( m_fPrice >= 100 )
				m_fAmountPaid = 200;
			else
				m_fAmountPaid = 100;
			break;
		default:	
			if( m_fPrice < 500 )
				m_fAmountPaid = GetRandomAmount( false );
			else
				m_fAmountPaid = GetRandomAmount( true );
			// Raises the random payment in steps of 100 until it strictly exceeds the price, e.g.
			// price 235 with a draw of 200 ends at 300.
			while( m_fAmountPaid <= m_fPrice )
				m_fAmountPaid += 100;
			break;
		}
	}
	
	/// <summary>
	/// Fills m_ResultList greedily with the largest coin that still fits, counting up from the
	/// price to the payment.
	/// </summary>
	private void BuildResultList()
	{
		m_ResultList.Clear();
		// Starts at index 7 (200 cents), so the 500 entry is never part of the change.
		int SmallestPossible = 7;
		m_fChange = m_fPrice;
		while( m_fChange < m_fAmountPaid )
		{
			// Example: price 235, paid 500 adds indices 7, 5, 3, 2 (200+50+10+5 = 265); m_fChange
			// ends equal to m_fAmountPaid, not to the change.
			float ChangeGot = m_fChange + m_aValues[SmallestPossible];
			if( ChangeGot > m_fAmountPaid )
			{
				SmallestPossible--;
				continue;
			}
			else
			{
				m_fChange = ChangeGot;
				m_ResultList.Add( SmallestPossible );		
			} 
		}
		
		// Sorting is needed because CheckResult uses BinarySearch.
		m_ResultList.Sort();
	}
	
	/// <summary>
	/// Consumes one matching coin index; an empty list means the change is complete, and any miss
	/// marks the challenge failed at once.
	/// </summary>
	private bool CheckResult( int iVal )
	{
		int iIndex = m_ResultList.BinarySearch( iVal );
		if( iIndex >= 0 )
		{
			m_ResultList.RemoveAt( iIndex );
			if( m_ResultList.Count == 0 )
				m_bSuccess = true;
			return true;
		}
		else
		{
			m_bFailure = true;
			return false;
		}
	}
	
	/// <summary>
	/// Draws a payment in hundreds of cents: draw 3 maps to 500 (or 1000 when high), others to
	/// draw*100 (or 500 + draw*100), e.g. draw 2 gives 200 or 700.
	/// </summary>
	private int GetRandomAmount( bool bHigh )
	{
   		int rand = HelperFunctions.GetRandomNumber( 1, 4 );
   		if( !bHigh )
   		{
   			if( rand == 3 )
				return 500;
			else
				return rand * 100;
   		}
   		else
   		{
   			if( rand == 3 )
				return 1000;
			else
				return 500+rand*100;
		}
	}
	
	/// <summary>
	/// Splits the payment greedily into 500, 200 and 100 pieces and shows each in a given-money
	/// slot; setting m_bPriceDisplay starts the counter in Update.
	/// </summary>
	private void DisplayChallenge()
	{
		m_bPriceDisplay = true;

		m_iPaymentDisplay = 0;
   		float fMoneyLeft = m_fAmountPaid;
   		// Relies on m_fAmountPaid being a multiple of 100 so the remainder reaches exactly zero.
   		while( fMoneyLeft != 0 )
   		{ 
   			if( fMoneyLeft >= 500 )
   			{
   				DisplayPayment( 500 );
   				fMoneyLeft -= 500;
   			}
   			else
   			if( fMoneyLeft >= 200 )
   			{
	  			DisplayPayment( 200 );
	  			fMoneyLeft -= 200;
  			}
			else
			if( fMoneyLeft >= 100 )
			{
   				DisplayPayment( 100 );
   				fMoneyLeft -= 100;
   				if( fMoneyLeft != 0 )
   				{
   					Debug.Log("Payment error");
				   	break;
			   	}
			}
		}
	}
	
	/// <summary>
	/// Shows one payment piece in the next m_Given slot and advances the cursor.
	/// </summary>
	private void DisplayPayment( int iAmount )
	{
		// 500 pieces fill slots 0 and 1; a smaller piece jumps to slot 2 if first, or slot 4 if
		// second, e.g. 700 uses slots 0 and 4, and 300 uses slots 2 and 3.
		if( m_iPaymentDisplay == 0 && iAmount != 500 )
			m_iPaymentDisplay = 2;
		else
		if( m_iPaymentDisplay == 1 && iAmount != 500 )
			m_iPaymentDisplay = 4;
		
		// Copies the material so changing the texture affects only this slot.
		Material MatNew = (Material)Instantiate( m_Given[m_iPaymentDisplay].renderer.material );
		
		if( iAmount == 500 )
			MatNew.SetTexture( "_MainTex", m_TexEuro5 );
		else
		if( iAmount == 200 )
			MatNew.SetTexture( "_MainTex", m_TexChange[7] );
		else
			MatNew.SetTexture( "_MainTex", m_TexChange[6] );
		
		m_Given[m_iPaymentDisplay].renderer.material = MatNew;
		m_Given[m_iPaymentDisplay].renderer.enabled = true;
		
		m_iPaymentDisplay++;
	}
	
	/// <summary>
	/// Creates one button per offered coin, largest first: button i shows and reports coin index
	/// 8-i at anchor i-1.
	/// </summary>
	private void DisplaySelection()
	{
		m_iPaymentDisplay = 0;
		
		for( int i=1; i<=m_iNumCoins[m_iDifficulty-1]; i++ )
		{
			// The cursor equals i-1 here because DisplayInputCoin advances it once per pass.
			Transform TransPayButton = (Transform)Instantiate( m_PayButton, m_PayButtonAnchor[m_iPaymentDisplay].position, m_PayButton.rotation );
			TransPayButton.parent = m_Root;
			
			ButtonScript ScriptButton = (ButtonScript)TransPayButton.GetComponent( "ButtonScript" );
			ScriptButton.m_strIdent = "";
			ScriptButton.m_strCallbackParam = ( 8-i ).ToString();
			
			m_PayButtonList.Add( TransPayButton );
			
			DisplayInputCoin( m_TexChange[8-i] );
			
			m_FadeInButtons.AddAnimObj( TransPayButton, true );
			m_ScaleInButtons.AddAnimObj( TransPayButton, true );
	
		}
		
		// Example: 5 buttons offer indices 7 down to 3, so the smallest offered coin is 3.
		m_iSmallestCoin = 8-m_iNumCoins[m_iDifficulty-1];
	}
	
	/// <summary>
	/// Sets the icon on the button at the cursor, which is the one just added to m_PayButtonList.
	/// </summary>
	private void DisplayInputCoin( Texture Tex )
	{
		ButtonScript ScriptButton = (ButtonScript)m_PayButtonList[m_iPaymentDisplay].GetComponent( "ButtonScript" );
		
		ScriptButton.SetButtonIconTex( Tex );
		ScriptButton.SetVisible( true, true );

		m_iPaymentDisplay++;
	} 
	
	/// <summary>
	/// strCoin is the coin index set as the button callback param in DisplaySelection.
	/// </summary>
	public override void ButtonDown( string strIdent, string strCoin )
	{
		int iVal = System.Convert.ToInt32( strCoin );

		DisplayChangeCoin( iVal, true );
	}
	
	public override void ButtonRelease( string strIdent, string strCoin )
	{
	}
	
	/// <summary>
	/// Shows a coin in the next change slot: player clicks are checked and slide in from their
	/// button, while revealed answers appear in place at half alpha.
	/// </summary>
	private void DisplayChangeCoin( int iVal, bool bPlayerInput )
	{
		Material MatNew = (Material)Instantiate( m_ChangeSlots[m_iPaymentDisplay].renderer.material );
		MatNew.SetTexture( "_MainTex", m_TexChange[iVal] );
		
		// Coins smaller than any offered button are ignored entirely, so ShowAnswers skips them.
		if( iVal >= m_iSmallestCoin )
		{
			bool bDark = false;
			bool bValid = true;
			if( bPlayerInput )
				bValid = CheckResult( iVal );
			
			// A wrong click leaves the slot hidden, but the cursor below still advances.
			if( bValid || !bPlayerInput )
			{
				m_ChangeSlots[m_iPaymentDisplay].renderer.material = MatNew;
				m_ChangeSlots[m_iPaymentDisplay].renderer.enabled = true;
				if( bPlayerInput )
				{
					m_VecMoveTo[m_iPaymentDisplay] = m_ChangeSlots[m_iPaymentDisplay].position;
					// Anchor 7-iVal is the anchor whose button shows coin iVal, so the coin starts
					// from the clicked button.
					m_ChangeSlots[m_iPaymentDisplay].position = m_PayButtonAnchor[7-iVal].position;
					
					m_bCoinMoving[ m_iPaymentDisplay ] = true;
					
					SoundManager.Play( "bg_sfx_01_ui_ok" );
				}
				else
				{
					bDark = true;
				}
			}
			
			Color color = m_ChangeSlots[m_iPaymentDisplay].renderer.material.color;
			if( bDark )
				color.a = 0.5f;
			else
				color.a = 1;
				
			m_ChangeSlots[m_iPaymentDisplay].renderer.material.color = color;
			
			// Each coin takes the next of the m_ChangeSlots entries, whose count is bounded by the
			// slot array.
			m_iPaymentDisplay++;
		}
	}
	
	/// <summary>
	/// Hides the 6 given slots, all change slots and the 8 input coins, then destroys the pay
	/// buttons created by DisplaySelection.
	/// </summary>
	private void ClearChallenge()
	{
		for( int i=0; i<6; i++ )
		{
			m_Given[i].renderer.enabled = false;
		}
		
		// Inclusive bound: clears slots 0 to MAX_COINS and resets their scale to 100.
		for( int i=0; i<=MAX_COINS; i++ )
		{
			m_ChangeSlots[i].renderer.enabled = false;
			m_ChangeSlots[i].localScale = new Vector3( 100, 100, 100 );
		}
		
		for( int i=0; i<8; i++ )
		{
			m_InputCoins[i].SetVisible( false, false );
		}
		
		for( int i=0; i<m_PayButtonList.Count; i++ )
		{
			Destroy( m_PayButtonList[i].gameObject );
		}
		
		m_PayButtonList.Clear();
	}
	
	private void IntroAnimations()
	{
		m_FadeInButtons.StartAnimation();
		m_FadeInGiven.StartAnimation();
		m_ScaleInButtons.StartAnimation();
		m_ScaleInGiven.StartAnimation();
	}
	
	/// <summary>
	/// Reveals the coins still expected, in index order, without checking them.
	/// </summary>
	public override void ShowAnswers()
	{
		for( int i=0; i<m_ResultList.Count; i++ )
		{
			DisplayChangeCoin( m_ResultList[i], false );
		}
	}
	// **************************
	// UPDATE
	// **************************
	
	private void Update()
	{
		// Flags are cleared as they are read, so each result is reported only once.
		if( m_bSuccess )
		{
			m_bSuccess = false;
			SetInput( false );
			ChallengeCompleted( true, true );
		}
		else
		if( m_bFailure )
		{
			m_bFailure = false;
			if( m_MouseScriptOwn )
				m_MouseScriptOwn.SetAnswerButtonsActive( false );
			
			ChallengeCompleted( false, true );
		}
		
		// Moves each coin toward its target at VEL_ANIM units per second and snaps it once it is
		// within one frame's step, so it never overshoots.
		for( int i=0; i<MAX_COINS; i++ )
		{
			if( m_bCoinMoving[i] )
			{
				Vector3 Direction = m_VecMoveTo[i] - m_ChangeSlots[i].position;
				m_ChangeSlots[i].Translate( Direction.normalized*Time.deltaTime*VEL_ANIM, Space.World );
				
				if( ( m_ChangeSlots[i].position - m_VecMoveTo[i] ).magnitude <= VEL_ANIM*Time.deltaTime )
				{
					m_ChangeSlots[i].position = m_VecMoveTo[i];
					m_bCoinMoving[i] = false;
				}
			}
		} 
		
		// Every 0.05 seconds the shown price steps up toward m_fPrice by 100, 10 or 1 cents.
		if( m_bPriceDisplay )
		{
			m_fPriceDisplayTime += Time.deltaTime;
			if( m_fPriceDisplayTime >= 0.05 )
			{
				// The new-price sound plays on the first tick only, until NextChallenge clears
				// m_bRing.
				if( !m_bRing )
				{
					SoundManager.Play( "bg_sfx_21_tg_newprice" );
					m_bRing = true;
				}
				m_fPriceDisplayTime = 0;
				// Example: price 235 shows 100, 200, 210, 220, 230, then 231 to 235.
				if( m_fPrice-m_fCurrentPriceVal >= 100 )
					m_fCurrentPriceVal+= 100;
				else
				if( m_fPrice-m_fCurrentPriceVal >= 10 )
					m_fCurrentPriceVal+= 10;
				else
					m_fCurrentPriceVal++;
				
				
				if( m_fCurrentPriceVal == m_fPrice )
				{
					m_bPriceDisplay = false;
				}
				
				// Cents are shown as a two-decimal amount, e.g. 235 becomes 2.35.
				float fValDollar = m_fCurrentPriceVal/100;
				string strVal = fValDollar.ToString("0.00"); 
				m_Price.text = strVal;
			}
		}
	}
	

}
