using ValtaNix;

/// <summary>
/// Loads the stories and their missions into StoryModeManager.
/// </summary>
public class NrTable_StoryModeTable : NrTableBase
{
	public NrTable_StoryModeTable(string a_strFilePath)
		: base(a_strFilePath, false, DEFAULT_USE_VALDATEC_FROM_DBTABLE)
	{
	}

	public override void ParseRowData(NDataReader.Row row)
	{
		StoryModeTable table = new StoryModeTable();
		table.SetData(row);
		NrTSingleton<StoryModeManager>.Instance.AddStoryModeTable(table);
	}
}
