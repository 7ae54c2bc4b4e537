using ValtaNix;

/// <summary>
/// Loads the gold purchase rewards into GoldRewardManager.
/// </summary>
public class NrTableGoldReward : NrTableBase
{
	public NrTableGoldReward(string a_strFilePath)
		: base(a_strFilePath, false, DEFAULT_USE_VALDATEC_FROM_DBTABLE)
	{
	}

	public override void ParseRowData(NDataReader.Row row)
	{
		GoldReward_Data data = new GoldReward_Data();
		data.SetData(row);
		NrTSingleton<GoldRewardManager>.Instance.Set_DataValue(data);
	}
}
