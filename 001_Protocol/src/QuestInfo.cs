using System;
using ValtaNix;

/// <summary>
/// One sort entry. The unique starts empty rather than null.
/// </summary>
public class QUEST_SORTID
    {
    public Int32 m_i32QuestSort; // 소팅정보
    /// <summary>
    /// Holds the unique as text even though it is numeric.
    /// </summary>
    public String m_strQuestUnique = String.Empty;   // DB에서 불러온 int형 문자열
    }

/// <summary>
/// One quest group record, built from a single table row by SetData.
/// </summary>
public class QUEST_GROUP_INFO
    {
    public Int32    m_i32QuestGroupUniuque;
    public Int16    m_i16QuestChapterUnique;
    public Int16    m_i16QuestPageUnique;
    public Int32    m_i32LangType;
    public String   m_strLangIdx = String.Empty;
    public Int32    m_i32PageSort;
    public Int32    m_i32QuestImportant;
    public Int16    m_i16IsReset;
    /// <summary>
    /// SetData fills indices 0 to 2 only, so 3 and 4 keep their default of zero.
    /// </summary>
    public Int64[]  m_i64QuestResetCost = new Int64[5];
    public String   m_CharCode = String.Empty;
    public Int32    m_i32MapIdx;//해당 퀘스트의 맵 인덱스
    public Int32    m_i32Mapsec;//해당 퀘스트의 맵 섹션
    public Int16    m_sMon_X;   //해당 퀘스트의 맵에 몬스터가 출현하는 x좌표
    public Int16    m_sMon_Y;   //해당 퀘스트의 맵에 몬스터가 출현하는 y좌표
    /// <summary>
    /// SetData leaves this field untouched.
    /// </summary>
    public Boolean  bIsLimit;  // 해당 퀘스트가 끝났는지 체크하는 변수.  limitday가 0이면 무제한

    /// <summary>
    /// Reads columns 0 to 13 by position, so the table's column order must match these indices.
    /// Calling it again overwrites every field it sets.
    /// </summary>
    public void SetData( NDataReader.Row tsRow )
        {
        tsRow.GetColumn( 0, out m_i32QuestGroupUniuque );
        tsRow.GetColumn( 1, out m_i16QuestChapterUnique );
        tsRow.GetColumn( 2, out m_i16QuestPageUnique );
        tsRow.GetColumn( 3, out m_i32PageSort );
        // Fixed here, not read from the row. The columns run straight from page sort (3) to
        // importance (4).
        m_i32LangType = 33;
        // Built from the group unique, so it must come after column 0 is read. For example, group
        // 1201 gives "Title_Group_1201".
        m_strLangIdx = string.Format( "Title_Group_{0}", m_i32QuestGroupUniuque );
        tsRow.GetColumn( 4, out m_i32QuestImportant );
        tsRow.GetColumn( 5, out m_i16IsReset );
        // Columns 6 to 8 map to reset cost slots 0 to 2 in order.
        tsRow.GetColumn( 6, out m_i64QuestResetCost[ 0 ] ); //세입                
        tsRow.GetColumn( 7, out m_i64QuestResetCost[ 1 ] ); //세출                
        tsRow.GetColumn( 8, out m_i64QuestResetCost[ 2 ] );

        // 해당 퀘스트의 목표 인물 - 퀘스트 목표가 여러명일 경우에는 문자열 형식으로 암.
        tsRow.GetColumn( 9, out m_CharCode );
        // Columns 10 to 13 give the map index, section and monster spawn X and Y.
        tsRow.GetColumn( 10, out m_i32MapIdx );
        tsRow.GetColumn( 11, out m_i32Mapsec);
        tsRow.GetColumn( 12, out m_sMon_X );
        tsRow.GetColumn( 13, out m_sMon_Y );
        }
    }
