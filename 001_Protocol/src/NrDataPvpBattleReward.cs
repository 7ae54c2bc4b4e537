/// <summary>
/// The reward cards an arena battle can give at a battle count: for each card an item, its count
/// and the card's look. The server names the card by its slot.
/// </summary>
public class NrDataPvpBattleReward : NrTableData
{
	public const int REWARD_NUM = 5;

	public int m_nBattleCnt;
	public long[] m_lItemUnique = new long[REWARD_NUM];
	public long[] m_nItemNum = new long[REWARD_NUM];
	public string[] m_strCardStyle = new string[REWARD_NUM];

	/// <summary>
	/// Columns: battle count, then item, count and card style for each slot.
	/// </summary>
	public override void SetData(ValtaNix.NDataReader.Row row)
	{
		int num = 0;
		row.GetColumn(num++, out m_nBattleCnt);
		for (int i = 0; i < REWARD_NUM; i++)
		{
			row.GetColumn(num++, out m_lItemUnique[i]);
			row.GetColumn(num++, out m_nItemNum[i]);
			row.GetColumn(num++, out m_strCardStyle[i]);
		}
	}
}
