/// <summary>
/// One VIP daily row: a day number and its experience.
/// </summary>
public class NrDataVipDaily : NrTableData
{
	public int	day;
	public long exp;

	public NrDataVipDaily() {}

	public override void SetData(ValtaNix.NDataReader.Row row)
	{
		int i = 0;
		row.GetColumn(i++, out day);
		row.GetColumn(i++, out exp);
	}
}
