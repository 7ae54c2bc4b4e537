using ValtaNix;

/// <summary>
/// One step of the second growth event: the level it asks for (param), the text key of its goal
/// (in the "challenge" group) and up to REWARD_NUM items it gives (an item of 0 is an empty slot).
/// </summary>
public class GrowthEvent2 : NrTableData
{
	public const int REWARD_NUM = 4;

	public int IDX;
	public int conditionTextKey;
	public int param;
	public long[] rewardUnique = new long[REWARD_NUM];
	public int[] rewardNum = new int[REWARD_NUM];

	/// <summary>
	/// Columns: index, goal text key, level, then item and count of each slot.
	/// </summary>
	public override void SetData(NDataReader.Row row)
	{
		int i = 0;
		row.GetColumn(i++, out IDX);
		row.GetColumn(i++, out conditionTextKey);
		row.GetColumn(i++, out param);
		for (int k = 0; k < REWARD_NUM; k++)
		{
			row.GetColumn(i++, out rewardUnique[k]);
			row.GetColumn(i++, out rewardNum[k]);
		}
	}
}
