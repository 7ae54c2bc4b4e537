/*
 * Builds a StoryModeRewardTable from each row of the reward table and adds it to the
 * StoryModeManager singleton, one entry for every row read.
 */
using ValtaNix;

/// <summary>
/// Loads the missions' reward cards into StoryModeManager.
/// </summary>
public class NrTable_StoryModeRewardTable : NrTableBase
{
	public NrTable_StoryModeRewardTable(string a_strFilePath)
		: base(a_strFilePath, false, DEFAULT_USE_VALDATEC_FROM_DBTABLE)
	{
	}

	public override void ParseRowData(NDataReader.Row row)
	{
		StoryModeRewardTable table = new StoryModeRewardTable();
		table.SetData(row);
		NrTSingleton<StoryModeManager>.Instance.AddStoryModeRewardTable(table);
	}
}
