using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Security;
using System.Security.Cryptography;
using System.Xml.Serialization;

/// <summary>
/// @brief Script for the equation game, which shows an addition with empty fields and a given result, and
/// the user must fill the fields with the numbered buttons so that the sum matches the result.
/// </summary>
public class Calc_Empty_Equations : GameLogicBase
{

	//------------------------Editor Set------------------------
    public Transform m_Button;

    public Transform m_DeleteButton;
    public Transform m_NumberBox;
    
    private EquationButton[] m_ButtonList;
    private EquationField[] m_EquationBoxes;
    private List<int> m_ButtonQueue;

    public Texture m_EquationNormal;
    public Texture m_EquationHighlight;
    public Texture m_EquationQuestionmark;
    private int m_iFilledFields;


    private int m_iEquationFields;

    private int m_iCorrectAnswer;

    private int m_iOldAnswer;
    private int m_iMaxClicks;

    // GameEngines Array List of Button Anchors.
    public Transform[] m_AnchorButtonsEven;
    public Transform[] m_AnchorButtonsOdd;

    //is null until component have been found and set.
    private ButtonScript m_ButtonScript;


    private ButtonScript m_ButtonScriptDel;

    private struct EquationButton 
    {
        public Transform m_Button;
        public bool m_bFadeOut;
        public ButtonScript m_BtnScript;
    }

    private struct EquationField 
    {
        public Transform m_Field;
        public bool m_bHighlight;
    }

    private static int m_iCntClickBtn;

    // GameEngines Array List of Box Anchors.
    public Transform[] m_AnchorBoxes;

    public Texture2D m_TextureDone;

    //------------------------Animation Classes------------------------
    public AnimFading m_AnimFadeInBox;
    public AnimFading m_AnimFadeInButton;
    public AnimFading m_AnimFadeOutBox;
    public AnimFading m_AnimFadeOutButton;
    public AnimScaling m_AnimScaleInBox;
    public AnimScaling m_AnimScaleInButton;
    public AnimScaling m_AnimScaleOutBox;
    public AnimScaling m_AnimScaleOutButton;

    //------------------------Local vars------------------------

    /// @param m_bFirstChallengeStarted local var, checks whether this is the first challenge or not. For cleaning up reasaons.
    private bool m_bFirstChallengeStarted;

    private int m_iButtons;

    /// @brief Is called when the game is paused.
    ///	Doesn't do anything for the purpose of this game.
    public override void Pause()
    {
    }

    /// @brief Is called when retunrs from "Pause" scene.
    ///	Doesn't do anything for the purpose of this game.
    public override void Resume()
    {
    }

    /// @brief Initialize Classes and get start parameters.
    /// Is called when the Game is loaded and started - Called after RootObject is created.
    public override void PrepareGame()
    {   
        // m_iButtons and m_iEquationFields are still 0 at this point, so the first CleanUp
        // destroys nothing.
        m_ButtonList = new EquationButton[25];
        m_EquationBoxes = new EquationField[11];
        m_ButtonQueue = new List<int>();
        m_bFirstChallengeStarted = false;
        // The delete button reports its presses to this component through its callback.
        m_ButtonScriptDel = (ButtonScript)m_DeleteButton.GetComponent("ButtonScript");
        m_ButtonScriptDel.m_CallbackComponent = this;
        // -1 lets the first drawn result be accepted without a redraw, as long as the random range
        // does not include -1.
        m_iOldAnswer = -1;
    }

    /// @brief Starts the game with the first challenge.
    /// 
    public override void StartGame()
    {
        NextChallenge();
    }
   
    /// @brief Before change of other challange make cleanup and calculate new equation.
    public override void NextChallenge()
    {
        // CleanUp must run before the new parameters are read, because it loops over the button
        // and field counts of the previous challenge.
        CleanUp();
        m_iFilledFields = 0;
        m_iCorrectAnswer = 0;
        m_iEquationFields = 0;
        m_iMaxClicks = 0;
        // The slot pointer is static, so it is shared by every instance of this class, and is
        // reset for each challenge.
        m_iCntClickBtn = 0;
        CalculateEquation();
    }

