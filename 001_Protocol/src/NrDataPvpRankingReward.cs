/// <summary>
/// What an arena rank grade earns: up to REWARD_NUM items and their counts.
/// </summary>
public class NrDataPvpRankingReward : NrTableData
{
	public const int REWARD_NUM = 4;

	public int m_nRank;
	public long[] m_lItemUnique = new long[REWARD_NUM];
	public int[] m_nItemNum = new int[REWARD_NUM];

	/// <summary>
	/// Columns: grade, then an item and its count for each slot.
	/// </summary>
	public override void SetData(ValtaNix.NDataReader.Row row)
	{
		int num = 0;
		row.GetColumn(num++, out m_nRank);
		for (int i = 0; i < REWARD_NUM; i++)
		{
			row.GetColumn(num++, out m_lItemUnique[i]);
			row.GetColumn(num++, out m_nItemNum[i]);
		}
	}
}
