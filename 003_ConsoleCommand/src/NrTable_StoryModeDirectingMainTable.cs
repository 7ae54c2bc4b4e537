using ValtaNix;

/// <summary>
/// Loads the dialogue directions and their order into StoryModeManager.
/// </summary>
public class NrTable_StoryModeDirectingMainTable : NrTableBase
{
	public NrTable_StoryModeDirectingMainTable(string a_strFilePath)
		: base(a_strFilePath, false, DEFAULT_USE_VALDATEC_FROM_DBTABLE)
	{
	}

	public override void ParseRowData(NDataReader.Row row)
	{
		StoryModeDirectingMainTable table = new StoryModeDirectingMainTable();
		table.SetData(row);
		NrTSingleton<StoryModeManager>.Instance.AddStoryModeDirectingMainTable(table);
	}
}
