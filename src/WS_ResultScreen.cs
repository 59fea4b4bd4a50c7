using UnityEngine;

/// <summary>
/// Shows a finished game's score until the next screen opens.
/// </summary>
[RequireComponent( typeof( TextMesh ) )]
public class WS_ResultScreen : MonoBehaviour
{
    public void ShowScreen( int iScore )
    {
        ( ( TextMesh )GetComponent( "TextMesh" ) ).text = HelperFunctions.GetLocalization().GetLocalized( "result_score" ) + " " + iScore;
        renderer.enabled = true;
    }

    public void HideScreen()
    {
        renderer.enabled = false;
    }
}
