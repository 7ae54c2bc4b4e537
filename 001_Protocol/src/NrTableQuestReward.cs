/*
 * Parses each quest reward row into a QEUST_REWARD_ITEM through its own SetData and hands it to
 * CQuestManager.
 */
using static ValtaNix.NDataReader;

/// <summary>
/// QUEST_REWARD 테이블 파서
/// </summary>
public class NrTableQuestReward : NrTableBase
{
	/// <summary>
	/// constructor
	/// </summary>
	public NrTableQuestReward( string strFilePath )
		: base( strFilePath, false, NrTableBase.DEFAULT_USE_VALDATEC_FROM_DBTABLE )
	{
		XMLTagName			= "Quest_Reward";
	}


    /// <summary>
    /// 로드한 파일에서 데이터를 읽는다.
    /// </summary>
    /// <param name="tsRow">행</param>
	public override void ParseRowData( Row tsRow )
    {
        QEUST_REWARD_ITEM kData = new QEUST_REWARD_ITEM();
        kData.SetData( tsRow );

        bool bResult = NrTSingleton<CQuestManager>.Instance.AddQuestReward( kData );
        // When the manager refuses the item, an Alert message names the quest's unique string and
        // the method returns normally.
        if( bResult == false )
        {
            string strMessage = "QEUST_REWARD_ITEM! - kData.strQuestUnique = " + kData.strQuestUnique;
            GameMessage.MsgHandler.Handle( "Alert", strMessage );
        }
    }
}
