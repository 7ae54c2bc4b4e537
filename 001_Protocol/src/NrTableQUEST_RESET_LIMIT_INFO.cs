/*
 * Builds quest reset limits per chapter from table rows. Each row names a chapter and a type, and
 * fills that type's slot in the chapter's reset, complete and chapter-start arrays. All three
 * arrays live in one entry held by CQuestManager, so several rows for one chapter merge into the
 * entry the manager returns for it.
 */
using static ValtaNix.NDataReader;


/// <summary>
/// quest_reset_limit_info 테이블 파서
/// </summary>
public class NrTableQUEST_RESET_LIMIT_INFO : NrTableBase
{
	/// <summary>
	/// constructor
	/// </summary>
	public NrTableQUEST_RESET_LIMIT_INFO( string strFilePath )
		: base( strFilePath, false, NrTableBase.DEFAULT_USE_VALDATEC_FROM_DBTABLE )
	{
		XMLTagName			= "quest_reset_limit_info";
	}


    /// <summary>
    /// 로드한 파일에서 데이터를 읽는다.
    /// </summary>
    /// <param name="tsRow">행</param>
	public override void ParseRowData( Row tsRow )
    {
        QUEST_RESET_LIMIT_INFO tsData = null;
        short sChapter = 0;
        tsRow.GetColumn( 0, out sChapter );        
        tsData = NrTSingleton<CQuestManager>.Instance.GetQuestResetLimitInfo(sChapter);

        // A chapter with no entry yet starts with 1 in slots 0 to 4 of all three arrays, so any
        // slot that no row fills keeps the value 1.
        if ( tsData == null )
        {
            tsData = new QUEST_RESET_LIMIT_INFO();
            tsData.i16Chapter = sChapter;
            tsData.i32IsReset[0] = 1;
            tsData.i32IsReset[1] = 1;
            tsData.i32IsReset[2] = 1;
            tsData.i32IsReset[3] = 1;
            tsData.i32IsReset[4] = 1;

            tsData.i32IsComplete[0] = 1;
            tsData.i32IsComplete[1] = 1;
            tsData.i32IsComplete[2] = 1;
            tsData.i32IsComplete[3] = 1;
            tsData.i32IsComplete[4] = 1;
            
            tsData.i32ChapterStart[0] = 1;
            tsData.i32ChapterStart[1] = 1;
            tsData.i32ChapterStart[2] = 1;
            tsData.i32ChapterStart[3] = 1;
            tsData.i32ChapterStart[4] = 1;
        }

        int iType = 0;
        tsRow.GetColumn( 1, out iType );
        // iType is 1-based, so type 3 writes slot 2; a type of 0 would index -1 and throw.
        tsRow.GetColumn( 2, out tsData.i32IsReset[iType - 1] );
        tsRow.GetColumn( 3, out tsData.i32IsComplete[iType - 1] );
        tsRow.GetColumn( 4, out tsData.i32ChapterStart[iType - 1] );
        NrTSingleton<CQuestManager>.Instance.AddQuestResetLimitInfo( tsData );        
    }
}
