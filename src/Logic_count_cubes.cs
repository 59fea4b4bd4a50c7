/*
 * Runs a cube-counting challenge. Each round builds random stacks of cubes on a 5 by 5 board,
 * makes them appear one at a time, and checks the number typed on the numpad. NextChallenge
 * destroys the previous cubes, reads the difficulty settings, and retries GenerateGrid until it
 * fills m_iGridArray with column heights that add up to the chosen stone count. BuildCube then
 * creates each column from the top down, storing every cube in the layer array and animation list
 * for its height and raising m_iCubeCnt. Update drains those lists layer by layer, and
 * NumpadInputHandling compares the typed number with m_iCubeCnt.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class Logic_count_cubes : GameLogicBase {

	/// <summary>
	/// Added to the world z move of every new cube, so each cube is created 100 units along z away
	/// from its board position.
	/// </summary>
	private const float DISTANCE_OVER_GRID = 100.0f;

	/// <summary>
	/// Seconds between two cube animations; it is set each round so that all cubes start within
	/// about half a second.
	/// </summary>
	private float m_fAnimationDelay;
	private bool m_bStartAnims = false;
	private float m_fAnimTimeCounter;

	/// <summary>
	/// One queue per stack layer, with 1 the bottom. Update takes cubes from the end of the lowest
	/// non-empty list, so every bottom cube animates before any cube of layer 2.
	/// </summary>
	private List<Transform> m_AnimCubeList1;
	private List<Transform> m_AnimCubeList2;
	private List<Transform> m_AnimCubeList3;
	private List<Transform> m_AnimCubeList4;
	private List<Transform> m_AnimCubeList5;


	public Transform m_Cube;
	public Transform m_Root;
	public NumpadScript m_Numpad;
	public Transform m_AncorDown;
	public Transform m_AncorTop;
	public Transform m_AncorLeft;
	public Transform m_AncorRight;

	/// <summary>
	/// Cubes of each layer, indexed (iX-1) + (iY-1)*5 for board cells iX and iY in 1..5; for
	/// example iX=2, iY=3 uses slot 11.
	/// </summary>
	Transform[] m_Row1;
	Transform[] m_Row2;
	Transform[] m_Row3;
	Transform[] m_Row4;
	Transform[] m_Row5;

	/// <summary>
	/// Total cubes built this round; this is the answer the player must type.
	/// </summary>
	private int m_iCubeCnt;
	/// <summary>
	/// Stone count of the previous round, kept so the next round can pick a different one.
	/// </summary>
	private int m_iCountStoneLastGame;

	/// <summary>
	/// Column height for each board cell, 5 by 5, where 0 means empty.
	/// </summary>
	private int[,] m_iGridArray;
	private int m_iMaxStones;
	private int m_iMinStones;
	private int m_iStoneHeight;
	private int m_iMaxFields;
	private int m_iMaxPercentOfGrouping;
	private int m_iMinPercentOfGrouping;
	private int m_iGridSize;

	/// <summary>
	/// Height forced on the random walk when 1000 random changes fail to make it positive; it is
	/// then clamped to the difficulty's height.
	/// </summary>
	private int m_iMaxStoneHeight = 5;
	

	
	
	//--------------------------------------------------
	public override void Pause()
	{
	}
	//--------------------------------------------------
	public override void Resume()
	{
	}
	//--------------------------------------------------
	public override void PrepareGame()
	{
		// These arrays are allocated here, so PrepareGame has to run before NextChallenge, whose
		// CleanGrid reads them.
		m_Row1 = new Transform[25];
		m_Row2 = new Transform[25];
		m_Row3 = new Transform[25];
		m_Row4 = new Transform[25];
		m_Row5 = new Transform[25];
		m_iCubeCnt = 0;

		m_bStartAnims = false;
		m_AnimCubeList1 = new List<Transform>();
		m_AnimCubeList2 = new List<Transform>();
		m_AnimCubeList3 = new List<Transform>();
		m_AnimCubeList4 = new List<Transform>();
		m_AnimCubeList5 = new List<Transform>();

		

	}
	//--------------------------------------------------
	public override void StartGame()
	{
		NextChallenge();
	}
	//--------------------------------------------------
	void Update () 
	{
		if (m_bStartAnims == false) return;

		if (m_AnimCubeList1.Count <= 0 &&  m_AnimCubeList2.Count <= 0 && m_AnimCubeList3.Count <= 0 && m_AnimCubeList4.Count <= 0 && m_AnimCubeList5.Count <= 0)
			return;

		// Counts down the delay; when it drops below zero one cube is started and the counter is
		// reloaded.
		m_fAnimTimeCounter -= Time.deltaTime;

		if (m_fAnimTimeCounter < 0)
		{


			// Only one cube starts per tick, taken from the end of the lowest layer that still has
			// cubes.
			if (m_AnimCubeList1.Count > 0)
			{
				m_AnimCubeList1[m_AnimCubeList1.Count - 1].BroadcastMessage("StartAnimation");
				m_AnimCubeList1.RemoveAt(m_AnimCubeList1.Count - 1);				
			}
			else if (m_AnimCubeList2.Count > 0)
			{
				m_AnimCubeList2[m_AnimCubeList2.Count - 1].BroadcastMessage("StartAnimation");
				m_AnimCubeList2.RemoveAt(m_AnimCubeList2.Count - 1);				
			}
			else if (m_AnimCubeList3.Count > 0)
			{
				m_AnimCubeList3[m_AnimCubeList3.Count - 1].BroadcastMessage("StartAnimation");
				m_AnimCubeList3.RemoveAt(m_AnimCubeList3.Count - 1);				
			}
			else if (m_AnimCubeList4.Count > 0)
			{
				m_AnimCubeList4[m_AnimCubeList4.Count - 1].BroadcastMessage("StartAnimation");
				m_AnimCubeList4.RemoveAt(m_AnimCubeList4.Count - 1);				
			}
			else if (m_AnimCubeList5.Count > 0)
			{
				m_AnimCubeList5[m_AnimCubeList5.Count - 1].BroadcastMessage("StartAnimation");
				m_AnimCubeList5.RemoveAt(m_AnimCubeList5.Count - 1);				
			}
			else
			{
				m_bStartAnims = false;
			}			
			
			m_fAnimTimeCounter = m_fAnimationDelay;		
		}
	}
	//--------------------------------------------------

	public override void NextChallenge()	
	{
		CleanGrid();
		int iDA = GetDifficulty();
		m_iCubeCnt = 0;
		m_bStartAnims = true;
		InitGridGenerator(iDA);
		m_Numpad.ResetInput();
		m_Numpad.SetBlock(false, 0);
		// Needs m_iCubeCnt from InitGridGenerator. With 10 cubes, each cube starts 0.05 s after
		// the previous one.
		m_fAnimationDelay = (0.5f / m_iCubeCnt);
		// The numpad receives the answer and its digit count, for example 12 and 2.
		m_Numpad.SetCorrectResult(m_iCubeCnt, m_iCubeCnt.ToString().Length);
		SetRightAnswer(m_iCubeCnt.ToString());
	}
	//--------------------------------------------------

	public override void ButtonRelease(string strIdent, string strCallbackParam) 
	{

	}
	//--------------------------------------------------
	public override void ButtonDown(string strIdent, string strCallbackParam) 
	{
	}	
	//--------------------------------------------------


	void NumpadInputHandling(int iInput)
	{
		Debug.Log(" iInput is " + iInput);
		// An exact match wins. A wrong number only counts as an answer once it has as many digits
		// as m_iCubeCnt, so for 12, typing 1 waits for more input while 13 fails.
		if (iInput == m_iCubeCnt)
		{
			ChallengeCompleted(true);
			m_Numpad.SetBlock(true, 1);
			SetRightAnswer("");
			
		}

		else if(m_iCubeCnt.ToString().Length == iInput.ToString().Length)
			NumpadTimeOutHandling();
	}

	/// <summary>
	/// Reports failure, passes 2 to SetBlock and shows the correct count as the right answer.
	/// </summary>
	void NumpadTimeOutHandling()
	{
		ChallengeCompleted(false);
		m_Numpad.SetBlock(true, 2);
		SetRightAnswer(System.Convert.ToString(m_iCubeCnt));
	}
	//--------------------------------------------------
	void BuildCube(int iX, int iY, int iCnt)
	{
		Vector3 StartPos = m_AncorDown.position;
		Vector3 EndPos = m_AncorRight.position;		
		// The AncorDown to AncorRight span is split into four steps, one for each gap between the
		// five cells.
		float fHozVectorSpacing =  (StartPos.x - EndPos.x) / 4;
		float fVertVectorSpace =  (StartPos.y - EndPos.y) / 4;
		float fDepthVetorSpace = (StartPos.z - EndPos.z) / 4;
		
		switch(iCnt)
		{
		case 1:
			m_Row1[(iX-1) + ((iY-1)*5)] = (Transform)Instantiate(m_Cube,  StartPos, m_Cube.rotation);  
			m_Row1[(iX-1) + ((iY-1)*5)].parent = m_Root;
			m_iCubeCnt ++;

			
			// Moves the cube away from AncorDown by one step per column in iX, shifts it by its
			// layer, and adds DISTANCE_OVER_GRID on world z. The next line does the same for iY
			// with the horizontal step reversed, and the last line shifts the cube along its own z
			// axis by layer.
			m_Row1[(iX-1) + ((iY-1)*5)].Translate((-1*fHozVectorSpacing) * (iX -1), (-1 * fVertVectorSpace) * (iX -1), (-1 * fDepthVetorSpace) * ((iX -1) - (iCnt-1)) + DISTANCE_OVER_GRID, Space.World);
			m_Row1[(iX -1) + ((iY-1)*5)].Translate(fHozVectorSpacing * (iY -1), (-1 * fVertVectorSpace) * ((iY -1) + (iCnt-1)), (-1 * fDepthVetorSpace) * ((iY -1) - (iCnt-1)), Space.World);
			m_Row1[(iX -1) + ((iY-1)*5)].Translate(0.0f, 0.0f, (1-iCnt) * fDepthVetorSpace);
			m_AnimCubeList1.Add(m_Row1[(iX-1) + ((iY-1)*5)]);
			break;
			
		case 2:
			m_Row2[(iX-1) + ((iY-1)*5)] = (Transform)Instantiate(m_Cube,  StartPos, m_Cube.rotation);  
			m_Row2[(iX-1) + ((iY-1)*5)].parent = m_Root;
			m_iCubeCnt ++;

			m_Row2[(iX-1) + ((iY-1)*5)].Translate((-1*fHozVectorSpacing) * (iX -1), (-1 * fVertVectorSpace) * ((iX -1) + (iCnt-1)), (-1 * fDepthVetorSpace) * ((iX -1) - (iCnt-1)) + DISTANCE_OVER_GRID, Space.World);
			m_Row2[(iX -1) + ((iY-1)*5)].Translate(fHozVectorSpacing * (iY -1), (-1 * fVertVectorSpace) * ((iY -1) + (iCnt-1)), (-1 * fDepthVetorSpace) * ((iY -1) - (iCnt-1)), Space.World);
			m_Row2[(iX -1) + ((iY-1)*5)].Translate(0.0f, 0.0f, (1-iCnt) * fDepthVetorSpace);
			m_AnimCubeList2.Add(m_Row2[(iX-1) + ((iY-1)*5)]);

			BuildCube(iX, iY, iCnt-1);
			break;
			
		case 3:
			m_Row3[(iX-1) + ((iY-1)*5)] = (Transform)Instantiate(m_Cube,  StartPos, m_Cube.rotation);  
			m_Row3[(iX-1) + ((iY-1)*5)].parent = m_Root;
			m_iCubeCnt ++;
	

			
			m_Row3[(iX-1) + ((iY-1)*5)].Translate((-1*fHozVectorSpacing) * (iX -1), (-1 * fVertVectorSpace) * ((iX -1) + (iCnt-1)), (-1 * fDepthVetorSpace) * ((iX -1) - (iCnt-1)) + DISTANCE_OVER_GRID, Space.World);
			m_Row3[(iX -1) + ((iY-1)*5)].Translate(fHozVectorSpacing * (iY -1), (-1 * fVertVectorSpace) * ((iY -1) + (iCnt-1)), (-1 * fDepthVetorSpace) * ((iY -1) - (iCnt-1)), Space.World);
			m_Row3[(iX -1) + ((iY-1)*5)].Translate(0.0f, 0.0f, (1-iCnt) * fDepthVetorSpace);
			m_AnimCubeList3.Add(m_Row3[(iX-1) + ((iY-1)*5)]);
			BuildCube(iX, iY, iCnt-1);
			
			break;
			
		case 4:

	
			m_Row4[(iX-1) + ((iY-1)*5)] = (Transform)Instantiate(m_Cube,  StartPos, m_Cube.rotation);  
			m_Row4[(iX-1) + ((iY-1)*5)].parent = m_Root;
			m_iCubeCnt ++;
		
			m_Row4[(iX-1) + ((iY-1)*5)].Translate((-1*fHozVectorSpacing) * (iX -1), (-1 * fVertVectorSpace) * ((iX -1) + (iCnt-1)), (-1 * fDepthVetorSpace) * ((iX -1) - (iCnt-1)) + DISTANCE_OVER_GRID, Space.World);
			m_Row4[(iX -1) + ((iY-1)*5)].Translate(fHozVectorSpacing * (iY -1), (-1 * fVertVectorSpace) * ((iY -1) + (iCnt-1)), (-1 * fDepthVetorSpace) * ((iY -1) - (iCnt-1)), Space.World);
			m_Row4[(iX -1) + ((iY-1)*5)].Translate(0.0f, 0.0f, (1-iCnt) * fDepthVetorSpace);
			m_AnimCubeList4.Add(m_Row4[(iX-1) + ((iY-1)*5)]);
			BuildCube(iX, iY, iCnt-1);
			break;
			
		case 5:
			m_Row5[(iX-1) + ((iY-1)*5)] = (Transform)Instantiate(m_Cube,  StartPos, m_Cube.rotation);  
			m_Row5[(iX-1) + ((iY-1)*5)].parent = m_Root;
			m_iCubeCnt ++;
		
	
			
			
			m_Row5[(iX-1) + ((iY-1)*5)].Translate((-1*fHozVectorSpacing) * (iX -1), (-1 * fVertVectorSpace) * ((iX -1) + (iCnt-1)), (-1 * fDepthVetorSpace) * ((iX -1) - (iCnt-1)) + DISTANCE_OVER_GRID, Space.World);
			m_Row5[(iX -1) + ((iY-1)*5)].Translate(fHozVectorSpacing * (iY -1), (-1 * fVertVectorSpace) * ((iY -1) + (iCnt-1)), (-1 * fDepthVetorSpace) * ((iY -1) - (iCnt-1)), Space.World);
			m_Row5[(iX -1) + ((iY-1)*5)].Translate(0.0f, 0.0f, (1-iCnt) * fDepthVetorSpace);
			m_AnimCubeList5.Add(m_Row5[(iX-1) + ((iY-1)*5)]);
			BuildCube(iX, iY, iCnt-1);
			break;
		}		
	}
	
	/// <summary>
	/// Destroys the object of every cube stored in the five layer arrays; Unity's bool test skips
	/// empty slots.
	/// </summary>
	void CleanGrid()
	{		
		
		for(int i = 0; i < 25;i++)
		{
			if (m_Row1[i])
			{
				Destroy(m_Row1[i].gameObject);				
			}			
			if (m_Row2[i])
			{
				Destroy(m_Row2[i].gameObject);				
			}			
			if (m_Row3[i])
			{
				Destroy(m_Row3[i].gameObject);				
			}			
			if (m_Row4[i])
			{
				Destroy(m_Row4[i].gameObject);				
			}			
			if (m_Row5[i])
			{
				Destroy(m_Row5[i].gameObject);			
			}			
		}
	}





	/// <summary>
	/// Reads this difficulty's limits, picks the stone total and how many of those stones form a
	/// connected group, then retries GenerateGrid until it succeeds.
	/// </summary>
	void InitGridGenerator(int m_iDA)
	{
		m_iMaxFields = 4;
		m_iMinStones = System.Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDA, "min_stones"));
		m_iMaxStones = System.Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDA, "max_stones"));
		m_iStoneHeight = System.Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDA, "height"));
		m_iMinPercentOfGrouping = System.Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDA, "min_group"));
		m_iMaxPercentOfGrouping = System.Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDA, "max_group"));
		m_iGridSize = System.Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDA, "grid_size"));
		int iNumStones = 0;
		// Draws again while the total equals last round's, unless min and max are equal; in that
		// case no other value exists and the loop would not end.
		do
		{
		// The maximum is passed plus one, matching the (0,2) calls below that serve as coin flips,
		// so max_stones itself can be drawn.
		iNumStones = HelperFunctions.GetRandomNumber(m_iMinStones, m_iMaxStones+1);				
		}
		while (iNumStones == m_iCountStoneLastGame && m_iMaxStones > m_iMinStones);
		m_iCountStoneLastGame = iNumStones;
		
		int randomPercentOfGrouping = HelperFunctions.GetRandomNumber(m_iMinPercentOfGrouping, m_iMaxPercentOfGrouping+1);
		// Rounds to the nearest whole stone: 12 stones at 40% gives 4.8 + 0.5, which truncates to
		// 5.
		int iNumStonesInGroup = (int)(iNumStones * randomPercentOfGrouping / 100.0f + 0.5f);
		
		// A failed attempt builds no cubes, because BuildCube runs only after both placement
		// phases succeed.
		while(!GenerateGrid(iNumStones, iNumStonesInGroup, m_iStoneHeight, m_iGridSize, m_iMaxFields))
		{
			CleanGrid();
		}
	}



	/// <summary>
	/// Fills m_iGridArray in two phases and returns false if either phase needs about 1000
	/// iterations. First, a random walk from cell (0,0) lays down the grouped stones as
	/// neighbouring columns. Then the remaining stones are dropped on random empty cells. Only when
	/// both phases finish are the cubes built, at a random offset on the board.
	/// </summary>
	bool GenerateGrid(int iNumStones, int iNumStonesInGroup, int iStoneHeight, int iGridSize, int iMaxFields)
	{
		
		int iCounter = 0;
		m_iGridArray = new int[5,5];
		List<Vector3> stoneList = new List<Vector3>();
		
		// z holds the height of the next column. It starts at the maximum height but never exceeds
		// the grouped stones left.
		Vector3 grid = new Vector3(0, 0, iStoneHeight);
		
		if(grid.z > iNumStonesInGroup)
			grid.z = iNumStonesInGroup;
		
		if(grid.z < 0)
			grid.z = 0;
		
		do
		{
			// A column is placed only on an empty cell that IsStoneHidden accepts, and its height
			// is subtracted from both the group and the total.
			if(m_iGridArray[(int)grid.x, (int)grid.y] == 0 && !IsStoneHidden((int)grid.x, (int)grid.y, (int)grid.z))
			{
				stoneList.Add(grid);			
				m_iGridArray[(int)grid.x, (int)grid.y] = (int)grid.z;			
				iNumStonesInGroup -= (int)grid.z;
				iNumStones -= (int)grid.z;
			}
			
			// Takes one step along x or y, clamped to the grid_size area.
			if(HelperFunctions.GetRandomNumber(0,2) == 0)
			{
				if(HelperFunctions.GetRandomNumber(0,2) == 0)
					grid.x += 1;
				else
					grid.x -= 1;
				
				if(grid.x >= iGridSize)
				{
					grid.x = iGridSize - 1;
				}
				else if(grid.x < 0)
				{
					grid.x = 0;
				}
			}
			else
			{
				if(HelperFunctions.GetRandomNumber(0,2) == 0)
					grid.y += 1;
				else
					grid.y -= 1;
				
				if(grid.y >= iGridSize)
					grid.y = iGridSize - 1;
				if(grid.y < 0)
					grid.y = 0;
			}
			
			
			// Adds random changes of -2 to +2 until the height is positive, then clamps it to
			// 0..iStoneHeight and to the group stones left, so a placed last column uses up the
			// group exactly.
			int i = 0;
			do
			{
				int iHeight = HelperFunctions.GetRandomNumber(0,5)-2;
				grid.z += iHeight;
				i++;
			}
			while(grid.z <= 0 && i < 1000);
			
			if(i >= 1000)
				grid.z = m_iMaxStoneHeight;
			
			if(grid.z > iStoneHeight)
				grid.z = iStoneHeight;
			if(grid.z < 0)
				grid.z = 0;
			if(grid.z > iNumStonesInGroup)
				grid.z = iNumStonesInGroup;
			
			iCounter++;
		}
		while(iNumStonesInGroup > 0 && iCounter <= 1000);
		
		if(iCounter >= 1000)
		{
			return false;
		}
		
		iCounter = 0;
		int iFieldX;
		int iFieldY;
		// Scatter phase: each try picks a random cell and a height from 1 up to the smaller of the
		// remaining stones and iStoneHeight, so iNumStones never goes below zero.
		while(iNumStones > 0 && iCounter <= 1000)
		{
			iFieldX = HelperFunctions.GetRandomNumber(0, iGridSize);
			iFieldY = HelperFunctions.GetRandomNumber(0, iGridSize);
			int iGridHeight = iNumStones;				
			if(iGridHeight > iStoneHeight)
				iGridHeight = iStoneHeight;
			int iHeight = HelperFunctions.GetRandomNumber(1,iGridHeight+1);				
			if(m_iGridArray[iFieldX, iFieldY] == 0 && !IsStoneHidden(iFieldX, iFieldY, iHeight))
			{
				m_iGridArray[iFieldX, iFieldY] = iHeight;
				iNumStones -= iHeight;
			}
			iCounter ++;
		}
		
		if(iCounter >= 1000)
		{
			return false;
		}
		
		// GetGridSizeX and GetGridSizeY return the highest used index, not a count. For a highest
		// x index of 2, the start comes from GetRandomNumber(0,3), and i=2 with start 2 maps to
		// iX=1 in BuildCube, which reverses both axes (i=0 with start 0 gives iX=5).
		int iGridStartX = HelperFunctions.GetRandomNumber(0,(5-GetGridSizeX()));
		int iGridStartY = HelperFunctions.GetRandomNumber(0,(5-GetGridSizeY()));
		
		for(int i = 0; i < iGridSize; i++)
		{
			for(int j = 0; j < iGridSize; j++)
			{
				if(m_iGridArray[i,j] > 0)
					BuildCube(5-i-iGridStartX, 5-j-iGridStartY, m_iGridArray[i,j]);
			}
		}
		
		return true;
	}


	/// <summary>
	/// Rejects a stone of the given height at x, y when both the x+1 and y+1 neighbours are taller.
	/// It also rejects the stone if, stepping diagonally toward (0,0) one cell and one level at a
	/// time, a cell is no higher than the level reached or both of that cell's forward neighbours
	/// reach it. Cells in row or column 0, and height 0, skip the diagonal walk.
	/// </summary>
	bool IsStoneHidden(int x, int y, int stoneHeight)
	{
		if(x+1 < 5 && y+1 < 5)
		{
			if(m_iGridArray[x+1, y] > stoneHeight && m_iGridArray[x, y+1] > stoneHeight)
				return true;
		}
		for(int i = x-1, j = y-1, l = stoneHeight-1; i >= 0 && j >= 0 && l >= 0; i--, j--, l--)
		{
			if(m_iGridArray[i, j] <= l)
				return true;
			if(m_iGridArray[i+1, j] >= l && m_iGridArray[i, j+1] >= l)
				return true;
		}
		return false;
	}
	
	
	/// <summary>
	/// Returns the largest x index holding a stone, or 0 when the board is empty.
	/// </summary>
	int GetGridSizeX()
	{
		int gridX = 0;
		for(int x = 0; x < 5; x ++)
		{
			for(int y = 0; y < 5; y++)
			{
				if(m_iGridArray[x, y] > 0)
					if(x > gridX)
						gridX = x;
			}
		}
		return gridX;
	}
	
	/// <summary>
	/// Returns the largest y index holding a stone, or 0 when the board is empty.
	/// </summary>
	int GetGridSizeY()
	{
		int gridY = 0;
		for(int x = 0; x < 5; x ++)
		{
			for(int y = 0; y < 5; y++)
			{
				if(m_iGridArray[x, y] > 0)
					if(y > gridY)
						gridY = y;
			}
		}
		return gridY;
	}

	
}	
