/*
 * Binds the "dungeon_eventmap_cardreward" table to User_Dungeon_Card records; each row goes to the
 * same manager through its card overload of Set_Value.
 */
using static ValtaNix.NDataReader;

public class NrTable_User_Dungeon_Card : NrTableBase
{
	public NrTable_User_Dungeon_Card( string a_strFilePath )
		: base( a_strFilePath, false, NrTableBase.DEFAULT_USE_VALDATEC_FROM_DBTABLE )
	{
		this.XMLTagName = "dungeon_eventmap_cardreward";
	}

	public override void ParseRowData( Row tsRow )
	{
		User_Dungeon_Card cData = new User_Dungeon_Card();
		cData.SetData( tsRow );
		NrTSingleton<NrTable_User_Dungeon_Manager>.Instance.Set_Value( cData );
	}
}
