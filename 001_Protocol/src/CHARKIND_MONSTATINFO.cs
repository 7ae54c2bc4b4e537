using ValtaNix;

/// <summary>
/// One row of the character kinds' monster stat table, kept by NrBaseTableManager under its kind
/// number (column 0).
/// </summary>
public class CHARKIND_MONSTATINFO : NrTableData
{
	public int CHARKIND;

	public CHARKIND_MONSTATINFO()
	{
		SetTypeIndex(NrTableData.eResourceType.eRT_CHARKIND_MONSTATINFO);
	}

	public override void SetData(NDataReader.Row tsRow)
	{
		tsRow.GetColumn(0, out CHARKIND);
	}
}
