/*
 * Holds main menu entries in one list kept sorted by m_nSort, with getters that find an entry by
 * m_nIndex and return 0 when none matches.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public class NrTable_Main_Menu_Manager : NrTSingleton<NrTable_Main_Menu_Manager>
{
	private List<Main_Menu> m_lsCollection = new List<Main_Menu>();

	private NrTable_Main_Menu_Manager()
	{
	}

	public void Clear()
	{
		m_lsCollection.Clear();
	}

	#region 데이터 추출
	/// <summary>
	/// Linear search that returns the first entry whose m_nIndex matches, or null.
	/// </summary>
	private Main_Menu Get_Value(int a_nIndex)
	{
		for (int i = 0; i < m_lsCollection.Count; ++i)
		{
			if (m_lsCollection[i].m_nIndex == a_nIndex)
			{
				return m_lsCollection[i];
			}
		}

		return null;
	}
	#endregion
	#region 데이터 입력
	public void Set_Value(Main_Menu a_cValue)
	{
		m_lsCollection.Add(a_cValue);
		// Re-sorts the whole list after every add. List.Sort is not stable, so entries with equal
		// m_nSort may not keep insertion order.
		m_lsCollection.Sort(delegate(Main_Menu a_cX, Main_Menu a_cY)
		{
			return a_cX.m_nSort.CompareTo(a_cY.m_nSort);
		});
	}
	#endregion
	#region ArrayList
	public Main_Menu[] Get_Values()
	{
		// ToArray gives a new array in the current sort order, so changing the array does not
		// change the list.
		return m_lsCollection.ToArray();
	}
	#endregion
	#region 타입
	public int Get_Type(int a_nIndex)
	{
		Main_Menu kMainMenu = Get_Value(a_nIndex);
		if (kMainMenu != null)
		{
			return kMainMenu.m_nType;
		}
		return 0;
	}
	#endregion
	#region 키
	public int Get_Key(int a_nIndex)
	{
		Main_Menu kMainMenu = Get_Value(a_nIndex);
		if (kMainMenu != null)
		{
			return kMainMenu.m_nKey;
		}
		return 0;
	}
	#endregion
	#region 정렬
	public int Get_Sort(int a_nIndex)
	{
		Main_Menu kMainMenu = Get_Value(a_nIndex);
		if (kMainMenu != null)
		{
			return kMainMenu.m_nSort;
		}
		return 0;
	}
	#endregion
};
