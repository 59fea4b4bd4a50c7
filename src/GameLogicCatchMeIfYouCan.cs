/*
 * Runs a grid path puzzle. NextChallenge reads the difficulty parameters, rebuilds the tile grid,
 * asks the pathfinder for a path with a random number of turns, places obstacles and starts a robo
 * that walks the path. When the robo finishes, Update enables input and starts the timer. The
 * player then drags across tiles to build m_UserPath from the start field, and the challenge ends
 * once it reaches the path's last field. Tiles are driven through SendMessage calls to their
 * TileScript. Grid arrays are indexed by a field's m_Y first and its m_X second.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class GameLogicCatchMeIfYouCan : GameLogicBase 
{
	/// <summary>
	/// Per-challenge settings gathered by NextChallenge from the parameter table and the difficulty
	/// switch.
	/// </summary>
	private class DifficultyLevel
	{
		public int m_iGridSize;
		public int m_iTurnsMin;
		public int m_iTurnsMax;
		public int m_iObstacles;
		public float m_fRoboMoveTime;
		public float m_fTileHighlightTime;
		public float m_fRoboStartX;
		public float m_fRoboStartY;

		public DifficultyLevel(int iGridSize, int iTurnsMin, int iTurnsMax, int iObstacles, float fRoboMoveTime, float fTileHighlightTime, float fRoboStartX, float fRoboStartY)
		{
			m_iGridSize = iGridSize;
			m_iTurnsMin = iTurnsMin;
			m_iTurnsMax = iTurnsMax;
			m_iObstacles = iObstacles;
			m_fRoboMoveTime = fRoboMoveTime;
			m_fTileHighlightTime = fTileHighlightTime;
			m_fRoboStartX = fRoboStartX;
			m_fRoboStartY = fRoboStartY;
		}
	}

	/// <summary>
	/// Loop counters of CreateGrid and CleanupChallenge, kept as fields so GetCurrentTileX/Y can
	/// report them to tiles while these loops run.
	/// </summary>
	private int m_iCurrentTileX;
	private int m_iCurrentTileY;
	private GameObject m_RootTile;
	private GameObject[][] m_Tiles;
	private GameObject m_StartTile;
	private GameObject m_EndTile;

	private CatchMeIfYouCanPathfinder m_Pathfinder;
	private CatchMeIfYouCanObstaclePlacer m_ObstaclePlacer;
	private CatchMeIfYouCanRobo m_Robo;

	private bool m_bRunning;

	private List<CatchMeIfYouCanPathfinder.Field> m_Path;
	/// <summary>
	/// Always begins with the start field, which m_Path lacks, so index i+1 here corresponds to
	/// index i in m_Path.
	/// </summary>
	private List<CatchMeIfYouCanPathfinder.Field> m_UserPath;
	private List<CatchMeIfYouCanObstaclePlacer.Obstacle> m_Obstacles;

	private CatchMeIfYouCanPathfinder.Field m_End;

	private int m_iGridSize;

	private bool m_bIsTimerStarted;
	private bool m_bIsPaused;

	private List<Component> m_UpdateComponents = new List<Component>();


	void Update()
	{
		if (m_bRunning)
		{
			if (m_Robo != null)
			{
				// A false return means the robo is done: input opens, the robo is dropped and the
				// timer starts once per challenge.
				if (!m_Robo.Update(Time.deltaTime, m_bIsPaused))
				{
					m_bInputEnabled = true;
					m_Robo = null;
				
					if (m_bIsTimerStarted == false)
					{
						EnableTimer();
					}
				}
			}
			
			// Input stays closed for as long as a robo is active, even if a press reopened it.
			if (m_Robo != null)
			{
				m_bInputEnabled = false;
			}

			for (int i=0; i<m_UpdateComponents.Count; i++)
			{
				// Ticks every tile that registered through RequestUpdate.
				m_UpdateComponents[i].SendMessage("UpdateTile", Time.deltaTime);
			}
		}
	}


	DifficultyLevel m_CurrentDifficultyLevel;

	public override void PrepareGame()
	{
		// The timer must not start by default, because it starts only after the robo's
		// walk-through, in EnableTimer.
		m_bTimerDefaultStartUp = false;

		m_RootTile = GameObject.Find("TileRoot");
		m_StartPosition = new List<Vector3>();
	}

	public override void NextChallenge()
	{
		int iGridSize				= 0;
		int iTurnsMin				= 0;
		int iTurnsMax				= 0;
		int iObstacles				= 0;
		float fRoboMoveTime			= 0;
		float fTileHighlightTime	= 0;
		float fRoboStartX, fRoboStartY, fRoboStartZ;

		m_bTimerDefaultStartUp = false;
		m_bIsTimerStarted = false;

		// remember anchor start positions
		for (int i = 0; i < m_AnchorsOdd.Length; i++)
		{
			// Saved odd anchors first, then even ones; CleanupChallenge restores them in this
			// order, undoing the anchor moves in CreateGrid.
			m_StartPosition.Add(m_AnchorsOdd[i].position);
		}
		for (int i = 0; i < m_AnchorsEven.Length; i++)
		{
			m_StartPosition.Add(m_AnchorsEven[i].position);
		}

		// read some stuff from parameter-table
		iGridSize			= Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty, "Grid_Size"));
		iTurnsMin			= Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty, "Turns_Min"));
		iTurnsMax			= Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty, "Turns_Max"));
		iObstacles			= Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty, "Number_Of_Obstacles"));
		// Parsed with m_CultureInfo so the decimal separator does not depend on the device locale.
		fRoboMoveTime		= ((float)Convert.ToDouble(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty, "Move_Time"), m_CultureInfo));
		fTileHighlightTime	= ((float)Convert.ToDouble(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty, "Tile_HighLight_Time"), m_CultureInfo));

		// Only difficulties 1 to 5 have robo start offsets; any other value logs and returns
		// before any grid is built.
		switch(m_iDifficulty)
		{
		case 1:
			fRoboStartX = .2f;
			fRoboStartY = -.2f;
			fRoboStartZ = .5f;
			break;
		case 2:
			fRoboStartX = 3.5f;
			fRoboStartY = 3.5f;
			fRoboStartZ = .5f;
			break;
		case 3:
			fRoboStartX = 6.8f;
			fRoboStartY = 5.4f;
			fRoboStartZ = .5f;
			break;
		case 4:
			fRoboStartX = 10.1f;
			fRoboStartY = 9.0f;
			fRoboStartZ = .4f;
			break;
		case 5:
			fRoboStartX = 13.4f;
			fRoboStartY = 12.6f;
			fRoboStartZ = .3f;
			break;
		default:
			Debug.Log("No DA");
			return;
		}
		
		m_CurrentDifficultyLevel = new DifficultyLevel(iGridSize, iTurnsMin, iTurnsMax, iObstacles, fRoboMoveTime, fTileHighlightTime, fRoboStartX, fRoboStartY);

		// destroy actual grid
		if (m_Tiles != null)
		{
			for (int x=0; x<m_Tiles.Length; x++)
			{
				for (int y=0; y<m_Tiles[x].Length; y++)
				{
					if (x != 0 || y != 0)
					{
						Destroy(m_Tiles[x][y]);
					}
				}
			}
		}

		if (m_StartTile != null)
		{
			Destroy(m_StartTile);
		}
		if (m_EndTile != null)
		{
			Destroy(m_EndTile);
		}

		m_iGridSize = m_CurrentDifficultyLevel.m_iGridSize;
		// One slot per cell, filled in CreateGrid at index y + size * x.
		m_Fields = new Transform[m_iGridSize * m_iGridSize];

		// create grid
		CreateGrid();

		// get new pathfinder-instance
		m_Pathfinder = new CatchMeIfYouCanPathfinder(m_iGridSize);

		// create paths
		int iTurns = HelperFunctions.GetRandomNumber(m_CurrentDifficultyLevel.m_iTurnsMin, m_CurrentDifficultyLevel.m_iTurnsMax+1);
		m_Pathfinder.MakePath(iTurns);
		m_Path = m_Pathfinder.GetPath();
		m_End = m_Pathfinder.GetEnd();
		
		SetStartPosition(m_Pathfinder.GetStart().m_X, m_Pathfinder.GetStart().m_Y);
		SetEndPosition(m_End.m_X, m_End.m_Y);

		// get new obstacle placer-instance
		m_ObstaclePlacer = new CatchMeIfYouCanObstaclePlacer(m_iGridSize);
		m_Obstacles = m_ObstaclePlacer.PlaceObstacles(m_Path, m_CurrentDifficultyLevel.m_iObstacles);

		// adjust userpath
		m_UserPath = new List<CatchMeIfYouCanPathfinder.Field>();
		// The user path is seeded with the start field so that TryToAddToUserPath always has a
		// last field to test adjacency against.
		m_UserPath.Add(m_Pathfinder.GetStart());

		for (int i=0; i<m_Obstacles.Count; i++)
		{
			// Coordinates are passed swapped because MakeFieldObstacle indexes m_Tiles[x][y] with
			// the row first.
			MakeFieldObstacle(m_Obstacles[i].m_Y, m_Obstacles[i].m_X);
		}
		
		// The robo takes the tiles, path and end anchor so it can walk the generated route; its
		// Update later reports when it is done.
		m_Robo = new CatchMeIfYouCanRobo(m_RootTile, m_CurrentDifficultyLevel.m_fRoboMoveTime, m_Tiles, m_Pathfinder.GetStart(), m_Pathfinder.GetEnd(), m_Path, m_CurrentDifficultyLevel.m_fRoboStartX, m_CurrentDifficultyLevel.m_fRoboStartY, m_tRoboMoveEndPos, fRoboStartZ);
		m_Robo.m_bWalking = false;
		
		
		// restart game
		m_bRunning = true;
		m_Robo.Start();
	}



	// ############################################### GRID CREATION #########################################################

	public GameObject m_tTile;
	public Transform m_tField;
	public Transform m_tRoboMoveStartPos;
	public Transform m_tRoboMoveEndPos;
	
	private Transform m_Field;
	private Transform[] m_Fields;
	public Transform[] m_AnchorsOdd;
	public Transform[] m_AnchorsEven;
	private List<Vector3> m_StartPosition;
	private Vector3 fStartPosX;

	private void CreateGrid()
	{
		int iGridsize = m_CurrentDifficultyLevel.m_iGridSize;
		// Anchors 2 and 3 set the vertical offset, which is then adjusted by grid size. Example:
		// anchors 13.2 apart with size 5 give 13.2 / 4 / 2 = 1.65, plus 5/2 (integer division, 2)
		// = 3.65.
		float fAnchorCenter = (CalcCenter(m_AnchorsOdd[2], m_AnchorsOdd[3])) / 2;

		if (iGridsize == 5 || iGridsize == 3 || iGridsize == 6)
		{
			fAnchorCenter = fAnchorCenter + (iGridsize/2);
		}

		if (iGridsize == 7)
		{
			fAnchorCenter = fAnchorCenter - (iGridsize/2);
		}

		if (iGridsize == 4)
		{
			fAnchorCenter = fAnchorCenter + (iGridsize + 1);
		}

		Transform[] fAnchors = new Transform[m_AnchorsOdd.Length];
		// Even grid sizes take the odd anchor set and odd sizes take the even set.
		if (iGridsize % 2 == 0)
		{
			for (int i = 0; i < fAnchors.Length; i++)
			{
				fAnchors[i] = m_AnchorsOdd[i];
			}
		}
		else
		{
			for (int i = 0; i < fAnchors.Length; i++)
			{
				fAnchors[i] = m_AnchorsEven[i];
			}
		}
		// Tile spacing in world units; SetStartPosition and SetEndPosition use the same 6.6 step.
		float fSize = 6.6f;

		float fGap = Vector3.Distance(fAnchors[0].position, fAnchors[1].position) / 2;

		Vector3 fStartPos = Vector3.zero;
		if (((iGridsize * 2) % 2) != 0)
		{

			fStartPos = fAnchors[0].localPosition + Vector3.right * (fGap - (fSize * ((iGridsize - 1) / 2)))
				+ Vector3.up * fAnchorCenter;
		}
		else
		{
			// Shifts the row start left by half the row width so the row is centred. Example: size
			// 5 gives 6.6 * 0.5 * 4 = 13.2.
			float fPos = fSize * 0.5f;
			fPos *= iGridsize - 1;
			fStartPos = fAnchors[0].localPosition + Vector3.right * (fGap - fPos)
				+ Vector3.up * fAnchorCenter;
		}

		// Anchor 0 serves as a moving cursor for tile placement; it is reset per row below and
		// restored in CleanupChallenge.
		fAnchors[0].localPosition = fStartPos;

		int iChildCounter = 0;

		// The template root tile receives the same setup messages as the grid tiles.
		Component c = m_RootTile.GetComponent("TileScript");
		if (c)
		{
			c.SendMessage("SetOwner", this);
			c.SendMessage("OfferCoords");
			c.SendMessage("SetState", "default");
		}
		else
		{
			Debug.LogError("TileScript is null!");
		}

		// Jagged array with the row allocated before the loop and every later row allocated inside
		// it.
		m_Tiles = new GameObject[m_iGridSize][];
		m_Tiles[0] = new GameObject[m_iGridSize];
		m_iCurrentTileX = 0;


		while (m_iCurrentTileX < iGridsize)
		{
			if (m_iCurrentTileX != 0)
			{
				m_Tiles[m_iCurrentTileX] = new GameObject[m_iGridSize];
			}
			m_iCurrentTileY = 0;
			while (m_iCurrentTileY < iGridsize)
			{
				GameObject g = (GameObject)Instantiate(m_tTile, fAnchors[0].position, fAnchors[0].rotation);
				g.transform.parent = m_RootObj.transform;
				// Grid tiles hide their Robo and EndMarker children.
				g.transform.Find("Robo").gameObject.SetActiveRecursively(false);
				g.transform.Find("EndMarker").gameObject.SetActiveRecursively(false);
				g.transform.Find("Tile").transform.position = fAnchors[0].position;
				g.name = "TileRoot" + m_iCurrentTileY;

				fAnchors[0].localPosition += Vector3.right * fSize;

				// Example: size 5, X = 2, Y = 3 gives index 3 + 5 * 2 = 13.
				iChildCounter = m_iCurrentTileY + iGridsize * m_iCurrentTileX;
				m_Fields[iChildCounter] = g.transform;

				// send start coords
				c = g.GetComponent("TileScript");
				c.SendMessage("SetOwner", this);
				c.SendMessage("OfferCoords");
				c.SendMessage("SetState", "default");

				c.SendMessage("StartAnimationInField");

				// save tiles in array
				m_Tiles[m_iCurrentTileX][m_iCurrentTileY] = g;

				m_iCurrentTileY++;
			}

			fAnchors[0].localPosition = fStartPos;
			// The next row starts at the saved start raised by (row + 1) tile heights.
			fAnchors[0].localPosition += Vector3.up * ((m_iCurrentTileX + 1) * fSize);
			m_iCurrentTileX++;
		}
	}

	float CalcCenter(Transform tFrom, Transform tTo)
	{
		float fDistance = Vector3.Distance(tFrom.position, tTo.position);
		// Reads m_iGridSize, which NextChallenge sets before calling CreateGrid.
		float fCenter = fDistance / (m_iGridSize-1);
		return fCenter;
	}

	float CalcGapBtn(Transform from, Transform to)
	{
		float fDistance = Vector3.Distance(from.position, to.position);
		float fGap = fDistance / m_CurrentDifficultyLevel.m_iGridSize;
		return fGap;
	}

	public override void StartGame() 
	{
		// The timer is faded out here and only reappears through EnableTimer after the robo has
		// walked.
		NextChallenge();

		if (m_TimerScript != null)
		{
			m_TimerScript.FadeTimerOut();
		}
	}



	void MakeFieldObstacle(int x, int y)
	{
		// Out-of-range coordinates are ignored silently.
		if (x >= 0 && x< m_iGridSize 
		    && y >= 0 && y< m_iGridSize)
		{
			Component c = m_Tiles[x][y].GetComponent("TileScript");
			c.SendMessage("SetState", "obstacle");
		}
	}



	void SetStartPosition(int x, int y)
	{
		// Starts from the root tile, applies the robo offsets and then moves 6.6 per field: left
		// for each x and up for each y.
		Vector3 tPos = m_RootTile.transform.position;
		tPos.x += m_CurrentDifficultyLevel.m_fRoboStartX;
		tPos.y -= m_CurrentDifficultyLevel.m_fRoboStartY;
		tPos.x -= 6.6f * x;
		tPos.y += 6.6f * y;

		string tex = "";

		// The start field lies just outside the grid. Its side sets the texture, and a field
		// inside the grid leaves the state as an empty string.
		if (x == - 1)
		{
			tex = "start_left";
		}
		else if (x == m_iGridSize)
		{
			tex = "start_right";
		}
		else if (y == - 1)
		{
			tex = "start_top";
		}
		else if (y == m_iGridSize)
		{
			tex = "start_bottom";
		}

		// Copies the root tile and shows neither its tile face nor its robo.
		m_StartTile = (GameObject)Instantiate(m_RootTile, tPos, Quaternion.identity);
		m_StartTile.transform.parent = m_RootObj.transform;
		m_StartTile.transform.Find("Tile").gameObject.SetActiveRecursively(false);
		m_StartTile.transform.Find("Robo").gameObject.SetActiveRecursively(false);

		Component c = m_StartTile.GetComponent("TileScript");
		c.SendMessage("SetOwner", this);
		c.SendMessage("SetState", tex);
	}



	/// <summary>
	/// Mirrors SetStartPosition but uses the "end_" states and fills m_EndTile.
	/// </summary>
	void SetEndPosition(int x, int y)
	{
		Vector3 tPos = m_RootTile.transform.position;
		tPos.x += m_CurrentDifficultyLevel.m_fRoboStartX;
		tPos.y -= m_CurrentDifficultyLevel.m_fRoboStartY;
		tPos.x -= 6.6f * x;
		tPos.y += 6.6f * y;

		string tex = "";

		if (x == - 1)
		{
			tex = "end_left";
		}
		else if (x == m_iGridSize)
		{
			tex = "end_right";
		}
		else if (y == - 1)
		{
			tex = "end_top";
		}
		else if (y == m_iGridSize)
		{
			tex = "end_bottom";
		}

		m_EndTile = (GameObject)Instantiate(m_RootTile, tPos, Quaternion.identity);
		m_EndTile.transform.parent = m_RootObj.transform;
		m_EndTile.transform.Find("Tile").gameObject.SetActiveRecursively(false);
		m_EndTile.transform.Find("Robo").gameObject.SetActiveRecursively(false);
		
		Component c = m_EndTile.GetComponent("TileScript");
		c.SendMessage("SetOwner", this);
		c.SendMessage("SetState", tex);
	}



	public override void Pause()
	{
		if (m_Robo != null)
		{
			// Stops the robo and its sounds. m_bIsPaused is also passed into the robo's Update
			// every frame.
			m_Robo.m_bWalking = false;
		
			for (int i=0; i<m_Robo.m_strSounds.Length; i++)
			{
				SoundManager.StopSound(m_Robo.m_strSounds[i]);
			}
		}

		if (m_TimerScript != null)
		{
			m_TimerScript.PauseTimer();
		}

		m_bIsPaused = true;
	}



	/// <summary>
	/// Only the timer and the pause flag are restored here.
	/// </summary>
	public override void Resume()
	{
		if (m_TimerScript != null)
		{
			m_TimerScript.ResumeTimer();
		}

		m_bIsPaused = false;
	}

	
	
	// Getters for the current tile indices
	

	public int GetCurrentTileX() 
	{
		// During CreateGrid this is the row being built; after any of the grid loops it equals the
		// grid size.
		return m_iCurrentTileX;
	}


	public int GetCurrentTileY() 
	{
		return m_iCurrentTileY;
	}


	// Callers for tiles
	public void RequestUpdate(Component Comp) 
	{
		// List.Add accepts duplicates, so a component registered twice is ticked twice until it is
		// removed twice.
		m_UpdateComponents.Add(Comp);		
	}
	
	
	public void CancelUpdate(Component Comp) 
	{
		m_UpdateComponents.Remove(Comp);
	}
	
	// ############################################### MOUSE INPUT #########################################################
	private bool m_bMouseLocked;
	private bool m_bInputEnabled;

	public void TileMouseDown(string TileCoords)
	{
		// A press is ignored while input is closed or while an earlier press still holds the lock.
		if (!m_bInputEnabled || m_bMouseLocked)
		{
			return;
		}

		// Each coordinate is a single digit character: the first is the outer array index and the
		// second the inner one.
		int x = Convert.ToInt32("" + TileCoords[0]);
		int y = Convert.ToInt32("" + TileCoords[1]);

		// If the field cannot extend the path, the press cuts the path back at that field, which
		// only changes something if the field is already on it.
		if (!TryToAddToUserPath(y, x))
		{
			CutUserPathAtField(y, x);
		}

		// The lock holds until a release or a leave event, and it blocks MouseEnter forwarding
		// meanwhile.
		m_bMouseLocked = true;
	}

	public void TileMouseEnter(string TileCoords)
	{
		if (!m_bInputEnabled)
		{
			return;
		}

		// Dragging with the left button can only extend the path; it never cuts it.
		if (Input.GetMouseButton(0))
		{
			int x = Convert.ToInt32("" + TileCoords[0]);
			int y = Convert.ToInt32("" + TileCoords[1]);
			
			TryToAddToUserPath(y, x);
		}
	}

	public void TileMouseRelease(string TileCoords)
	{
		m_bMouseLocked = false;
	}

	public bool TryToAddToUserPath(int x, int y)
	{
		// x is the field's m_X and y is its m_Y, so the tile lookup is m_Tiles[y][x].
		m_Tiles[y][x].SendMessage("ResetAlpha");

		CatchMeIfYouCanPathfinder.Field lastField = m_UserPath[m_UserPath.Count-1];

		// A valid field is an orthogonal neighbour of the last field, is no obstacle and is not on
		// the path yet.
		bool bValid = IsNeighbor(x, y, lastField.m_X, lastField.m_Y);
		if (bValid)
		{
			for (int i=0; i<m_Obstacles.Count; i++)
			{
				if (x == m_Obstacles[i].m_X && y == m_Obstacles[i].m_Y)
				{
					bValid = false;
					break;
				}
			}
		}


		if (bValid)
		{
			for (int i=0; i<m_UserPath.Count; i++)
			{
				if (x == m_UserPath[i].m_X && y == m_UserPath[i].m_Y)
				{
					bValid = false;
					break;
				}
			}
		}

		if (bValid)
		{
			m_UserPath.Add(new CatchMeIfYouCanPathfinder.Field(x, y));

			// check for user arrows
			if (x == lastField.m_X-1)
			{
				m_Tiles[y][x].SendMessage("SetState", "user_path_arrow_left");
			}
			else if (x == lastField.m_X+1)
			{
				m_Tiles[y][x].SendMessage("SetState", "user_path_arrow_right");
			}
			else if (y == lastField.m_Y-1)
			{
				m_Tiles[y][x].SendMessage("SetState", "user_path_arrow_up");
			}
			else if (y == lastField.m_Y+1)
			{
				m_Tiles[y][x].SendMessage("SetState", "user_path_arrow_down");
			}

			// check for working corrent path
			if (m_UserPath.Count > 2)
			{
				int z = m_UserPath[m_UserPath.Count-3].m_X;
				int w = m_UserPath[m_UserPath.Count-3].m_Y;

				string s = "";

				// straight lines
				if (y == w)
				{
					s = "user_path_horizontal";
				}
				if (x == z)
				{
					s = "user_path_vertical";
				}
				
				
				// left-bottom, right-bottom, right-top, left-top
				if (y == w+1 && x == z-1 && lastField.m_Y == y)
				{
					s = "user_path_curve_tl";
				}
				if (y == w-1 && x == z+1 && lastField.m_Y == w)
				{
					s = "user_path_curve_tl";
				}
				
				if (y == w-1 && x == z-1 && lastField.m_Y == y)
				{
					s = "user_path_curve_tr";
				}
				if (y == w+1 && x == z+1 && lastField.m_Y == w)
				{
					s = "user_path_curve_tr";
				}
				
				if (y == w+1 && x == z+1 && lastField.m_Y == y)
				{
					s = "user_path_curve_bl";
				}
				if (y == w-1 && x == z-1 && lastField.m_Y == w)
				{
					s = "user_path_curve_bl";
				}

				if (y == w-1 && x == z+1 && lastField.m_Y == y)
				{
					s = "user_path_curve_br";
				}
				if (y == w+1 && x == z-1 && lastField.m_Y == w)
				{
					s = "user_path_curve_br";
				}

				m_Tiles[lastField.m_Y][lastField.m_X].SendMessage("SetState", s);
				m_Tiles[lastField.m_Y][lastField.m_X].SendMessage("ResetAlpha");

				// The newly added tile fades in its icon.
				m_Tiles[m_UserPath[m_UserPath.Count-1].m_Y][m_UserPath[m_UserPath.Count-1].m_X].SendMessage("StartFadeInIcon");
			}

			// Completion is checked after every accepted field.
			TryToComplete();
		}

		return bValid;
	}

	private void TryToComplete()
	{
		CatchMeIfYouCanPathfinder.Field lastField = m_UserPath[m_UserPath.Count-1];
		CatchMeIfYouCanPathfinder.Field lastPathField = m_Path[m_Path.Count-1];
		// Reaching the target field ends the challenge whatever route was taken; correctness is
		// judged separately.
		if (lastField.m_X == lastPathField.m_X && lastField.m_Y == lastPathField.m_Y)
		{
			// check if path is correct
			bool bCorrect = CheckIfPathCorrect();

			m_bInputEnabled = false;
			ChallengeCompleted(bCorrect, true);
			// Marks that a challenge has been finished, so CleanupChallenge animates the tiles
			// out.
			m_bIsFirstGameStarted = true;

			// make the timer disappear
			if (m_TimerScript != null)
			{
				m_TimerScript.FadeTimerOut();
			}

		}
	}

	private bool CheckIfPathCorrect()
	{
		bool bCorrect = true;

		// The user path must be exactly one longer than m_Path because of its leading start field.
		// Example: a 6-field path needs 7 user fields, compared with an offset of one.
		if (m_Path.Count + 1 == m_UserPath.Count)
		{
			for (int i=0; i<m_Path.Count; i++)
			{
				if (m_Path[i].m_X != m_UserPath[i+1].m_X || m_Path[i].m_Y != m_UserPath[i+1].m_Y)
				{
					bCorrect = false;
					break;
				}
			}
		}
		else
		{
			bCorrect = false;
		}

		return bCorrect;
	}


	public void CutUserPathAtField(int x, int y)
	{
		int iIndex = -1;

		// There is no break, so the last match wins; TryToAddToUserPath keeps fields unique, so
		// there is at most one match.
		for (int i=0; i<m_UserPath.Count; i++)
		{
			if (m_UserPath[i].m_Y == y && m_UserPath[i].m_X == x)
			{
				iIndex = i;
			}
		}

		if (iIndex > -1)
		{
			// Removes from the end down to the cut field, that field included, and resets each
			// tile to default.
			for (int i=m_UserPath.Count-1; i>=iIndex; i--)
			{
				CatchMeIfYouCanPathfinder.Field f = m_UserPath[i];
				m_Tiles[f.m_Y][f.m_X].SendMessage("SetState", "default");
				m_UserPath.RemoveAt(m_UserPath.Count-1);
			}
		}

		// The new last field gets an arrow again, based on its step from the field before it.
		if (m_UserPath.Count > 1)
		{
			CatchMeIfYouCanPathfinder.Field a = m_UserPath[m_UserPath.Count-1];
			CatchMeIfYouCanPathfinder.Field b = m_UserPath[m_UserPath.Count-2];

			string s = "";

			// check for user arrows
			if (a.m_X == b.m_X -1)
			{
				s = "user_path_arrow_left";
			}
			else if (a.m_X == b.m_X + 1)
			{
				s = "user_path_arrow_right";
			}
			else if (a.m_Y == b.m_Y - 1)
			{
				s = "user_path_arrow_up";
			}
			else if (a.m_Y == b.m_Y + 1)
			{
				s = "user_path_arrow_down";
			}

			m_Tiles[a.m_Y][a.m_X].SendMessage("SetState", s);
		}
	}
	
	public bool IsNeighbor(int x1, int y1, int x2, int y2)
	{
		bool bIsNeighbor = false;

		// True only for orthogonal steps of one; the same field and diagonal fields give false.
		if ((x1 == x2+1 || x1 == x2-1)
		    && y1 == y2)
		{
			bIsNeighbor = true;
		}
		else if ((y1 == y2+1 || y1 == y2-1)
		         && x1 == x2)
		{
			bIsNeighbor = true;
		}

		return bIsNeighbor;
	}
	
	// ############################################### HELPER FUNCTIONS #########################################################

	public void EnableTimer()
	{
		// make the timer appear
		if (m_TimerScript != null)
		{
			m_TimerScript.FadeTimerIn();
		}

		// start the timer
		StartTimer();

		// Blocks Update from starting the timer again; NextChallenge clears this flag.
		m_bIsTimerStarted = true;
	}

	// ############################################### BUTTON CALLBACKS ######################################################
	
	public override void ButtonRelease(string strIdent, string strCallback)
	{
		// strCallback carries the tile's coordinate string.
		TileMouseRelease(strCallback);
	}
	
	public override void ButtonDown(string strIdent, string strCallback)
	{
		TileMouseDown(strCallback);
	}

	public override void MouseEnter(string strIdent, string strCallback)
	{
		// Enter events arriving here are dropped while a press holds the lock.
		if (m_bInputEnabled && !m_bMouseLocked)
		{
			TileMouseEnter(strCallback);
		}
	}

	public override void MouseLeave(string strIdent, string strCallback)
	{
		// Leaving a tile releases the lock, so the next tile entered can extend the path.
		if (m_bInputEnabled)
		{
			TileMouseRelease(strCallback);
		}
	}

	// ############################################### CLEANUP ##############################################################
	private bool m_bIsFirstGameStarted = false;

	/// <summary>
	/// Tiles animate out only after a challenge was completed at least once; they are always
	/// destroyed once the fade-out time has passed.
	/// </summary>
	public override void CleanupChallenge(float fFadeoutTime)
	{
		// The out animation runs only after a completion, before the delayed destruction below.
		if (m_bIsFirstGameStarted == true)
		{
			m_iCurrentTileX = 0;
			while (m_iCurrentTileX < m_iGridSize)
			{
				m_iCurrentTileY = 0;
				while (m_iCurrentTileY < m_iGridSize)
				{
					m_Tiles[m_iCurrentTileX][m_iCurrentTileY].SendMessage("StartAnimationOut");
					m_iCurrentTileY++;
				}
				m_iCurrentTileX++;
			}
		}

		// restore the anchor start positions
		for (int i = 0; i < m_AnchorsOdd.Length; i++)
		{
			// Consumes the saved positions from the front, in the order NextChallenge appended
			// them.
			m_AnchorsOdd[i].position = m_StartPosition[0];
			m_StartPosition.RemoveAt(0);
		}
		for (int i = 0; i < m_AnchorsEven.Length; i++)
		{
			m_AnchorsEven[i].position = m_StartPosition[0];
			m_StartPosition.RemoveAt(0);
		}
		m_StartPosition.Clear();

		m_iCurrentTileX = 0;
		while (m_iCurrentTileX < m_iGridSize)
		{
			m_iCurrentTileY = 0;
			while (m_iCurrentTileY < m_iGridSize)
			{
				// The delay lets any out animation finish before the tiles disappear.
				Destroy(m_Tiles[m_iCurrentTileX][m_iCurrentTileY].gameObject, fFadeoutTime);
				m_iCurrentTileY++;
			}
			m_iCurrentTileX++;
		}

		if (m_Robo != null)
		{
			// Robo sounds are stopped so they cannot outlast the challenge.
			for (int i=0; i<m_Robo.m_strSounds.Length; i++)
			{
				SoundManager.StopSound(m_Robo.m_strSounds[i]);
			}
		}
	}

	public override void StopLoopingSounds()
	{
		// Stops the same robo sounds as Pause and CleanupChallenge.
		if (m_Robo != null)
		{
			for (int i=0; i<m_Robo.m_strSounds.Length; i++)
			{
				SoundManager.StopSound(m_Robo.m_strSounds[i]);
			}
		}
	}
}
