/*
 * Holds one row of the guild building kind table; SetData reads the columns into the fields by
 * position.
 */
using static ValtaNix.NDataReader;

/// <summary>
/// 데이터 클래스
/// </summary>
public class NrDataGuildBuildingKind : NrTableData
{
    /// <summary>
    /// This is the key of NrTableGuildBuildingKind. GetBuildingName passes the name type and key
    /// below to TableText.GetText.
    /// </summary>
    public int m_nGB_Idx;
    public int m_nGBName_Type;
    public string m_strGBName_Key;
    public int m_nFunctionType;
    public int m_nBuildingNum;
    public int m_nBD_Cell_Size;
    public int m_nFunction_Cell_Size;
    public int m_nExplain_LangType;
    public string m_strExplain_LangTextKey;
    public int m_nDetailExplain_LangType;
    public string m_strDetailExplain_LangTextKey;

    public NrDataGuildBuildingKind() { }

    public override void SetData(Row row)
    {
        int index = 0;

        row.GetColumn( index++, out m_nGB_Idx );
        row.GetColumn( index++, out m_nGBName_Type );
        row.GetColumn( index++, out m_strGBName_Key );
        // Columns 3 and 4 are skipped unread, so the function type comes from column 5 and the
        // last explanation key from column 12.
        index++;
        index++;
        row.GetColumn( index++, out m_nFunctionType );
        row.GetColumn( index++, out m_nBuildingNum );
        row.GetColumn( index++, out m_nBD_Cell_Size );
        row.GetColumn( index++, out m_nFunction_Cell_Size );
        row.GetColumn( index++, out m_nExplain_LangType );
        row.GetColumn( index++, out m_strExplain_LangTextKey );
        row.GetColumn( index++, out m_nDetailExplain_LangType );
        row.GetColumn( index++, out m_strDetailExplain_LangTextKey );
    }   
}
