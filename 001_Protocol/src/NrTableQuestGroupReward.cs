/*
 * Turns each quest group reward row into a QUEST_GROUP_REWARD_TEMP, which reads its own columns
 * through SetData, and registers it with CQuestManager.
 */
using static ValtaNix.NDataReader;

/// <summary>
/// QUEST_GROUP_REWARD_TEMP 테이블 파서
/// </summary>
public class NrTableQuestGroupReward : NrTableBase
{
	/// <summary>
	/// constructor
	/// </summary>
	public NrTableQuestGroupReward( string strFilePath )
		: base( strFilePath, false, NrTableBase.DEFAULT_USE_VALDATEC_FROM_DBTABLE )
    {
        XMLTagName = "Group_Reward";
    }

    
    /// <summary>
    /// 로드한 파일에서 데이터를 읽는다.
    /// </summary>
    /// <param name="tsRow">행</param>
	public override void ParseRowData( Row tsRow )
    {
        QUEST_GROUP_REWARD_TEMP kData = new QUEST_GROUP_REWARD_TEMP();
        kData.SetData( tsRow );

        bool bResult = NrTSingleton<CQuestManager>.Instance.AddQuestGroupReward( kData );
        // If the manager rejects the add, an Alert message reports the group unique, and the row
        // is not retried.
        if ( bResult == false )
        {
            string strMessage = "QUEST_GROUP_REWARD_TEMP! - kData.i32GroupUnique = " + kData.i32GroupUnique;
            GameMessage.MsgHandler.Handle( "Alert", strMessage );
        }
    }
}