    /// @brief Calculates and initial setup for the equation. Sets with the help of HelperFunctions class the difficult 
    ///	stats of the button, equation and max click numbers. Calls Functions to build the Equation to solve.
    private void CalculateEquation()
    {
        int iRndNumberField=0;
        m_iButtons=0;
        int iMinRndNumber=0;
        int iMaxRndNumber=0;

        #region initialContruction
        m_iButtons = System.Convert.ToInt32(HelperFunctions.GetGameplayParam(this.m_strGameIdent, this.m_iDifficulty, "Max_Buttons"));
        m_iEquationFields = System.Convert.ToInt32(HelperFunctions.GetGameplayParam(this.m_strGameIdent, this.m_iDifficulty, "Max_Equation_Fields"));
        m_iMaxClicks = System.Convert.ToInt32(HelperFunctions.GetGameplayParam(this.m_strGameIdent, this.m_iDifficulty, "Max_Clicks"));
        iMinRndNumber = System.Convert.ToInt32(HelperFunctions.GetGameplayParam(this.m_strGameIdent, this.m_iDifficulty, "Min_Random_Value"));
        iMaxRndNumber = System.Convert.ToInt32(HelperFunctions.GetGameplayParam(this.m_strGameIdent, this.m_iDifficulty, "Max_Random_Value"));
        #endregion

        // The arrays are recreated with the sizes set for the current difficulty, replacing the
        // fixed sizes from PrepareGame.
        m_ButtonList = new EquationButton[m_iButtons];
        m_EquationBoxes = new EquationField[m_iEquationFields];

        // A new result is drawn until it differs from the previous challenge. This loop only ends
        // if the random range allows more than one value.
        do
        {
            iRndNumberField = HelperFunctions.GetRandomNumber(iMinRndNumber,iMaxRndNumber);
        } while(iRndNumberField == m_iOldAnswer);
        m_iCorrectAnswer = iRndNumberField;
        m_iOldAnswer = iRndNumberField;
        BuildEquation(m_iEquationFields, iRndNumberField);
        BuildButtons(m_iButtons);
        m_AnimFadeInButton.StartAnimation();
        m_AnimScaleInButton.StartAnimation();
        m_AnimFadeInBox.StartAnimation();
        m_AnimScaleInBox.StartAnimation();
    }

    /// @brief Uses when clicked in GUI the delete Button. Free up the field of the equation and activates the button again,
    ///	which was deactivated for decalculation.
    private void ButtonBack()
    {
        if(m_ButtonQueue.Count > 0)
        {
            TextMesh tmLastButtonKlicked;
            int iLastButtonKlicked = m_ButtonQueue[m_ButtonQueue.Count-1]; //The last button

            // Unblock the button that produced the last entry so it can be pressed again.
            m_ButtonList[iLastButtonKlicked-1].m_bFadeOut = false; //Back to normal then
            m_ButtonList[iLastButtonKlicked-1].m_BtnScript.SetBlockTex(false);
            // The last entry sits in slot (Count-1)*2. With three entries queued, it is field 4.
            tmLastButtonKlicked = (TextMesh)m_EquationBoxes[(m_ButtonQueue.Count-1)*2].m_Field.Find("Number").GetComponent("TextMesh");
            tmLastButtonKlicked.text = "";
            m_iFilledFields--; //Remove one filled field
            for (int i = 0; i < m_EquationBoxes.Length; i++)
            {
                tmLastButtonKlicked = (TextMesh)m_EquationBoxes[i].m_Field.Find("Number").GetComponent("TextMesh");
                if(tmLastButtonKlicked.text == "")
                {
                    m_EquationBoxes[i].m_Field.renderer.material.SetTexture("_MainTex", m_EquationQuestionmark);
                }
            }
            // The queue is popped last because the slot index above is derived from its count.
            m_ButtonQueue.RemoveAt(m_ButtonQueue.Count-1); //Remove from Queue of pressed buttons
        }
    }

