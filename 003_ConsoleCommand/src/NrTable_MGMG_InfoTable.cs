using ValtaNix;

/// <summary>
/// Loads the jobs the sellers offer into MGMGManager.
/// </summary>
public class NrTable_MGMG_InfoTable : NrTableBase
{
	public NrTable_MGMG_InfoTable(string a_strFilePath)
		: base(a_strFilePath, false, DEFAULT_USE_VALDATEC_FROM_DBTABLE)
	{
	}

	public override void ParseRowData(NDataReader.Row row)
	{
		MGMG_InfoTable table = new MGMG_InfoTable();
		table.SetData(row);
		NrTSingleton<MGMGManager>.Instance.AddMGMGInfoTable(table);
	}
}
