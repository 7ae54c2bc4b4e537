using ValtaNix;

/// <summary>
/// One friendship grade with the sellers: the friendship it starts at and the key of its name.
/// </summary>
public class MGMG_FriendShipInfoTable : NrTableData
{
	public short grade;
	public int needFriendShip;
	public string gradeNameKey = string.Empty;

	/// <summary>
	/// Columns: grade, friendship it starts at, name key.
	/// </summary>
	public override void SetData(NDataReader.Row row)
	{
		row.GetColumn(0, out grade);
		row.GetColumn(1, out needFriendShip);
		row.GetColumn(2, out gradeNameKey);
	}
}
