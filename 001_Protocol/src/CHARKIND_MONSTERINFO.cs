using ValtaNix;

/// <summary>
/// One row of the character kinds' monster table, kept by NrBaseTableManager under its kind
/// number (column 0).
/// </summary>
public class CHARKIND_MONSTERINFO : NrTableData
{
	public int CHARKIND;

	public CHARKIND_MONSTERINFO()
	{
		SetTypeIndex(NrTableData.eResourceType.eRT_CHARKIND_MONSTERINFO);
	}

	public override void SetData(NDataReader.Row tsRow)
	{
		tsRow.GetColumn(0, out CHARKIND);
	}
}
