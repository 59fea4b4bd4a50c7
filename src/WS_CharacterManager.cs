using UnityEngine;

/// <summary>
/// The menu characters as the control center handles them: their thought bubbles, their reactions
/// to the control center's events (the clip of the event's name, where a figure has one), and
/// their tutorial mode.
/// </summary>
public class WS_CharacterManager : MonoBehaviour
{
    // Closes a character's bubbles, the buttons that hang from the figure.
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

    public void ShowBubbles( bool bInGame )
    {
        foreach( CharacterControl character in FindObjectsOfType( typeof( CharacterControl ) ) )
        {
            character.ShowBubbles( bInGame );
        }
    }

    public void TriggerEvent( string strEvent )
    {
        foreach( CharacterControl character in FindObjectsOfType( typeof( CharacterControl ) ) )
        {
            if( character.animation != null && character.animation[ strEvent ] != null )
            {
                character.animation.Play( strEvent );
            }
        }
    }

    public void SetTutorialMode( bool bTutorial )
    {
        foreach( CharacterControl character in FindObjectsOfType( typeof( CharacterControl ) ) )
        {
            character.SendMessage( bTutorial ? "EnterTutorialMode" : "ExitTutorialMode", null, SendMessageOptions.DontRequireReceiver );
        }
    }
}
