/*
 * Loads activation-cost rows into NrTableSoldierActiVateManager. The manager is cleared when this
 * loader is constructed, so a reload starts empty, and a duplicate activation count keeps its
 * first row.
 */
using static ValtaNix.NDataReader;
using TsLibs;

public class NrTableSoldier_Activate_Info : NrTableBase
{
    public NrTableSoldier_Activate_Info(string a_strFilePath) : base(a_strFilePath, false, NrTableBase.DEFAULT_USE_VALDATEC_FROM_DBTABLE)
    {
        NrTSingleton<NrTableSoldierActiVateManager>.Instance.Clear_DataValue();
    }

    public override void ParseRowData(Row row)
    {
        Soldier_Activate_Info_Data data = new Soldier_Activate_Info_Data();
        data.SetData(row);
        NrTSingleton<NrTableSoldierActiVateManager>.Instance.Set_DataValue(data);
    }
}
