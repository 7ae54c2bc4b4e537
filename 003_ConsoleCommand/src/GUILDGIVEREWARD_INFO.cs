/*
 * Holds one row of the guild gift reward table: an id, a gift score and three item/count pairs,
 * which SetData reads in column order after clearing fields through Init.
 */
using UnityEngine;


public class GUILDGIVEREWARD_INFO : NrTableData
{
	public static short GUILDRANKMAX = 3;

	public int valdatecUnique;											// 길드선물보상테이블고유번호
	public long giveScore;											// 길드선물포인트
	public long[] itemUnique = new long[GUILDRANKMAX];				// 아이템기획고유번호(3개)
	public int[] itemNum = new int[GUILDRANKMAX];					// 아이템 수(3개)

	/// <summary>
	/// 데이터 초기화
	/// </summary>
	public GUILDGIVEREWARD_INFO()
	{
		Init();
	}

	/// <summary>
	/// 데이터 초기화
	/// </summary>
	public void Init()
	{
		valdatecUnique = 0;
		giveScore = 0;
		for (int i = 0; i < GUILDRANKMAX; i++) {
			itemUnique[i] = 0;
			itemNum [i] = 0;
		}
	}

	public override void SetData(ValtaNix.NDataReader.Row tsRow)
	{
		Init();
		int columnNo = 0;

		tsRow.GetColumn(columnNo++, out valdatecUnique);
		tsRow.GetColumn(columnNo++, out giveScore);
		for (int i = 0; i < GUILDRANKMAX; i++) {
			tsRow.GetColumn (columnNo++, out itemUnique [i]);
			// Skips one column between each item id and its count, so a row spans columns 0 to 10.
			columnNo++;
			tsRow.GetColumn (columnNo++, out itemNum [i]);
		}
	}
}
