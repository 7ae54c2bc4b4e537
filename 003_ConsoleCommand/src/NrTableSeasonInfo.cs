/*
 * Turns each row of the season table into a Season_Info_Data, fills it from that row, and hands it
 * to the SeasonManager singleton.
 */
using ValtaNix;

/// <summary>
/// Loads the seasons' effects into SeasonManager.
/// </summary>
public class NrTableSeasonInfo : NrTableBase
{
	public NrTableSeasonInfo(string a_strFilePath)
		: base(a_strFilePath, false, DEFAULT_USE_VALDATEC_FROM_DBTABLE)
	{
	}

	public override void ParseRowData(NDataReader.Row row)
	{
		Season_Info_Data data = new Season_Info_Data();
		data.SetData(row);
		NrTSingleton<SeasonManager>.Instance.Set_DataValue(data);
	}
}
