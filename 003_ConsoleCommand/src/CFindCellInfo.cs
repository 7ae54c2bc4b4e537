/*
 * Keeps a cell index, a move count and a quad index, fixed in the constructor and read back
 * through the three getters.
 */
using UnityEngine;

public class CFindCellInfo
{
	int m_iCellIndex;
	int m_iMoveCount;
	int m_iQuadIndex;

	public CFindCellInfo(int iCellIndex, int iMoveCount, int iQuadIndex)
	{
		m_iCellIndex = iCellIndex;
		m_iMoveCount = iMoveCount;
		m_iQuadIndex = iQuadIndex;
	}

	public int GetCellIndex()
	{
		return m_iCellIndex;
	}

	public int GetMoveCount()
	{
		return m_iMoveCount;
	}
	public int GetQuadIndex()
	{
		return m_iQuadIndex;
	}
}
