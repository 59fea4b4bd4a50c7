/*
 * Drives an on-screen robot piece along a precomputed grid path in fixed time steps. The
 * constructor clones a root tile at the start cell and converts grid cells to positions with a
 * spacing of 6.6 units per cell. Start resets the step index and timer, and must run before Update
 * does anything. Each due Update either animates to the next path cell and highlights its tile,
 * animates to the end cell, or destroys the clone and stops the footstep sounds.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CatchMeIfYouCanRobo
{
    private Vector3 m_RootPosition;
	private GameObject m_RoboGameObj;
	
	/// <summary>
	/// Counts down from m_fWaitTime; a step happens when it reaches zero or below.
	/// </summary>
	private float m_fWaitTillNextMove;
	private float m_fWaitTime = 0.5f;
	private CatchMeIfYouCanPathfinder.Field m_End;
	private List<CatchMeIfYouCanPathfinder.Field> m_Path;
	private int m_iNextPathIdx;
	public bool m_bRunning;
	private GameObject[][] m_Tiles;
	private bool m_bCompleted;
	
	private float fStartPosX;
	private float fStartPosY;
	
	public string[] m_strSounds = new string[3];
	public bool m_bWalking;
	
	private Transform tEndPos;
	private AnimPosition AnimMoveRobo;
	
	public CatchMeIfYouCanRobo(GameObject RootTile, float fWaitTime, GameObject[][] Tiles, CatchMeIfYouCanPathfinder.Field Start, CatchMeIfYouCanPathfinder.Field End, List<CatchMeIfYouCanPathfinder.Field> Path, float fStartX, float fStartY, Transform MoveEndPos, float fRoboAniDuration)
	{
		m_fWaitTime = fWaitTime;
		m_End = End;
		m_Path = Path;
		m_Tiles = Tiles;
		
		fStartPosX = fStartX;
		fStartPosY = fStartY;
		
		m_RootPosition = RootTile.transform.Find("Robo").transform.position;
		
		tEndPos = MoveEndPos;
		
		Vector3 _StartPos = m_RootPosition;
		_StartPos.x += fStartPosX;
		_StartPos.y -= fStartPosY;
		
		// After the fixed start offset, higher grid x moves the position toward lower world x and
		// higher grid y toward higher world y, both by 6.6 units per cell.
		_StartPos.x -= 6.6f * Start.m_X;
		_StartPos.y += 6.6f * Start.m_Y;
		
        m_RoboGameObj = (GameObject)GameObject.Instantiate(RootTile, _StartPos, RootTile.transform.rotation);
        m_RoboGameObj.transform.parent = RootTile.transform.parent;
        // The clone keeps only its robot parts: its end marker and tile children are switched off,
        // and its TileScript is set to the robot state.
        m_RoboGameObj.transform.Find("EndMarker").gameObject.SetActiveRecursively(false);
        m_RoboGameObj.transform.Find("Tile").gameObject.SetActiveRecursively(false);
        
        AnimMoveRobo = (AnimPosition)m_RoboGameObj.transform.Find("Robo/AnimMove_Robo").GetComponent("AnimPosition");
        AnimMoveRobo.m_fDuration = fRoboAniDuration;
        
        Component TileScript = m_RoboGameObj.GetComponent("TileScript");
        TileScript.SendMessage("SetState", "robo");
	}
	
	public void Start()
	{
        m_strSounds[0] = "bg_sfx_42_prof_footstep01";
        m_strSounds[1] = "bg_sfx_43_prof_footstep02";
        m_strSounds[2] = "bg_sfx_44_prof_footstep03";
	    
		m_iNextPathIdx = 0;
		m_fWaitTillNextMove = m_fWaitTime;
		
		m_bRunning = true;
	}
	
	/// <summary>
	/// Returns false only on the call that finishes and destroys the robot; every other call
	/// returns true.
	/// </summary>
	public bool Update(float fDeltaTime, bool bIsPaused)
	{
		bool bRet = true;
		
		if (m_bRunning)
		{
			this.m_fWaitTillNextMove -= fDeltaTime;
			
			if (m_fWaitTillNextMove <= 0f)
			{
				Vector3 _StartPos = m_RootPosition;
				_StartPos.x += fStartPosX;
				_StartPos.y -= fStartPosY;
				
				// m_Tiles is indexed row first as [y][x]. The target cell's tile is moved to the
				// target position at z -1.
				if (!m_bCompleted && m_iNextPathIdx < m_Path.Count)
				{
					_StartPos.x -= 6.6f * m_Path[m_iNextPathIdx].m_X;
					_StartPos.y += 6.6f * m_Path[m_iNextPathIdx].m_Y;
				    tEndPos.localPosition = _StartPos;
                    
                    Vector3 tmpPos = _StartPos;
                    tmpPos.z = -1;
					
					m_Tiles[m_Path[m_iNextPathIdx].m_Y][m_Path[m_iNextPathIdx].m_X].transform.position = tmpPos;
					
				    Component TileScript = m_Tiles[m_Path[m_iNextPathIdx].m_Y][m_Path[m_iNextPathIdx].m_X].GetComponent("TileScript");
				    
				    AnimMoveRobo.m_StartPos = m_RoboGameObj.transform;
				    AnimMoveRobo.m_EndPos.position = tEndPos.localPosition;
				    
				    // While paused, the target and tile are set but the index and timer stay
				    // unchanged. The timer is already at or below zero, so the same cell is
				    // retried on the next unpaused call.
				    if (!bIsPaused)
				    {
                        // One random footstep sound starts on the first step, and its flag stays
                        // set until the robot is destroyed.
                        if (!this.m_bWalking)
                        {
                            int iRand = HelperFunctions.GetRandomNumber(0, m_strSounds.Length);
                            SoundManager.Play(m_strSounds[iRand], true);
                            this.m_bWalking = true;
                        }
                        
					    AnimMoveRobo.StartAnimation();
					    
					    TileScript.SendMessage("SetState", "highlighted100");
					    
					    m_iNextPathIdx++;
					    m_fWaitTillNextMove = m_fWaitTime;
				    }
				}
				else if (!m_bCompleted && !bIsPaused)
				{
					_StartPos.x -= 6.6f * m_End.m_X;
					_StartPos.y += 6.6f * m_End.m_Y;
				    tEndPos.localPosition = _StartPos;
				    
				    AnimMoveRobo.m_StartPos = m_RoboGameObj.transform;
				    AnimMoveRobo.m_EndPos.position = tEndPos.localPosition;
				    AnimMoveRobo.StartAnimation();
					
					m_bCompleted = true;
				    m_fWaitTillNextMove = m_fWaitTime;
				}
				else if (!bIsPaused)
				{
					// The final phase comes one wait after the end move: it stops updating,
					// destroys the clone and stops every footstep sound.
					m_bRunning = false;
					bRet = false;
					
					GameObject.Destroy(m_RoboGameObj);
					
			        for (int i = 0; i < m_strSounds.Length; i++)
			        {
			            SoundManager.StopSound(m_strSounds[i]);
			        }
				    m_bWalking = false;
				}
			}
		}
		
		return bRet;
	}
}
