using ValtaNix;

/// <summary>
/// Loads the gold each further reward draw costs into StoryModeManager.
/// </summary>
public class NrTable_StoryModeCostTable : NrTableBase
{
	public NrTable_StoryModeCostTable(string a_strFilePath)
		: base(a_strFilePath, false, DEFAULT_USE_VALDATEC_FROM_DBTABLE)
	{
	}

	public override void ParseRowData(NDataReader.Row row)
	{
		StoryModeCostTable table = new StoryModeCostTable();
		table.SetData(row);
		NrTSingleton<StoryModeManager>.Instance.AddStoryModeCostTable(table);
	}
}
