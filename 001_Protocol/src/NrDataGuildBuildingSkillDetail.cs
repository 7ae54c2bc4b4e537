/*
 * Holds one row of the guild building skill detail table, which SetData reads in column order and
 * its table keys by m_nBuffKind.
 */
using static ValtaNix.NDataReader;

/// <summary>
/// 데이터 클래스
/// </summary>
public class NrDataGuildBuildingSkillDetail : NrTableData
{
    public int m_nBuffKind;
    public int m_nParamType;
    public int m_nParamValue;
    public string m_strPath_Icon;

    public NrDataGuildBuildingSkillDetail() { }

    public override void SetData(Row row)
    {
        int index = 0;

        row.GetColumn( index++, out m_nBuffKind );
        // Columns 1 and 2 are skipped unread.
        index++;
        index++;
        row.GetColumn( index++, out m_nParamType );
        row.GetColumn( index++, out m_nParamValue );
        row.GetColumn( index++, out m_strPath_Icon );
    }
}
