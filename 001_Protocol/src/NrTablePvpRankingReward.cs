/*
 * Keeps the reward rows in the order AddBaseData gets them and skips nulls; Clear empties the
 * list.
 */
using System.Collections.Generic;

/// <summary>
/// The arena's rank grade rewards, in table order.
/// </summary>
public class NrTablePvpRankingReward : NrTSingleton<NrTablePvpRankingReward>
{
	private List<NrDataPvpRankingReward> m_kTable = new List<NrDataPvpRankingReward>();

	private NrTablePvpRankingReward()
	{
	}

	public void Clear()
	{
		m_kTable.Clear();
	}

	public void AddBaseData(NrDataPvpRankingReward baseData)
	{
		// Rows are not keyed by grade, so two rows for one grade are both kept.
		if (baseData != null)
			m_kTable.Add(baseData);
	}

	/// <summary>
	/// Returns the stored list itself, so a caller's changes alter the table.
	/// </summary>
	public List<NrDataPvpRankingReward> GetData()
	{
		return m_kTable;
	}
}
