using ValtaNix;

/// <summary>
/// One event of the event schedule: its index, its code, the keys of its title and explanation
/// texts (in the "Interface" group) and the bundle of its banner.
/// </summary>
public class EventScheduleInfo : NrTableData
{
	public int IDX;
	public string EventCode = string.Empty;
	public string TitleTextKey = string.Empty;
	public string DetailTextKey = string.Empty;
	public string BundlePath = string.Empty;

	/// <summary>
	/// Columns: index, code, title key, explanation key, banner bundle.
	/// </summary>
	public override void SetData(NDataReader.Row row)
	{
		int i = 0;
		row.GetColumn(i++, out IDX);
		row.GetColumn(i++, out EventCode);
		row.GetColumn(i++, out TitleTextKey);
		row.GetColumn(i++, out DetailTextKey);
		row.GetColumn(i++, out BundlePath);
	}
}
