/*
 * Holds one military-hunt reward row for a dungeon section: level bounds, a daily battle limit,
 * clear counts, experience and an item grant. NrTableMilitaryhunt_Reward hands each parsed row to
 * the dungeon-section manager. CheckLevel then tests a player level against the bounds that
 * SetData stored.
 */
using ValtaNix;

public class MILITARYHUNT_REWARD : NrTableData
{
	public short dun_id;

	public byte sec_id;

	public byte military_action;

	public int military_sort;

	public int dun_explain;

	public int military_clearnum;

	public long military_clearexp;

	public long military_giveitemunique;

	public int military_giveitemnum;

	public int min_level;

	public int max_level;

	public long battle_success_exp;

	public short day_battle_limit;

	public int open_map;

	public MILITARYHUNT_REWARD()
	{
		this.Init();
	}

	public void Init()
	{
		this.dun_id = 0;
		this.sec_id = 0;
		this.military_action = 0;
		this.military_sort = 0;
		this.dun_explain = 0;
		this.military_clearnum = 0;
		this.military_clearexp = 0L;
		this.military_giveitemunique = 0L;
		this.military_giveitemnum = 0;
		this.min_level = 0;
		this.max_level = 0;
		this.day_battle_limit = 0;
		this.open_map = 0;
	}

	public override void SetData(NDataReader.Row tsRow)
	{
		this.Init();
		// Column 0 and columns 3 to 7 are not read.
		tsRow.GetColumn(1, out this.dun_id);
		tsRow.GetColumn(2, out this.sec_id);
		tsRow.GetColumn(8, out this.military_action);
		tsRow.GetColumn(9, out this.military_sort);
		tsRow.GetColumn(10, out this.dun_explain);
		tsRow.GetColumn(11, out this.military_clearnum);
		tsRow.GetColumn(12, out this.military_clearexp);
		tsRow.GetColumn(13, out this.military_giveitemunique);
		tsRow.GetColumn(14, out this.military_giveitemnum);
		tsRow.GetColumn(15, out this.min_level);
		tsRow.GetColumn(16, out this.max_level);
		// A missing or non-positive maximum becomes 999, which leaves the upper bound open. For
		// example, min 10 with max 0 gives a range of 10 to 999.
		if (this.max_level <= 0)
		{
			this.max_level = 999;
		}
		tsRow.GetColumn(17, out this.day_battle_limit);
		tsRow.GetColumn(18, out this.battle_success_exp);
		tsRow.GetColumn(19, out this.open_map);
	}

	public bool CheckLevel(int user_level)
	{
		// Both ends are inclusive: with min 10 and max 20, levels 10 and 20 pass and 21 fails.
		return user_level >= this.min_level && user_level <= this.max_level;
	}
}
