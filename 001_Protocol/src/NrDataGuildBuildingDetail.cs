/*
 * Holds one row of the guild building detail table, which SetData reads strictly by column
 * position.
 */
using static ValtaNix.NDataReader;

/// <summary>
/// 데이터 클래스
/// </summary>
public class NrDataGuildBuildingDetail : NrTableData
{
    /// <summary>
    /// These sizes fix how many consecutive columns each buff loop consumes. Changing either one
    /// shifts every column read after it.
    /// </summary>
    private const int BUFF_ARRAY_MAX            = 4;
    private const int ATTACK_TOWER_BUFF_ARRAY_MAX = 2;

    public int m_nGBIdx;
    public int m_nGBLevel;
    public long m_nResourceType;
    public int m_nResourceNum;
    public int m_nResource_SpeedBuff;
    public int m_nProtect_Resource_Rice;
    public int m_nProtect_Resource_Wood;
    public int m_nProtect_Resource_Copper;
    public int m_nProtect_Resource_Iron;
    /// <summary>
    /// The arrays are allocated at construction so SetData can write each element through out.
    /// </summary>
    public int[] m_arrGBBuff = new int[BUFF_ARRAY_MAX];
    public int[] m_arrGBAttackTowerBuff = new int[ATTACK_TOWER_BUFF_ARRAY_MAX];

    public NrDataGuildBuildingDetail() { }

    public override void SetData(Row row)
    {
        int index = 0;
        
        row.GetColumn( index++, out m_nGBIdx );
        // Column 1 is skipped, so the level comes from column 2.
        index++;
        row.GetColumn( index++, out m_nGBLevel );

        for (int i = 0; i < BUFF_ARRAY_MAX; ++i)
        {
            row.GetColumn(index++, out m_arrGBBuff[i]);
        }

        for (int i = 0; i < ATTACK_TOWER_BUFF_ARRAY_MAX; ++i)
        {
            row.GetColumn(index++, out m_arrGBAttackTowerBuff[i]);
        }

        // With four buff columns and two attack tower buff columns at 3 to 8, the resource type
        // lands at column 9 and is read as a long.
        row.GetColumn(index++, out m_nResourceType);
        row.GetColumn(index++, out m_nResourceNum);
        row.GetColumn(index++, out m_nResource_SpeedBuff);
        row.GetColumn(index++, out m_nProtect_Resource_Rice);
        row.GetColumn(index++, out m_nProtect_Resource_Wood);
        row.GetColumn(index++, out m_nProtect_Resource_Copper);
        row.GetColumn(index++, out m_nProtect_Resource_Iron);
    }
}
