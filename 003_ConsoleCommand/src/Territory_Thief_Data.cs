using ValtaNix;

/// <summary>
/// One kind of thief in the territory: its index and the text key of its name.
/// </summary>
public class Territory_Thief_Data : NrTableData
{
	public int IDX;
	public string Name_Text_Idx = string.Empty;

	/// <summary>
	/// Columns: index, name text key.
	/// </summary>
	public override void SetData(NDataReader.Row row)
	{
		row.GetColumn(0, out IDX);
		row.GetColumn(1, out Name_Text_Idx);
	}
}
