/// <summary>
/// Loads the arena battle rewards into NrTablePvpBattleReward.
/// </summary>
public class NrBasePvpBattleReward : NrTableBase
{
	public NrBasePvpBattleReward(string filePath)
		: base(filePath, false, NrTableBase.DEFAULT_USE_VALDATEC_FROM_DBTABLE)
	{
		// The shared table is emptied when the loader is built, so rows parsed afterwards start
		// from an empty table rather than adding to old data.
		NrTSingleton<NrTablePvpBattleReward>.Instance.Clear();
	}

	public override void ParseRowData(ValtaNix.NDataReader.Row row)
	{
		NrDataPvpBattleReward data = new NrDataPvpBattleReward();
		data.SetData(row);
		NrTSingleton<NrTablePvpBattleReward>.Instance.AddBaseData(data);
	}
}
