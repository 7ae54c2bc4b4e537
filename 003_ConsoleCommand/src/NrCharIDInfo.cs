/*
 * Holds a character's client ID, unique value and world ID; the constructor zeroes the world ID,
 * and Init sets all three to -1.
 */
using UnityEngine;

public struct NrCharIDInfo
{
	public int m_nClientCharID;	// 메모리상의 ID
	public short m_nCharUnique;
	public int m_nWorldID;		// DB상의 Unique 아이디

	public NrCharIDInfo(int id, short charunique)
	{
		m_nClientCharID = id;
		m_nCharUnique = charunique;
		m_nWorldID = 0;
	}

	public void Init()
	{
		m_nClientCharID = -1;
		m_nCharUnique = -1;
		m_nWorldID = -1;
	}
}
