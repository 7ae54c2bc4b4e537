using ValtaNix;

/// <summary>
/// Loads the guild flag parts into GuildFlagManager.
/// </summary>
public class NrTableGuildFlag : NrTableBase
{
	public NrTableGuildFlag(string a_strFilePath)
		: base(a_strFilePath, false, DEFAULT_USE_VALDATEC_FROM_DBTABLE)
	{
	}

	public override void ParseRowData(NDataReader.Row row)
	{
		Guild_Flag_Data data = new Guild_Flag_Data();
		data.SetData(row);
		NrTSingleton<GuildFlagManager>.Instance.Set_DataValue(data);
	}
}
