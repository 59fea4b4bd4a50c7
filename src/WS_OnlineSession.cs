using UnityEngine;

/// <summary>
/// A duel with another player. There is no server: accepting a duel puts the control center into
/// the online session, in which the next game is scored as one.
/// </summary>
public class WS_OnlineSession : MonoBehaviour
{
    public void AcceptDuel()
    {
        ( ( WS_ControlCenter )HelperFunctions.GetControlCenterObj().GetComponent( "WS_ControlCenter" ) ).EnterOnlineSession();
    }
}
