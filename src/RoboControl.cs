/*
 * Turns button releases on the robot character and its options into control-center actions such as
 * the category list, buddy lists, trophy room, casual game or accepting a duel. Start sets up
 * shaders and then the inherited character with the inspector animation names, and the file also
 * declares bg_PlayerData, a plain name-and-number holder.
 */
using System;
using UnityEngine;
using Neutron;

public class RoboControl : CharacterControl {
    
    public String[] m_AnimationNames;
    public Texture[] m_HeadTextures;
    public Texture[] m_SkinTextures;
    public Transform[] m_CharacterWPs;
    
    void Start() {
        InitShaders();
        InitCharacterControl(m_AnimationNames);
    }
	
	override public void ButtonRelease(String strIdent, string strCallback) {
        switch (strIdent) {
        // Robo and GAMESLIST behave the same: both open the category list and fire RoboKlicked
        // only when not queued, in a sequence or in a game.
        case "Robo":
            if (m_ControlCenter && m_ControlCenter.GetState() != TMControlCenter.CONTROLCENTER_STATE.CS_INQUEUE
                && !m_ControlCenter.IsSequenceState() && !m_ControlCenter.IsGameState()) {
                m_ControlCenter.EnterCategorylist();
                m_ControlCenter.TriggerEvent("RoboKlicked");
            }
            break;
        case "BUDDY":
            m_ControlCenter.EnterBuddyList(); 
            break;
        case "TROPHY":
            m_ControlCenter.EnterTrophyRoom();
            break;
		case "CASUAL":
            m_ControlCenter.EnterCasualGame();  
            break;
        case "INVITE":
            m_ControlCenter.EnterBuddyInvitationList();
            break;
        case "DUELL":
            // Goes through the control center's online session object rather than a control-center
            // method.
            m_ControlCenter.m_OnlineSession.AcceptDuel();            
            break;
        case "GAMESLIST":
            if (m_ControlCenter && m_ControlCenter.GetState() != TMControlCenter.CONTROLCENTER_STATE.CS_INQUEUE
                && !m_ControlCenter.IsSequenceState() && !m_ControlCenter.IsGameState()) {
                m_ControlCenter.EnterCategorylist();
                m_ControlCenter.TriggerEvent("RoboKlicked");
            }
            break;
        }
    }

    override public void ButtonDown(string strIdent, string strCallback)
    {
    }

    override public void Exit(bool bRegular)
    {
    }
}

public class bg_PlayerData
{
    public String strPlayerName;
    public int iActorNum;
}
