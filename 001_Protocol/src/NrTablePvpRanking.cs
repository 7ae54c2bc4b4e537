using System.Collections.Generic;

/// <summary>
/// The arena's rank grades, by grade.
/// </summary>
public class NrTablePvpRanking : NrTSingleton<NrTablePvpRanking>
{
	private SortedDictionary<int, NrDataPvpRanking> m_kTable = new SortedDictionary<int, NrDataPvpRanking>();

	private NrTablePvpRanking()
	{
	}

	public void Clear()
	{
		m_kTable.Clear();
	}

	public void AddBaseData(NrDataPvpRanking baseData)
	{
		if (baseData != null)
			m_kTable[baseData.m_nRank] = baseData;
	}

	public NrDataPvpRanking Get(int nRankGrade)
	{
		NrDataPvpRanking data;
		return m_kTable.TryGetValue(nRankGrade, out data) ? data : null;
	}

	/// <summary>
	/// The first grade (in grade order) whose band holds the rank, out of nTotalRanking ranked
	/// players; 0 for a rank of 0 or below or one no band holds.
	/// </summary>
	public int GetRankGrade(int nRank, int nTotalRanking)
	{
		if (nRank <= 0)
			return 0;

		foreach (NrDataPvpRanking data in m_kTable.Values)
		{
			if (data.m_nType2 == 1)
			{
				if (nRank >= data.m_nDistribute_Min && (data.m_nDistribute_Max == 0 || nRank <= data.m_nDistribute_Max))
					return data.m_nRank;
			}
			else if (data.m_nDistribute_Max == 0 || (long)nRank * 100 <= (long)nTotalRanking * data.m_nDistribute_Max)
			{
				return data.m_nRank;
			}
		}
		return 0;
	}

	/// <summary>
	/// The key of the grade's rank mark image; empty for an unknown grade.
	/// </summary>
	public string Get_RankMarkKey(int nRankGrade)
	{
		NrDataPvpRanking data = Get(nRankGrade);
		return (data == null) ? string.Empty : data.m_strRankMarkKey;
	}
}
