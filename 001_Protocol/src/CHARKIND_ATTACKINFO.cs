using ValtaNix;

/// <summary>
/// How a character kind attacks: its job type (1 and 2 are the two kinds the battle treats
/// apart), the grid range it can attack, its weapon code, its attack range and the effect unit
/// its attack shows. Kept by
/// NrBaseTableManager under its kind number.
/// </summary>
public class CHARKIND_ATTACKINFO : NrTableData
{
	public int CHARKIND;
	public byte nJobType;
	public int CANATTACKRANGE;
	public string WEAPONCODE = string.Empty;
	public float fAttackRange;
	public string strEffectUnitID = string.Empty;

	public CHARKIND_ATTACKINFO()
	{
		SetTypeIndex(NrTableData.eResourceType.eRT_CHARKIND_ATTACKINFO);
	}

	/// <summary>
	/// Columns: kind, job type, attack grid range, weapon code, attack range, attack effect.
	/// </summary>
	public override void SetData(NDataReader.Row tsRow)
	{
		int i = 0;
		tsRow.GetColumn(i++, out CHARKIND);
		tsRow.GetColumn(i++, out nJobType);
		tsRow.GetColumn(i++, out CANATTACKRANGE);
		tsRow.GetColumn(i++, out WEAPONCODE);
		tsRow.GetColumn(i++, out fAttackRange);
		tsRow.GetColumn(i++, out strEffectUnitID);
	}
}
