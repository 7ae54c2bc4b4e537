using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One attack pattern of the battle grid: the cells it reaches, as (column, row) offsets from the
/// cell it is aimed at, in table row order.
/// </summary>
public class NrGridData
{
	private List<Vector2> m_kOffsets = new List<Vector2>();

	public void InsertData(Vector2 a_vOffset)
	{
		m_kOffsets.Add(a_vOffset);
	}

	public List<Vector2> GetOffsets()
	{
		return m_kOffsets;
	}

	/// <summary>
	/// The (column, row) of a cell index on a grid xMax columns wide: index 7 on a width of 3 is
	/// (1, 2).
	/// </summary>
	public static Vector2 Convert(int a_nIndex, int a_nXMax)
	{
		if (a_nXMax <= 0)
			return Vector2.zero;
		return new Vector2(a_nIndex % a_nXMax, a_nIndex / a_nXMax);
	}

	/// <summary>
	/// The cell indexes the pattern covers when aimed at a_vStart on an xMax by yMax grid, in the
	/// pattern's order; cells off the grid are left out.
	/// </summary>
	public int[] GetIndex(Vector2 a_vStart, int a_nXMax, int a_nYMax)
	{
		List<int> list = new List<int>();
		for (int i = 0; i < m_kOffsets.Count; i++)
		{
			int x = (int)a_vStart.x + (int)m_kOffsets[i].x;
			int y = (int)a_vStart.y + (int)m_kOffsets[i].y;
			if (x < 0 || y < 0 || x >= a_nXMax || y >= a_nYMax)
				continue;
			list.Add(y * a_nXMax + x);
		}
		return list.ToArray();
	}
}
