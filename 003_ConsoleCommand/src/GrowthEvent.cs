using ValtaNix;

/// <summary>
/// One step of the growth plan event: the level it asks for (param), the text key of its goal
/// (in the "challenge" group) and the item it gives.
/// </summary>
public class GrowthEvent : NrTableData
{
	public int IDX;
	public int conditionTextKey;
	public int param;
	public long rewardUnique;
	public int rewardNum;

	/// <summary>
	/// Columns: index, goal text key, level, item, count.
	/// </summary>
	public override void SetData(NDataReader.Row row)
	{
		int i = 0;
		row.GetColumn(i++, out IDX);
		row.GetColumn(i++, out conditionTextKey);
		row.GetColumn(i++, out param);
		row.GetColumn(i++, out rewardUnique);
		row.GetColumn(i++, out rewardNum);
	}
}
