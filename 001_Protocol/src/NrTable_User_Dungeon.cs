/*
 * Binds the "dungeon_eventmap" table to User_Dungeon records, each row parsed by SetData and
 * handed to the dungeon manager's Set_Value.
 */
using static ValtaNix.NDataReader;

public class NrTable_User_Dungeon : NrTableBase
{
	public NrTable_User_Dungeon( string a_strFilePath )
		: base( a_strFilePath, false, NrTableBase.DEFAULT_USE_VALDATEC_FROM_DBTABLE )
	{
		this.XMLTagName = "dungeon_eventmap";
	}

	public override void ParseRowData( Row tsRow )
	{
		User_Dungeon cData = new User_Dungeon();
		cData.SetData( tsRow );
		NrTSingleton<NrTable_User_Dungeon_Manager>.Instance.Set_Value( cData );
	}
}
