/// <summary>
/// Holds one table row of pickup-rate data, filled by SetData reading columns in fixed order into
/// its public fields.
/// </summary>
public class NrDataPickupRate : NrTableData
{
	public int index;	
	public long charKind;      
	public string charname;
	public int grade;
	public int slotcnt;

	public NrDataPickupRate()
	{
		Init();
	}

	public void Init()
	{

	}

	public override void SetData(ValtaNix.NDataReader.Row row)
	{
		int num = 0;
		row.GetColumn(num++, out index);
		row.GetColumn(num++, out charKind);
		// Advances past the third column without reading it, so grade and slotcnt come from the
		// fourth and fifth.
		num++;
		row.GetColumn(num++, out grade);
		row.GetColumn(num++, out slotcnt);
	}
}
