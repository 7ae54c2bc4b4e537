using ValtaNix;

/// <summary>
/// Loads the challenge groups' completion steps into ChallengeManager, in table order.
/// </summary>
public class NrTable_ChallengeCompleteTable : NrTableBase
{
	public NrTable_ChallengeCompleteTable(string strFilePath)
		: base(strFilePath, false, NrTableBase.DEFAULT_USE_VALDATEC_FROM_DBTABLE)
	{
	}

	public override void ParseRowData(NDataReader.Row tsRow)
	{
		ChallengeCompleteTable table = new ChallengeCompleteTable();
		table.SetData(tsRow);
		NrTSingleton<ChallengeManager>.Instance.AddChallengeCompleteTable(table);
	}
}
