/*
 * Builds a random path of grid cells that enters through one edge of a square grid and leaves
 * through an edge after a set number of turns. MakePath picks an entry lane and heading, then runs
 * the recursive depth-first search CheckFieldForPath. The search shares a call counter with
 * MakePath and backtracks through one VisitedFields list. It yields cells from exit back to entry;
 * MakePath reverses them into m_Path and keeps the exit cell as m_End. GetPath, GetStart and
 * GetEnd only return what the last MakePath call stored, so they are null before the first call.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CatchMeIfYouCanPathfinder
{
	private enum Direction
	{
		LEFT,
		RIGHT,
		TOP,
		BOTTOM
	};
	
	public class Field
	{
		public int m_X;
		public int m_Y;
		
		public Field(int x, int y)
		{
		    this.m_X = x;
		    this.m_Y = y;
		}
	};
	
	private int m_iGridSize;
	private Field m_Start;
	private Field m_End;
	private List<Field> m_Path;
	/// <summary>
	/// Counts CheckFieldForPath calls in one search attempt. MakePath resets it before each
	/// attempt, and the search gives up once it passes 500.
	/// </summary>
	private int m_iCheckFunctionCalls;
	
	public CatchMeIfYouCanPathfinder(int iGridSize)
	{
		m_iGridSize = iGridSize;
	}
	
	public void MakePath(int iTurns)
	{
		int iRandStartDir = HelperFunctions.GetRandomNumber(0, 4);
		// The entry lane is this value plus one.
		int iRandStartDirVal = HelperFunctions.GetRandomNumber(0, m_iGridSize - 1);
		
		int iStartX = 0;
		int iStartY = 0;
		
		int iEndX = 0;
		int iEndY = 0;
		
		Direction dir = Direction.LEFT;
		
		// Start lies one step outside the grid, and the search begins on the adjacent edge cell
		// heading inward. For example, case 0 with value 2 gives start (-1,3), first cell (0,3),
		// heading RIGHT. TOP decreases y and BOTTOM increases it.
		if (iRandStartDir == 0)
		{
			iStartX = -1;
			iStartY = iRandStartDirVal + 1;
			
			iEndX = 0;
			iEndY = iRandStartDirVal + 1;
			
			dir = Direction.RIGHT;
		}
		else if (iRandStartDir == 1)
		{
			iStartX = m_iGridSize;
			iStartY = iRandStartDirVal + 1;
			
			iEndX = m_iGridSize - 1;
			iEndY = iRandStartDirVal + 1;
			
			dir = Direction.LEFT;
		}
		else if (iRandStartDir == 2)
		{
			iStartX = iRandStartDirVal + 1;
			iStartY = -1;
			
			iEndX = iRandStartDirVal + 1;
			iEndY = 0;
			
			dir = Direction.BOTTOM;
		}
		else if (iRandStartDir == 3)
		{
			iStartX = iRandStartDirVal + 1;
			iStartY = m_iGridSize;
			
			iEndX = iRandStartDirVal + 1;
			iEndY = m_iGridSize - 1;
			
			dir = Direction.TOP;
		}
		
		m_Start = new Field(iStartX, iStartY);
		
		List<Field> tmpPath = null;
		// An attempt that exceeds the call limit returns null, and the search is repeated from the
		// same entry. The random choices inside the search make each attempt differ.
		while (tmpPath == null)
		{
			m_iCheckFunctionCalls = 0;
			tmpPath = CheckFieldForPath(iEndX, iEndY, true, dir, iTurns, new List<Field>(), 0, 0);
			
			if (tmpPath == null)
			{
				Debug.LogWarning("Too expensive path calculation, using other one");
			}
		}
		
		m_Path = new List<Field>();
		
		// tmpPath runs exit-first. Walking back to index 1 gives entry-to-exit order and leaves
		// index 0, the exit cell, for m_End.
		for (int i = tmpPath.Count - 1; i > 0; i--)
		{
			m_Path.Add(tmpPath[i]);
		}
		
		m_End = tmpPath[0];
	}
	
	private List<Field> CheckFieldForPath(int x, int y, bool bFirstInPath, Direction dir, int iTurnsRemaining, List<Field> VisitedFields, int QuartersVisited, int iRecursionDepth)
	{
		m_iCheckFunctionCalls++;
		
		if (m_iCheckFunctionCalls > 500)
		{
			return null;
		}
		
		// Past depth 100 the current cell is accepted as the end without any further checks, so
		// m_End may then lie inside the grid.
		if (iRecursionDepth > 100)
		{
			List<Field> ret = new List<Field>();
			ret.Add(new Field(x, y));
			return ret;
		}
		
		// Records this cell's quarter as one bit: 1 for x and y both low, 2 for x low and y high,
		// 4 for x high and y low, 8 for both high. Values up to gridSize / 2, including -1, count
		// as low.
		if (x <= m_iGridSize / 2 && y <= m_iGridSize / 2)
		{
			QuartersVisited = (QuartersVisited | ((int)Math.Pow(2, 0)));
		}
		else if (x <= m_iGridSize / 2 && y > m_iGridSize / 2)
		{
			QuartersVisited = (QuartersVisited | ((int)Math.Pow(2, 1)));
		}
		else if (x > m_iGridSize / 2 && y <= m_iGridSize / 2)
		{
			QuartersVisited = (QuartersVisited | ((int)Math.Pow(2, 2)));
		}
		else
		{
			QuartersVisited = (QuartersVisited | ((int)Math.Pow(2, 3)));
		}
		
		// A cell at -1 or gridSize is an exit. It succeeds only with no turns left and a mask
		// covering at least three quarters; 7, 11, 13, 14 and 15 are exactly the masks with three
		// or four bits set.
		if (x == -1 || x == m_iGridSize || y == -1 || y == m_iGridSize)
		{
			if (iTurnsRemaining > 0)
			{
				return null;
			}
			
			if (QuartersVisited != 7
				&& QuartersVisited != 11
				&& QuartersVisited != 13
				&& QuartersVisited != 14
				&& QuartersVisited != 15)
			{
				return null;
			}
			
			List<Field> ret = new List<Field>();
			ret.Add(new Field(x, y));
			return ret;
		}
		
		// Rejects cells already on the current branch, so the path never crosses itself.
		for (int i = 0; i < VisitedFields.Count; i++)
		{
			if (VisitedFields[i].m_X == x && VisitedFields[i].m_Y == y)
			{
				return null;
			}
		}
		
		int[] iSearchOrder = null;
		
		// The first cell and any cell with no turns left only go straight (code 2), so the path
		// enters perpendicular to its edge.
		if (iTurnsRemaining <= 0 || bFirstInPath)
		{
			int[] tmp = {2};
			iSearchOrder = tmp;
		}
		else
		{
			int[] tmp = new int[3];
			// Codes 0 and 1 are the two opposite turns. A draw of 0 or 1 tries that turn first,
			// then the other turn, then straight. Any other draw tries straight first, then both
			// turns in random order, so straight is favoured.
			tmp[0] = HelperFunctions.GetRandomNumber(0, 6);
			if (tmp[0] == 0)
			{
				tmp[1] = 1;
				tmp[2] = 2;
			}
			else if (tmp[0] == 1)
			{
				tmp[1] = 0;
				tmp[2] = 2;
			}
			else
			{
				tmp[1] = HelperFunctions.GetRandomNumber(0, 2);
				tmp[2] = (tmp[1] == 0) ? 1 : 0;
			}
			
			iSearchOrder = tmp;
		}
		
		List<Field> ret2 = null;
		
		for (int i = 0; i < iSearchOrder.Length; i++)
		{
			int iTmpSearchVal = iSearchOrder[i];
			int iTmpTurnsRemaining = iTurnsRemaining;
			
			Direction tmpDir = dir;
			switch (iTmpSearchVal)
			{
			case 0:
				if (dir == Direction.LEFT)
				{
					tmpDir = Direction.TOP;
				}
				else if (dir == Direction.RIGHT)
				{
					tmpDir = Direction.BOTTOM;
				}
				else if (dir == Direction.TOP)
				{
					tmpDir = Direction.RIGHT;
				}
				else if (dir == Direction.BOTTOM)
				{
					tmpDir = Direction.LEFT;
				}
				// Each turn costs one from the remaining count, while going straight keeps it.
				iTmpTurnsRemaining--;
				break;
			case 1:
				if (dir == Direction.LEFT)
				{
					tmpDir = Direction.BOTTOM;
				}
				else if (dir == Direction.RIGHT)
				{
					tmpDir = Direction.TOP;
				}
				else if (dir == Direction.TOP)
				{
					tmpDir = Direction.LEFT;
				}
				else if (dir == Direction.BOTTOM)
				{
					tmpDir = Direction.RIGHT;
				}
				iTmpTurnsRemaining--;
				break;
			default:
				tmpDir = dir;
				break;
			}
			
			int iNextX = 0;
			int iNextY = 0;
			if (tmpDir == Direction.LEFT)
			{
				iNextX = x - 1;
				iNextY = y;
			}
			else if (tmpDir == Direction.RIGHT)
			{
				iNextX = x + 1;
				iNextY = y;
			}
			else if (tmpDir == Direction.TOP)
			{
				iNextX = x;
				iNextY = y - 1;
			}
			else if (tmpDir == Direction.BOTTOM)
			{
				iNextX = x;
				iNextY = y + 1;
			}
			
			// Pushing before and popping after the call keeps VisitedFields equal to the current
			// branch. That lets later siblings reuse cells that a failed branch touched.
			VisitedFields.Add(new Field(x, y));
			ret2 = CheckFieldForPath(iNextX, iNextY, false, tmpDir, iTmpTurnsRemaining, VisitedFields, QuartersVisited, iRecursionDepth + 1);
			VisitedFields.RemoveAt(VisitedFields.Count - 1);
			
			if (ret2 != null)
			{
				break;
			}
		}
		
		if (ret2 != null)
		{
			// Each level appends its own cell on the way back, which is why the result ends with
			// the entry cell.
			ret2.Add(new Field(x, y));
		}
		
		return ret2;
	}
	
	public List<Field> GetPath()
	{
		return m_Path;
	}
	
	public Field GetStart()
	{
		return m_Start;
	}
	
	public Field GetEnd()
	{
		return m_End;
	}
}
