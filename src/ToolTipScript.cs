using UnityEngine;

/// <summary>
/// A tooltip in a game's scene that the game shows and hides.
/// </summary>
public class ToolTipScript : MonoBehaviour
{
    public void SetActive( bool bActive )
    {
        foreach( Renderer rend in GetComponentsInChildren( typeof( Renderer ) ) )
        {
            rend.enabled = bActive;
        }
    }
}
