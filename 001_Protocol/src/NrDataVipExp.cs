/// <summary>
/// One VIP level row; GetLevel treats exp as the amount needed to reach level.
/// </summary>
public class NrDataVipExp : NrTableData
{
	public int	level;
	public long exp;

	public NrDataVipExp() {}

	public override void SetData(ValtaNix.NDataReader.Row row)
	{
		int i = 0;
		row.GetColumn(i++, out level);
		row.GetColumn(i++, out exp);
	}
}
