using ValtaNix;

/// <summary>
/// One job buff: its unique and the key of its text.
/// </summary>
public class MGMG_BuffTable : NrTableData
{
	public int unique;
	public string buffTextKey = string.Empty;

	/// <summary>
	/// Columns: unique, text key.
	/// </summary>
	public override void SetData(NDataReader.Row row)
	{
		row.GetColumn(0, out unique);
		row.GetColumn(1, out buffTextKey);
	}
}
