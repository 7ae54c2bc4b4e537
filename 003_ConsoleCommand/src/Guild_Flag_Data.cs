using ValtaNix;

/// <summary>
/// One guild flag part: its index, whether it is a flag (Type 0) or a pattern (Type 1), and the
/// bundle of its texture.
/// </summary>
public class Guild_Flag_Data : NrTableData
{
	public int IDX;
	public int Type;
	public string BundleName = string.Empty;

	/// <summary>
	/// Columns: index, type, bundle name.
	/// </summary>
	public override void SetData(NDataReader.Row row)
	{
		row.GetColumn(0, out IDX);
		row.GetColumn(1, out Type);
		row.GetColumn(2, out BundleName);
	}
}
