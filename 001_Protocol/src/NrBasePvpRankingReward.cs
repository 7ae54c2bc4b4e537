/// <summary>
/// Loads the arena's rank grade rewards into NrTablePvpRankingReward.
/// </summary>
public class NrBasePvpRankingReward : NrTableBase
{
	public NrBasePvpRankingReward(string filePath)
		: base(filePath, false, NrTableBase.DEFAULT_USE_VALDATEC_FROM_DBTABLE)
	{
		// The shared table is cleared when the loader is built, before any row is parsed, so a
		// reload starts from an empty table.
		NrTSingleton<NrTablePvpRankingReward>.Instance.Clear();
	}

	public override void ParseRowData(ValtaNix.NDataReader.Row row)
	{
		// Each row gets a fresh data object, which reads its own columns before the shared table
		// keeps it.
		NrDataPvpRankingReward data = new NrDataPvpRankingReward();
		data.SetData(row);
		NrTSingleton<NrTablePvpRankingReward>.Instance.AddBaseData(data);
	}
}
