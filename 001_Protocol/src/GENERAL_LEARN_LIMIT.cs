/*
 * Holds one learning-limit row per character kind and grade: attack, defence and magic-defence
 * caps, a rank point total, three stat values, a critical value and a sort key.
 * NrTableGeneralLearnLimit hands each parsed instance to the character-kind manager rather than to
 * the shared table store.
 */
using ValtaNix;

public class GENERAL_LEARN_LIMIT : NrTableData
{
	public int charkind;

	public int Grade;

	public int limit_base_att;

	public int limit_base_def;

	public int limit_base_magicdef;

	/// <summary>
	/// Read as a 64-bit value, unlike the other numeric fields.
	/// </summary>
	public long rank_point;

	public int command;

	public int strength;

	public int intelligence;

	public int collect_sort;

	public int m_nCritical;

	public GENERAL_LEARN_LIMIT()
	{
		this.SetTypeIndex(NrTableData.eResourceType.eRT_GENERALLEARNLIMIT);
		this.Init();
	}

	public void Init()
	{
		this.charkind = 0;
		this.Grade = 0;
		this.limit_base_att = 0;
		this.limit_base_def = 0;
		this.limit_base_magicdef = 0;
		this.rank_point = 0L;
		this.command = 0;
		this.strength = 0;
		this.intelligence = 0;
		this.collect_sort = 0;
		this.m_nCritical = 0;
	}

	public override void SetData(NDataReader.Row tsRow)
	{
		this.Init();
		tsRow.GetColumn(0, out this.charkind);
		tsRow.GetColumn(3, out this.Grade);
		tsRow.GetColumn(4, out this.limit_base_att);
		tsRow.GetColumn(5, out this.limit_base_def);
		tsRow.GetColumn(6, out this.limit_base_magicdef);
		tsRow.GetColumn(7, out this.rank_point);
		tsRow.GetColumn(8, out this.command);
		tsRow.GetColumn(9, out this.strength);
		tsRow.GetColumn(10, out this.intelligence);
		// Column 11 feeds m_nCritical and column 12 feeds collect_sort, the reverse of their
		// declaration order.
		tsRow.GetColumn(11, out this.m_nCritical);
		tsRow.GetColumn(12, out this.collect_sort);
	}
}
