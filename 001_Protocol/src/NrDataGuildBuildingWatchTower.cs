/*
 * Holds one row of the watch tower table, which SetData reads in column order.
 */
using static ValtaNix.NDataReader;

/// <summary>
/// 데이터 클래스
/// </summary>
public class NrDataGuildBuildingWatchTower : NrTableData
{
    public int m_nGBUnique;
    public int m_nGBLevel;
    public int m_nSolKill_Min;
    public int m_nSolKill_Max;

    public NrDataGuildBuildingWatchTower() { }

    public override void SetData(Row row)
    {
        int index = 0;

        row.GetColumn( index++, out m_nGBUnique );
        // Column 1 is skipped. The table keys on the level from column 2, not on m_nGBUnique.
        index++;
        row.GetColumn( index++, out m_nGBLevel );
        row.GetColumn( index++, out m_nSolKill_Min );
        row.GetColumn( index++, out m_nSolKill_Max );
    }
}
