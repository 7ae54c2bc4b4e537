/*
 * Holds one hearsay row: a unique id, a character code, a range, a text key and a type, read in
 * order from columns 0 to 4. SetData resets the fields before reading.
 */
using ValtaNix;

public class HEARSAYDATA : NrTableData
{
	public int iUnique;

	public string strCharCode = string.Empty;

	public int iRange;

	public int iTextKey;

	public int iType;

	public HEARSAYDATA()
	{
		this.SetTypeIndex(NrTableData.eResourceType.eRT_HEARSAY_INFO);
		this.Init();
	}

	public void Init()
	{
		this.iUnique = 0;
		this.strCharCode = string.Empty;
		this.iRange = 0;
		this.iTextKey = 0;
		this.iType = 0;
	}

	public override void SetData(NDataReader.Row tsRow)
	{
		this.Init();
		tsRow.GetColumn(0, out this.iUnique);
		tsRow.GetColumn(1, out this.strCharCode);
		tsRow.GetColumn(2, out this.iRange);
		tsRow.GetColumn(3, out this.iTextKey);
		tsRow.GetColumn(4, out this.iType);
	}
}
