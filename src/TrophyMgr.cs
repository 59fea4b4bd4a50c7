/// <summary>
/// Turns the counters the profile handler keeps into trophy tiers (1 bronze, 2 silver, 3 gold):
/// a counter earns each tier whose threshold in the game list it has reached.
/// </summary>
public class TrophyMgr
{
    private const string UNLOCKED_TROPHIES = "achievementTrophiesUnlocked";

    private WS_ProfileHandler m_ProfileHandler;

    public TrophyMgr( WS_ProfileHandler profileHandler )
    {
        m_ProfileHandler = profileHandler;
    }

    public void SetTrophyValue( string strKey, int iValue, bool bSave )
    {
        m_ProfileHandler.SetAchievedTrophy( strKey, GetTier( strKey, iValue ), bSave );
    }

    // The tier of the trophy for unlocked trophies, by the count of tiers achieved.
    public static int GetTrophyForUnlockedTrophies( int iCount )
    {
        return GetTier( UNLOCKED_TROPHIES, iCount );
    }

    private static int GetTier( string strKey, int iValue )
    {
        int iTier = 0;
        foreach( int iThreshold in GameConfigContainer.GetTrophyThresholds( strKey ) )
        {
            if( iValue >= iThreshold )
            {
                iTier++;
            }
        }
        return iTier;
    }
}
