using ValtaNix;

/// <summary>
/// One row of the NPC table, kept by NrBaseTableManager under the NPC's character code (column 0).
/// </summary>
public class CHARKIND_NPCINFO : NrTableData
{
	public string CHARCODE = string.Empty;

	public CHARKIND_NPCINFO()
	{
		SetTypeIndex(NrTableData.eResourceType.eRT_CHARKIND_NPCINFO);
	}

	public override void SetData(NDataReader.Row tsRow)
	{
		tsRow.GetColumn(0, out CHARCODE);
	}
}
