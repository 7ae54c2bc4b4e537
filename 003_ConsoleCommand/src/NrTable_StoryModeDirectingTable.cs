using ValtaNix;

/// <summary>
/// Loads the steps of the dialogue directions into StoryModeManager.
/// </summary>
public class NrTable_StoryModeDirectingTable : NrTableBase
{
	public NrTable_StoryModeDirectingTable(string a_strFilePath)
		: base(a_strFilePath, false, DEFAULT_USE_VALDATEC_FROM_DBTABLE)
	{
	}

	public override void ParseRowData(NDataReader.Row row)
	{
		StoryModeDirectingTable table = new StoryModeDirectingTable();
		table.SetData(row);
		NrTSingleton<StoryModeManager>.Instance.AddStoryModeDirectingTable(table);
	}
}
