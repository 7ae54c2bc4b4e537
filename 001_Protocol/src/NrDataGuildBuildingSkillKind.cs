/*
 * Holds one row of the guild building skill kind table. SetData reads five consecutive columns, 0
 * to 4, with none skipped, and the table keys the row on m_nParamType.
 */
using static ValtaNix.NDataReader;

/// <summary>
/// 데이터 클래스
/// </summary>
public class NrDataGuildBuildingSkillKind : NrTableData
{
    public int m_nParamType;
    public int m_nLangType;
    public string m_strLangIdx;
    public int m_nExplain_LangType;
    public string m_strExplain_LangIdx;

    public NrDataGuildBuildingSkillKind() { }

    public override void SetData(Row row)
    {
        int index = 0;

        row.GetColumn( index++, out m_nParamType );
        row.GetColumn( index++, out m_nLangType );
        row.GetColumn( index++, out m_strLangIdx );
        row.GetColumn( index++, out m_nExplain_LangType );
        row.GetColumn( index++, out m_strExplain_LangIdx );
    }
}
