/*
 * Builds an MGMG_FriendShipInfoTable from each row and adds it, through its own add method, to the
 * same MGMGManager singleton that NrTable_MGMG_BuffTable fills.
 */
using ValtaNix;

/// <summary>
/// Loads the friendship grades into MGMGManager.
/// </summary>
public class NrTable_MGMG_FriendShipInfoTable : NrTableBase
{
	public NrTable_MGMG_FriendShipInfoTable(string a_strFilePath)
		: base(a_strFilePath, false, DEFAULT_USE_VALDATEC_FROM_DBTABLE)
	{
	}

	public override void ParseRowData(NDataReader.Row row)
	{
		MGMG_FriendShipInfoTable table = new MGMG_FriendShipInfoTable();
		table.SetData(row);
		NrTSingleton<MGMGManager>.Instance.AddMGMGFriendShipInfoTable(table);
	}
}
