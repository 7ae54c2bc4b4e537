using ValtaNix;

/// <summary>
/// Loads the kinds of territory thieves into ThiefManager.
/// </summary>
public class NrTableTerrotoryThief : NrTableBase
{
	public NrTableTerrotoryThief(string a_strFilePath)
		: base(a_strFilePath, false, DEFAULT_USE_VALDATEC_FROM_DBTABLE)
	{
	}

	public override void ParseRowData(NDataReader.Row row)
	{
		Territory_Thief_Data data = new Territory_Thief_Data();
		data.SetData(row);
		NrTSingleton<ThiefManager>.Instance.Set_DataValue(data);
	}
}
