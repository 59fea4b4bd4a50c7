using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/* 
	Logic for the new game "Scales"


*/
public class Logic_Scales : GameLogicBase 
{
	///////////////////////////////////////////////////////////////////////////
	// Settings from xml files
	///////////////////////////////////////////////////////////////////////////
 
	// Holds number of objects for the challenge
	private int 					m_iNumObjects;

	// Holds number of scales for the challenge
	private int						m_iNumScales;

	// Holds the index of the heaviest object
	private int						m_iHeaviestObjIdx;

	///////////////////////////////////////////////////////////////////////////
	// Challenge logic vars
	///////////////////////////////////////////////////////////////////////////

	// Holds counter for successful challenges
	private int						m_iSuccessCounter;

    // Failure flag (when wrong object was selected)
    private bool m_bFailure;

    // Success flag (when user was successful)
	private bool m_bSuccess;

    // When challenge begins, wait for animations before allowing the user to
    // select an object.
	private bool m_bAllowInput;

	// For first scale, make sure the two items are doubles (if evaluation needs it)
	private bool m_bForceDoubles;

	// Holds the different weight combinations for the objects
	private int[]					m_aWeights = new int[] { 1, 2, 3, 5, 8, 13 };


	///////////////////////////////////////////////////////////////////////////
	// Holds and controls the GameObjects
	///////////////////////////////////////////////////////////////////////////

	// Holds number of textures to use (0 to 5)
	public int 						m_iNumTextures = 0;

	// Holds the textures for the game
	public Texture 					m_TexObj1;
	public Texture 					m_TexObj2;
	public Texture 					m_TexObj3;
	public Texture 					m_TexObj4;
	public Texture 					m_TexObj5;

	// Holds the textures for the input buttons
	public Texture 					m_ButtonTexObj1;
	public Texture 					m_ButtonTexObj2;
	public Texture 					m_ButtonTexObj3;
	public Texture 					m_ButtonTexObj4;
	public Texture 					m_ButtonTexObj5;

	// Holds the textures for the Scales (either down on left, up on left, balanced)
	public Texture 					m_TexScaleRightDown;
	public Texture 					m_TexScaleLeftDown;
	public Texture 					m_TexScaleBalanced;

    // Holds the gameobject for the scale
    public GameObject 				m_ScaleObj;


	// Texture holders to transfer textures from Texture Interface to Render element
    private bg_WeightObj[] 			m_aObjects;
	private bg_WeightObj[] 			m_aObjectsButton;
	private ArrayList 				m_aTextures = new ArrayList();
	private ArrayList 				m_aTexturesButton = new ArrayList();

	// Holds the transforms with the anchors to place the scales on
	public Transform[]				m_AnchorScales;

	// Anchors to place 1 and 2 scales in the middle
	public Transform[] 				m_AnchorScalesMiddle;

	// Anchor to place one scale in the middle
	public Transform     		    m_AnchorScalesCenter;

	// Holds the prefab button
	public Transform 				m_ButtonPrefab;

    // Pointer to the instantiated prefab button
    Transform                       m_Button;

    // Array that holds the object's buttons
    Transform[]                     m_arrButtons;

    // Pointer to the ButtonScript
    ButtonScript 				    m_ButtonScript;

    // Pointer to the left button
    public Transform 				m_AnchorButtonLeft;

    // Pointer to the right button
    public Transform 				m_AnchorButtonRight;

    // Pointer to the gameobject holding all the buttons as children
    public Transform				m_ParentOfButton;

    // Holds the positions of the Buttons to interpolate with
	Vector3 						m_PositionsOfBtns;

	/////////////////////////////////////////////////////////////////////
	// Animation classes for displaying and removing challenges
	/////////////////////////////////////////////////////////////////////
	public AnimFading 				m_AnimFadingIn;
	public AnimFading 				m_AnimFadingOut;
	public AnimScaling 				m_AnimScalingIn;
	public AnimScaling 				m_AnimScalingOut;

	// Needed for cleanup
	private bool					m_bIsFirstChallengeStarted;
	private Vector3					m_AnchorButtonLeftStartPos;

	Scale_Object[] 				    m_arrScaleObjects; 	// To play animations

	/////////////////////////////////////////////////////////////////////
	// Class for the scale
	/////////////////////////////////////////////////////////////////////

	// Holds two objects on each side, so we can emulate one on left, two on right by instantiating two scales
    bg_Scale[]						m_Scales = new bg_Scale[4];


	// Update the success and failure state once per frame
	void Update () 
	{
	    // If user is successful:
        if (m_bSuccess)
        {
            m_iSuccessCounter++;                    // Increment our success counter

            m_bSuccess = false;                     // Inputs turned off
            m_bAllowInput = false;

        }
        else if (m_bFailure)
        {
            m_bFailure = false;                     // Inputs turned off  		
            m_bAllowInput = false;
        }
    }

	/*============================================================================*/
	/*!
	Prepare the game for the challenges by resetting the game vars and
	creating the representation of the scales.


	\retval		void
	*/
	/*============================================================================*/
	public override void PrepareGame()
	{
		m_iSuccessCounter = 0;

		// Reset game vars
		m_bAllowInput = false;

		// Create representation of scales
		for (int i = 0; i < 4; i++)
		{
			m_Scales[i] =  new bg_Scale();
		}

		// Clear arrays
		ClearChallenge();

		// The scales were all just created, so this only logs if creation failed.
		if (m_Scales[0] == null)
			Debug.Log("Prepared as null");

	}
	/*============================================================================*/
	/*!
	Start the game by starting a challenge.

	\retval		void		
	*/
	/*============================================================================*/
	public override void StartGame()
	{
		// Save the start position of the btn because we translate it...
		m_AnchorButtonLeftStartPos = m_AnchorButtonLeft.position;
		m_bIsFirstChallengeStarted = false;

		SetupChallenge(); // Start first challenge
	}

  	/*============================================================================*/
	/*!
	Not used
 
	\retval		void	
	*/
	/*============================================================================*/
    public override void Pause()
    {        
    }

     /*============================================================================*/
	/*!
	Not used
 
	\retval		void		
	*/
	/*============================================================================*/
    public override void Resume()
    {
    }

   	/*============================================================================*/
	/*!
	Cleans up the game objects, then starts a new challenge
 
	\retval		void		
	*/
	/*============================================================================*/
    public override void NextChallenge()
    {
        ClearChallenge();
        SetupChallenge();
  
		// From the second challenge on we can properly clean up
		m_bIsFirstChallengeStarted = true;
    }

