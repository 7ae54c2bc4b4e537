/*
 * Keeps monster soldier detail rows in load order and finds them by group index with a linear
 * scan.
 */
using System.Collections.Generic;

public class NrTableMonsterSoldierDetail_Manager : NrTSingleton<NrTableMonsterSoldierDetail_Manager>
{
	private NrTableMonsterSoldierDetail_Manager()
	{
	}

	private List<MONSTER_SOLDIER_DETAIL>       m_Data = new List<MONSTER_SOLDIER_DETAIL>();
	
	public void Clear()
	{
		m_Data.Clear();
	}
	
	public void SetValue(MONSTER_SOLDIER_DETAIL _value)
	{
		m_Data.Add(_value);
	}

	public MONSTER_SOLDIER_DETAIL[] GetDataList()
	{
		return m_Data.ToArray();
	}

	/// <summary>
	/// Returns the first row whose GroupIDX matches. When several rows share a group, only the
	/// earliest loaded one is reachable here; GetDataList returns all of them in a new array.
	/// </summary>
	public MONSTER_SOLDIER_DETAIL GetMonsterData(int groupIDX)
	{
		for(int i = 0 ; i < m_Data.Count ; ++i)
		{
			if(m_Data[i].GroupIDX == groupIDX)
			{
				return m_Data[i];
			}
		}

		return null;
	}
}