    //------------------------Cleanup------------------------
    /// @brief Cleanup for next challenge. Delete the Buttons and the Equation fields.
    private void CleanUp()
    {
        for (int i = 0; i < m_iButtons; i++)
        {
            if(m_ButtonList != null && m_ButtonList[i].m_Button != null)
            {
                Object.Destroy(m_ButtonList[i].m_Button.gameObject);
            }
        }

        for (int i = 0; i < m_iEquationFields; i++)
        {
            if(m_EquationBoxes != null && m_EquationBoxes[i].m_Field != null)
            {
                Object.Destroy(m_EquationBoxes[i].m_Field.gameObject);
            }
        }

        if(m_ButtonQueue != null)
        {
            m_ButtonQueue.Clear();
            // A fresh list replaces the cleared one, so no entries carry over into the new
            // challenge.
            m_ButtonQueue = new List<int>();
        }	
    }

    //------------------------build board------------------------
    /// @param iButtonCnt local var of the total number of Buttons.
    /// @brief Instantiate button objects, set the texture and the tag. Uses the global m_Button variable as prefab
    /// to clone into the correct amount.
    private void BuildButtons(int iButtonCnt)
    {
        for (int i = 0; i < iButtonCnt; i++)
        {
            m_ButtonList[i].m_Button = (Transform)Object.Instantiate(m_Button, m_Button.position, m_Button.rotation);
            m_ButtonList[i].m_Button.parent = this.m_RootObj.transform;
            TextMesh txtmButtonNmr = (TextMesh)m_ButtonList[i].m_Button.Find("TextTransform").GetComponent("TextMesh");
            // Buttons are numbered 1 to iButtonCnt. The same number is the identifier ButtonDown
            // reads back and the value entered into a slot.
            txtmButtonNmr.text = System.Convert.ToString((i+1));
            m_ButtonScript = (ButtonScript)m_ButtonList[i].m_Button.GetComponent("ButtonScript");
            m_ButtonScript.m_CallbackComponent = this;
            m_ButtonScript.m_strCallbackParam = System.Convert.ToString((i+1));
            m_ButtonScript.m_strIdent = System.Convert.ToString((i+1));
            m_ButtonList[i].m_BtnScript = m_ButtonScript;
        }
        int iClickerButton = 0;
        int iAnchorMlt=0;
        float fButtonGap =0;

        // Each difficulty level uses m_iDifficulty * 2 row anchors, taken from a different offset
        // in the even or odd anchor sets so the rows are placed according to the level.
        Transform[] tfAnchors = new Transform[m_iDifficulty * 2];
        Vector3[] v3StartPos = new Vector3[tfAnchors.Length];

        // The horizontal step between buttons is a quarter of the distance between the first two
        // odd anchors.
        fButtonGap = CalcGapBtn(m_AnchorButtonsOdd[0], m_AnchorButtonsOdd[1]);

        switch(m_iDifficulty)
        {
        case 1:
            for (int j = 0; j < tfAnchors.Length; j++)
            {
                tfAnchors[j] = m_AnchorButtonsOdd[j+4];
            }
            break;
        case 2:
            for (int j = 0; j < tfAnchors.Length; j++)
            {
                tfAnchors[j] = m_AnchorButtonsEven[j+2];
            }
            break;
        case 3:
            for (int j = 0; j < tfAnchors.Length; j++)
            {
                tfAnchors[j] = m_AnchorButtonsOdd[j+2];
            }
            break;
        case 4:
            for (int j = 0; j < tfAnchors.Length; j++)
            {
                tfAnchors[j] = m_AnchorButtonsEven[j];
            }
            break;
        case 5:
            for (int j = 0; j < tfAnchors.Length; j++)
            {
                tfAnchors[j] = m_AnchorButtonsOdd[j];
            }
            break;
        }

        for (int j = 0; j < v3StartPos.Length; j++)
        {
            v3StartPos[j] = tfAnchors[j].transform.localPosition;
        }

        // Buttons are placed in rows of five, so only iButtonCnt / 5 full rows are laid out;
        // integer division drops any remainder.
        for (int i = 0; i < iButtonCnt/5; i++)
        {
            for(int j=0; j<5; j++)
            {
                m_ButtonList[iClickerButton].m_Button.position = tfAnchors[iAnchorMlt].position;
                // The anchor itself moves right to mark the next position, so its start position
                // must be restored afterwards.
                tfAnchors[iAnchorMlt].transform.localPosition += Vector3.right*fButtonGap;
                m_AnimFadeInButton.AddAnimObj(m_ButtonList[iClickerButton].m_Button, true);
                m_AnimScaleInButton.AddAnimObj(m_ButtonList[iClickerButton].m_Button, true);
                iClickerButton++;
                if(iClickerButton%5==0)
                {
                    // After every five buttons the next row starts two anchors further on, so
                    // every other anchor is used.
                    iAnchorMlt += 2;
                }
            }
        }
        
        // The anchors are moved back so the next challenge starts from the same positions.
        for (int j = 0; j < v3StartPos.Length; j++)
        {
            tfAnchors[j].transform.localPosition = v3StartPos[j];
        }
    }
   

