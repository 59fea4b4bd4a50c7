using UnityEngine;

/// <summary>
/// The menu characters as the control center handles them: closes a character's thought bubbles,
/// the buttons that hang from the figure.
/// </summary>
public class WS_CharacterManager : MonoBehaviour
{
    public void CleanUpBubbles( string strCharacter )
    {
        GameObject goCharacter = GameObject.Find( strCharacter );
        foreach( ButtonScript bubble in goCharacter.GetComponentsInChildren( typeof( ButtonScript ) ) )
        {
            if( bubble.gameObject != goCharacter )
            {
                bubble.SetVisible( false, false );
            }
        }
    }
}
