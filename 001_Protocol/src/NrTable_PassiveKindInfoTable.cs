/*
 * Table loader whose per-row hook turns each row into a PassiveKindInfoTable and appends it to the
 * PassiveKindInfoManager singleton.
 */
using static ValtaNix.NDataReader;

public class NrTable_PassiveKindInfoTable : NrTableBase
{
	public NrTable_PassiveKindInfoTable(string strFilePath) : base(strFilePath, false, NrTableBase.DEFAULT_USE_VALDATEC_FROM_DBTABLE)
	{
	}

	public override void ParseRowData(Row row)
	{
		PassiveKindInfoTable table = new PassiveKindInfoTable();
		table.SetData(row);
		NrTSingleton<PassiveKindInfoManager>.Instance.AddPassiveKindInfoTable(table);
	}
}
