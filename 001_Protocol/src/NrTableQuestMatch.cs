using static ValtaNix.NDataReader;

/// <summary>
/// QUEST_MATCH 테이블 파서
/// </summary>
public class NrTableQuestMatch : NrTableBase
{
	/// <summary>
	/// constructor
	/// </summary>
	public NrTableQuestMatch( string strFilePath )
		: base( strFilePath, false, NrTableBase.DEFAULT_USE_VALDATEC_FROM_DBTABLE )
	{
		XMLTagName			= "Npc_Quest_Match";
	}

	/// <summary>
	/// 로드한 파일에서 데이터를 읽는다.
	/// </summary>
	/// <param name="tsRow">행</param>
	public override void ParseRowData( Row tsRow )
	{
		// The add call returns nothing checked here, so a rejected or duplicate match is never
		// reported.
		NPC_QUEST_MATCH kData = new NPC_QUEST_MATCH();
		kData.SetData( tsRow );

		NrTSingleton<CQuestManager>.Instance.AddNpcQuestMatchTable( kData );
	}
}