	/*============================================================================*/
	/*!
	Sets a new challenge, by placing the buttons and setting the GameObjects
	 in the right order (but hidden from the user)
 
	\retval		void
	*/
	/*============================================================================*/
	void SetupChallenge()
	{
		// Reset flags
		m_bSuccess = false;
		m_bFailure = false;
		m_bForceDoubles = false;
		m_AnchorButtonLeft.position = m_AnchorButtonLeftStartPos;

		// Calculate challenge
		SelectObjects();
		AssignWeights();

		bool bSameScales = false;
		// DivideObjects builds fresh random pools each pass. It is repeated until no two shown
		// scales are identical, because identical scales would give the player no new information.
		// Four-scale layouts are not compared here.
		do	// If we find two identicial scales we recalculate
		{
			bSameScales = false;
			for (int i = 0; i < m_Scales.Length; i++)
				m_Scales[i].ClearObjects();
			DivideObjects();
			if (m_iNumScales == 2 || m_iNumScales == 3)	// Compare scale 1 and scale 2
			{
				if (m_Scales[0].IsIdentical(m_Scales[1]))
					bSameScales = true;
			}
			if (m_iNumScales == 3)						// Compare scale 1 and scale 2 as well as scale 2 and scale 3
			{
				if (m_Scales[0].IsIdentical(m_Scales[2]))
					bSameScales = true;
				if (m_Scales[1].IsIdentical(m_Scales[2]))
					bSameScales = true;
			}

		} while(bSameScales);

		// Display challenge
		DisplayScales();
		DisplayInputObjects();
		IntroAnimation();

		// Input opens at the end of setup. The flag is cleared again by Update after any choice,
		// so only one selection counts per challenge.
		m_bAllowInput = true;
	}
	/*============================================================================*/
	/*!
	Create object pool from which we randomly draw our challenge objects
 
	\retval		void									
	*/
	/*============================================================================*/
	void SelectObjects()
	{
		// Create object pool
		m_aTextures.Add(m_TexObj1);
		m_aTextures.Add(m_TexObj2);
		m_aTextures.Add(m_TexObj3);
		m_aTextures.Add(m_TexObj4);
		m_aTextures.Add(m_TexObj5);

		// Also put the buttons in the pool
		m_aTexturesButton.Add(m_ButtonTexObj1);
		m_aTexturesButton.Add(m_ButtonTexObj2);
		m_aTexturesButton.Add(m_ButtonTexObj3);
		m_aTexturesButton.Add(m_ButtonTexObj4);
		m_aTexturesButton.Add(m_ButtonTexObj5);

        // Calculate how many objects we have to work with
		int iPoolSz = m_iNumTextures;

		// Apply xml settings
		int iMin, iMax;
		if(m_iDifficulty == 1)
		{
			iMin = Convert.ToInt32( HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty, "Number_Of_Scales_Min") );
			iMax = Convert.ToInt32( HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty, "Number_Of_Scales_Max") );
			// The upper bound is passed as iMax+1, so the random range includes iMax. The
			// parameter names mention scales, but the values set the number of objects.
			m_iNumObjects = HelperFunctions.GetRandomNumber(iMin, iMax+1);
		}
		else
		{
			m_iNumObjects = Convert.ToInt32( HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty, "Number_Of_Scales") );
		}

		// Create the instances of the objects and assign textures randomly
		m_aObjects = new bg_WeightObj[m_iNumObjects];
		m_aObjectsButton = new bg_WeightObj[m_iNumObjects];

		for (int i = 0; i < m_iNumObjects; i++)
		{
			m_aObjects[i] = new bg_WeightObj();
			m_aObjectsButton[i] = new bg_WeightObj();
		}

		// Put textures and buttons together
		int iRndNumber;
		bg_WeightObj currWgtObj;
		bg_WeightObj currWgtObjBtn;
		for (int i = 0; i < m_iNumObjects; i++)
		{
			iRndNumber = HelperFunctions.GetRandomNumber(0, iPoolSz);
			currWgtObj = new bg_WeightObj();
			currWgtObjBtn = new bg_WeightObj();
			currWgtObj.m_Tex = (Texture)m_aTextures[iRndNumber];				// Textures for the test objects
			currWgtObjBtn.m_Tex = (Texture)m_aTexturesButton[iRndNumber];		// Textures for the buttons
			m_aObjects[i] = currWgtObj;
			m_aObjectsButton[i] = currWgtObjBtn;
			
			// Remove from pool
			m_aTextures.RemoveAt(iRndNumber);                                   // Textures of the objects
			m_aTexturesButton.RemoveAt(iRndNumber);								// Textures of the buttons
			iPoolSz--;
		}		
	}
	/*============================================================================*/
	/*!
	Assign the weights of the objects
 
	\retval		void	
	*/
	/*============================================================================*/
	void AssignWeights()
	{
		int iStartIdx = 0;

		// Assigns weights to objects in arrangement: 1, 2, 3, 5 or 8, 13
		for (int i = 0; i < m_iNumObjects; i++)
			{
				m_aObjects[i].m_iWeight = m_aWeights[i + iStartIdx];
				m_aObjectsButton[i].m_iWeight = m_aWeights[i + iStartIdx];
			}

		// Find heaviest object and keep track
		m_iHeaviestObjIdx = m_iNumObjects - 1;

	}
	/*============================================================================*/
	/*!
	Divide objects onto the scale(s) for the respective logic evaluation
 
	\retval		void	
	*/
	/*============================================================================*/
	void DivideObjects()
	{

		// Put all objects on a few scales
		switch(m_iDifficulty)
		{
			case 1:
				m_iNumScales = 1;
				int[] iObjIndices = new int[m_iNumObjects];
				for (int i=0; i < iObjIndices.Length; i++)
					iObjIndices[i] = i;
				PlaceObjectsOnScale( 0, iObjIndices, true, null);
				
				break;	

			case 2:
				int iRndNumber = HelperFunctions.GetRandomNumber(0, 100); 
				if (iRndNumber < 60)
					CalculateTwoScales(1);
				else
					CalculateTwoScales(2);
			break;

			case 3:
				int iRndNumber2 = HelperFunctions.GetRandomNumber(0, 100); 
				if (iRndNumber2 < 30)
					CalculateTwoScales(3);
				else if (iRndNumber2 < 70)
					CalculateThreeScales(1);
				else
					CalculateThreeScales(2);
			break;

			case 4:
				int iRndNumber3 = HelperFunctions.GetRandomNumber(0, 100); 
				if (iRndNumber3 < 30)
					CalculateThreeScales(3);
				else if (iRndNumber3 < 70)
					CalculateThreeScales(4);
				else
					CalculateFourScales(1);
			break;

			case 5:
				CalculateFourScales(3);
			break;
		}
	}
	/*============================================================================*/
	/*!
	Choose and evaluate whether the challenge will have one doube and one triple, or
	two singles and a double arrangement.

	\param[in]	int iCase - arrangement of the objects on the scales
 
	\retval		void	
	*/
	/*============================================================================*/
	void CalculateTwoScales(int iCase)
	{
		// Set scale counter
		m_iNumScales = 2;

		List<int> aPoolIdx = new List<int>();

		for (int i = 0; i < m_iNumObjects; i++)
		{
			aPoolIdx.Add(i);
		}

		int[] aRightSide;
		int[] aLeftSide;
		bool bBalanced = false;     // Pass this to force double

		bool bIsBalanced;

		// Cycle through all the possibilities and evaluate if two scales can be built with this guidelines

        do
        {
            // Check for using correct number of objects in each
            switch (iCase)
            {
                case 1: // 2s and 1d
                    do
                    {
                        aRightSide = TakeFromPool(2, aPoolIdx, false, false);
                        aLeftSide = PlaceObjectsOnScale(0, aRightSide, false, null);
                        aRightSide = TakeFromPool(1, aPoolIdx, false, false);
                        PlaceObjectsOnScale(1, aRightSide, false, aLeftSide);
                    } while (!m_Scales[0].AllowCombination() || !m_Scales[1].AllowCombination());
                    break;
                case 2: // 1d and 1d
                    do
                    {
                        bIsBalanced = HelperFunctions.GetRandomNumber(0, 2) == 1;
                        if (bIsBalanced)
                        {
                            // This is a coin toss. On heads, the three drawn objects must form a
                            // balanced double-plus-one group.
                            bBalanced = true;   // When not balanced, set all the same (never identical scales)
                        }
                        aRightSide = TakeFromPool(3, aPoolIdx, bIsBalanced, bBalanced);
                        aLeftSide = PlaceObjectsOnScale(0, aRightSide, bIsBalanced, null); // Left one is always balanced

                        // A balanced first scale returns two indices, which are both reused as the
                        // whole second scale.
                        if (aLeftSide.Length > 1)    // Balanced
                        {
                            aRightSide = aLeftSide;                               // to make the use of the double possible
                            PlaceObjectsOnScale(1, aRightSide, false, null);     // place heaviest onto right if balanced
                        }
                        else
                        {
                            aRightSide = TakeFromPool(1, aPoolIdx, false, false, aLeftSide);   // take one more from the pool
                            PlaceObjectsOnScale(1, aRightSide, false, aLeftSide);
                        }
                        
                    } while (!m_Scales[1].AllowCombination());
                    break;
                case 3: // 3d or 3s
                    int sum = 3;
                    bIsBalanced = false;
                    if (bIsBalanced || sum == 4) 
                        bBalanced = true;   // When not balanced, set all the same

                    aRightSide = TakeFromPool(sum, aPoolIdx, bIsBalanced, bBalanced); // Create a pool
                    aLeftSide = PlaceObjectsOnScale(0, aRightSide, bIsBalanced, null); // So we can reassign later

                    // The right side takes just enough new objects to reach three together with
                    // the indices returned from scale 0.
                    aRightSide = TakeFromPool(3 - aLeftSide.Length, aPoolIdx, bIsBalanced, bBalanced, aLeftSide);
                    PlaceObjectsOnScale(1, aRightSide, false, aLeftSide);
                    break;
            }
        } while (false);
     }
	/*============================================================================*/
	/*!
	Choose and evaluate whether the challenge will have 3 single objects, 2 doublets
	or one set of triplets.
 
	\param[in]	int iCase - arrangement of the objects on the scales
	\retval		void	
	*/
	/*============================================================================*/
	void CalculateThreeScales(int iCase)
	{
		// Set scale counter
		m_iNumScales = 3;

		List<int> aPoolIdx = new List<int>();

		for (int i = 0; i < m_iNumObjects; i++)
		{
			aPoolIdx.Add(i);
		}

		int[] aRightSide;
		int[] aLeftSide;
		int[] aRes;
		bool bIsBalanced = false;
		bool bBalanced = false;     // When not balanced, set all the same (never identical scales)
        bool bRes;

		// Cycle through all the possibilities and evaluate if 3 scales can be built with this guidelines
		
		switch(iCase)
		{
			case 1:	// 2s and 1d - for scale 1 and scale 2
			do{
					aRightSide = TakeFromPool(2, aPoolIdx, false, false);
					aLeftSide = PlaceObjectsOnScale(0, aRightSide, false, null);

					aRightSide = TakeFromPool(1, aPoolIdx, false, false);
					aRes = PlaceObjectsOnScale(1, aRightSide, false, aLeftSide);

					aRightSide = TakeFromPool(1, aPoolIdx, false, false, aRes);
					aRes = PlaceObjectsOnScale(2, aRightSide, false, aRes);
				}while(!m_Scales[0].AllowCombination() || !m_Scales[1].AllowCombination() || !m_Scales[2].AllowCombination());
				break;

            case 2: // 3s - for scale 1 and scale 2
                do
                {
                    aRightSide = TakeFromPool(3, aPoolIdx, false, false);
                    PlaceObjectsOnScale(0, aRightSide, bBalanced, null);

                    aRightSide = TakeFromPool(3, aPoolIdx, false, false);
                    PlaceObjectsOnScale(1, aRightSide, bBalanced, null);

                    aRightSide = TakeFromPool(2, aPoolIdx, false, false);
                    PlaceObjectsOnScale(2, aRightSide, bBalanced, null);
                } while (!m_Scales[2].AllowCombination());
                break;

            // 3d only for last of the three scales
            case 3:
                // For scale three deal with the balanced and unbalanced scales for   
                bRes = HelperFunctions.GetRandomNumber(0, 2) == 1; // Take coin toss to decide whether we do two singles or two doubles
                bIsBalanced = bRes;
                bBalanced = bRes;

                aRightSide = TakeFromPool(3, aPoolIdx, bIsBalanced, bIsBalanced);
                aLeftSide = PlaceObjectsOnScale(0, aRightSide, bIsBalanced, null); // So we can reassign later
                // The last scale combines one returned object from each of the first two scales.
                int[] aResLeft = new int[2];
                aResLeft[0] = aLeftSide[0];

                // Get object for right scale
                aRightSide = TakeFromPool(3, aPoolIdx, false, false, aLeftSide);
                aRes = PlaceObjectsOnScale(1, aRightSide, bIsBalanced, null);
                aResLeft[1] = aRes[0];

                // Get Object for last scale
                aRightSide = TakeFromPool(1, aPoolIdx, false, false, aResLeft);
                PlaceObjectsOnScale(2, aRightSide, false, aResLeft);
			
				break;

            case 4:  // 1s +1s + 2d
				aRightSide = TakeFromPool(3, aPoolIdx, false, false);
				aLeftSide = PlaceObjectsOnScale(0, aRightSide, false, null);

				int[] aResLeft2 = new int[2];
				aResLeft2[0] = aLeftSide[0];

                // bUseTwice lets the first pick be drawn again for scale 1.
                aRightSide = TakeFromPool(3, aPoolIdx, false, true, aLeftSide); 
				aRes = PlaceObjectsOnScale(1, aRightSide, false, aLeftSide);

                // A single returned index means scale 1 had no balanced double. The third scale
                // then adds one new object to it.
                if (aRes.Length == 1) // didn't take twice
                {
                    aRightSide = TakeFromPool(1, aPoolIdx, false, false, aRes);
                    PlaceObjectsOnScale(2, aRightSide, false, aRes);
                }
                else // was placed right of what was left
                {
                    PlaceObjectsOnScale(2, aRes, false, null);      // Could place at 2 as well
                }
				break;

        }
    }
	/*============================================================================*/
	/*!
	Determines whether the challenges has two doublets scales and a set of quadruplets
	or two sets of tripplets and one set of quadruplets.

	\param[in]	int iCase - arrangement of the objects on the scales
	\retval		void	
	*/
	/*============================================================================*/
	void CalculateFourScales(int iCase)
	{
		// Set scale counter
		m_iNumScales = 4;

		List<int> aPoolIdx = new List<int>();

		for (int i = 0; i < m_iNumObjects; i++)
		{
			aPoolIdx.Add(i);
		}

		int[] aRightSide;
		int[] aLeftSide;
		int[] aRes;
		bool bIsBalanced = false;
		bool bBalanced = false;     // When not balanced, set all the same (never identical scales)
		bool bRes;
		int[] aPrio;
		int currIdx;

		// Cycle through all the possibilities and evaluate if 4 scales can be built with this guidelines

		switch(iCase)
		{
			case 1:	    // 2s and 2d - for scale 1, scale 2 and scale 3
 			do{
					aRightSide = TakeFromPool(2, aPoolIdx, false, false);
					aLeftSide = PlaceObjectsOnScale(0, aRightSide, false, null);

 					int[] aResLeft2 = new int[3];
					aResLeft2[0] = aLeftSide[0];

					aRightSide = TakeFromPool(2, aPoolIdx, false, false);
					aLeftSide = PlaceObjectsOnScale(1, aRightSide, false, null);

					aResLeft2[1] = aLeftSide[0];

					aRightSide = TakeFromPool(2, aPoolIdx, false, false);
					aLeftSide = PlaceObjectsOnScale(2, aRightSide, false, null);

                    aResLeft2[2] = aLeftSide[0];
                    // Scale 3 only compares the lighter survivors of the first three scales. It is
                    // redrawn until its combination is allowed.
                    PlaceObjectsOnScale(3, aResLeft2, false, null); // Not between we can't balance here, just compare to previous two

				}while(!m_Scales[3].AllowCombination());   // Just dealing with good combined weight

                break;
			
            case 2:	// 3s, 2d, 3s and 3s - for scale 1, scale 2, scale 3 and scale 4
			
				bRes = HelperFunctions.GetRandomNumber(0, 2) == 1; // Tosse a coin to decide whether we do a single first or a double
				bIsBalanced = bRes;
				bBalanced = bRes;

				aRightSide = TakeFromPool(3, aPoolIdx, bRes, bRes);
				aLeftSide = PlaceObjectsOnScale(0, aRightSide, bRes, null);

				aRightSide = TakeFromPool(2, aPoolIdx, false, false);
				aLeftSide = PlaceObjectsOnScale(1, aRightSide, false, null);
				
				aRightSide = TakeFromPool(3, aPoolIdx, false, false);
				aLeftSide = PlaceObjectsOnScale(2, aRightSide, false, null);

 				aRightSide = TakeFromPool(3, aPoolIdx, false, false);
				aLeftSide = PlaceObjectsOnScale(3, aRightSide, bRes, null);
			
				break;

			case 3:	// 4s, 3s, 3s +1s,  4s - for scale 1, scale 2, scale 3 and scale 4
				
			    // For this scenario we have to make sure the first scale is not a 4s, because we check the equal property for the first with the third 
			    // and the second with the fourth. As the first scale is always different (order would allow for this though), this will not guarantee
			    // an allright solution.

				m_bForceDoubles = false;
				
				do{
                    bRes = true;
                    bBalanced = false;
                    bIsBalanced = bBalanced;

                    aLeftSide = null;
                    aRes = null;
                    aPrio = null;

                    do{
                        // bRes is false here only after a pass of the inner loop, so the pool is
                        // refilled before drawing again.
                        if(!bRes)   // If for some reason we had to readapt because we couldn't find a single scale for the last scale
                        {
                            aPoolIdx.Clear();
                            for (int i = 0; i < m_iNumObjects; i++)
                            {
                                aPoolIdx.Add(i);
                            }
                        }

                        // Both four-object scales are built as "double plus two", so the first
                        // pick sits on the scale twice.
                        m_bForceDoubles = true; // When we select 4s, force it as doubles
                        aRightSide = TakeFromPool(4, aPoolIdx, false, true);
                        aLeftSide = PlaceObjectsOnScale(0, aRightSide, false, null);

                        m_bForceDoubles = false;
                        aRightSide = TakeFromPool(3, aPoolIdx, false, false);
                        aRes = PlaceObjectsOnScale(1, aRightSide, false, null);     // We don't want to balance this because we need this for scale 2&3

                        bRes = false;
                    }while(!m_Scales[1].AllowCombination());

                    bRes = true;

                    m_bForceDoubles = true; // Force for next 4s
                    bBalanced = HelperFunctions.GetRandomNumber(0, 2) == 1; 
                    bIsBalanced = bBalanced;

                    aRightSide = TakeFromPool(4, aPoolIdx, false, true);
                    PlaceObjectsOnScale(2, aRightSide, false, null);

                    // Two returned indices mean scale 1 already produced a pair to carry over.
                    // Otherwise the survivors of scales 0 and 1 are combined for scale 3.
                    if (aRes.Length > 1)   // Length is bigger, because we balanced it at the last call
                    {
                        aRightSide = TakeFromPool(3, aPoolIdx, false, false);
                        PlaceObjectsOnScale(3, aRightSide, false, null);

                    }
                    else //We need to balance it now
                    {
                        // Combine first result with the result of the second scale
                        aPrio = new int[aLeftSide.Length + aRes.Length];
                        currIdx = 0;
                        int i = 0;
                        for (i = 0; i < aLeftSide.Length; i++)
                        {
                            aPrio[i] = aLeftSide[i];
                        }
                        aPrio[i] = aRes[0];

                        // If less than 3, take more from the pool
                        if (aPrio.Length < 3)
                        {
                            aRightSide = TakeFromPool(3 - aPrio.Length, aPoolIdx, false, false);
                            PlaceObjectsOnScale(3, aRightSide, false, aPrio);
                        }
                        else // else evaluate this
                        {
                            PlaceObjectsOnScale(3, aPrio, false, null);
                        }

                    }

                    // A failed check here restarts the whole four-scale layout with a full pool.
                    if(!m_Scales[3].AllowCombination()) // Check whether weights are equal
                    {
                        bRes = false;
                    }
                    // Initial Case A: Now we compare the last3 with the first three -  balanced was forced to be doubles, so we need unbalanced doubles here
                    else if (!bIsBalanced && m_Scales[0].CompareHeavierSide(m_Scales[2]))
                    {
                        bRes = false;
                    }
                    // Initial Case A: Now we compare the last4 with the first four -  balanced was forced to be doubles, so we need balanced doubles here
                    else if (bIsBalanced && m_Scales[1].IsIdentical(m_Scales[3]))
                    {
                        bRes = false;
                    }

                    if(!bRes)   // we need to create a new pool here
                    {
                        aPoolIdx.Clear();
                        for (int i = 0; i < m_iNumObjects; i++)
                        {
                            aPoolIdx.Add(i);
                        }
                    }
                  
                } while(!bRes);

				break;            
        }
    }

	/*============================================================================*/
	/*!
	Creates a pool of objects by drawing randomly from the local pool (here we can
	select two identical objects and change a scales balance).

	\param[in]	int iNumber - number of objects to take from pool
	\param[in]  List<int> aPool - pool of objects to draw from
	\param[in]  bool bBalanced - Whether the scale is supposed to be balanced
	\param[in]  bool bUseTwice - Whether you can draw the same object twice
	\param[in]  int[] iRuleOutIdx - Index to not go with because it was already evaluated (optional - null if not needed)

	\retval		int[]	- Indices of the objects that were drawn from the pool
	*/
	/*============================================================================*/
	int[] TakeFromPool(int iNumber, List<int> aPool, bool bBalanced, bool bUseTwice)
	{
		return TakeFromPool(iNumber, aPool, bBalanced, bUseTwice, null);
	} // Overload
	int[] TakeFromPool(int iNumber, List<int> aPool, bool bBalanced, bool bUseTwice, int[] iRuleOutIdx)
	{
		int iRndNum = 0;
		int[] aRes = new int[iNumber];

        // If we want to pull out a double that is balanced by a tripplet
		if (bBalanced == true && bUseTwice == true)
		{
            // Check for appropriate pool size
            if (aPool.Count < 3 || iNumber < 3)
            {
                Debug.LogError("Not enough items in pool for requirement");
            }

            // Continue until matching scale found (matching scale has to exist since we know how many objects we have)
            bool bContinue = false;
			while (!bContinue)
			{
				// Pull random element out of pool
				iRndNum = HelperFunctions.GetRandomNumber(0, aPool.Count);

				// Assign double
				aRes[0] = aPool[iRndNum];
				aRes[1] = aPool[iRndNum];
				// Both slots hold the same index, so its weight counts twice on the scale.
				int res = m_aObjects[aPool[iRndNum]].m_iWeight * 2;

				// Check if scale with one object balances against double in pool
				for (int i = 0; i < aPool.Count; i++)
				{
					if (res == m_aObjects[aPool[i]].m_iWeight)
					{
						aRes[2] = aPool[i];
						aPool.RemoveAt(i);
						bContinue = true;
						break;
					}
				}
			}
			// Remove element from pool
			aPool.RemoveAt(iRndNum);
		}

        // Otherwise always compare balance
		else
		{
            // No balancing wanted, a simple selection will do
            bool bHasToBeUnbalanced = false;
            bool bRolled  = false;

            // Avoid repeating a value that needs to stay balanced
            if(iRuleOutIdx != null)
            {
                // Sort the array for binary search
                Array.Sort(iRuleOutIdx);
                bHasToBeUnbalanced = true;
            }
            
            int j = 0;
            while (j < iNumber)
			{
				iRndNum = HelperFunctions.GetRandomNumber(0, aPool.Count);

                // Check next
                if (bHasToBeUnbalanced && Array.BinarySearch(iRuleOutIdx, aPool[iRndNum]) >= 0)
                {
                    // When the excluded indices cover the whole remaining pool, no valid draw is
                    // possible. The pool is refilled with all objects, and then the draw is
                    // retried.
                    if (iRuleOutIdx.Length >= aPool.Count)
                    {
                        // If we are going to run out of different values, just refill the pool
                        aPool.Clear();
                        for (int i = 0; i < m_iNumObjects; i++)
                        {
                            aPool.Add(i);
                        }
                    }
                    continue;
                }

                // If not, wait until we couldn't draw another different value
                if(!bUseTwice)
                {
                    // Duplicates within one call only become possible after the pool has been
                    // refilled (bRolled). Until then, removing each draw already keeps the picks
                    // distinct.
                    if (bRolled)
                    {
                        bool bAvoid = false;

                        for (int i = 0; i < j; i++)
                        {
                            if (aRes[i] == aPool[iRndNum])
                            {
                                bAvoid = true;
                                break;
                            }
                        }
                        if (bAvoid)
                            continue;
                    }
                }
                
				// Assign element
                aRes[j] = aPool[iRndNum];

                // With bUseTwice the first pick stays in the pool, so the same object can be drawn
                // again. Picks from the third slot on are always removed.
                if (!bUseTwice || j >= 2)   // Only needed changing because we need one more object picked in 3rd challenge - scale one
                {
                    aPool.RemoveAt(iRndNum);
                }
                // For many elements, it made more sense to refresh the pool right away
                if (aPool.Count == 0)
                {
                    for (int i = 0; i < m_iNumObjects; i++)
                    {
                        aPool.Add(i);
                    }
                    bRolled = true;
                }
                j++;

                // This only happens on the first pick, because bUseTwice is cleared afterwards.
                // With m_bForceDoubles the first object fills the next slot too, so a 4-object
                // draw yields a double plus two more.
                if (bUseTwice)
                {
                    if (m_bForceDoubles)        // This is for the last scale in the fourth challenge
                    {
                        aRes[j] = aRes[j - 1];  // Assign the same value again, because this is for the first scale and we have to use doubles
                        j++;
                    }

                    bUseTwice = false;
                }
			}	// Puts all the desired objects together (maybe a random array would be better to mix it up)
		}

		return aRes;
	}
	/*============================================================================*/
	/*!
	Assigns the objects to the scales randomly

	\param[in]	int iScaleIdx - Number of the current scale
	\param[in]	int[] aPoolIdx - objects to place onto scale
	\param[in]	bool bBalanced - whether scale balanced
	\param[in]	int[] aPriorityObj - object that need to be on this scale

	\retval		int[]	- Objects that where placed onto the scale
	*/
	/*============================================================================*/
	int[] PlaceObjectsOnScale(int iScaleIdx, int[] aPoolIdx, bool bBalanced, int[] aPriorityObj)
	{
		int[] aIdx;
		
		// Put priority (left after previous scale evaluation and already scaled objects) into one array
		if (aPriorityObj == null)
		{
			aIdx = aPoolIdx;
		}
		else
		{
			aIdx = new int[aPoolIdx.Length + aPriorityObj.Length];
			Array.Copy(aPoolIdx, aIdx, aPoolIdx.Length);
			Array.Copy(aPriorityObj, 0, aIdx, aPoolIdx.Length, aPriorityObj.Length);
		}

		// Sort the indices
		Array.Sort(aIdx);

		// Check for balanced scale
		if(bBalanced && aIdx.Length > 2)
		{
            // Length 3, build one on one side
            if (aIdx.Length == 3)
			{
				// For three objects the two lighter ones must add up to the heaviest for a
				// balance. Example: 2+3=5 balances, 1+3=4 against 5 does not.
				int sum = m_aObjects[aIdx[0]].m_iWeight + m_aObjects[aIdx[1]].m_iWeight;
				if (sum != m_aObjects[aIdx[2]].m_iWeight)
					bBalanced = false;			// Balanced scale impossible, build unbalanced
			}

            // Length 4, build on each side
            else if (aIdx.Length == 4)
			{
				// For four sorted objects the balance pairs the lightest with the heaviest against
				// the middle two. Example: 1+8 = 3+5... is 9 against 8, so it falls back to
				// unbalanced, while 1+5 against 2+3 is 6 against 5, also unbalanced.
				int sum = m_aObjects[aIdx[1]].m_iWeight + m_aObjects[aIdx[2]].m_iWeight;
				if (m_aObjects[aIdx[0]].m_iWeight + m_aObjects[aIdx[3]].m_iWeight != sum)
					bBalanced = false;
			}
		}

		// Put the objects in place
		int rIdx;
		// With two objects the heavier one, the higher index, always goes on the left.
		if (aIdx.Length == 2)
		{
			m_Scales[iScaleIdx].m_Right1 = m_aObjects[aIdx[0]];
			m_Scales[iScaleIdx].m_Left1 = m_aObjects[aIdx[1]];
		}

        // We can place them in ascending order
        else if (!bBalanced)
        {
            if (aIdx.Length == 3)
            {
                // Facilitate placing the objects in given order
                m_Scales[iScaleIdx].m_Right1 = m_aObjects[aIdx[0]];
                m_Scales[iScaleIdx].m_Right2 = m_aObjects[aIdx[1]];
                m_Scales[iScaleIdx].m_Left1 = m_aObjects[aIdx[2]];
            }
            else
            {
				// Make sure the 2 rightmost are not balanced
				int iTemp = aIdx[1];
				aIdx[1] = aIdx[2];
				aIdx[2] = iTemp;
				
				// Get random number
				rIdx = HelperFunctions.GetRandomNumber(0, 4);

				// Facilitate placing the objects in given order
				m_Scales[iScaleIdx].m_Right1 = m_aObjects[aIdx[rIdx]];
				if ((++rIdx) > 3) { rIdx = 0; }
 				m_Scales[iScaleIdx].m_Right2 = m_aObjects[aIdx[rIdx]];
				if ((++rIdx) > 3) { rIdx = 0; }
				m_Scales[iScaleIdx].m_Left1 = m_aObjects[aIdx[rIdx]];
				if ((++rIdx) > 3) { rIdx = 0; }
				m_Scales[iScaleIdx].m_Left2 = m_aObjects[aIdx[rIdx]];
			}
		}

        // If the scale was balanced, place it according to our constraints
        else
        {
            if (aIdx.Length == 3)     // Length 3, build one on one side
            {
                // Facilitate placing the objects in given order
                m_Scales[iScaleIdx].m_Right1 = m_aObjects[aIdx[0]];
                m_Scales[iScaleIdx].m_Right2 = m_aObjects[aIdx[1]];
                m_Scales[iScaleIdx].m_Left1 = m_aObjects[aIdx[2]];
            }
            else      //L ength 4, build on each side
            {
                // Facilitate placing the objects in given order
                m_Scales[iScaleIdx].m_Right1 = m_aObjects[aIdx[0]];
                m_Scales[iScaleIdx].m_Right2 = m_aObjects[aIdx[3]];
                m_Scales[iScaleIdx].m_Left1 = m_aObjects[aIdx[1]];
                m_Scales[iScaleIdx].m_Left2 = m_aObjects[aIdx[2]];
            }
        	
			// Scale should be balanced by now
            if (m_Scales[iScaleIdx].GetHeavierSide() != 0)
                Debug.LogError("Error on balanced scale");
        }

        // /////////////////////////////////////////////////////////////////////////////
        // This returns the the lighter object if scales are unbalanced (balanced doubles - exception and unbalanced triplets - exception)
        // or returns the objects we need to evaluate further in the next step
        // /////////////////////////////////////////////////////////////////////////////
        int iNonMatchingWeight = -1;

        // GetReuseObjWeights reports weights, not indices. The loops map each weight back to an
        // object index, which is unique because the weight table holds no repeats. The caller then
        // feeds one or two returned indices into the next scale.
        int iWeight = m_Scales[iScaleIdx].GetReuseObjWeights(ref iNonMatchingWeight);
        int iRetIdx = -1;
        for (int i = 0; i < m_iNumObjects; i++)
        {
            if (iWeight == m_aObjects[i].m_iWeight)
            {
                iRetIdx = i;
                break;
            }
        }

        int[] iRes;
        // A single index is returned when there is no second weight, or when the second weight
        // equals the first.
        if (iNonMatchingWeight == -1 || iNonMatchingWeight == iWeight)
        {
            iRes = new int[1];
            iRes[0] = iRetIdx;
        }
        else // Match for two
        {
            iRes = new int[2];
            iRes[0] = iRetIdx;
            for (int i = 0; i < m_iNumObjects; i++)
            {
                if (iNonMatchingWeight == m_aObjects[i].m_iWeight)
                {
                    iRetIdx = i;
                    break;
                }
            }
            iRes[1] = iRetIdx;
        }

		return iRes;
	}
	/*============================================================================*/
	/*!
	Places scale onto playing board

	\retval		void	
	*/
	/*============================================================================*/
	void DisplayScales()
	{
		// Deactivate mesh renderer for prefab, in case it has one
        if (m_ScaleObj.GetComponent(typeof(Renderer)))
        {
            // The prefab's renderer is hidden while it is cloned, and each clone's renderer is
            // turned back on, so the template never shows on the board.
            m_ScaleObj.renderer.enabled = false;
        }		

        // Create clone
		for (int i = 0; i < m_iNumScales; i++)
		{
		    // The anchor set depends on the count: one scale goes to the centre anchor, two go to
		    // the middle anchors, and three or four use m_AnchorScales.
		    if (m_iNumScales == 1)
            {
                m_Scales[i].m_ScaleObj = (GameObject)Instantiate(m_ScaleObj, m_AnchorScalesCenter.position,
                    m_AnchorScalesCenter.rotation);
            }
			else if (m_iNumScales == 2)
			{
				m_Scales[i].m_ScaleObj = (GameObject)Instantiate(m_ScaleObj, m_AnchorScalesMiddle[i].position,
					m_AnchorScalesMiddle[i].rotation);
			}
			else
			{
				m_Scales[i].m_ScaleObj = (GameObject)Instantiate(m_ScaleObj, m_AnchorScales[i].position,
					m_AnchorScales[i].rotation);
			}
			m_Scales[i].m_ScaleObj.transform.parent = m_RootObj.transform;

	        // Reenable mesh renderer
        	if (m_ScaleObj.GetComponent(typeof(Renderer)))
	        { 
				m_Scales[i].m_ScaleObj.renderer.enabled = true;
			}
		}

		// Set up the scale objects, their animations and textures
		m_arrScaleObjects = new Scale_Object[m_iNumScales];
		Scale_Object scaleObj;
		for (int i = 0; i < m_iNumScales; i++)
		{
			// Coin toss whether the scale is shown mirrored
			bool bSwapSides = HelperFunctions.GetRandomNumber(0, 2) == 1;

			scaleObj = (Scale_Object)m_Scales[i].m_ScaleObj.GetComponent("Scale_Object");
			m_arrScaleObjects[i] = scaleObj;
			scaleObj.PlayIntroAnimation();

			// Choose the animation that follows the objects dropping onto the scale
			int iHeavierSide = m_Scales[i].GetHeavierSide();
			switch (iHeavierSide)
			{
				case 0:		// Balanced
					scaleObj.m_AnimTransInFruitLeft.m_CallbackScript = scaleObj;
					scaleObj.m_AnimTransInFruitLeft.m_strCallbackIdent = "PlayMiddleAnimation";
					break;

				case 1:
				case 2:
					// The two comparisons act as an exclusive or. A heavier side of 1 plays the
					// left animation unless the scale is mirrored, and side 2 does the opposite.
					string strAnim = ((iHeavierSide == 1) != bSwapSides) ? "PlayLeftAnimation" : "PlayRightAnimation";
					scaleObj.m_AnimTransInFruitLeft.m_CallbackScript = scaleObj;
					scaleObj.m_AnimTransInFruitRight.m_CallbackScript = scaleObj;
					scaleObj.m_AnimTransInFruitLeft.m_strCallbackIdent = strAnim;
					scaleObj.m_AnimTransInFruitRight.m_strCallbackIdent = strAnim;
					break;
			}

			// Objects shown on the left and on the right side of the scale
			bg_WeightObj leftObj1 = bSwapSides ? m_Scales[i].m_Right1 : m_Scales[i].m_Left1;
			bg_WeightObj leftObj2 = bSwapSides ? m_Scales[i].m_Right2 : m_Scales[i].m_Left2;
			bg_WeightObj rightObj1 = bSwapSides ? m_Scales[i].m_Left1 : m_Scales[i].m_Right1;
			bg_WeightObj rightObj2 = bSwapSides ? m_Scales[i].m_Left2 : m_Scales[i].m_Right2;

			// First object of each side
			scaleObj.SetObjectTexture(leftObj2 != null ? 0 : 1, leftObj1.m_Tex);
			scaleObj.SetObjectTexture(rightObj2 != null ? 3 : 4, rightObj1.m_Tex);

			// Second object of each side
			if (leftObj2 != null)
			{
				scaleObj.SetObjectTexture(2, leftObj2.m_Tex);
				// With a second object on a side, the single middle object for that side is
				// removed.
				scaleObj.RemoveObjLeft();
			}
			if (rightObj2 != null)
			{
				scaleObj.SetObjectTexture(5, rightObj2.m_Tex);
				scaleObj.RemoveObjRight();
			}
		}
	}

	/*============================================================================*/
	/*!
	Places objects on scale

	\retval		void	
	*/
	/*============================================================================*/
	void DisplayInputObjects()
	{
        // Find Random number for first object, so first is always different
        int iRndNum = HelperFunctions.GetRandomNumber(0, m_iNumObjects);

        // Calculate offset
        float fDis = CalcGapBtn();
        float fHalfWidth = Vector3.Distance(m_AnchorButtonLeft.position, m_AnchorButtonRight.position) / 2;

        Vector3 vNewStart = Vector3.zero;
        // This centres the row in the span. For an odd count, (m_iNumObjects - 1) / 2 divides
        // exactly. Example: span 8, gap 2, 3 objects: the offset is 4 - 2 = 2, so the buttons sit
        // at 2, 4 and 6 around the centre 4. For an even count the offset is half a gap times
        // (n-1). Example: 4 objects: 4 - 3 = 1, giving 1, 3, 5, 7.
        if (m_iNumObjects % 2 != 0)
            vNewStart = m_AnchorButtonLeft.localPosition + Vector3.right * (fHalfWidth - fDis * ((m_iNumObjects - 1) / 2));
        else
        {
            float fOffset = fDis * 0.5f;
            fOffset *= m_iNumObjects - 1;

            vNewStart = m_AnchorButtonLeft.localPosition + Vector3.right * ((fHalfWidth - fOffset));
        }

        // Reposition pivots
        m_AnchorButtonLeft.localPosition = vNewStart;

		m_arrButtons = new Transform[m_iNumObjects];

        // Create buttons from prefab clone
        for (int i = 0; i <  m_iNumObjects; i++)
        {
            m_Button = (Transform)Instantiate(m_ButtonPrefab, m_AnchorButtonLeft.position, m_AnchorButtonLeft.rotation);
			m_Button.parent = m_ParentOfButton;

            // Replace textures accordingly (and set weight as identifier)
            m_ButtonScript = ((ButtonScript)m_Button.GetComponent("ButtonScript"));
            m_ButtonScript.m_CallbackComponent = this;
            // The callback parameter is the button index as text. ButtonDown and OnObjectSelected
            // parse it back to compare it with m_iHeaviestObjIdx.
            m_ButtonScript.m_strCallbackParam = Convert.ToString(i);
            m_ButtonScript.m_strIdent = Convert.ToString(i);

            m_ButtonScript.m_TexIcon = m_aObjectsButton[iRndNum].m_Tex;
            m_ButtonScript.m_IconPlane.renderer.enabled = true;

            // For next iteration
            if (++iRndNum >= m_iNumObjects)    // If we are at the end, start at 0
            {
                iRndNum = 0;
                // If the start is 0, the wrap occurs at the last button, i = m_iNumObjects - 1,
                // which is still the button showing the heaviest object.
                m_iHeaviestObjIdx = i;  // Since this is the last in our sequence, this is how we keep track of the heaviest object as well
            }

			// Move for next clone / object on scale
			m_AnchorButtonLeft.localPosition += Vector3.right * fDis;

			m_arrButtons[i] = m_Button;

			// Animation
			m_AnimFadingIn.AddAnimObj(m_arrButtons[i], true);
			m_AnimScalingIn.AddAnimObj(m_arrButtons[i], true);			

		}
	}
	/*============================================================================*/
	/*!
	Starts the intro animation of the buttons

	\retval		void	
	*/
	/*============================================================================*/
	void IntroAnimation()
	{
		// Begin scaling and fading in
		m_AnimFadingIn.StartAnimation();
		m_AnimScalingIn.StartAnimation();
	}
	/*============================================================================*/
	/*!
	Calculates the gap between two neighbouring buttons

	\retval		float
	*/
	/*============================================================================*/
	float CalcGapBtn()
	{
		float fDis = Vector3.Distance(m_AnchorButtonLeft.position, m_AnchorButtonRight.position);
		// The spacing assumes five button slots across the anchor span, so four gaps. Example: a
		// span of 8 gives a gap of 2.
		float fGap = fDis / (5 - 1);
		return fGap;
	}
	/*============================================================================*/
	/*!
	ButtonRelease  implementation

	\param[in]	string strIdent
	\param[in]	string strCallback
	\retval		void		
	*/
	/*============================================================================*/
	public override void ButtonRelease(string strIdent, string strCallback)
	{
	}
	/*============================================================================*/
	/*!
	ButtonDown implementation 

	\param[in]	string strIdent
	\param[in]	string strCallback
	\retval		void
	*/
	/*============================================================================*/
	public override void ButtonDown(string strIdent, string strCallback)
	{
		ButtonScript btnScript = (ButtonScript)m_arrButtons[0].GetComponent("ButtonScript");

        OnObjectSelected(strCallback);
 
		if(m_bSuccess)
		{
			ChallengeCompleted(true, true); // Only once
			
			// On success, only the heaviest object's button is marked. On failure, the chosen
			// button is marked wrong and the heaviest is marked right.
			btnScript = (ButtonScript)m_arrButtons[m_iHeaviestObjIdx].GetComponent("ButtonScript");
			btnScript.SetTrueFalseTex(true);
		}
		else if(m_bFailure)
		{
			btnScript = (ButtonScript)m_arrButtons[Convert.ToInt32(strCallback)].GetComponent("ButtonScript");
			btnScript.SetTrueFalseTex(false);

			btnScript = (ButtonScript)m_arrButtons[m_iHeaviestObjIdx].GetComponent("ButtonScript");
			btnScript.SetTrueFalseTex(true);

            ChallengeCompleted(false, true); // Only once
		}
	}
	/*============================================================================*/
	/*!
	Checks whether the correct object was selected

	\param[in]	string strObj - object that received the ButtonDown event
	\retval		void	
	*/
	/*============================================================================*/
	void OnObjectSelected(string strObj)
    {
		// Once input is closed, neither flag is set, so ButtonDown ignores the press.
		if (!m_bAllowInput) { return; }

        int iObjSelect = Convert.ToInt32(strObj);

		// Checks whether the heaviest object was selected
		if (iObjSelect == m_iHeaviestObjIdx)
		{ m_bSuccess = true; }
		else
		{ m_bFailure = true; }
	}

	/*============================================================================*/
	/*!
	Clears the challenge of all GameObjects and objects` list

	\retval		void	
	*/
	/*============================================================================*/
	void ClearChallenge()
	{
		// m_Scales must already hold instances from PrepareGame, because each entry is
		// dereferenced here.
		m_aTextures.Clear();
		m_aTexturesButton.Clear();

		for (int i = 0; i < m_Scales.Length; i++)
		{
			if (m_Scales[i].m_ScaleObj != null)
				Destroy(m_Scales[i].m_ScaleObj);
			m_Scales[i].ClearObjects();
		}

		// Buttons are destroyed right away. The array stays set, so CleanupChallenge and
		// ShowAnswers can still index it.
		if (m_arrButtons != null)
		{
			for (int i=0; i < m_arrButtons.Length; i++)
			{
				Destroy(m_arrButtons[i].gameObject);
			}
		}
	}

	/*============================================================================*/
	/*!
	CleanupChallenge overrides the base class function to fade out the buttons
	and the scales

	\param[in]	float fFadeoutTime
	\retval		void
	*/
	/*============================================================================*/
	public override void CleanupChallenge(float fFadeoutTime)
	{
        for(int i = 0; i < m_arrButtons.Length; i ++)
        {
            if(m_arrButtons[i] != null)
            {
                m_AnimFadingOut.AddAnimObj(m_arrButtons[i], true);
                m_AnimScalingOut.AddAnimObj(m_arrButtons[i], true);
            }
        }
        
        // m_bIsFirstChallengeStarted as there is no anim object for the first challenge
        if (m_bIsFirstChallengeStarted)
        {
            m_AnimFadingOut.StartAnimation();
            m_AnimScalingOut.StartAnimation();

			// Remove the scales
			for (int i = 0; i < m_arrScaleObjects.Length; i++)
			{
				m_arrScaleObjects[i].PlayOutroAnimation();
			}
        }
	}
	/*============================================================================*/
	/*!
	Print the correct answer

	\retval		void	
	*/
	/*============================================================================*/
	public override void ShowAnswers()
	{
		// Shows the correct answer
		ButtonScript btnScript = (ButtonScript)m_arrButtons[m_iHeaviestObjIdx].GetComponent("ButtonScript");
        btnScript.SetTrueFalseTex(true);
    }
}
