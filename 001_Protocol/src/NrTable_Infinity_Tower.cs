/*
 * Binds the "dungeon_toi" table to Infinity_Tower records: each row is filled by SetData and
 * stored in the singleton manager under its unique.
 */
using static ValtaNix.NDataReader;

public class NrTable_Infinity_Tower : NrTableBase
{
	public NrTable_Infinity_Tower( string a_strFilePath )
		: base( a_strFilePath, false, NrTableBase.DEFAULT_USE_VALDATEC_FROM_DBTABLE )
	{
		this.XMLTagName = "dungeon_toi";
	}

	public override void ParseRowData( Row tsRow )
	{
		Infinity_Tower cData = new Infinity_Tower();
		cData.SetData( tsRow );
		NrTSingleton<NrTable_Infinity_Tower_Manager>.Instance.Set_Value( cData );
	}
}
