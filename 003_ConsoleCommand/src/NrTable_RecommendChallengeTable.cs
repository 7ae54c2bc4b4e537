using ValtaNix;

/// <summary>
/// Loads the recommended goals into ChallengeManager's queue, in table order.
/// </summary>
public class NrTable_RecommendChallengeTable : NrTableBase
{
	public NrTable_RecommendChallengeTable(string strFilePath)
		: base(strFilePath, false, NrTableBase.DEFAULT_USE_VALDATEC_FROM_DBTABLE)
	{
	}

	public override void ParseRowData(NDataReader.Row tsRow)
	{
		RecommendChallengeTable table = new RecommendChallengeTable();
		table.SetData(tsRow);
		NrTSingleton<ChallengeManager>.Instance.EnqueueRecommendChallengeTable(table);
	}
}
