/*
 * Loads soldier upgrade rows into NrTableSoldierUpgradeManager's single instance. The manager is
 * cleared when this loader is constructed, so a reload replaces the old entries instead of adding
 * to them.
 */
using static ValtaNix.NDataReader;
using TsLibs;

public class NrTableSoldierUpgrade : NrTableBase
{
    public NrTableSoldierUpgrade(string a_strFilePath) : base(a_strFilePath, false, NrTableBase.DEFAULT_USE_VALDATEC_FROM_DBTABLE)
    {
        NrTSingleton<NrTableSoldierUpgradeManager>.Instance.Clear_DataValue();
    }

    public override void ParseRowData(Row row)
    {
        Soldier_Upgrade_Data data = new Soldier_Upgrade_Data();
        data.SetData(row);
        NrTSingleton<NrTableSoldierUpgradeManager>.Instance.Set_DataValue(data);
    }
}
