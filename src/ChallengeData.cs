/*
 * Holds one challenge's settings: its name, date range, period type, difficulty and lists of games
 * and messages, filled by the constructor or the properties. The full constructor keeps the
 * caller's lists by reference, so later changes to them show here. The default one starts both
 * lists empty, leaves the strings null and the integers zero.
 */
using System;
using System.Collections;
using UnityEngine;

public class ChallengeData
{
	private ArrayList m_Games;			// GameData arrayList
	private ArrayList m_Texts;			// Challenge messages arrayList
	private String m_strChName;			// name
	private String m_strChFrom;			// From (date)
	private String m_strChTo;			// To (date)
	private int m_iChType;				// Period - 1 Week / 2 Weeks
	private int m_iDifficultyArea;		// 0 Easy / 1 Normal / 2 Hard
	
	// Constructor
	public ChallengeData(	String strChName, String strFrom, String strTo, 
		int iType, int iDA, ArrayList Games, ArrayList Texts)
	{
		try
		{
			m_Games = Games;
			m_Texts = Texts;
			m_strChName = strChName;
			m_strChFrom = strFrom;
			m_strChTo = strTo;
			m_iChType = iType;
			m_iDifficultyArea = iDA;
		}
		catch(Exception e)
		{
			Debug.LogError("ChallengeData - Exception = " + e.InnerException.Message);
		}		
	}

	// Default Constructor
	public ChallengeData()	
	{
		// Empty lists let callers add to Games and Texts without first checking for null.
		m_Games = new ArrayList();
		m_Texts = new ArrayList(); 
	}
	
	public ArrayList Games
	{
		get { return m_Games; }
		set { m_Games = value; }
	}
	
	public ArrayList Texts
	{
		get { return m_Texts; }
		set { m_Texts = value; }
	}
	
	public String Name
	{
		get { return m_strChName; }
		set { m_strChName = value; }
	}
	
	public String From
	{
		get { return m_strChFrom; }
		set { m_strChFrom = value; }
	}

	public String To
	{
		get { return m_strChTo; }
		set { m_strChTo = value; }
	}

	public int Type
	{
		get { return m_iChType; }
		set { m_iChType = value; }
	}

	public int DifficultyArea
	{
		get { return m_iDifficultyArea; }
		set { m_iDifficultyArea = value; }
	}
}
