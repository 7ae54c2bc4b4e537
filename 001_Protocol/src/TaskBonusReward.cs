using ValtaNix;

public class TaskBonusReward
{
	/// <summary>
	/// Key for the reward lookup in NrTaskBonusMgr. Only the first row per level is kept.
	/// </summary>
	public short 		i16Level;				// 레벨
	public long 		i64Exp;					// 보상 경험치
	public long 		i64AllExp;				// 누적 경험치
	public long 		i64ItemUnique;			// 보상 아이템
	public int			i32ItemNum;				// 보상 아이템 갯수

	public TaskBonusReward()
	{
	}

	public void SetData(ValtaNix.NDataReader.Row tsRow)
	{
		tsRow.GetColumn(0, out i16Level);
		tsRow.GetColumn(1, out i64Exp);
		tsRow.GetColumn(2, out i64AllExp);
		tsRow.GetColumn(3, out i64ItemUnique);
		tsRow.GetColumn(4, out i32ItemNum);
	}
}