    /// @param anchor1
    /// @param anchor2
    /// @brief Calculates the Distance between two anchors from the GameObject DistributeElements.
    /// For the button Distribution.
    private  float CalcGapBtn(Transform anchor1, Transform anchor2)
    {
        float fDistance = Vector3.Distance(anchor1.position, anchor2.position);
        float fMiddle = fDistance / 4;
        return fMiddle;
    }

    /// @param iFieldCnt the total number of equation fields.
    /// @param iResult the result shown in the last field.
    /// @brief Creates an addition equation dependent on the level. The level decides the number of fields and
    ///	their anchors.
    private void BuildEquation(int iFieldCnt, int iResult)
    {
        Transform[] tfAnchors = null;
        tfAnchors = new Transform[iFieldCnt];

        switch(m_iDifficulty)
        {
        case 1:
            for (int i = 0; i < tfAnchors.Length; i++)
            {
                tfAnchors[i] = m_AnchorBoxes[i+3];
            }
            break;
        case 2:
            for (int i = 0; i < tfAnchors.Length; i++)
            {
                tfAnchors[i] = m_AnchorBoxes[i+3];
            }
            break;
        case 3:
            for (int i = 0; i < tfAnchors.Length; i++)
            {
                tfAnchors[i] = m_AnchorBoxes[i+2];
            }
            break;
        case 4:
            for (int i = 0; i < tfAnchors.Length; i++)
            {
                tfAnchors[i] = m_AnchorBoxes[i+1];
            }
            break;
        case 5:
            for (int i = 0; i < tfAnchors.Length; i++)
            {
                tfAnchors[i] = m_AnchorBoxes[i];
            }
            break;
        }

        for (int i = 0; i < iFieldCnt; i++)
        {
            m_EquationBoxes[i].m_Field = (Transform)Object.Instantiate(m_NumberBox, m_NumberBox.position, m_NumberBox.rotation);
            m_EquationBoxes[i].m_Field.position = tfAnchors[i].position;
            m_EquationBoxes[i].m_Field.parent = this.m_RootObj.transform;
            m_AnimFadeInBox.AddAnimObj(m_EquationBoxes[i].m_Field, true);
            m_AnimScaleInBox.AddAnimObj(m_EquationBoxes[i].m_Field, true);	
        }

        for(int i = 0; i < iFieldCnt; i++)
        {			
            // Layout rule: even indices are number slots, odd indices are "+", the second-to-last
            // field is "=", and the last one shows the result. With 7 fields: slots 0, 2 and 4,
            // "+" at 1 and 3, "=" at 5, result at 6.
            if(i == (iFieldCnt-2))
            {
                // Turning off the box mesh leaves only the sign text visible.
                m_EquationBoxes[i].m_Field.GetComponent("MeshRenderer").renderer.enabled = false;
                TextMesh tMiddle = (TextMesh)m_EquationBoxes[i].m_Field.Find("Number").GetComponent("TextMesh");
                tMiddle.text = "=";
                // Fields that are filled from the start count towards m_iFilledFields, so the win
                // check can compare the count against the total number of fields. With 7 fields, 4
                // are counted here and the 3 slots make up the rest.
                m_iFilledFields ++; //Added automaticly

            }
            else if(i == (iFieldCnt-1))
            {
                m_EquationBoxes[i].m_Field.GetComponent("MeshRenderer").renderer.material.mainTexture = m_TextureDone;
                TextMesh tMiddle = (TextMesh)m_EquationBoxes[i].m_Field.Find("Number").GetComponent("TextMesh");
                tMiddle.text = System.Convert.ToString(iResult); 
                m_iFilledFields ++;
            }
            else
            {
                if(i % 2 != 0)
                {
                    m_EquationBoxes[i].m_Field.GetComponent("MeshRenderer").renderer.enabled = false;
                    TextMesh tMiddle = (TextMesh)m_EquationBoxes[i].m_Field.Find("Number").GetComponent("TextMesh");
                    tMiddle.text = "+";
                    m_iFilledFields ++;
                }
                else
                {
                    TextMesh tMiddle = (TextMesh)m_EquationBoxes[i].m_Field.Find("Number").GetComponent("TextMesh");
                    tMiddle.text ="";
                }
            }
        }
        // The first number slot starts highlighted as the place for the first entry.
        m_EquationBoxes[0].m_Field.renderer.material.SetTexture("_MainTex", m_EquationHighlight); //Add hover to first equation plant.
    }


