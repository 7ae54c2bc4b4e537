/// <summary>
/// Holds one soldier speech row, read in column order. NrTableSoldierSpeech matches workType and
/// weaponType as bit masks, and uses textGroup with textKey to fetch the line from the text table.
/// </summary>
public class NrDataSoldierSpeech : NrTableData
{
	public enum eWorkType
	{
		all,
		fire,
		upgrade,
	}

	public int		id				= 0;
	public int		workType		= 0;
	/// <summary>
	/// Weapon type n matches bit 2^(n-1). For example, type 3 checks the value 4.
	/// </summary>
	public int		weaponType		= 0;
	public int		textGroup		= 0;
	public string	textKey			= null;
	
	// ------------------------------------------------------------
	// Constructor / Destructor
	// ------------------------------------------------------------	
	public NrDataSoldierSpeech() {}
	
	// ------------------------------------------------------------
	// Method
	// ------------------------------------------------------------
	public override void SetData(ValtaNix.NDataReader.Row row)
	{
		int i = 0;
		row.GetColumn(i++, out id);
		row.GetColumn(i++, out workType);
		row.GetColumn(i++, out weaponType);
		row.GetColumn(i++, out textGroup);
		row.GetColumn(i++, out textKey);
	}
}
