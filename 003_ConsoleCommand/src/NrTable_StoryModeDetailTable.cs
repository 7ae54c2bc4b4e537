using ValtaNix;

/// <summary>
/// Loads the missions' details at each difficulty into StoryModeManager.
/// </summary>
public class NrTable_StoryModeDetailTable : NrTableBase
{
	public NrTable_StoryModeDetailTable(string a_strFilePath)
		: base(a_strFilePath, false, DEFAULT_USE_VALDATEC_FROM_DBTABLE)
	{
	}

	public override void ParseRowData(NDataReader.Row row)
	{
		StoryModeDifficultyDetailTable table = new StoryModeDifficultyDetailTable();
		table.SetData(row);
		NrTSingleton<StoryModeManager>.Instance.AddStoryModeDetailTable(table);
	}
}
