using UnityEngine;
using Neutron;

/// <summary>
/// A clickable menu figure: finds the control center, plays its idle clip (the first of its
/// animation names), and takes the clicks on itself and its thought bubbles: the menu's bubbles
/// show outside a game, the game's bubbles during one.
/// </summary>
public abstract class CharacterControl : CBGInterface
{
    public TMControlCenter m_ControlCenter;
    public CHARACTERSTATE m_eCharacterState = CHARACTERSTATE.CS_IDLE;
    public ButtonScript[] m_MenuBubbles;
    public ButtonScript[] m_GameBubbles;

    protected string[] m_strAnimationNames;

    // Gives every renderer of the figure its own material, so fading one part leaves the others.
    public void InitShaders()
    {
        foreach( Renderer rend in GetComponentsInChildren( typeof( Renderer ) ) )
        {
            rend.material = new Material( rend.material );
        }
    }

    public void InitCharacterControl( string[] strAnimationNames )
    {
        m_strAnimationNames = strAnimationNames;
        GameObject go = HelperFunctions.GetControlCenterObj();
        if( go != null )
        {
            m_ControlCenter = ( TMControlCenter )go.GetComponent( "WS_ControlCenter" );
        }
        if( animation != null && m_strAnimationNames.Length > 0 )
        {
            animation.Play( m_strAnimationNames[ 0 ] );
        }
        ShowBubbles( false );
    }

    public void ShowBubbles( bool bInGame )
    {
        foreach( ButtonScript bubble in m_MenuBubbles )
        {
            // The daily test is offered once a day.
            bool bShow = !bInGame && ( bubble.m_strIdent != "DAILY" || ( ( WS_ControlCenter )m_ControlCenter ).m_ProfileHandler.IsDailyAvailable() );
            bubble.SetVisible( bShow, bShow );
        }
        foreach( ButtonScript bubble in m_GameBubbles )
        {
            bubble.SetVisible( bInGame, bInGame );
        }
    }
}
