/*
 * Parses soldier_detail rows; the new Base_Soldier only carries the call, because
 * Set_Soldier_Detail writes the stats into the already registered soldier of that kind.
 */
using TsLibs;
using UnityEngine;

public class NrSoldier_Detail : NrTableBase
{
    public NrSoldier_Detail(string a_strFilePath) : base(a_strFilePath, false, NrTableBase.DEFAULT_USE_VALDATEC_FROM_DBTABLE)
    {
        base.XMLTagName = "Soldier/soldier_detail";
    }

    public override void ParseRowData(ValtaNix.NDataReader.Row a_cDateReader)
    {
        Base_Soldier soldier = new Base_Soldier();
        soldier.Set_Soldier_Detail(a_cDateReader);
    }
}
