using static ValtaNix.NDataReader;

/// <summary>
/// QUEST_DLG_INFO 테이블 파서: each row one line of a quest dialogue, handed to the game
/// (Set_Quest_Dialog_Info: the quest manager's dialogues and the NPCs they name).
/// </summary>
public class NrTableQuestDlg : NrTableBase
{
	public NrTableQuestDlg( string strFilePath )
		: base( strFilePath, false, NrTableBase.DEFAULT_USE_VALDATEC_FROM_DBTABLE )
	{
		XMLTagName			= "Quest_Dialog";
	}

	public override void ParseRowData( Row tsRow )
	{
		QUEST_DLG_INFO kData = new QUEST_DLG_INFO();
		kData.SetData( tsRow );

		GameMessage.MsgHandler.Handle( "Set_Quest_Dialog_Info", kData );
	}
}
