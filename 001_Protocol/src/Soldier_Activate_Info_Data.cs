/*
 * One activation row: the activation count from column 0 and the required gold from column 1. The
 * manager looks rows up by ACTIVATE_COUNT.
 */
using static ValtaNix.NDataReader;
using TsLibs;

public class Soldier_Activate_Info_Data : NrTableData
{
    public int ACTIVATE_COUNT;
    public int NEED_GOLD;

    public Soldier_Activate_Info_Data()
    {
        this.Init();
    }

    public void Init()
    {
        this.ACTIVATE_COUNT = 0;
        this.NEED_GOLD = 0;
    }

    public override void SetData(Row row)
    {
        this.Init();
        int column = 0;
        row.GetColumn(column++, out this.ACTIVATE_COUNT);
        row.GetColumn(column++, out this.NEED_GOLD);
    }
}
