using UnityEngine;

/// <summary>
/// Sends mouse-over on a tile to the game logic object named GameLogic, passing the parent button's
/// callback parameter as tile coordinates.
/// </summary>
public class OnMouse : MonoBehaviour 
{
	private string strCallbackButton;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	void OnMouseOver()
	{
		GameObject g = GameObject.Find("GameLogic").transform.gameObject;
		GameLogicCatchMeIfYouCan logic = (GameLogicCatchMeIfYouCan)g.GetComponent("GameLogicCatchMeIfYouCan");
		ButtonScript b = (ButtonScript)transform.parent.GetComponent("ButtonScript");
		logic.TileMouseEnter(b.m_strCallbackParam);
	}
}
