using ValtaNix;

/// <summary>
/// One guild flag part: its index, whether it is a flag (Type 0) or a pattern (Type 1), the
/// bundle of its texture, the guild points it costs (0: free) and the hue it shows at first.
/// </summary>
public class Guild_Flag_Data : NrTableData
{
	public int IDX;
	public int Type;
	public string BundleName = string.Empty;
	public int GuildPoint;
	public int Hue;

	/// <summary>
	/// Columns: index, type, bundle name, guild points, hue.
	/// </summary>
	public override void SetData(NDataReader.Row row)
	{
		row.GetColumn(0, out IDX);
		row.GetColumn(1, out Type);
		row.GetColumn(2, out BundleName);
		row.GetColumn(3, out GuildPoint);
		row.GetColumn(4, out Hue);
	}
}
