/*
 * Builds an MGMG_BuffTable from each row of the buff table and adds it to the MGMGManager
 * singleton, which also receives the friendship table.
 */
using ValtaNix;

/// <summary>
/// Loads the job buffs into MGMGManager.
/// </summary>
public class NrTable_MGMG_BuffTable : NrTableBase
{
	public NrTable_MGMG_BuffTable(string a_strFilePath)
		: base(a_strFilePath, false, DEFAULT_USE_VALDATEC_FROM_DBTABLE)
	{
	}

	public override void ParseRowData(NDataReader.Row row)
	{
		MGMG_BuffTable table = new MGMG_BuffTable();
		table.SetData(row);
		NrTSingleton<MGMGManager>.Instance.AddMGMGBuffTable(table);
	}
}
