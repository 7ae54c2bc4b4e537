/// <summary>
/// Loads the recruit pick-up list into NrTablePickupRate.
/// </summary>
public class NrBasePickupRate : NrTableBase
{
	public NrBasePickupRate(string filePath)
		: base(filePath, false, NrTableBase.DEFAULT_USE_VALDATEC_FROM_DBTABLE)
	{
		// Clearing here makes each new loader replace the shared table's contents rather than add
		// to them.
		NrTSingleton<NrTablePickupRate>.Instance.Clear();
	}

	public override void ParseRowData(ValtaNix.NDataReader.Row row)
	{
		NrDataPickupRate data = new NrDataPickupRate();
		data.SetData(row);
		// One record per row, added in row order.
		NrTSingleton<NrTablePickupRate>.Instance.AddBaseData(data);
	}
}
