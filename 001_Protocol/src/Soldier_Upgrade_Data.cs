/*
 * One soldier upgrade row, read in order from column 0 with column 1 skipped. The kind is 0,
 * building level 2, the four resource counts 3 to 6, make time 7, country 8, building id 9, the
 * two need states 10 and 11, and the rate 12.
 */
using static ValtaNix.NDataReader;

public class Soldier_Upgrade_Data : NrTableData
{
    public int BD_LV;
    public long MAKE_TIME;
    public int NEED_COOPER;
    public int NEED_IRON;
    public int NEED_RICE;
    public int NEED_WOOD;
    public int SOL_KIND;
    public short m_i16Country;
    public int m_i32Build_Unique;
    public int m_i32Upgrade_Rate;
    public short[] m_i16NeedState;

    public Soldier_Upgrade_Data()
    {
        // The need-state array has exactly two slots and must exist before SetData, which writes
        // into slots 0 and 1 directly.
        this.m_i16NeedState = new short[2];
        this.Init();
    }

    public void Init()
    {
        this.SOL_KIND = 0;
        this.BD_LV = 0;
        this.NEED_RICE = 0;
        this.NEED_WOOD = 0;
        this.NEED_COOPER = 0;
        this.NEED_IRON = 0;
        this.MAKE_TIME = 0L;
    }

    public override void SetData(Row row)
    {
        this.Init();
        int column = 0;
        row.GetColumn(column++, out this.SOL_KIND);
        column++;
        row.GetColumn(column++, out this.BD_LV);
        row.GetColumn(column++, out this.NEED_RICE);
        row.GetColumn(column++, out this.NEED_WOOD);
        row.GetColumn(column++, out this.NEED_COOPER);
        row.GetColumn(column++, out this.NEED_IRON);
        row.GetColumn(column++, out this.MAKE_TIME);
        row.GetColumn(column++, out this.m_i16Country);
        row.GetColumn(column++, out this.m_i32Build_Unique);
        row.GetColumn(column++, out this.m_i16NeedState[0]);
        row.GetColumn(column++, out this.m_i16NeedState[1]);
        row.GetColumn(column++, out this.m_i32Upgrade_Rate);
    }
}
