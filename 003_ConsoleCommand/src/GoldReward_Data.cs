using ValtaNix;

/// <summary>
/// One step of the gold purchase rewards: the gold bought in a month that reaches it and up to
/// REWARD_NUM items it gives (an item of 0 or below is an empty slot).
/// </summary>
public class GoldReward_Data : NrTableData
{
	public const int REWARD_NUM = 5;

	public int Month;
	public int BuyGold;
	public long[] ItemUnique = new long[REWARD_NUM];
	public int[] ItemNum = new int[REWARD_NUM];

	/// <summary>
	/// Columns: month, gold to buy, then item and count of each slot.
	/// </summary>
	public override void SetData(NDataReader.Row row)
	{
		int i = 0;
		row.GetColumn(i++, out Month);
		row.GetColumn(i++, out BuyGold);
		for (int k = 0; k < REWARD_NUM; k++)
		{
			row.GetColumn(i++, out ItemUnique[k]);
			row.GetColumn(i++, out ItemNum[k]);
		}
	}
}
