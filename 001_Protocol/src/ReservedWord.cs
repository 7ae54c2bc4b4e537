using ValtaNix;

/// <summary>
/// One banned word of the reserved word table (column 0).
/// </summary>
public class ReservedWord : NrTableData
{
	public string Word = string.Empty;

	public override void SetData(NDataReader.Row tsRow)
	{
		tsRow.GetColumn(0, out Word);
		Word = Word.Trim();
	}
}
