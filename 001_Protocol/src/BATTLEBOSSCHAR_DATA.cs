/*
 * Holds one boss-character table row: a monster type, a state and an effect key, read from columns
 * 0 to 2.
 */
using ValtaNix;

public class BATTLEBOSSCHAR_DATA : NrTableData
{
	public int m_iMonType;

	public int m_iState;

	public string m_strEffectKey = string.Empty;

	public BATTLEBOSSCHAR_DATA()
	{
		this.SetTypeIndex(NrTableData.eResourceType.eRT_BATTLE_BOSS_CHAR);
		this.Init();
	}

	public void Init()
	{
		this.m_iMonType = 0;
		this.m_iState = 0;
		this.m_strEffectKey = string.Empty;
	}

	public override void SetData(NDataReader.Row tsRow)
	{
		// Resetting first means a reused instance keeps no values from an earlier row.
		this.Init();
		tsRow.GetColumn(0, out this.m_iMonType);
		tsRow.GetColumn(1, out this.m_iState);
		tsRow.GetColumn(2, out this.m_strEffectKey);
	}
}
