/*
 * Builds one ChallengeTable per row of the challenge table, lets it fill itself from the row, and
 * adds it to the ChallengeManager singleton.
 */
using ValtaNix;

/// <summary>
/// Loads the challenge goals into ChallengeManager.
/// </summary>
public class NrTable_ChallengeTable : NrTableBase
{
	public NrTable_ChallengeTable(string strFilePath)
		: base(strFilePath, false, NrTableBase.DEFAULT_USE_VALDATEC_FROM_DBTABLE)
	{
	}

	public override void ParseRowData(NDataReader.Row tsRow)
	{
		ChallengeTable table = new ChallengeTable();
		table.SetData(tsRow);
		NrTSingleton<ChallengeManager>.Instance.AddChallengeTable(table);
	}
}
