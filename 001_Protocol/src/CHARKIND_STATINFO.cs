using ValtaNix;

/// <summary>
/// One row of the character kinds' stat table, kept by NrBaseTableManager under its kind
/// number (column 0).
/// </summary>
public class CHARKIND_STATINFO : NrTableData
{
	public int CHARKIND;

	public CHARKIND_STATINFO()
	{
		SetTypeIndex(NrTableData.eResourceType.eRT_CHARKIND_STATINFO);
	}

	public override void SetData(NDataReader.Row tsRow)
	{
		tsRow.GetColumn(0, out CHARKIND);
	}
}