    /// @brief Overridden method from GameLogicBase class called when a button is released.
	/// Not needed for this game.
    public override void ButtonRelease(string strIdent, string strParam)
    {
        
    }

    /// @param strIdent string of button tag.
    /// @param strParam param from button. convertable to the number of the button.
    /// @brief Checks on target event, which button was clicked and set the button to inactive. 
    /// Set the target Equation field to the true position and add the value of the critical button.
    public override void ButtonDown(string strIdent, string strParam)
    {
        TextMesh tmNaviBtn;
        int iAddition = 0;	
        // The button identifier is its shown number, from "1" upwards, so it indexes m_ButtonList
        // at one less; identifier "0" is taken to be the delete button.
        int iClickedButton = System.Convert.ToInt32(strIdent);
        if(iClickedButton != 0) //If this is a number
        {
            // A button already used in this challenge stays blocked until it is undone, and once
            // m_iMaxClicks entries are queued every further number press is ignored.
            if(m_ButtonList[iClickedButton-1].m_bFadeOut || m_ButtonQueue.Count >= m_iMaxClicks)
            {
                //If max_clicks overreached ignore further clicks
                return;
            }
            m_iFilledFields ++;
            m_ButtonQueue.Add(iClickedButton); //Pressed this Button, add id to queue
            m_ButtonList[iClickedButton-1].m_BtnScript.SetBlockTex(true);
            m_ButtonList[iClickedButton-1].m_bFadeOut = true;
            // m_iCntClickBtn always points at the next empty number slot; slots sit on even
            // indices because the odd ones hold the "+" signs.
            tmNaviBtn = (TextMesh)m_EquationBoxes[m_iCntClickBtn].m_Field.Find("Number").GetComponent("TextMesh");
            tmNaviBtn.text = System.Convert.ToString(strIdent);
            m_EquationBoxes[m_iCntClickBtn].m_Field.renderer.material.SetTexture("_MainTex", m_EquationNormal);
            if(tmNaviBtn.text == "")
            {
                tmNaviBtn.text = System.Convert.ToString(strIdent);
                if(m_iFilledFields < m_iEquationFields) //Exit if field is full 
                {
                    return;
                }
            }
            // Step over the following "+" to the next number slot, e.g. from slot 2 to slot 4.
            m_iCntClickBtn += 2;
            m_EquationBoxes[m_iCntClickBtn].m_Field.renderer.material.SetTexture("_MainTex", m_EquationHighlight);
            // All fields count as filled only when every number slot holds a value, because the
            // signs and the result were counted when the board was built.
            if(m_iFilledFields == m_iEquationFields) //Go and check if won
            {
                m_EquationBoxes[m_iCntClickBtn].m_Field.renderer.material.SetTexture("_MainTex", m_TextureDone);
                for (int i = 0; i < m_iEquationFields; i++)
                {
                    tmNaviBtn = (TextMesh)m_EquationBoxes[i].m_Field.Find("Number").GetComponent("TextMesh");
                    // Only the number slots are added up; the signs and the last field, which
                    // shows the target sum, are left out.
                    if(tmNaviBtn.text != "+" && tmNaviBtn.text != "=" && i != m_iEquationFields-1)
                    {
                        iAddition += System.Convert.ToInt32(tmNaviBtn.text);
                    }
                }
                if(iAddition == m_iCorrectAnswer)
                {
                    ChallengeCompleted(true, true);
                }
                else
                {
                    ChallengeCompleted(false, true);
                }
            }
        }
        else //if this is deletebutton
        {
            // ButtonBack does nothing when no entry is queued; the highlight changes below still
            // run.
            ButtonBack();
            if(m_iCntClickBtn >= 0)
            {
                m_EquationBoxes[m_iCntClickBtn].m_Field.renderer.material.SetTexture("_MainTex", m_EquationQuestionmark);
                m_iCntClickBtn -= 2;
                // The pointer never goes below the first slot; at slot 0 it is reset to 0 and that
                // slot stays highlighted.
                if(m_iCntClickBtn > 0) //Check if first field
                {
                    m_EquationBoxes[m_iCntClickBtn].m_Field.renderer.material.SetTexture("_MainTex", m_EquationHighlight); //Hover over next field
                }
                else 
                {
                    m_EquationBoxes[0].m_Field.renderer.material.SetTexture("_MainTex", m_EquationHighlight); //Go one field forth because reached the first
                    m_iCntClickBtn = 0;
                }
            }
        }
        m_bFirstChallengeStarted = true;
    }

