/*
 * Runs a car-race counting challenge. A start grid places the player among other cars, a series of
 * timed slots plays overtaking animations, and at the end the player types their finishing rank on
 * a numpad. NextChallenge reads the difficulty parameters, builds the grid through SetupStart and
 * works out every slot's moves in advance, tracking which cars are ahead of or behind the player,
 * so the correct answer is known before the race is shown. Update then drives a state machine by
 * accumulated state time: before start, running, finished, waiting for input. It calls StartSlot
 * once per slot and starts queued second cars partway through each slot. Pause, AbortCurrentGame,
 * CleanupChallenge and StopLoopingSounds stop the looping engine sounds, and the first two also
 * clear the flags Update uses to start them again.
 */
using System;
using System.Collections.Generic;
using System.Resources;
using UnityEngine;

	public class GameLogicCarRace : GameLogicBase {

		public GameObject m_Numpad;
		public NumpadScript m_NumpadScript;
		Vector3 m_BtnAbortPosition;
		public Transform m_BtnAbort;
		Vector3 m_NumpadPosition;
		public TextMesh m_BtnAbortText;
		public Transform m_GameWindowBG;
		public Transform m_GameWindowFG;
		public Texture2D m_TextureBG1;
		public Texture2D m_TextureBG2;
		public Texture2D m_TextureFG1;
		public Texture2D m_TextureFG2;
		/// <summary>
		/// While set, Update does nothing; Resume and EnableTimer clear it.
		/// </summary>
		bool m_bPausedGame = false;
		/// <summary>
		/// Set only while the numpad is on screen; Pause and Resume use it to choose the alpha mask
		/// texture for the current screen.
		/// </summary>
		bool m_bShowNumpad;
		/// <summary>
		/// True only from the end of the race until the next challenge or an abort, so Pause and
		/// Resume touch the timer only during the input phase.
		/// </summary>
		bool m_bEnabledTimer;
			
		GameState m_State;
		private enum GameState{STATE_NONE,
			STATE_BEFORE_START,
			STATE_RUNNING,
			STATE_FINISHED,
			STATE_WAITING_FOR_INPUT,
			STATE_ABORTED};
		/// <summary>
		/// Seconds since the last state change. Every transition sets it back to zero, and each
		/// state's thresholds (m_fWaitForStart, m_fRaceStartDuration, one second after the finish)
		/// are compared against it.
		/// </summary>
		float m_fCurrentStateTime;

		/// <summary>
		/// Seconds the player car blinks in the before-start state before Update starts the race.
		/// </summary>
		float m_fWaitForStart = 1.3f;
		float m_fCurrentSlotTime;
		/// <summary>
		/// -1 means no slot has started yet; Update treats it as a request to start slot 0 at once,
		/// without waiting a slot duration.
		/// </summary>
		int m_iCurrentSlot = -1;
		/// <summary>
		/// Starting grid position of the player; SetupStart uses it to choose which row 1 and row 2
		/// cars are shown and which side of the player they count on.
		/// </summary>
		int m_iCurrentPosition;
		int m_iSlotCnt;
		DifficultyLevel m_CurrentDifficulty;
		Slot[] m_Slots;
		/// <summary>
		/// Seconds of running state before the first slot starts, giving the start-grid animations
		/// time to play.
		/// </summary>
		float m_fRaceStartDuration = 3.0f;

		//position of animations
		//front
		public GameObject[] m_CarsR1;
		//same side of player
		public GameObject[] m_CarsR2_1st;
		//middle
		public GameObject[] m_CarsR2_2nd;
		//opposite side of player
		public GameObject[] m_CarsR2_3rd;
		//front
		public GameObject[] m_CarsR3;
		//which row 2
		GameObject[] m_CurrentR2;

		//for random car generation
		public Texture[] m_CarTextures;
		/// <summary>
		/// Pool of textures that are not yet taken. Each Car constructor removes the one it picks,
		/// so cars built from this pool never share a texture within a challenge.
		/// </summary>
		List<Texture> lTexCars;
		/// <summary>
		/// Every overtake animation object. Update hides any of them whose animation is no longer
		/// playing.
		/// </summary>
		List<GameObject> allCars = new List<GameObject>();
		/// <summary>
		/// Refers to the static list shared by all Car instances, not a copy; cars built from it
		/// during slot planning take from and add back to that same list.
		/// </summary>
		List<Texture> lUsedTexCars = new List<Texture>();

		public Texture m_PlayerCarTexture;
		public Texture m_PlayerCarTextureHl;
		public GameObject m_PlayerCar;
		/// <summary>
		/// The highlight state flips each time m_fPlayerCarHighlightTime runs out. With a frequency
		/// of 3 the texture toggles every 1/3 second.
		/// </summary>
		bool m_bPlayerCarHighlighted;
		float m_fPlayerCarHighlightFreq = 3;
		float m_fPlayerCarHighlightTime;
		public Transform m_tStartPositionPlayerCar;
		
		//possible race animations
		public GameObject[] m_OvertakersLeftS;
		public GameObject[] m_OvertakersLeftF;
		public GameObject[] m_OvertakersRightS;
		public GameObject[] m_OvertakersRightF;
		public GameObject[] m_SlowLeftS;
		public GameObject[] m_SlowLeftF;
		public GameObject[] m_SlowRightS;
		public GameObject[] m_SlowRightF;
		//store the position here of every race to play 
		List<Animation> m_AnimationsAtHalfSlotTime = new List<Animation>();

		/// <summary>
		/// Engine sounds picked at random for each overtake. The finish and abort code stops every
		/// entry, so each name added here is also stopped there.
		/// </summary>
		String[] m_strOvertakerSound = new String[5];

		public Texture2D m_TrackStartFinish;
		public Texture2D m_TrackNormal;
		public Texture2D m_TrackStartPosition;
		public Transform[] m_Sections;
		public AnimPosition[] m_TrackAnim;
		public AnimPosition m_PlayerCarAnim;

		
		public Transform m_StartTrack6;
		public Transform m_StartTrack9;
		/// <summary>
		/// Either the six-car or the other start grid, chosen by the car count in NextChallenge.
		/// </summary>
		Transform m_StartTrack;
		public Transform m_RaceTrack;
		public Transform m_FinishTrack;

		/// <summary>
		/// The player's final rank: one more than the number of cars ahead once every slot has been
		/// applied.
		/// </summary>
		int m_iCorrectAnswer;

		/// <summary>
		/// Each flag makes Update start a state's looping sound only once. Clearing a flag makes
		/// the sound start again on the next Update in that state.
		/// </summary>
		bool m_bSoundBeforeStart = false;
		bool m_bSoundRunning = false;
		bool m_bSoundFinish = false;

		Vector3 vStart;
		float fTimerSetSections = 0.0f;
		Animation aniStartTrack;
		Animation aniFinishTrack;

		/// <summary>
		/// Zero lets StartRace play the start-track animation; StartRace then raises it to 1, so
		/// later calls skip it until CleanupChallenge resets it.
		/// </summary>
		int m_iStartAni;
		
		GameMgr m_GameManager;
		/// <summary>
		/// The other cars of the field, m_iCarCnt - 1 of them; the player is the missing one.
		/// </summary>
		Car[] m_Cars;
		
		/// <summary>
		/// Fills the texture pool, hides the numpad and race track, and records the player car's
		/// start position, which NextChallenge restores for each challenge. It also fills the
		/// engine-sound names used by overtakes.
		/// </summary>
		public override void PrepareGame() {
			// Cleared here, and this class starts the timer itself only through EnableTimer once
			// the race has finished.
			m_bTimerDefaultStartUp = false;

			lTexCars = new List<Texture>();
			for(int i = 0; i < m_CarTextures.Length; ++ i) {
				lTexCars.Add(m_CarTextures[i]);
			}
			
			m_Numpad.gameObject.SetActiveRecursively(false);
			m_BtnAbort.gameObject.active = true;		
			m_RaceTrack.gameObject.SetActiveRecursively(false);
			vStart = m_PlayerCar.transform.position;
			
			m_GameManager = (GameMgr) GameObject.Find("GameRootPrefab").GetComponent("GameMgr");
			
			m_strOvertakerSound[0] = "bg_sfx_22_tg_motor01"; 
			m_strOvertakerSound[1] = "bg_sfx_22_tg_motor01_v2"; 
			m_strOvertakerSound[2] = "bg_sfx_22_tg_motor01_v3"; 
			m_strOvertakerSound[3] = "bg_sfx_23_tg_motor02"; 
			m_strOvertakerSound[4] = "bg_sfx_23_tg_motor02_v2"; 

		}
		
		/// <summary>
		/// Repeats the scene setup of PrepareGame apart from the sound names, then builds and
		/// starts the first race through NextChallenge.
		/// </summary>
		public override void StartGame() {
			
			lTexCars = new List<Texture>();
			for(int i = 0; i < m_CarTextures.Length; ++ i) {
				lTexCars.Add(m_CarTextures[i]);
			}
			
			m_Numpad.gameObject.SetActiveRecursively(false);
			m_BtnAbort.gameObject.active = true;		
			m_RaceTrack.gameObject.SetActiveRecursively(false);
			vStart = m_PlayerCar.transform.position;
			
			m_GameManager = (GameMgr) GameObject.Find("GameRootPrefab").GetComponent("GameMgr");
			
			NextChallenge();	
		}
		
		/// <summary>
		/// Stops every looping engine sound and clears the sound flags, so after Resume, Update
		/// starts the loop that belongs to the current state again.
		/// </summary>
		public override void Pause() {
			
			SoundManager.StopSound("bg_sfx_25_tg_motoridle");
			SoundManager.StopSound("bg_sfx_24_tg_motor03");
			SoundManager.StopSound("bg_sfx_25_tg_motoridle_v2");
			SoundManager.StopSound("bg_sfx_25_tg_motoridle_v3");

			m_bSoundBeforeStart = false;
			m_bSoundRunning = false;
			m_bSoundFinish = false;
			
			
			if(m_TimerScript != null && m_bEnabledTimer) {
				m_TimerScript.StopTimer();
			}
			
			m_bPausedGame = true;
			// Pause and Resume pick the same mask: the numpad-screen texture while input is shown,
			// otherwise the race-screen texture.
			if(m_bShowNumpad) {
				m_AlphaTex = m_TextureBG2;
			}
			else {
				m_AlphaTex = m_TextureBG1;
			}
		}
				
		public override void Resume() {
			
			if(m_TimerScript != null && m_bEnabledTimer) {
				m_TimerScript.ResumeTimer();
			}
			
			m_bPausedGame = false;
			if(m_bShowNumpad) {
				m_AlphaTex = m_TextureBG2;
			}
			else {
				m_AlphaTex = m_TextureBG1;
			}
		}

		/// <summary>
		/// Called only when the race has finished. It fades the timer in, starts it and clears the
		/// pause flag so Update keeps running.
		/// </summary>
		private void EnableTimer() {
			if(m_TimerScript != null) {
				m_TimerScript.FadeTimerIn();
			}
			StartTimer();
			m_bPausedGame = false;
		}
		
		/// <summary>
		/// Builds one race in full before it is shown. It reads the difficulty parameters, lays out
		/// the start grid, then plans each slot's moves while keeping CarsBefore and CarsBehind as
		/// the cars ahead of and behind the player. The count left in CarsBefore gives the answer.
		/// Finally it resets the screen to the before-start state with the numpad hidden.
		/// </summary>
		public override void NextChallenge() {
			
			// AbortCurrentGame hides this display, so each new challenge shows it again.
			m_GameManager.m_RightAnswerDisplay.gameObject.SetActiveRecursively(true);
		
			m_bSoundBeforeStart = false;
			m_bSoundRunning = false;
			m_bSoundFinish = false;
			
			//refill list with textures
			lTexCars = new List<Texture>();
			// Refilled every challenge because the Car constructors below remove the textures they
			// take; m_CarTextures needs at least m_iCarCnt - 1 entries.
			for(int i = 0; i < m_CarTextures.Length; i ++) {
				lTexCars.Add(m_CarTextures[i]);
				
			}
			// Puts the player car back at the position recorded in PrepareGame or StartGame.
			m_PlayerCar.transform.position = vStart;
			
			GameObject[][] goArrayArray = {m_OvertakersLeftS, m_OvertakersLeftF, m_OvertakersRightS, m_OvertakersRightF, m_SlowLeftS, m_SlowLeftF, m_SlowRightS, m_SlowRightF};
			// Hides every overtake object so nothing from a previous race stays visible before its
			// slot starts.
			foreach(GameObject[] goArray in goArrayArray){
				foreach(GameObject go in goArray) {
					go.renderer.enabled = false;
				}
			}
			// A race aborted early can leave second cars queued. They belong to that race.
			m_AnimationsAtHalfSlotTime.Clear();
			
			// Every call appends all overtake objects again, so the list holds each object once
			// per challenge played.
			for(int i = 0; i < m_OvertakersLeftS.Length; i ++) {
				allCars.Add(m_OvertakersLeftS[i]);
			}
			for(int i = 0; i < m_OvertakersLeftF.Length; i ++) {
				allCars.Add(m_OvertakersLeftF[i]);
			}
			for(int i = 0; i < m_OvertakersRightS.Length; i ++) {
				allCars.Add(m_OvertakersRightS[i]);
			}
			for(int i = 0; i < m_OvertakersRightF.Length; i ++) {
				allCars.Add(m_OvertakersRightF[i]);
			}
			for(int i = 0; i < m_SlowLeftS.Length; i ++) {
				allCars.Add(m_SlowLeftS[i]);
			}
			for(int i = 0; i < m_SlowLeftF.Length; i ++) {
				allCars.Add(m_SlowLeftF[i]);
			}
			for(int i = 0; i < m_SlowRightS.Length; i ++) {
				allCars.Add(m_SlowRightS[i]);
			}
			for(int i = 0; i < m_SlowRightF.Length; i ++) {
				allCars.Add(m_SlowRightF[i]);
			}
			
			// Back to the race-screen textures and mask; the finished state switches to the numpad
			// versions.
			m_GameWindowBG.renderer.material.SetTexture("_MainTex", m_TextureBG1);
			m_GameWindowFG.renderer.material.SetTexture("_MainTex", m_TextureFG1);
			SetAlphaMask(m_TextureBG1);
			
			m_bEnabledTimer = false;
			
			// Decimal parameters are parsed with m_CultureInfo so the separator is read the same
			// way on every system locale.
			float fCurrentSlotDuration = (float) Convert.ToDouble(HelperFunctions.GetGameplayParam
						(m_strGameIdent, m_iDifficulty, "Slot_Duration"), m_CultureInfo);
			bool bRankWinningLooserPossible = Convert.ToBoolean(HelperFunctions.GetGameplayParam
						(m_strGameIdent, m_iDifficulty, "Is_Winning_Loosing"));
			int iMaxActionsPerSlot = Convert.ToInt32(HelperFunctions.GetGameplayParam
						(m_strGameIdent, m_iDifficulty, "Maximum_Action_Per_Slot"));
			int iMinActionsPerSlot = Convert.ToInt32(HelperFunctions.GetGameplayParam
						(m_strGameIdent, m_iDifficulty, "Mininmum_Action_Per_Slot"));
			int iCarCnt = Convert.ToInt32(HelperFunctions.GetGameplayParam
						(m_strGameIdent, m_iDifficulty, "Number_Of_Cars"));
			int iSlotCnt = Convert.ToInt32(HelperFunctions.GetGameplayParam
						(m_strGameIdent, m_iDifficulty, "Number_Of_Slots_Per_Challenge"));
			float fAnimSpeedFactor = (float) Convert.ToDouble(HelperFunctions.GetGameplayParam
						(m_strGameIdent, m_iDifficulty, "Animation_Factor"), m_CultureInfo);

			// A slot lasts the configured time divided by the animation speed factor. For example,
			// Slot_Duration 4 with Animation_Factor 2 gives 2 seconds per slot, and the animations
			// also run at speed 2.
			fCurrentSlotDuration /= fAnimSpeedFactor;
			
			m_CurrentDifficulty = new DifficultyLevel(fCurrentSlotDuration, 
						bRankWinningLooserPossible, iMaxActionsPerSlot,
						iMinActionsPerSlot, iCarCnt, iSlotCnt, fAnimSpeedFactor);
			
			// Exactly 6 cars uses the six-car start grid; any other count uses the other grid.
			if(m_CurrentDifficulty.m_iCarCnt == 6) {
				m_StartTrack = m_StartTrack6;
				m_StartTrack9.gameObject.SetActiveRecursively(false);
				m_StartTrack6.gameObject.SetActiveRecursively(true);
			}
			else {
				m_StartTrack = m_StartTrack9;
				m_StartTrack6.gameObject.SetActiveRecursively(false);
				m_StartTrack9.gameObject.SetActiveRecursively(true);
			}
			// Update checks this animation to decide when the start grid can be hidden.
			aniStartTrack = (Animation) m_StartTrack.transform.GetComponent("Animation");
			
			m_RaceTrack.gameObject.SetActiveRecursively(false);
			m_FinishTrack.gameObject.SetActiveRecursively(false);
			m_State = GameState.STATE_BEFORE_START;
			m_fCurrentStateTime = 0;
			//Now prepare race
			List<Car> CarsBefore = new List<Car>();
			List<Car> CarsBehind = new List<Car>();
			// The six-car race draws its position from the range starting at 1, any other count
			// from the range starting at 4. SetupStart treats positions above 3 as having a full
			// row of cars in front.
			if(m_CurrentDifficulty.m_iCarCnt == 6) {
				m_iCurrentPosition = HelperFunctions.GetRandomNumber(1, 4);
			}
			else {
				m_iCurrentPosition = HelperFunctions.GetRandomNumber(4, 6);
			}
			// One Car per other racer, each taking a distinct random texture from the refilled
			// pool.
			m_Cars = new Car[m_CurrentDifficulty.m_iCarCnt - 1];
			for(int i = 0; i < m_Cars.Length; ++ i) {
				m_Cars[i] = new Car(lTexCars);
			}
			lUsedTexCars = m_Cars[0].GetTextureList();
			//setup start
			SetupStart(m_iCurrentPosition, m_CurrentDifficulty.m_iCarCnt, m_Cars, CarsBefore, CarsBehind);
			
			
			// Each slot is planned independently, but it starts from the CarsBefore and CarsBehind
			// left by the previous slot.
			m_iSlotCnt = m_CurrentDifficulty.m_iSlotCnt;
			
			//First create all slots
			m_Slots = new Slot[m_iSlotCnt];
			for(int i = 0; i < m_Slots.Length; ++ i) {
				m_Slots[i] = new Slot();
				
				//First figure out how many actions are going to happen
				int ActionsThisSlot = HelperFunctions.GetRandomNumber(m_CurrentDifficulty.m_iMinActionsPerSlot, 
						m_CurrentDifficulty.m_iMaxActionsPerSlot + 1);
				// Cars picked in this slot are held here, out of CarsBefore and CarsBehind, so no
				// car is picked twice in one slot. Cars in lCarsBefore end up behind the player
				// and cars in lCarsBehind end up ahead once the slot's actions are done.
				List<Car> lCarsBefore = new List<Car>();
				List<Car> lCarsBehind = new List<Car>();
				// Each action checks which moves are still allowed, given the cars on each side
				// and the slot arrays already filled, and picks one of them at random.
				for(int j = 0; j < ActionsThisSlot; ++ j) {
					//Build up permitted actions and possibilities
					//[l: left, r: right, b: behind, o: overtake, 
					//	L: Loosing, W: Winning, N: NA
					bool blo = (CarsBefore.Count > 0 && //There is a car in front
						m_Slots[i].m_OvertakersLeft == null && //this action hasn't happened yet
						m_Slots[i].m_OvertakerFailLeft == null &&
						m_Slots[i].m_SlowFailLeft == null &&
						(m_Slots[i].m_SlowLeft == null ||
		 					(m_Slots[i].m_SlowLeft.Length == 1 &&
		 					m_CurrentDifficulty.m_iMaxActionsPerSlot > 2)));
		 				//	(Just one or two)
				//now the right side
					bool bro = (CarsBefore.Count > 0 &&
						m_Slots[i].m_OvertakersRight == null &&
						m_Slots[i].m_OvertakerFailRight == null &&
						m_Slots[i].m_SlowFailRight == null &&
						(m_Slots[i].m_SlowRight == null ||
							(m_Slots[i].m_SlowRight.Length == 1 &&
							m_CurrentDifficulty.m_iMaxActionsPerSlot > 2)));
				//left behind
					bool blW = (CarsBefore.Count > 0 &&
						m_Slots[i].m_OvertakersLeft == null &&
						m_Slots[i].m_SlowFailLeft == null &&
						m_Slots[i].m_SlowLeft == null);
				//right behind
					bool brW = (CarsBefore.Count > 0 &&
						m_Slots[i].m_OvertakersRight == null &&
						m_Slots[i].m_SlowFailRight == null &&
						m_Slots[i].m_SlowRight == null);
				//left front	
					bool blLo = (CarsBehind.Count > 0 && 
						(m_Slots[i].m_OvertakersLeft == null ||
						(m_Slots[i].m_OvertakersLeft.Length == 1 &&
							m_CurrentDifficulty.m_iMaxActionsPerSlot > 2)) &&
						(m_Slots[i].m_OvertakerFailLeft == null &&
						m_Slots[i].m_SlowFailLeft == null) &&
						m_Slots[i].m_SlowLeft == null);
						
				//right front (This time no overtake may fail)
					bool brLo = (CarsBehind.Count > 0 && 
						(m_Slots[i].m_OvertakersRight == null ||
						(m_Slots[i].m_OvertakersRight.Length == 1 &&
							m_CurrentDifficulty.m_iMaxActionsPerSlot > 2)) &&
						(m_Slots[i].m_OvertakerFailRight == null &&
						m_Slots[i].m_SlowFailRight == null) &&
						m_Slots[i].m_SlowRight == null);
						
				//left front wining
					bool blLW = (CarsBehind.Count > 0 && 
						m_Slots[i].m_OvertakersLeft == null &&
						m_Slots[i].m_OvertakerFailLeft == null &&
						m_Slots[i].m_SlowLeft == null);
	
				//right front wining
					bool brLW = (CarsBehind.Count > 0 && 
						m_Slots[i].m_OvertakersRight == null &&
						m_Slots[i].m_OvertakerFailRight == null &&
						m_Slots[i].m_SlowRight == null);	
					
					// Entries 0 to 5 need a car ahead and 6 to 11 need a car behind, so the chosen
					// branch below never takes a car from an empty list. Real overtakes appear
					// twice, giving them double the weight of failed ones.
					bool[] bActions = {blo, blo, bro, bro, blW, brW, blLo, blLo, brLo, brLo, blLW, brLW};
					int iPossibilities = 0;
					for(int k = 0; k < bActions.Length; ++ k) {
						if(bActions[k]) {
							iPossibilities ++;
						}
					}
					// With nothing allowed the action is dropped, so a slot can hold fewer actions
					// than ActionsThisSlot.
					if(iPossibilities == 0) {
						continue;
					}
					// Walks the flags counting only the true ones. For example, with flags
					// {T,T,F,F,T,…} and a draw of 2, indices 0 and 1 count the draw down to 0, and
					// index 4 is chosen.
					int iActionToPerform = HelperFunctions.GetRandomNumber(0, iPossibilities);
					int iChosenAction = -1;
					for(iChosenAction = 0; iChosenAction < bActions.Length; ++ iChosenAction) {
						if(bActions[iChosenAction] && iActionToPerform == 0) {
							break;
						}
						else if(bActions[iChosenAction]){
							iActionToPerform --;
						}
					}
					
					// bLeftSide is true for indices 0 to 5, which take a car from CarsBefore, and
					// false for 6 to 11, which take it from CarsBehind. bOvertake says whether the
					// car really changes side.
					bool bLeftSide = false;
					bool bOvertake = false;
					bool bWinning = false;
					//index of action is iChosenAction
					switch(iChosenAction) {
						case 0:
						case 1:
							bLeftSide = true;
							bOvertake = true;
							bWinning = true;
							break;
						case 2:
						case 3:
							bLeftSide = true;
							bOvertake = true;
							bWinning = false;
							break;
						case 4:
							bLeftSide = true;
							bOvertake = false;
							bWinning = true;
							break;
						case 5:
							bLeftSide= true;
							bOvertake = false;
							bWinning = false;
							break;
						case 6:
						case 7:
							bLeftSide = false;
							bOvertake = true;
							bWinning = true;
							break;
						case 8:
						case 9:
							bLeftSide = false;
							bOvertake = true;
							bWinning = false;
							break;
						case 10:
							bLeftSide = false;
							bOvertake = false;
							bWinning = true;
							break;
						case 11:
							bLeftSide = false;
							bOvertake = false;
							bWinning = false;
							break;
					}
					
					// This placeholder is replaced in every branch below, since each of the 12
					// indices matches one of them. Building it still takes a random texture from
					// the shared list and adds it back at the end.
					Car cSelected = new Car(lUsedTexCars);
					// Ahead with overtake ends behind; ahead without it stays ahead; behind with
					// overtake ends ahead; behind without it stays behind.
					if(bLeftSide && bOvertake != false) {
						//left before
						int iSelectedID = HelperFunctions.GetRandomNumber(0, CarsBefore.Count);
						cSelected = CarsBefore[iSelectedID];
						CarsBefore.RemoveAt(iSelectedID);
						lCarsBefore.Add(cSelected);
					}
					else if(!bLeftSide && bOvertake != false) {
						//right before
						int iSelectedID = HelperFunctions.GetRandomNumber(0, CarsBehind.Count);
						cSelected = CarsBehind[iSelectedID];
						CarsBehind.RemoveAt(iSelectedID);
						lCarsBehind.Add(cSelected);
					}
					else if(bLeftSide && !bOvertake) {
						//left behind
						int iSelectedID = HelperFunctions.GetRandomNumber(0, CarsBefore.Count);
						cSelected = CarsBefore[iSelectedID];
						CarsBefore.RemoveAt(iSelectedID);
						lCarsBehind.Add(cSelected);
					}
					else if(!bLeftSide && !bOvertake) {
						//right behind
						int iSelectedID = HelperFunctions.GetRandomNumber(0, CarsBehind.Count);
						cSelected = CarsBehind[iSelectedID];
						CarsBehind.RemoveAt(iSelectedID);
						lCarsBefore.Add(cSelected);
					}
					
					// Indices 0–1 fill m_SlowLeft, 2–3 m_SlowRight, 4 m_SlowFailLeft, 5
					// m_SlowFailRight, 6–7 m_OvertakersLeft, 8–9 m_OvertakersRight, 10
					// m_OvertakerFailLeft and 11 m_OvertakerFailRight. The flag rules above keep
					// every array at one or two cars, which matches GetRandomFromArray.
					if(bLeftSide && bOvertake != false && bWinning != false) {
						//left before overtake winning
						m_Slots[i].m_SlowLeft = AppendToArray(m_Slots[i].m_SlowLeft, cSelected);
					}
					else if(bLeftSide && bOvertake != false && !bWinning) {
						//right before overtake winning
						m_Slots[i].m_SlowRight = AppendToArray(m_Slots[i].m_SlowRight, cSelected);
					}
					else if(bLeftSide && !bOvertake && bWinning != false) {
						//left before overtake loosing
						m_Slots[i].m_SlowFailLeft = AppendToArray(m_Slots[i].m_SlowFailLeft, cSelected);
					}
					else if(bLeftSide && !bOvertake && !bWinning)  {
						//right before	overtake loosing
						m_Slots[i].m_SlowFailRight = AppendToArray(m_Slots[i].m_SlowFailRight, cSelected);
					}
					else if(!bLeftSide && bOvertake != false && bWinning != false) {
						//left behind overtake winning
						m_Slots[i].m_OvertakersLeft = AppendToArray(m_Slots[i].m_OvertakersLeft, cSelected);
					}
					else if(!bLeftSide && bOvertake != false && !bWinning) {
						//right behind overtake winning
						m_Slots[i].m_OvertakersRight = AppendToArray(m_Slots[i].m_OvertakersRight, cSelected);
					}
					else if(!bLeftSide && !bOvertake && bWinning != false) {
						//left behind overtake loosing
						m_Slots[i].m_OvertakerFailLeft = AppendToArray(m_Slots[i].m_OvertakerFailLeft, cSelected);
					}
					else if(!bLeftSide && !bOvertake && !bWinning)  {
						//right behind	overtake loosing
						m_Slots[i].m_OvertakerFailRight = AppendToArray(m_Slots[i].m_OvertakerFailRight, cSelected);
					}
						
				}
				// The slot's moves are applied together only after all its actions are chosen, so
				// a car can move at most once per slot.
				for(int l= 0; l < lCarsBefore.Count; ++ l) {
					CarsBehind.Add(lCarsBefore[l]);
				}
				for(int l= 0; l < lCarsBehind.Count; ++ l) {
					CarsBefore.Add(lCarsBehind[l]);
				}
				
		
			}
			// Example: if two cars are ahead after the last slot, the player finished third.
			m_iCorrectAnswer = CarsBefore.Count + 1;
			
			//Finished preparation
			m_State = GameState.STATE_BEFORE_START;
			// The texture may have been left highlighted by the blinking in Update, so the plain
			// one is set back.
			m_PlayerCar.renderer.material.SetTexture("_MainTex", m_PlayerCarTexture);
			m_fCurrentStateTime = 0;
		
			// The first blink happens one period after the before-start state begins.
			m_fPlayerCarHighlightTime = 1 / m_fPlayerCarHighlightFreq;
			m_NumpadScript.ResetInput();
			m_NumpadScript.SetBlock(false, 0);
			m_BtnAbort.gameObject.active = true;
			m_Numpad.gameObject.SetActiveRecursively(false);	
			m_bShowNumpad = false;
			// The numpad is given the answer now, before the race is shown.
			m_NumpadScript.SetCorrectResult(m_iCorrectAnswer, 2);
			SetRightAnswer(m_iCorrectAnswer.ToString());
				
		}
		
		/// <summary>
		/// Returns a new array one element longer with New at the end; a null Array gives a
		/// one-element array. The slot arrays rely on null meaning that no action of that kind
		/// happened.
		/// </summary>
		private Car[] AppendToArray(Car[] Array, Car New) {
			Car[] cReturn;
			if(Array != null) {
				cReturn = new Car[Array.Length + 1];
			}
			else {
				cReturn = new Car[1];
			}
			if(Array != null) {
				for(int i = 0; i < Array.Length; i ++) {
					cReturn[i] = Array[i];
				}
			}
			cReturn[cReturn.Length-1] = New;
			
			return cReturn;
			
		}
		
		/// <summary>
		/// Shows and poses the grid rows for the player's position and gives the next Car in order
		/// to each shown row car, filling CarsBefore and CarsBehind. The shown rows must add up to
		/// Cars.Length or iIdx runs past the array. It finishes by calling StartRace; NextChallenge
		/// then sets the state back to before-start.
		/// </summary>
		private void SetupStart(int iPosition, int iCarCnt, Car[] Cars, List<Car> CarsBefore, List<Car> CarsBehind) {
			int iIdx = 0;
			bool bSetup = false;
			// Positions 1 to 3 hide row 1; from 4 on, every row 1 car is shown and counted ahead
			// of the player.
			if(m_iCurrentPosition <= 3) {
				bSetup = false;
			}
			else {
				bSetup = true;
			}
			
		 	for(int i = 0; i < m_CarsR1.Length; i ++) {
		 		m_CarsR1[i].renderer.enabled = bSetup;
		 		
				ResetAnimation(m_CarsR1[i].animation);
				
		 		if(bSetup) {
		 			Cars[iIdx].Assign(m_CarsR1[i]);	
					// iIdx starts at zero and rises with i in this first loop, so Cars[i] is the
					// car just assigned.
					CarsBefore.Add(Cars[i]);
					
					++ iIdx;
					
		 		}
		 	}
		 	
		 	// Positions 1 and 4 use the row 2 variant on the player's side, and all of its cars
		 	// count as behind.
		 	if (iPosition == 4 || iPosition == 1) {
		 		bSetup = true;
		 		m_CurrentR2 = m_CarsR2_1st;
		 	}
		 	else {
		 		bSetup = false;
		 	}
		 	for(int i = 0; i < m_CarsR2_1st.Length; i ++) {
		 		m_CarsR2_1st[i].renderer.enabled = bSetup;
		 		ResetAnimation(m_CarsR2_1st[i].animation);
		 		if(bSetup) {
		 			Cars[iIdx].Assign(m_CarsR2_1st[i]);
		 			CarsBehind.Add(Cars[iIdx]);
		 			++ iIdx;
		 		}
		 	}
		 	
		 	if (iPosition == 5 || iPosition == 2) {
		 		bSetup = true;
		 		m_CurrentR2 = m_CarsR2_2nd;
		 	}
		 	else {
		 		bSetup = false;
		 	}
		 	for(int i = 0; i < m_CarsR2_2nd.Length; i ++) {
		 		m_CarsR2_2nd[i].renderer.enabled = bSetup;
		 		ResetAnimation(m_CarsR2_2nd[i].animation);
		 		// In the middle variant, index 1 counts ahead and index 0 behind; any other index
		 		// is only shown and posed.
		 		if(bSetup && i == 1) {
		 			Cars[iIdx].Assign(m_CarsR2_2nd[i]);
		 			CarsBefore.Add(Cars[iIdx]);
		 			++ iIdx;
		 		} else if(bSetup && i == 0) {
		 			Cars[iIdx].Assign(m_CarsR2_2nd[i]);
		 			CarsBehind.Add(Cars[iIdx]);
		 			++ iIdx;
		 		}
		 		
		 	}
		 	
		 	if (iPosition == 6 || iPosition == 3) {
		 		bSetup = true;
		 		m_CurrentR2 = m_CarsR2_3rd;
		 	}
		 	else {
		 		bSetup = false;
		 	}
		 	
		 	for(int i = 0; i < m_CarsR2_3rd.Length; i ++) {
		 		m_CarsR2_3rd[i].renderer.enabled = bSetup;
		 		ResetAnimation(m_CarsR2_3rd[i].animation);
		 		if(bSetup) {
		 			Cars[iIdx].Assign(m_CarsR2_3rd[i]);
		 			CarsBefore.Add(Cars[iIdx]);
		 			++ iIdx;

		 		}
		 		
		 	}
		 	
		 	// The last row is always shown and always counts as behind the player.
		 	for(int i = 0; i < m_CarsR3.Length; i ++) {
	 			m_CarsR3[i].renderer.enabled = true;
	 			ResetAnimation(m_CarsR3[i].animation);
	 			Cars[iIdx].Assign(m_CarsR3[i]);
	 			CarsBehind.Add(Cars[iIdx]);
	 			++ iIdx;
		 		
		 	}
		 	m_iStartAni = 0;
		 	StartRace();
		 }
		
		 /// <summary>
		 /// Plays and samples the animation's first frame so the object is posed at its start, then
		 /// stops so it does not run on.
		 /// </summary>
		 private void ResetAnimation(Animation a) {
			a.Rewind();
			a.Play();
			a.Sample();
			a.Stop();
		 }
		
		/// <summary>
		/// Drives the race by state. Before start it blinks the player car, then starts the race.
		/// Running waits m_fRaceStartDuration, then steps through the slots. Finished waits one
		/// second, then switches to the numpad screen and the timer. Waiting for input and aborted
		/// have no branch here.
		/// </summary>
		public void Update() {
			
			if(!m_bPausedGame) {
				
				m_fCurrentStateTime += Time.deltaTime;
				if(m_State == GameState.STATE_BEFORE_START) {
					if(!m_bSoundBeforeStart) {
						Debug.Log("play before");
						SoundManager.Play("bg_sfx_25_tg_motoridle", true);
						SoundManager.Play("bg_sfx_25_tg_motoridle_v2", true);
						SoundManager.Play("bg_sfx_25_tg_motoridle_v3", true);
						m_bSoundBeforeStart = true;
					}
					m_fPlayerCarHighlightTime -= Time.deltaTime;
					if(m_fPlayerCarHighlightTime <= 0) {
						Texture tex = null;
						if(m_bPlayerCarHighlighted) {
		 					tex = m_PlayerCarTexture;
		 				}
		 				else {
		 					tex = m_PlayerCarTextureHl;
		 				}
		 				m_PlayerCar.renderer.material.SetTexture("_MainTex",tex);
		 				m_fPlayerCarHighlightTime = 1 / m_fPlayerCarHighlightFreq;
						m_bPlayerCarHighlighted = !m_bPlayerCarHighlighted;
					}
					// This second StartRace replays the grid animations but not the start-track
					// animation, because m_iStartAni is already 1.
					if(m_fCurrentStateTime >= m_fWaitForStart) {
		 				m_PlayerCar.renderer.material.SetTexture("_MainTex", m_PlayerCarTexture);
						m_bPlayerCarHighlighted = false;
						StartRace();
						
			
						for(int i = 0; i < m_TrackAnim.Length; i ++) {
							m_TrackAnim[i].gameObject.active = true;
							m_TrackAnim[i].StartAnimation();
						}
						m_PlayerCarAnim.StartAnimation();
					}
					
				}
				else if(m_State == GameState.STATE_RUNNING) {
					// Switches from the idle sounds to the running engine loop once per entry into
					// this state.
					if(!m_bSoundRunning) {
						SoundManager.StopSound("bg_sfx_25_tg_motoridle");
						SoundManager.StopSound("bg_sfx_25_tg_motoridle_v2");
						SoundManager.StopSound("bg_sfx_25_tg_motoridle_v3");
						SoundManager.Play("bg_sfx_24_tg_motor03", true);
						m_bSoundRunning = true;
					}
					fTimerSetSections += Time.deltaTime;
					
					// Activated every frame of the running state. The start track is hidden once
					// its animation has ended.
					m_RaceTrack.gameObject.SetActiveRecursively(true);
		 			if(!aniStartTrack.isPlaying) {
						m_StartTrack.gameObject.SetActiveRecursively(false);
					}
					// The first car of the last row stands in for the whole grid. Once its
					// animation stops, every grid row shown for this race is hidden.
					Animation aniCar = (Animation) m_CarsR3[0].transform.GetComponent("Animation");
					if(!aniCar.isPlaying) {
		 				for(int i = 0; i < m_CarsR3.Length; i ++) {
		 					m_CarsR3[i].renderer.enabled = false;
		 				}
		 				for(int i = 0; i < m_CarsR1.Length; i ++) {
		 					m_CarsR1[i].renderer.enabled = false;
		 				}
		 				for(int i = 0; i < m_CurrentR2.Length; i ++) {
		 					m_CurrentR2[i].renderer.enabled = false;
		 				}
		 			}
		 			
					// m_fCurrentSlotTime is not reset by StartRace, but the -1 slot index starts
					// slot 0 on the first frame past this threshold, which sets it to zero.
					if(m_fCurrentStateTime >= m_fRaceStartDuration) {
						m_fCurrentSlotTime += Time.deltaTime;
						// Queued second cars start a third of the way into the slot. With a
						// 2-second slot that is about 0.66 seconds, and later frames find the list
						// empty.
						if(m_fCurrentSlotTime >= m_CurrentDifficulty.m_fSlotDuration * 0.33f) {
							StartAnimationsAtHalfSlotTime();
						}
						// After the last slot the finish track plays and the state moves on; no
						// further slot is started.
						if(m_fCurrentSlotTime >= m_CurrentDifficulty.m_fSlotDuration || m_iCurrentSlot == -1) {
							//next slot
							m_iCurrentSlot ++;
							if(m_iCurrentSlot < m_iSlotCnt) {
								StartSlot(m_iCurrentSlot);
								m_fCurrentSlotTime = 0;
							}
							else {
								m_FinishTrack.gameObject.SetActiveRecursively(true);
								aniFinishTrack = (Animation) m_FinishTrack.transform.GetComponent("Animation");
								aniFinishTrack.Play();
								m_State = GameState.STATE_FINISHED;
								m_fCurrentStateTime = 0;
							}
						}
						// Any overtake object whose animation has ended is hidden, so it does not
						// sit still on the track.
						for(int i = 0; i < allCars.Count; i ++) {
							Animation ani = (Animation) allCars[i].transform.GetComponent("Animation");
							if(!ani.isPlaying) {
								allCars[i].renderer.enabled = false;
							}
						}
					}
				}
				else if(m_State == GameState.STATE_FINISHED) {
					
					// Stops every overtake sound and the running loop, then goes back to one idle
					// loop.
					if(!m_bSoundFinish) {
						for(int i = 0; i < m_strOvertakerSound.Length; i ++) {
							SoundManager.StopSound(m_strOvertakerSound[i]);
						}
						SoundManager.StopSound("bg_sfx_24_tg_motor03");
						SoundManager.Play("bg_sfx_25_tg_motoridle", true);
						m_bSoundFinish = true;
					}
					
					// One second after the finish the screen switches to the numpad textures,
					// hides the abort button, and unblocks the numpad.
					if(m_fCurrentStateTime >= 1) {
						m_GameWindowBG.renderer.material.SetTexture("_MainTex", m_TextureBG2);
						m_GameWindowFG.renderer.material.SetTexture("_MainTex", m_TextureFG2);
						SetAlphaMask(m_TextureBG2);
						m_BtnAbort.gameObject.active = false;
						m_NumpadScript.ResetInput();
						m_Numpad.gameObject.SetActiveRecursively(true);
						m_bShowNumpad = true;
		 				m_NumpadScript.SetBlock(false, 1);
						m_State = GameState.STATE_WAITING_FOR_INPUT;
						m_fCurrentStateTime = 0;
						
						for(int i = 0; i < m_TrackAnim.Length; i ++) {
							m_TrackAnim[i].StopAnimation();
						}
						m_PlayerCarAnim.StopAnimation();
						
						//Start Numpad and timer
						m_bEnabledTimer = true;
						EnableTimer();
					}
					
				}
			}
		}
		
		/// <summary>
		/// Shows the start track and plays the grid animations of the shown rows. It then sets the
		/// running state with a fresh state time and slot index -1, so slots begin only after
		/// m_fRaceStartDuration.
		/// </summary>
		private void StartRace() {
			m_StartTrack.gameObject.SetActiveRecursively(true);
			if(m_iStartAni == 0) {
			m_StartTrack.animation.Play();
				m_iStartAni ++;
			}
			
			m_RaceTrack.gameObject.SetActiveRecursively(false);
			m_fCurrentStateTime = 0;
			m_State = GameState.STATE_RUNNING;
			
			// Row 1 is shown only for positions above 3, matching SetupStart.
			if(m_iCurrentPosition > 3) {
	 			for(int i = 0; i < m_CarsR1.Length; i ++) {
	 				m_CarsR1[i].animation.Play();
	 			}
	 		}
	 		
	 		for(int i = 0; i < m_CurrentR2.Length; i ++) {
	 			m_CurrentR2[i].animation.Play();
	 		}
	  		
	 		for(int i = 0; i < m_CarsR3.Length; i ++) {
	 				m_CarsR3[i].animation.Play();
	 		}
	 		m_iCurrentSlot = -1;
		}
		
		/// <summary>
		/// Plays the eight kinds of planned moves for one slot. Each uses its own group of
		/// animation objects, and null entries are skipped.
		/// </summary>
		private void StartSlot(int iSlot) {
			if(iSlot < m_Slots.Length) {
				Slot s = m_Slots[iSlot];
				StartOvertakeAnimations(s.m_OvertakersLeft, m_OvertakersLeftS);
				StartOvertakeAnimations(s.m_OvertakersRight, m_OvertakersRightS);
				StartOvertakeAnimations(s.m_SlowLeft, m_SlowLeftS);
				StartOvertakeAnimations(s.m_SlowRight, m_SlowRightS);
				StartOvertakeAnimations(s.m_OvertakerFailLeft, m_OvertakersLeftF);
				StartOvertakeAnimations(s.m_OvertakerFailRight, m_OvertakersRightF);
				StartOvertakeAnimations(s.m_SlowFailLeft, m_SlowLeftF);
				StartOvertakeAnimations(s.m_SlowFailRight, m_SlowRightF);

			}
		}
		
		/// <summary>
		/// Picks as many objects from the group as there are cars and paints each with its car's
		/// texture. The first plays at once at the difficulty speed with a random engine sound. Any
		/// second one is hidden and queued for StartAnimationsAtHalfSlotTime.
		/// </summary>
		private void StartOvertakeAnimations(Car[] Array, GameObject[] CarSelection) {
			if(Array != null) {
				
				GameObject[] Source = GetRandomFromArray(CarSelection, Array.Length);
				
				for(int i = 0; i < Array.Length; i ++) {
					Array[i].Assign(Source[i]);
					if(i == 0) {
						Source[i].renderer.enabled = true;
						foreach(AnimationState state in Source[i].animation) {
							state.speed = m_CurrentDifficulty.m_fAnimFactor;
						}
						Source[i].animation.Play();
						//Sound
						int j = HelperFunctions.GetRandomNumber(0, m_strOvertakerSound.Length);
						SoundManager.Play(m_strOvertakerSound[j]);
					}
					else {
						Debug.Log("Storing animation");
						m_AnimationsAtHalfSlotTime.Add(Source[i].animation);
						Source[i].renderer.enabled = false;
					}
				}	
			}
		}
		
		/// <summary>
		/// Shows and plays every queued second car at the difficulty speed, then replaces the list
		/// so each is started only once.
		/// </summary>
		private void StartAnimationsAtHalfSlotTime() {
			for(int i = 0; i < m_AnimationsAtHalfSlotTime.Count; i ++) {
				m_AnimationsAtHalfSlotTime[i].renderer.enabled = true;
				foreach(AnimationState state in m_AnimationsAtHalfSlotTime[i]) {
							state.speed = m_CurrentDifficulty.m_fAnimFactor;
						}
				m_AnimationsAtHalfSlotTime[i].Play();
			}
			m_AnimationsAtHalfSlotTime = new List<Animation>();
		}
		
		/// <summary>
		/// Reads only indices 0 and 1, so every animation group needs at least two objects. With
		/// two wanted it returns both in random order.
		/// </summary>
		private GameObject[] GetRandomFromArray(GameObject[] Array, int iCnt) {
			int iRnd = HelperFunctions.GetRandomNumber(0, 2);
			if(iCnt == 1) {
				return new GameObject[]{Array[iRnd]};
			}
			else {
				return new GameObject[]{Array[iRnd], Array[iRnd == 0 ? 1 : 0]};
			}
		}
		
		/// <summary>
		/// Any typed value other than m_iCorrectAnswer counts as a failed challenge.
		/// </summary>
		public void InputTyped(int Input) {

			bool bSuccess = false;
			if(Input == m_iCorrectAnswer) {
				bSuccess = true;
			} 
			ChallengeCompleted(bSuccess, true);
			
		}
		
		/// <summary>
		/// Hides every overtake object, reports a failed challenge and stops the timer. It then
		/// clears the answer, shows the start track again and stops all engine and overtake sounds.
		/// The aborted state has no branch in Update, so the race stops advancing.
		/// </summary>
		public void AbortCurrentGame() {
			
			GameObject[][] lObjects = {m_OvertakersLeftS, m_OvertakersLeftF, m_OvertakersRightS, m_OvertakersRightF, 
				m_SlowLeftS, m_SlowLeftF, m_SlowRightS, m_SlowRightF};
			
			foreach(GameObject[] Objects in lObjects) {
				foreach(GameObject obj in Objects) {
					obj.renderer.enabled = false;
				}
			}
			m_State = GameState.STATE_ABORTED;
			ChallengeCompleted(false, true);
			if(m_TimerScript != null) {
				m_TimerScript.StopTimer();
			}
			m_bEnabledTimer = false;

			SetRightAnswer("");
			
			//Move track back
			m_StartTrack.gameObject.SetActiveRecursively(true);
			m_RaceTrack.gameObject.SetActiveRecursively(false);
			
			m_GameManager.m_RightAnswerDisplay.gameObject.SetActiveRecursively(false);
			
			SoundManager.StopSound("bg_sfx_25_tg_motoridle");
			SoundManager.StopSound("bg_sfx_24_tg_motor03");
			SoundManager.StopSound("bg_sfx_25_tg_motoridle_v2");
			SoundManager.StopSound("bg_sfx_25_tg_motoridle_v3");
			for(int i =0; i < m_strOvertakerSound.Length; i ++) {
				SoundManager.StopSound(m_strOvertakerSound[i]);
			}
		}
		
		/// <summary>
		/// A correct entry blocks the numpad and clears the answer text. A wrong one blocks it with
		/// a different mode and shows the correct rank.
		/// </summary>
		private void NumpadInputHandling(int iNumberTyped) {
			if(iNumberTyped == m_iCorrectAnswer) {
				ChallengeCompleted(true, true);
				m_NumpadScript.SetBlock(true, 1);
				SetRightAnswer("");
			}
			else {
				ChallengeCompleted(false, true);
				m_NumpadScript.SetBlock(true, 3);
				m_NumpadScript.SetCorrectResult(m_iCorrectAnswer, 2);
				SetRightAnswer(m_iCorrectAnswer.ToString());
			}
		}
		
		/// <summary>
		/// A timeout counts as failure and shows the correct rank, like a wrong entry.
		/// </summary>
		private void NumpadTimeOutHandling() {
			ChallengeCompleted(false, true);
			m_NumpadScript.SetBlock(true, 1);
			m_NumpadScript.SetCorrectResult(m_iCorrectAnswer, 2);
			SetRightAnswer(Convert.ToString(m_iCorrectAnswer));
		}
		
		public override void ButtonRelease(string strIdent, string strCallback) {
			
		}
		
		/// <summary>
		/// Only the abort button is handled; any other identifier is ignored.
		/// </summary>
		public override void ButtonDown(string strIdent, string strCallback) {
			if(strIdent == "abort") {
				AbortCurrentGame();
				return;
			}
		}
		
		/// <summary>
		/// Stops the looping sounds and player-car animation and empties the texture pool. It also
		/// restores the start track and resets m_iStartAni so the next race plays its start-track
		/// animation again.
		/// </summary>
		public override void CleanupChallenge(float fFadeoutTime) {
			SoundManager.StopSound("bg_sfx_25_tg_motoridle");
			SoundManager.StopSound("bg_sfx_24_tg_motor03");
			SoundManager.StopSound("bg_sfx_25_tg_motoridle_v2");
			SoundManager.StopSound("bg_sfx_25_tg_motoridle_v3");
			m_PlayerCarAnim.StopAnimation();
			lTexCars.Clear();
			m_StartTrack.gameObject.SetActiveRecursively(true);
			m_iStartAni = 0;
			
		}
		
		public override void StopLoopingSounds() {
			SoundManager.StopSound("bg_sfx_25_tg_motoridle");
			SoundManager.StopSound("bg_sfx_24_tg_motor03");
			SoundManager.StopSound("bg_sfx_25_tg_motoridle_v2");
			SoundManager.StopSound("bg_sfx_25_tg_motoridle_v3");
		}

		//Struct to transfer default levels
		private class DifficultyLevel{
			public int m_iCarCnt;
			public float m_fSlotDuration;
			public bool m_bDoubleOvertakingPossible;
			public bool m_bRankWinningLosingPossible;
			public int m_iMaxActionsPerSlot;
			public int m_iMinActionsPerSlot;
			public int m_iSlotCnt;
			public float m_fAnimFactor;
			
			/// <summary>
			/// Holds the parsed gameplay parameters for one challenge; m_fSlotDuration arrives
			/// already divided by m_fAnimFactor.
			/// </summary>
			public DifficultyLevel(float fSlotDuration, bool bRankWinningLosingPossible,
					int iMaxActionsPerSlot, int iMinActionsPerSlot, int iCarCnt, int iSlotCnt, 
					float fAnimFactor) {
				m_fSlotDuration = fSlotDuration;
				m_bRankWinningLosingPossible = bRankWinningLosingPossible;
				m_iMaxActionsPerSlot = iMaxActionsPerSlot;
				m_iMinActionsPerSlot = iMinActionsPerSlot;
				m_iCarCnt = iCarCnt;
				m_iSlotCnt = iSlotCnt;
				m_fAnimFactor = fAnimFactor;
			}
			
		}
		
		/// <summary>
		/// The planned moves of one slot. Each array is null when that kind of move does not
		/// happen, and NextChallenge keeps every array at one or two cars.
		/// </summary>
		private class Slot{
			//One of the following cases
			public Car[] m_OvertakersLeft;
			public Car[] m_OvertakersRight;
			public Car[] m_SlowLeft;
			public Car[] m_SlowRight;
			public Car[] m_OvertakerFailLeft;
			public Car[] m_OvertakerFailRight;
			public Car[] m_SlowFailLeft;
			public Car[] m_SlowFailRight;
		}
		
		/// <summary>
		/// One racer's texture. It is picked at random from a list and removed from it, then
		/// recorded in a list shared by every Car.
		/// </summary>
		private class Car{
			/// <summary>
			/// Static, so it collects the textures of every Car created, across challenges as well.
			/// </summary>
			static List<Texture> lUsedTex = new List<Texture>();
			public Texture m_Texture;
			int iTexIdx;
			public int iUsedTexIdx;

			public Car(List<Texture> Textures) {
				iTexIdx = HelperFunctions.GetRandomNumber(0, Textures.Count);
				m_Texture = Textures[iTexIdx];
				Textures.RemoveAt(iTexIdx);
				lUsedTex.Add(m_Texture);
			}
			public void Assign(GameObject Obj) {
				Obj.renderer.material.SetTexture("_MainTex", m_Texture);
			}
			
			public List<Texture> GetTextureList() {
				return lUsedTex;
			}

			/// <summary>
			/// Paints the object with the shared list's texture at i and removes it from the list,
			/// so the following entries move down one place.
			/// </summary>
			public void AssignToRunCars(GameObject Obj, int i) {
				Obj.renderer.material.mainTexture = lUsedTex[i];
				lUsedTex.RemoveAt(i);
			}
		}
		

		
	}
