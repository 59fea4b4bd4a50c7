/*
 * Turns button releases on the professor character and its thought-bubble options into
 * control-center actions, mostly entering a screen, challenge or named menu tutorial and then
 * playing a sound effect. Start sets up shaders first and then hands the inspector-supplied
 * animation names to the inherited character setup. The professor button acts only when the
 * control center exists, is not queued, and is in neither a sequence nor a game, while HELP and
 * SCIENCE act only during a game. EnterTutorialMode and ExitTutorialMode switch the inherited
 * character state between occupied and idle, and presses and Exit do nothing.
 */
using System;
using UnityEngine;
using Neutron;

public class ProfControl : CharacterControl {
    
    /// <summary>
    /// Animation names handed to InitCharacterControl in Start, so they must be filled in the
    /// inspector before the object starts.
    /// </summary>
    public String[] m_AnimationNames;
    public Texture[] m_HeadTextures;
    public Texture[] m_SkinTextures;
    public Transform[] m_CharacterWPs;
    
    void Start() {
        InitShaders();
        InitCharacterControl(m_AnimationNames);
    }

    /// <summary>
    /// Dispatches only on the button identifier; the callback string is never read, and an
    /// identifier that matches no case does nothing.
    /// </summary>
    override public void ButtonRelease(string strIdent, string strCallback) {
        switch (strIdent) {
        case "Prof":
            // The statistic screen opens and the ProfKlicked event fires only outside queueing,
            // sequences and games, so clicks at those times are silently ignored.
            if (m_ControlCenter && m_ControlCenter.GetState() != TMControlCenter.CONTROLCENTER_STATE.CS_INQUEUE
                && !m_ControlCenter.IsSequenceState() && !m_ControlCenter.IsGameState()) {
                m_ControlCenter.EnterStatisticScreen();
                m_ControlCenter.TriggerEvent("ProfKlicked");
            }
            break;
        case "CHALLENGE":
            // Only Start when we are not already running a challenge.
            if (!m_ControlCenter.OnlineChallengeRunning())
            {
                // The sound plays only when a new challenge actually starts, not on a repeated
                // click during one.
                SoundManager.Play("bg_sfx_39_tg_ sudokusolved_hp");
                m_ControlCenter.EnterOnlineChallenge();
            }
            break;
        // Passes -1 to EnterDailyTest and plays the game-start sound with no state check, unlike
        // the challenge case.
        case "DAILY":
            m_ControlCenter.EnterDailyTest(-1);
            SoundManager.Play("bg_sfx_10_ui_gamestart");
            break;
        case "HELP_WS":
            // Do not start anything when we are already running the game.
            if (m_ControlCenter.WSTutorialRunning())
                return;
            
            // Order here is tutorial, then sound, then moving props out; no other case calls
            // MovePropsOut, and the early return above skips all three.
            m_ControlCenter.EnterWSTutorial();
            SoundManager.Play("bg_sfx_39_tg_ sudokusolved_hp");

            m_ControlCenter.MovePropsOut();
            break;
        // Every case from here through COMPARE_HIGHSCORE maps its identifier to one fixed tutorial
        // key for EnterMenuTutorial and plays the same sound, so adding one means adding a key and
        // copying this pair.
        case "HELP_TROPHY_CAT":
            m_ControlCenter.EnterMenuTutorial("Tutorial_Trophy_Cat");
            SoundManager.Play("bg_sfx_39_tg_ sudokusolved_hp");
            break;
        case "HELP_TROPHY_SUB":
            m_ControlCenter.EnterMenuTutorial("Tutorial_Trophy_Sub");
            SoundManager.Play("bg_sfx_39_tg_ sudokusolved_hp");
            break;
        case "HELP_STAT_OVER":
            m_ControlCenter.EnterMenuTutorial("Tutorial_Stats_Over");
            SoundManager.Play("bg_sfx_39_tg_ sudokusolved_hp");
            break;
        case "HELP_STAT_DEV":
            m_ControlCenter.EnterMenuTutorial("Tutorial_Stats_Dev");
            SoundManager.Play("bg_sfx_39_tg_ sudokusolved_hp");
            break;
        case "HELP_STAT_DAT":
            m_ControlCenter.EnterMenuTutorial("Tutorial_Stats_Dat");
            SoundManager.Play("bg_sfx_39_tg_ sudokusolved_hp");
            break;
        case "HELP_STAT_CAP":
            m_ControlCenter.EnterMenuTutorial("Tutorial_Stats_Cap");
            SoundManager.Play("bg_sfx_39_tg_ sudokusolved_hp");
            break;
        case "HELP_STAT_CAL":
            m_ControlCenter.EnterMenuTutorial("Tutorial_Stats_Cal");
            SoundManager.Play("bg_sfx_39_tg_ sudokusolved_hp");
            break;
        case "HELP_HIGHSCORE":
            m_ControlCenter.EnterMenuTutorial("Tutorial_Highscore");
            SoundManager.Play("bg_sfx_39_tg_ sudokusolved_hp");
            break;
        case "HELP_GL_GAM":
            m_ControlCenter.EnterMenuTutorial("Tutorial_GL_Gam");
            SoundManager.Play("bg_sfx_39_tg_ sudokusolved_hp");
            break;
        case "HELP_GL_CAT":
            m_ControlCenter.EnterMenuTutorial("Tutorial_GL_Cat");
            SoundManager.Play("bg_sfx_39_tg_ sudokusolved_hp");
            break;
        case "HELP_MULTIPLAYER":
            m_ControlCenter.EnterMenuTutorial("Tutorial_Multiplayer");
            SoundManager.Play("bg_sfx_39_tg_ sudokusolved_hp");
            break;
        case "HELP_BUDDY":
            m_ControlCenter.EnterMenuTutorial("Tutorial_BuddyList");
            SoundManager.Play("bg_sfx_39_tg_ sudokusolved_hp");
            break;
        case "COMPARE_CAPACITY":
            m_ControlCenter.EnterMenuTutorial("Tutorial_Comp_Cap");
            SoundManager.Play("bg_sfx_39_tg_ sudokusolved_hp");
            break;
        case "COMPARE_DEVELOPMENT":
            m_ControlCenter.EnterMenuTutorial("Tutorial_Comp_Dev");
            SoundManager.Play("bg_sfx_39_tg_ sudokusolved_hp");
            break;
        case "COMPARE_HIGHSCORE":
            m_ControlCenter.EnterMenuTutorial("Tutorial_Comp_High");
            SoundManager.Play("bg_sfx_39_tg_ sudokusolved_hp");
            break;
        case "HELP":
            // Only enter during Game.
            if (!m_ControlCenter.IsGameState())
            {
                // Returning here skips both the tutorial and its sound, leaving only this log line
                // as a record of the click.
                Debug.Log("Thought Bubble HELP should not be accessible");
                return;
            }
            m_ControlCenter.EnterTutorial();
            SoundManager.Play("bg_sfx_39_tg_ sudokusolved_hp");
            break;
        case "SCIENCE":
            // Only enter during Game.
            if (!m_ControlCenter.IsGameState())
            {
                Debug.Log("Thought Bubble SCIENCE should not be accessible");
                return;
            }
            m_ControlCenter.EnterScienceInfo();
            // Uses a different sound from the tutorial cases.
            SoundManager.Play("bg_sfx_09_ui_starthotseat");
            break;
        }
    }

    /// <summary>
    /// Marks the character occupied; ExitTutorialMode below is its counterpart and restores idle.
    /// </summary>
    public void EnterTutorialMode()
    {
        m_eCharacterState = CHARACTERSTATE.CS_OCCUPIED;
    }

    public void ExitTutorialMode()
    {
        m_eCharacterState = CHARACTERSTATE.CS_IDLE;
    }

    /// <summary>
    /// Required overrides left empty, so presses and exits cause no action for this character.
    /// </summary>
    override public void ButtonDown(string strIdent, string strCallback)
    {
    }

    override public void Exit(bool bRegular)
    {
    }
}