    /// @param fFadeoutTime is the time for the next challenge.
    /// @brief called on ChallengeEnd, its giving time (the var fFadeoutTime, passed by the GameEngine) for the fadeout of the
	///	colliders. Animates Anim_Scaling and Anim_Fading.
    public override void CleanupChallenge(float fFadeoutTime)
    {
        // Fade-out runs only after a button has been pressed in this game; before that there is
        // nothing to animate away.
        if(!m_bFirstChallengeStarted)
        {
            return;
        }
        for (int i = 0; i < m_iButtons; i++)
        {
            m_AnimScaleOutButton.AddAnimObj(m_ButtonList[i].m_Button, true);
        }
        for (int i = 0; i < m_iButtons; i++)
        {
            m_AnimFadeOutButton.AddAnimObj(m_ButtonList[i].m_Button, true);
        }
        for (int i = 0; i < m_iEquationFields; i++)
        {
            m_AnimScaleOutBox.AddAnimObj(m_EquationBoxes[i].m_Field, true);
        }
        for (int i = 0; i < m_iEquationFields; i++)
        {
            m_AnimFadeOutBox.AddAnimObj(m_EquationBoxes[i].m_Field, true);
        }

        // All four out-animations use the fade-out time given by the engine, so they end together.
        m_AnimScaleOutButton.m_fDuration = fFadeoutTime;
        m_AnimFadeOutButton.m_fDuration = fFadeoutTime;
        m_AnimScaleOutBox.m_fDuration = fFadeoutTime;
        m_AnimFadeOutBox.m_fDuration = fFadeoutTime;
        m_AnimFadeOutButton.StartAnimation();
        m_AnimScaleOutButton.StartAnimation();
        m_AnimFadeOutBox.StartAnimation();
        m_AnimScaleOutBox.StartAnimation();
    }
}
