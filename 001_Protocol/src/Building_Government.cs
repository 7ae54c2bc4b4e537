/// <summary>
/// Holds one government-building row. SetData reads the columns in a fixed order into the public
/// fields, then looks up the display name in the text table.
/// </summary>
public class Building_Government : NrTableData
{
	public long		BD_Unique;
	public int		charkind;
	public int		LANG_TYPE;
	public string	LANG_IDX = string.Empty;
	public string	BUILDING_NAME = string.Empty;
	public byte		Gover_LEVEL;
	public long		Attack;
	public long		Defence;
	public long		Price;
	public int		RepairTroop;
	public string	BUNDLE = string.Empty;
	public string	IconFile = string.Empty;
	public short	IconIndex;

	public override void SetData(ValtaNix.NDataReader.Row tsRow)
	{
		int i=0;
		
		tsRow.GetColumn(i++, out BD_Unique);
		// Column 1 is skipped, so LANG_TYPE comes from column 2. Adding or removing a read here
		// shifts every later column.
		i++;

		// Set to 168 whatever the row holds.
		charkind	= 168;

		tsRow.GetColumn(i++, out LANG_TYPE);
		tsRow.GetColumn(i++, out LANG_IDX);		
		// The name is resolved once at load, so LANG_TYPE and LANG_IDX must be read before this
		// line.
		BUILDING_NAME = NrTSingleton<TableText>.Instance.GetText( LANG_TYPE, LANG_IDX );

		tsRow.GetColumn(i++, out Gover_LEVEL);
		tsRow.GetColumn(i++, out Attack);
		tsRow.GetColumn(i++, out Defence);
		tsRow.GetColumn(i++, out Price);
		tsRow.GetColumn(i++, out RepairTroop);
		tsRow.GetColumn(i++, out BUNDLE);
		tsRow.GetColumn(i++, out IconFile);
		tsRow.GetColumn(i++, out IconIndex);
	}
}
