/*
 * Holds one row of the guild warehouse table, which SetData reads in column order and its table
 * keys by m_nResourceType.
 */
using static ValtaNix.NDataReader;

/// <summary>
/// 데이터 클래스
/// </summary>
public class NrDataGuildBuildingWareHouse : NrTableData
{
    public long m_nResourceType;
    public int m_nTransportNum_Max;
    public int m_nResourceNum_Value;
    public int m_nGoldCost;

    public NrDataGuildBuildingWareHouse() { }

    public override void SetData(Row row)
    {
        int index = 0;

        row.GetColumn(index++, out m_nResourceType);
        // Column 1 is skipped, so reading resumes at column 2.
        index++;
        row.GetColumn(index++, out m_nTransportNum_Max);
        row.GetColumn(index++, out m_nResourceNum_Value);
        row.GetColumn(index++, out m_nGoldCost);
    }
}
