/*
 * Holds the monster type, level and extra move range for one monster detail row. Only columns 0, 1
 * and 29 are read, and the rest of the row is ignored.
 */
using ValtaNix;

public class MONSTERDETAILINFO : NrTableData
{
	public const int DATAKEY = 10000;

	public int m_iMonType;

	public int m_iLevel;

	public int m_iAddMoveRange;

	public MONSTERDETAILINFO()
	{
		this.SetTypeIndex(NrTableData.eResourceType.eRT_MONSTERDETAILINFO);
		this.Init();
	}

	public void Init()
	{
		this.m_iMonType = 0;
		this.m_iLevel = 0;
		this.m_iAddMoveRange = 0;
	}

	public override void SetData(NDataReader.Row tsRow)
	{
		this.Init();
		tsRow.GetColumn(0, out this.m_iMonType);
		tsRow.GetColumn(1, out this.m_iLevel);
		tsRow.GetColumn(29, out this.m_iAddMoveRange);
	}
}
