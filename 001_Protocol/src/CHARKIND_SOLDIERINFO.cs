using ValtaNix;

/// <summary>
/// One row of the character kinds' soldier table, kept by NrBaseTableManager under its kind
/// number (column 0).
/// </summary>
public class CHARKIND_SOLDIERINFO : NrTableData
{
	public int CHARKIND;

	public CHARKIND_SOLDIERINFO()
	{
		SetTypeIndex(NrTableData.eResourceType.eRT_CHARKIND_SOLDIERINFO);
	}

	public override void SetData(NDataReader.Row tsRow)
	{
		tsRow.GetColumn(0, out CHARKIND);
	}
}
