/// <summary>
/// Loads the arena's rank grades into NrTablePvpRanking.
/// </summary>
public class NrBasePvpRanking : NrTableBase
{
	public NrBasePvpRanking(string filePath)
		: base(filePath, false, NrTableBase.DEFAULT_USE_VALDATEC_FROM_DBTABLE)
	{
		// Emptying the shared table first means a second load replaces the ranking grades instead
		// of extending them.
		NrTSingleton<NrTablePvpRanking>.Instance.Clear();
	}

	public override void ParseRowData(ValtaNix.NDataReader.Row row)
	{
		NrDataPvpRanking data = new NrDataPvpRanking();
		// Each row becomes one record.
		data.SetData(row);
		NrTSingleton<NrTablePvpRanking>.Instance.AddBaseData(data);
	}
}
