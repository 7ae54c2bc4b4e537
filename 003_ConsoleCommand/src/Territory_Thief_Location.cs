using ValtaNix;

/// <summary>
/// One territory cell a thief can stand on.
/// </summary>
public class Territory_Thief_Location : NrTableData
{
	public int Cell_X;
	public int Cell_Y;

	/// <summary>
	/// Columns: cell x, cell y.
	/// </summary>
	public override void SetData(NDataReader.Row row)
	{
		row.GetColumn(0, out Cell_X);
		row.GetColumn(1, out Cell_Y);
	}
}
