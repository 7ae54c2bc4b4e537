/*
 * Holds one task-bonus condition, read by fixed column index 0 to 7. NrTaskBonusMgr identifies it
 * by strTaskKey and bGrade, and compares i32TaskCount with the user's count and i16Level with the
 * character's level.
 */
using ValtaNix;

public class TaskBonusInfo
{
	public byte 		bGrade;					// 등급
	public string		strTaskKey;				// 태스크키
	public int 			i32TaskCount;			// 태스크 횟수
	public long 		i64ItemUnique;			// 보상 아이템
	public int			i32ItemNum;				// 보상 아이템 갯수
	public long 		i64Param;				// Parameter
	public short 		i16Level;				// 레벨제약
	public float		fExpRate;				// 경험치계산

	public TaskBonusInfo()
	{
		this.strTaskKey		= string.Empty;
	}

	public void SetData(ValtaNix.NDataReader.Row tsRow)
	{
		tsRow.GetColumn(0, out bGrade);
		tsRow.GetColumn(1, out strTaskKey);
		tsRow.GetColumn(2, out i32TaskCount);
		tsRow.GetColumn(3, out i64ItemUnique);
		tsRow.GetColumn(4, out i32ItemNum);
		tsRow.GetColumn(5, out i64Param);
		tsRow.GetColumn(6, out i16Level);
		tsRow.GetColumn(7, out fExpRate);
	}
}
