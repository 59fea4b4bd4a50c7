using UnityEngine;

/// <summary>
/// Shows a finished game's score, with the player's best three and level in that game, until the
/// next screen opens.
/// </summary>
[RequireComponent( typeof( TextMesh ) )]
public class WS_ResultScreen : MonoBehaviour
{
    // The player's best three and level (now, highest) in the game.
    public TextMesh m_ProfileText;

    public void ShowScreen( int iScore, string strIdent )
    {
        Localization loc = HelperFunctions.GetLocalization();
        WS_ProfileHandler profile = GetProfileHandler();
        ScoreData[] top3 = profile.GetTopScores( strIdent );
        ( ( TextMesh )GetComponent( "TextMesh" ) ).text = loc.GetLocalized( "result_score" ) + " " + iScore;
        m_ProfileText.text = loc.GetLocalized( "result_best" ) + " " + top3[ 0 ].score + ", " + top3[ 1 ].score + ", " + top3[ 2 ].score
            + "\n" + loc.GetLocalized( "result_level" ) + " " + profile.GetDifficultyArea( strIdent ) + ", " + profile.GetHighestDA( strIdent );
        renderer.enabled = true;
        m_ProfileText.renderer.enabled = true;
    }

    public void HideScreen()
    {
        renderer.enabled = false;
        m_ProfileText.renderer.enabled = false;
    }

    /// <summary>
    /// The games the player still has to play before the next locked game opens: each available
    /// game once. 0 when no game is locked.
    /// </summary>
    public int NeededGamesToUnlockNext()
    {
        WS_ProfileHandler profile = GetProfileHandler();
        int iLocked = 0;
        int iUnplayed = 0;
        foreach( string strIdent in GameConfigContainer.ReadGameIdents( "" ) )
        {
            if( profile.GetGameData( strIdent, "locked" ) == "0" )
            {
                iLocked++;
            }
            else if( !profile.GetGamePlayed( strIdent ) )
            {
                iUnplayed++;
            }
        }
        return iLocked == 0 ? 0 : iUnplayed;
    }

    private WS_ProfileHandler GetProfileHandler()
    {
        return ( WS_ProfileHandler )GameObject.Find( "WS_ProfileHandler" ).GetComponent( "WS_ProfileHandler" );
    }
}
