/*
 * Holds one general row under the character-NPC resource type: a kind, a grade, four stat numbers
 * and a level.
 */
using ValtaNix;

public class GENERAL_INFO_TABLE : NrTableData
{
	public int CHARKIND;

	public int Grade;

	public int CMD;

	public int STR;

	public int INT;

	public int POL;

	public int LV;

	public GENERAL_INFO_TABLE()
	{
		this.SetTypeIndex(NrTableData.eResourceType.eRT_CHARNPC_INFO);
		this.Init();
	}

	public void Init()
	{
		this.CHARKIND = 0;
		this.Grade = 0;
		this.CMD = 0;
		this.STR = 0;
		this.INT = 0;
		this.POL = 0;
		this.LV = 0;
	}

	public override void SetData(NDataReader.Row tsRow)
	{
		this.Init();
		tsRow.GetColumn(0, out this.CHARKIND);
		// Column 1 is skipped, and the grade and stat values come from columns 2 to 7 in
		// declaration order.
		tsRow.GetColumn(2, out this.Grade);
		tsRow.GetColumn(3, out this.CMD);
		tsRow.GetColumn(4, out this.STR);
		tsRow.GetColumn(5, out this.INT);
		tsRow.GetColumn(6, out this.POL);
		tsRow.GetColumn(7, out this.LV);
	}
}
