/*
 * Holds one row of the guild building build-info table. SetData copies the row's columns into the
 * public fields strictly by position, so the column order in the source table must match the read
 * order here.
 */
using static ValtaNix.NDataReader;

/// <summary>
/// 데이터 클래스
/// </summary>
public class NrDataGuildBuildingBuildInfo : NrTableData
{
    /// <summary>
    /// Together with m_nGB_Level, this is the key NrTableGuildBuildingBuildInfo stores entries
    /// under. Its value divided by 100 gives the group that GetBuildingCount compares.
    /// </summary>
    public int m_nGB_Idx;
    /// <summary>
    /// This text type and the key below are passed to TableText.GetText to produce the building
    /// name.
    /// </summary>
    public int m_nGBName_Type;
    public string m_strGBName_Key;
    public int m_nGB_Level;
    public int m_nBD_Time;
    public int m_nBD_HPBase;
    public int m_nBD_HPMax;
    public int m_nBD_Time_ProgressSec;
    public int m_nBD_RepairTime_ProgressSec;
    public int m_nNeedGuildPerson;
    public long m_nNeedGuildPoint;
    public int m_nNeedGuildSkillGrade;
    public int m_nBDNumber;
    public int m_nBD_IdxCondition;
    public int m_nBD_Parent_IDX;
    public int m_nBD_NumCondition;
    public int m_nBD_LevelCondition;
    public int m_nNeedGold;
    public string m_strPath_Image_Build;
    public string m_strPath_Icon_128;
    public string m_strPath_Icon_512;
    public string m_strPath_Image_Building;

    public NrDataGuildBuildingBuildInfo() { }

    public override void SetData(Row row)
    {
        int index = 0;
        
        row.GetColumn( index++, out m_nGB_Idx );
        // Column 1 is passed over without being read. Dropping this increment would shift every
        // later field one column left.
        index++;
        row.GetColumn( index++, out m_nGBName_Type );
        row.GetColumn( index++, out m_strGBName_Key );
        row.GetColumn( index++, out m_nGB_Level );
        row.GetColumn( index++, out m_nBD_Time );
        row.GetColumn( index++, out m_nBD_HPBase );
        row.GetColumn( index++, out m_nBD_HPMax );
        row.GetColumn( index++, out m_nBD_Time_ProgressSec );
        row.GetColumn( index++, out m_nBD_RepairTime_ProgressSec );
        row.GetColumn( index++, out m_nNeedGuildPerson );
        // Column 11 is read into a long, so this call uses the long overload of GetColumn.
        row.GetColumn( index++, out m_nNeedGuildPoint );
        row.GetColumn( index++, out m_nNeedGuildSkillGrade );
        row.GetColumn( index++, out m_nBDNumber );
        row.GetColumn( index++, out m_nBD_IdxCondition );
        row.GetColumn( index++, out m_nBD_Parent_IDX );
        row.GetColumn( index++, out m_nBD_NumCondition );
        row.GetColumn( index++, out m_nBD_LevelCondition );
        row.GetColumn( index++, out m_nNeedGold );
        row.GetColumn( index++, out m_strPath_Image_Build );
        row.GetColumn( index++, out m_strPath_Icon_128 );
        row.GetColumn( index++, out m_strPath_Icon_512 );
        row.GetColumn( index++, out m_strPath_Image_Building );
    }
}
