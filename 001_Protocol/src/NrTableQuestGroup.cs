using static ValtaNix.NDataReader;

/// <summary>
/// QUEST_GROUP 테이블 파서
/// </summary>
public class NrTableQuestGroup : NrTableBase
{
	/// <summary>
	/// constructor
	/// </summary>
	public NrTableQuestGroup( string strFilePath )
		: base( strFilePath, false, NrTableBase.DEFAULT_USE_VALDATEC_FROM_DBTABLE )
	{
		XMLTagName			= "QuestGroup";
	}

	/// <summary>
	/// 로드한 파일에서 데이터를 읽는다.
	/// </summary>
	/// <param name="tsRow">행</param>
	public override void ParseRowData( Row tsRow )
	{
		// SetData reads the whole row; this class does not touch column order.
		QUEST_GROUP_INFO kData = new QUEST_GROUP_INFO();
		kData.SetData( tsRow );

		bool bResult = NrTSingleton<CQuestManager>.Instance.AddQuestGroupInfo( kData );
		// A refused group is only logged as a warning and loading goes on.
		if ( bResult == false )
		{
			TsLog.LogWarning( "QuestGroup Error! - kData.m_i32QuestGroupUniuque = " + kData.m_i32QuestGroupUniuque );
		}
	}
}
