using ValtaNix;

/// <summary>
/// Loads the steps of the growth event 2 into GrowthEvent2Manager.
/// </summary>
public class NrTable_GrowthEvent2 : NrTableBase
{
	public NrTable_GrowthEvent2(string a_strFilePath)
		: base(a_strFilePath, false, DEFAULT_USE_VALDATEC_FROM_DBTABLE)
	{
	}

	public override void ParseRowData(NDataReader.Row row)
	{
		GrowthEvent2 data = new GrowthEvent2();
		data.SetData(row);
		NrTSingleton<GrowthEvent2Manager>.Instance.Set_DataValue(data);
	}
}
