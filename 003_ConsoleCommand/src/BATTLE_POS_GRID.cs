using UnityEngine;
using ValtaNix;

/// <summary>
/// The grid of cells a side's units stand on at one start position of a battle: its size, which
/// cells can be used (m_vebActive), which unit (BUID, -1 none) stands on each cell (m_veBUID),
/// where its centre is and which way it faces (yaw in degrees). Cells are numbered row by row,
/// row 0 the front row. A template row of the table gives the size and the usable cells.
/// </summary>
public class BATTLE_POS_GRID
{
	public int GRID_ID;
	public int m_nWidthCount;
	public int m_nHeightCount;
	public float m_fCellSize = 2f;
	public short[] m_veBUID = new short[0];
	public bool[] m_vebActive = new bool[0];
	public short nCharUnique;

	private Vector3 m_vCenter = Vector3.zero;
	private float m_fRotate;

	/// <summary>
	/// Columns: grid id, width, height, cell size, and the usable cells as one character per
	/// cell, row by row ('1' usable).
	/// </summary>
	public void SetData(NDataReader.Row tsRow)
	{
		string strActive;
		tsRow.GetColumn(0, out GRID_ID);
		tsRow.GetColumn(1, out m_nWidthCount);
		tsRow.GetColumn(2, out m_nHeightCount);
		tsRow.GetColumn(3, out m_fCellSize);
		tsRow.GetColumn(4, out strActive);
		Resize(m_nWidthCount, m_nHeightCount);
		for (int i = 0; i < m_vebActive.Length; i++)
			m_vebActive[i] = strActive != null && i < strActive.Length && strActive[i] == '1';
	}

	private void Resize(int a_nWidth, int a_nHeight)
	{
		m_nWidthCount = a_nWidth;
		m_nHeightCount = a_nHeight;
		int nCount = Mathf.Max(0, a_nWidth * a_nHeight);
		m_veBUID = new short[nCount];
		m_vebActive = new bool[nCount];
		for (int i = 0; i < nCount; i++)
			m_veBUID[i] = -1;
	}

	/// <summary>
	/// A battle's grid made from the template, all cells empty, facing the yaw given.
	/// </summary>
	public void Set(BATTLE_POS_GRID a_kBase, float a_fRotate)
	{
		m_fRotate = a_fRotate;
		if (a_kBase == null)
			return;
		GRID_ID = a_kBase.GRID_ID;
		m_fCellSize = a_kBase.m_fCellSize;
		Resize(a_kBase.m_nWidthCount, a_kBase.m_nHeightCount);
		for (int i = 0; i < m_vebActive.Length && i < a_kBase.m_vebActive.Length; i++)
			m_vebActive[i] = a_kBase.m_vebActive[i];
	}

	public void SetCenter(Vector3 a_vCenter)
	{
		m_vCenter = a_vCenter;
	}

	public Vector3 GetCenter()
	{
		return m_vCenter;
	}

	public float GetRotate()
	{
		return m_fRotate;
	}

	private Vector3 GetForward()
	{
		return Quaternion.Euler(0f, m_fRotate, 0f) * Vector3.forward;
	}

	/// <summary>
	/// Where a cell lies: columns across the facing, row 0 the nearest to the front.
	/// </summary>
	public Vector3 GetCellPos(int a_nIndex)
	{
		if (m_nWidthCount <= 0)
			return m_vCenter;
		int nCol = a_nIndex % m_nWidthCount;
		int nRow = a_nIndex / m_nWidthCount;
		Vector3 vLocal = new Vector3((nCol - (m_nWidthCount - 1) * 0.5f) * m_fCellSize, 0f, ((m_nHeightCount - 1) * 0.5f - nRow) * m_fCellSize);
		return m_vCenter + Quaternion.Euler(0f, m_fRotate, 0f) * vLocal;
	}

	/// <summary>
	/// One cell in front of the front row.
	/// </summary>
	public Vector3 GetCenterFront()
	{
		return m_vCenter + GetForward() * ((m_nHeightCount * 0.5f + 1f) * m_fCellSize);
	}

	/// <summary>
	/// One cell behind the back row.
	/// </summary>
	public Vector3 GetCenterBack()
	{
		return m_vCenter - GetForward() * ((m_nHeightCount * 0.5f + 1f) * m_fCellSize);
	}

	/// <summary>
	/// Puts the unit on the cells of its footprint (sizeX by sizeY from a_nGridPos); cells off
	/// the grid or past the row's end are left out.
	/// </summary>
	public void SetBUID(short a_nBUID, int a_nGridPos, int a_nSizeX, int a_nSizeY)
	{
		if (a_nGridPos < 0 || m_nWidthCount <= 0)
			return;
		RemoveBUID(a_nBUID);
		int nCol = a_nGridPos % m_nWidthCount;
		int nRow = a_nGridPos / m_nWidthCount;
		for (int y = 0; y < a_nSizeY; y++)
		{
			for (int x = 0; x < a_nSizeX; x++)
			{
				if (nCol + x >= m_nWidthCount || nRow + y >= m_nHeightCount)
					continue;
				m_veBUID[(nRow + y) * m_nWidthCount + nCol + x] = a_nBUID;
			}
		}
	}

	public void RemoveBUID(short a_nBUID)
	{
		for (int i = 0; i < m_veBUID.Length; i++)
		{
			if (m_veBUID[i] == a_nBUID)
				m_veBUID[i] = -1;
		}
	}

	/// <summary>
	/// The first cell the unit stands on, -1 when it is not on the grid.
	/// </summary>
	public int GetGridPos(short a_nBUID)
	{
		for (int i = 0; i < m_veBUID.Length; i++)
		{
			if (m_veBUID[i] == a_nBUID)
				return i;
		}
		return -1;
	}
}
