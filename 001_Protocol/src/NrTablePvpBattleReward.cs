using System.Collections.Generic;

/// <summary>
/// The arena battle rewards by battle count.
/// </summary>
public class NrTablePvpBattleReward : NrTSingleton<NrTablePvpBattleReward>
{
	private SortedDictionary<int, NrDataPvpBattleReward> m_kTable = new SortedDictionary<int, NrDataPvpBattleReward>();

	private NrTablePvpBattleReward()
	{
	}

	public void Clear()
	{
		m_kTable.Clear();
	}

	public void AddBaseData(NrDataPvpBattleReward baseData)
	{
		if (baseData != null)
			m_kTable[baseData.m_nBattleCnt] = baseData;
	}

	/// <summary>
	/// The row of the highest battle count not above nBattleCnt; null below the first.
	/// </summary>
	public NrDataPvpBattleReward Get(int nBattleCnt)
	{
		NrDataPvpBattleReward found = null;
		foreach (KeyValuePair<int, NrDataPvpBattleReward> pair in m_kTable)
		{
			if (pair.Key > nBattleCnt)
				break;
			found = pair.Value;
		}
		return found;
	}
}
