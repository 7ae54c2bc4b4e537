/*
 * Holds one text resource row: a number key from column 0, a key string from column 4 and the text
 * from column 5. Columns 1 to 3 are skipped.
 */
using ValtaNix;

public class org_Resource : NrTableData
{
	public int org_ExpKeyNo;

	public string org_KeyString = string.Empty;

	public string org_TextData = string.Empty;

	public org_Resource()
	{
		this.Init();
	}

	public void Init()
	{
		this.org_ExpKeyNo = 0;
		this.org_KeyString = string.Empty;
		this.org_TextData = string.Empty;
	}

	public override void SetData(NDataReader.Row tsRow)
	{
		this.Init();
		tsRow.GetColumn(0, out this.org_ExpKeyNo);
		tsRow.GetColumn(4, out this.org_KeyString);
		tsRow.GetColumn(5, out this.org_TextData);
	}
}
