using ValtaNix;

/// <summary>
/// Loads the clear time ranks of each difficulty into StoryModeManager.
/// </summary>
public class NrTable_StoryModeRankTable : NrTableBase
{
	public NrTable_StoryModeRankTable(string a_strFilePath)
		: base(a_strFilePath, false, DEFAULT_USE_VALDATEC_FROM_DBTABLE)
	{
	}

	public override void ParseRowData(NDataReader.Row row)
	{
		StoryModeRankTable table = new StoryModeRankTable();
		table.SetData(row);
		NrTSingleton<StoryModeManager>.Instance.AddStoryModeRankTable(table);
	}
}
