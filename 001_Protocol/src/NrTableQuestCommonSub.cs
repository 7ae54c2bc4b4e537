/*
 * Attaches up to three sub-conditions to quests already registered in CQuestManager. Column 0
 * names the quest by its unique string, and the next nine columns fill three entries of code,
 * parameter and parameter value. Rows whose quest is not found are skipped without any message.
 */
using static ValtaNix.NDataReader;


/// <summary>
/// QUEST_COMMON_SUB 테이블 파서
/// </summary>
public class NrTableQuestCommonSub : NrTableBase
{
	/// <summary>
	/// constructor
	/// </summary>
	public NrTableQuestCommonSub( string strFilePath )
		: base( strFilePath, false, NrTableBase.DEFAULT_USE_VALDATEC_FROM_DBTABLE )
	{
		XMLTagName			= "Quest_Sub";
	}

	/// <summary>
	/// 로드한 파일에서 데이터를 읽는다.
	/// </summary>
	/// <param name="tsRow">행</param>
	public override void ParseRowData( Row tsRow )
    {
        string strQuestUnique = string.Empty;
        tsRow.GetColumn( 0, out strQuestUnique );

        CQuest kQuest = NrTSingleton<CQuestManager>.Instance.GetQuestByQuestUnique( strQuestUnique );

        if ( kQuest != null )
        {
            // Fresh objects replace all three slots, so a later row for the same quest overwrites
            // every value from an earlier one.
            kQuest.GetQuestCommon().kQuestCommonSub[0] = new QUEST_COMMON_SUB();
            kQuest.GetQuestCommon().kQuestCommonSub[1] = new QUEST_COMMON_SUB();
            kQuest.GetQuestCommon().kQuestCommonSub[2] = new QUEST_COMMON_SUB();

            // Slot n reads columns 3n+1 to 3n+3; for example, slot 2 takes columns 7, 8 and 9.
            tsRow.GetColumn( 1, out kQuest.GetQuestCommon().kQuestCommonSub[0].i32Code );
            tsRow.GetColumn( 2, out kQuest.GetQuestCommon().kQuestCommonSub[0].i64Param );
            tsRow.GetColumn( 3, out kQuest.GetQuestCommon().kQuestCommonSub[0].i64ParamVAl );

            tsRow.GetColumn( 4, out kQuest.GetQuestCommon().kQuestCommonSub[1].i32Code );
            tsRow.GetColumn( 5, out kQuest.GetQuestCommon().kQuestCommonSub[1].i64Param );
            tsRow.GetColumn( 6, out kQuest.GetQuestCommon().kQuestCommonSub[1].i64ParamVAl );

            tsRow.GetColumn( 7, out kQuest.GetQuestCommon().kQuestCommonSub[2].i32Code );
            tsRow.GetColumn( 8, out kQuest.GetQuestCommon().kQuestCommonSub[2].i64Param );
            tsRow.GetColumn( 9, out kQuest.GetQuestCommon().kQuestCommonSub[2].i64ParamVAl );            
        }

    }
}
