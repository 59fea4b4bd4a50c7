/// <summary>
/// How the games are played: one by one, as the daily test's sequence, as an online challenge, or
/// in an online session, where a game scores double and steps up after three wins.
/// </summary>
public enum WS_STATE
{
    WS_LOCAL_SESSION,
    WS_DAILY_TEST,
    WS_ONLINE_CHALLENGE,
    WS_ONLINE_SESSION
}
