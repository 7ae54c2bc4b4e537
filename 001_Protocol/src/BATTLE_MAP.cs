using ValtaNix;

/// <summary>
/// One battle map: its id and the path of its scene bundle on mobile.
/// </summary>
public class BATTLE_MAP : NrTableData
{
	public int MAP_ID;
	public string MOBILE_BUNDLE_PATH = string.Empty;

	/// <summary>
	/// Columns: map id, mobile bundle path.
	/// </summary>
	public override void SetData(NDataReader.Row tsRow)
	{
		tsRow.GetColumn(0, out MAP_ID);
		tsRow.GetColumn(1, out MOBILE_BUNDLE_PATH);
	}
}
