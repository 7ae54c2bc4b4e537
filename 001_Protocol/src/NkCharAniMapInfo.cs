/*
 * Collects distinct integer character kinds in insertion order. AddCharKind skips values already
 * present, and GetCharKindList returns the field's own list rather than a copy.
 */
using System;
using System.Collections.Generic;

public class NkCharAniMapInfo
{
	public List<int> m_kCharKindList;

	public NkCharAniMapInfo()
	{
		m_kCharKindList = new List<int>();
		m_kCharKindList.Clear();
	}

	public void AddCharKind(int charkind)
	{
		if (!m_kCharKindList.Contains(charkind))
		{
			m_kCharKindList.Add(charkind);
		}
	}

	public int GetListCount()
	{
		return m_kCharKindList.Count;
	}

	public List<int> GetCharKindList()
	{
		return m_kCharKindList;
	}
}
