using Protocol;
using static ValtaNix.NDataReader;

/// <summary>
/// QUEST 테이블 파서: each row one quest (QUEST_COMMON), registered with the quest manager in its
/// group, so the group table loads first. Once all are in, each group's quests are put in their
/// order (CQuestManager.SortingQuestInGroup).
/// </summary>
public class NrTableQuest : NrTableBase
{
	public NrTableQuest( string strFilePath )
		: base( strFilePath, false, NrTableBase.DEFAULT_USE_VALDATEC_FROM_DBTABLE )
	{
		XMLTagName			= "Quest";
	}

	public override void ParseRowData( Row tsRow )
	{
		QUEST_COMMON kData = new QUEST_COMMON();
		kData.SetData( tsRow );

		bool bResult = NrTSingleton<CQuestManager>.Instance.AddQuest( kData );
		if ( bResult == false )
		{
			TsLog.LogWarning( "Quest Error! - kData.strQuestUnique = " + kData.strQuestUnique );
		}
	}

	public override void Finish()
	{
		NrTSingleton<CQuestManager>.Instance.SortingQuestInGroup();
	}
}
