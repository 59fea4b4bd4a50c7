/*
 * Places obstacles on a square grid so that none lands on a given path cell or on another
 * obstacle. Each obstacle starts at a random cell. If that cell is taken, a scan from it toward
 * two randomly chosen edges takes the first free cell. IsFieldFree is the shared test for both the
 * random cell and the scan.
 */
using System.Collections.Generic;
using UnityEngine;

public class CatchMeIfYouCanObstaclePlacer
{
	public class Obstacle
	{
		public int m_X;
		public int m_Y;
		
		public Obstacle(int x, int y)
		{
		    this.m_X = x;
		    this.m_Y = y;
		}
	}
	
	private int m_iGridSize;
	
	public CatchMeIfYouCanObstaclePlacer(int iGridSize)
	{
		m_iGridSize = iGridSize;
	}
	
	/// <summary>
	/// Returns up to iObstacleCnt obstacles. An iteration whose scan finds no free cell adds
	/// nothing, so the list can be shorter.
	/// </summary>
	public List<Obstacle> PlaceObstacles(List<CatchMeIfYouCanPathfinder.Field> Path, int iObstacleCnt)
	{
		List<Obstacle> Obstacles = new List<Obstacle>();
		for (int i = 0; i < iObstacleCnt; i++)
		{
			int iRandX = HelperFunctions.GetRandomNumber(0, m_iGridSize);
			int iRandY = HelperFunctions.GetRandomNumber(0, m_iGridSize);
			
			if (!IsFieldFree(iRandX, iRandY, Path, Obstacles))
			{
				bool bDirXRight = (HelperFunctions.GetRandomNumber(0, 2) == 1) ? true : false;
				bool bDirYTop = (HelperFunctions.GetRandomNumber(0, 2) == 1) ? true : false;
				// When bFirstX is set, the outer loop walks the x axis and the inner loop the y
				// axis. That is why the start values are swapped here and the candidate is built
				// as (iY, iX) below.
				bool bFirstX = (HelperFunctions.GetRandomNumber(0, 2) == 1) ? true : false;
				
				int iStartX = (bFirstX) ? iRandY : iRandX;
				int iTargetX = (!bDirXRight) ? -1 : m_iGridSize;
				int iXStep = (!bDirXRight) ? -1 : 1;
				int iStartY = (bFirstX) ? iRandX : iRandY;
				int iTargetY = (!bDirYTop) ? -1 : m_iGridSize;
				int iYStep = (!bDirYTop) ? -1 : 1;
				
				int iY = iStartY;
				while (iY != iTargetY)
				{
					bool bStop = false;
					int iX = iStartX;
					// The inner loop restarts at iStartX on every row, so only the corner region
					// from the random cell toward the chosen edges is searched. For example, in a
					// grid of 5 from (3,1) with bFirstX off and both steps +1, rows 1 to 4 are
					// tried over columns 3 and 4.
					while (iX != iTargetX)
					{
						if (bFirstX && IsFieldFree(iY, iX, Path, Obstacles))
						{
							Obstacles.Add(new Obstacle(iY, iX));
							bStop = true;
						    break;
						}
						else if (!bFirstX && IsFieldFree(iX, iY, Path, Obstacles))
						{
							Obstacles.Add(new Obstacle(iX, iY));
							bStop = true;
						    break;
						}
						
						iX += iXStep;
					}
					
					if (bStop)
					{
						break;
					}
					
					iY += iYStep;
				}
			}
			else
			{
				Obstacles.Add(new Obstacle(iRandX, iRandY));
			}
		}
		
		return Obstacles;
	}
	
	/// <summary>
	/// Scans every path cell and then every placed obstacle, so the cost grows with both list
	/// lengths.
	/// </summary>
	private bool IsFieldFree(int x, int y, List<CatchMeIfYouCanPathfinder.Field> Path, List<Obstacle> Obstacles)
	{
		bool bFree = true;
		
		for (int i = 0; i < Path.Count; i++)
		{
			if (Path[i].m_X == x && Path[i].m_Y == y)
			{
				bFree = false;
				break;
			}
		}
		
		if (bFree)
		{
		    for (int i = 0; i < Obstacles.Count; i++)
		    {
		        if (Obstacles[i].m_X == x && Obstacles[i].m_Y == y)
		        {
		            bFree = false;
					break;
		        }
		    }
		}
		
		return bFree;
	}
}
