using ValtaNix;

/// <summary>
/// Loads the steps of the growth event into GrowthEventManager.
/// </summary>
public class NrTable_GrowthEvent : NrTableBase
{
	public NrTable_GrowthEvent(string a_strFilePath)
		: base(a_strFilePath, false, DEFAULT_USE_VALDATEC_FROM_DBTABLE)
	{
	}

	public override void ParseRowData(NDataReader.Row row)
	{
		GrowthEvent data = new GrowthEvent();
		data.SetData(row);
		NrTSingleton<GrowthEventManager>.Instance.Set_DataValue(data);
	}
}
