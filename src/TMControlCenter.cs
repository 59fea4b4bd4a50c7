/*
 * Abstract base for the control center: it holds the current screen as a CONTROLCENTER_STATE,
 * starting at CS_MENU and read through GetState, plus the online session, and leaves every screen
 * change and query to subclasses through abstract methods.
 */
using UnityEngine;

namespace Neutron
{
    /// <summary>
    /// The control center as the menu characters see it: the screen it shows, and the screens their
    /// bubbles open. CS_INQUEUE means waiting in an online queue.
    /// </summary>
    public abstract class TMControlCenter : CBGInterface
    {
        /// <summary>
        /// Members take implicit values, CS_MENU = 0 through CS_INQUEUE = 9; inserting one
        /// renumbers those after it wherever a state is kept or compared as a number.
        /// </summary>
        public enum CONTROLCENTER_STATE
        {
            CS_MENU,
            CS_CATEGORYLIST,
            CS_GAME,
            CS_STATISTICS,
            CS_BUDDYLIST,
            CS_TROPHYROOM,
            CS_CASUAL,
            CS_INVITATIONS,
            CS_TUTORIAL,
            CS_INQUEUE
        }

        public WS_OnlineSession m_OnlineSession;

        /// <summary>
        /// Protected, so only subclasses change the state; GetState only reads it.
        /// </summary>
        protected CONTROLCENTER_STATE m_eControlCenterState = CONTROLCENTER_STATE.CS_MENU;

        public CONTROLCENTER_STATE GetState()
        {
            return m_eControlCenterState;
        }

        public abstract bool IsSequenceState();
        public abstract bool IsGameState();
        public abstract void TriggerEvent( string strEvent );
        public abstract void EnterCategorylist();
        public abstract void EnterBuddyList();
        public abstract void EnterTrophyRoom();
        public abstract void EnterCasualGame();
        public abstract void EnterBuddyInvitationList();
        public abstract void EnterStatisticScreen();
        public abstract bool OnlineChallengeRunning();
        public abstract void EnterOnlineChallenge();
        public abstract void EnterDailyTest( int iFirstGame );
        public abstract bool WSTutorialRunning();
        public abstract void EnterWSTutorial();
        public abstract void MovePropsOut();
        public abstract void EnterMenuTutorial( string strTutorial );
        public abstract void EnterTutorial();
        public abstract void EnterScienceInfo();
    }
}
