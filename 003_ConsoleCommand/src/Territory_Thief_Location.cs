using ValtaNix;

/// <summary>
/// A territory cell where thieves may appear (table row: column, row).
/// </summary>
public class Territory_Thief_Location
{
	public int Cell_X;
	public int Cell_Y;

	public void SetData(NDataReader.Row tsRow)
	{
		tsRow.GetColumn(0, out Cell_X);
		tsRow.GetColumn(1, out Cell_Y);
	}
}
