/// <summary>
/// The screens of the control center; in WS_ONLINE_SESSION a game scores double and steps up after
/// three wins.
/// </summary>
public enum WS_STATE
{
    WS_MENU,
    WS_CATEGORYLIST,
    WS_GAME,
    WS_STATISTICS,
    WS_BUDDYLIST,
    WS_TROPHYROOM,
    WS_CASUAL,
    WS_INVITATIONS,
    WS_TUTORIAL,
    WS_ONLINE_SESSION
}
