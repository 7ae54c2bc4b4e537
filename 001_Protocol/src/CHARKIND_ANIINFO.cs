using ValtaNix;

/// <summary>
/// One row of the character kinds' animation table, kept by NrBaseTableManager under its kind
/// number (column 0).
/// </summary>
public class CHARKIND_ANIINFO : NrTableData
{
	public int CHARKIND;

	public CHARKIND_ANIINFO()
	{
		SetTypeIndex(NrTableData.eResourceType.eRT_CHARKIND_ANIINFO);
	}

	public override void SetData(NDataReader.Row tsRow)
	{
		tsRow.GetColumn(0, out CHARKIND);
	}
}
