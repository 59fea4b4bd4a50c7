/*
 * Holds a box's scene object, color value, grid position and mark flag; the constructor sets only
 * the color and the object.
 */
using UnityEngine;

public class BrainstormBox
{
	public GameObject m_BoxObject;
	public int m_X;
	public int m_Y;
	public int m_Color;
	public bool IsMarked;
	
	public BrainstormBox(int colorValue, GameObject BoxObject)
	{
		m_Color = colorValue;
		m_BoxObject = BoxObject;
	}
}
