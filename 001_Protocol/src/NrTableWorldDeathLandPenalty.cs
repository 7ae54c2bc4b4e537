/*
 * Stores penalty areas keyed by uniq and answers map-position queries against their rectangles.
 * Loading clears the table first, and a later row with the same uniq replaces the earlier one.
 * Position lookups walk every area and return the first one whose rectangle overlaps a square
 * anchored at the given cell. Dictionary enumeration order is not defined, so overlapping areas
 * have no fixed winner. The boolean helpers wrap these lookups for membership, repair and movement
 * checks.
 */
using System.Collections.Generic;
using System;

/// <summary>
/// NrTableWorldDeathLandPenalty class 선언
/// </summary>
public class NrTableWorldDeathLandPenalty : NrTSingleton<NrTableWorldDeathLandPenalty> 
{
	// ------------------------------------------------------------
	// Member Variable
	// ------------------------------------------------------------
	private Dictionary<int, NrDataWorldDeathLandPenalty> tableData;			// 데이터 테이블

	// ------------------------------------------------------------
	// Constructor / Destructor
	// ------------------------------------------------------------
	/// <summary>
	/// 기본 생성자
	/// </summary>
	private NrTableWorldDeathLandPenalty()
	{
		tableData = new Dictionary<int, NrDataWorldDeathLandPenalty>();
	}

	// ------------------------------------------------------------
	// Public Method
	// ------------------------------------------------------------
	/// <summary>
	/// 테이블 초기화
	/// </summary>
	public void Clear()
	{
		tableData.Clear();
	}
	
	/// <summary>
	/// 테이블에 기본 데이터 추가
	/// </summary>
	/// <param name="baseData"> 데이터 </param>
	public void AddBaseData(NrDataWorldDeathLandPenalty baseData) 
	{
		if ( null == baseData )
		{
			return;
		}

		if ( !tableData.ContainsKey(baseData.uniq) )
		{
			tableData.Add(baseData.uniq, baseData);
		}
		else
		{
			tableData[baseData.uniq] = baseData;
		}
	}

	/// <summary>
	/// 데이터 찾기
	/// </summary>
	public NrDataWorldDeathLandPenalty GetData(int eventIdx)
	{
		if (tableData.ContainsKey(eventIdx))
		{
			return tableData[eventIdx];
		}
		
		return null;
	}
	
	/// <summary>
	/// 데이터 찾기
	/// </summary>
	public NrDataWorldDeathLandPenalty GetData(int posX, int posY)
	{
		// The side is the square root of 4, which is 2. For example, (10,20) tests the square
		// (10,20) to (11,21) against each area.
		int size = (int)Math.Sqrt(4.0);
		int xEnd = posX + size - 1;
		int yEnd = posY + size - 1;
		
		foreach (NrDataWorldDeathLandPenalty data in tableData.Values)
		{
			if (null != data)
			{
				if (true == NkArithmetic.IsIntersectRect(posX, posY, xEnd, yEnd, data.xStart, data.yStart, data.xEnd, data.yEnd) )
				{
					return data;
				}
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// 데이터 찾기
	/// </summary>
	public NrDataWorldDeathLandPenalty GetData(int posX, int posY, int cellSize)
	{
		// The side is the integer square root of cellSize, truncated. cellSize 9 gives 3, and 8
		// gives 2. cellSize 1 tests a single cell, and 0 puts the end one before the start.
		int size = (int)Math.Sqrt(cellSize);
		int xEnd = posX + size - 1;
		int yEnd = posY + size - 1;

		foreach (NrDataWorldDeathLandPenalty data in tableData.Values)
		{
			if (null != data)
			{
				if (true == NkArithmetic.IsIntersectRect(posX, posY, xEnd, yEnd, data.xStart, data.yStart, data.xEnd, data.yEnd) == true)
				{
					return data;
				}
			}
		}
		
		return null;
	}

	/// <summary>
	/// 해당좌표가 사냥터에 속하나?
	/// </summary>
	public bool IsInDeathLand(int posX, int posY)
	{
		NrDataWorldDeathLandPenalty data = GetData(posX, posY);
		if (null != data)
		{
			return true;
		}
		
		return false;		
	}
	
	/// <summary>
	/// 해당좌표가 복구가능 지점인가
	/// </summary>
	public bool CanFixable(int posX, int posY)
	{
		// Returns false only when the 2x2 square overlaps an area whose fixable is positive.
		// Outside every area it returns true.
		NrDataWorldDeathLandPenalty data = GetData(posX, posY);
		if (null != data && data.fixable > 0)
		{
			return false;	
		}
		
		return true;
	}

	/// <summary>
	/// 해당좌표가 사냥터에 속하나?
	/// </summary>
	public bool IsInDeathLandCell(int posX, int posY)
	{
		// Tests only the single cell at posX,posY, not a 2x2 square.
		foreach (NrDataWorldDeathLandPenalty data in tableData.Values)
		{
			if (NkArithmetic.IsIntersectRect(posX, posY, posX, posY, data.xStart, data.yStart, data.xEnd, data.yEnd) == true)
			{
				return true;
			}
		}
		
		return false;		
	}


	/// <summary>
	/// 해당좌표의 이동속도가 개러져야하나?$$...
	/// </summary>
	public bool IsMoveSpeedDown(int posX, int posY, int cellSize)
	{
		// Only a MoveSpeedDown of exactly 1 counts; any other value returns false.
		NrDataWorldDeathLandPenalty data = GetData(posX, posY, cellSize);
		if (null != data && data.MoveSpeedDown == 1)
		{
			return true;
		}

		return false;
	}
}
