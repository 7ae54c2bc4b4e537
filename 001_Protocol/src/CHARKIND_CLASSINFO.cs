using ValtaNix;

/// <summary>
/// One row of the character kinds' class table, kept by NrBaseTableManager under its kind
/// number (column 0).
/// </summary>
public class CHARKIND_CLASSINFO : NrTableData
{
	public int CHARKIND;

	public CHARKIND_CLASSINFO()
	{
		SetTypeIndex(NrTableData.eResourceType.eRT_CHARKIND_CLASSINFO);
	}

	public override void SetData(NDataReader.Row tsRow)
	{
		tsRow.GetColumn(0, out CHARKIND);
	}
}
