/// <summary>
/// Loads the arena battle backgrounds into NrTablePvpBattleBG.
/// </summary>
public class NrBasePvpBattleBG : NrTableBase
{
	public NrBasePvpBattleBG(string filePath)
		: base(filePath, false, NrTableBase.DEFAULT_USE_VALDATEC_FROM_DBTABLE)
	{
		NrTSingleton<NrTablePvpBattleBG>.Instance.Clear();
	}

	public override void ParseRowData(ValtaNix.NDataReader.Row row)
	{
		NrTSingleton<NrTablePvpBattleBG>.Instance.AddBGName(row.GetColumn(0).Trim());
	}
}
