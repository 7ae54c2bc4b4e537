using ValtaNix;

/// <summary>
/// One season's effect: the season (IDX, 0 for the first), its icon, the function the effect
/// applies to and the buff that gives it.
/// </summary>
public class Season_Info_Data : NrTableData
{
	public int IDX;
	public string Icon = string.Empty;
	public int Function;
	public long Buff_kind;

	/// <summary>
	/// Columns: season, icon, function, buff.
	/// </summary>
	public override void SetData(NDataReader.Row row)
	{
		int i = 0;
		row.GetColumn(i++, out IDX);
		row.GetColumn(i++, out Icon);
		row.GetColumn(i++, out Function);
		row.GetColumn(i++, out Buff_kind);
	}
}
