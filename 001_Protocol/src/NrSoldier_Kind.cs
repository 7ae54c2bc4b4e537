/*
 * Parses soldier_kind rows; each row becomes a new Base_Soldier registered by its kind, which the
 * soldier_detail rows then require to exist.
 */
using TsLibs;
using UnityEngine;

public class NrSoldier_Kind : NrTableBase
{
    public NrSoldier_Kind(string a_strFilePath) : base(a_strFilePath, false, NrTableBase.DEFAULT_USE_VALDATEC_FROM_DBTABLE)
    {
        base.XMLTagName = "Soldier/soldier_kind";
    }

    public override void ParseRowData(ValtaNix.NDataReader.Row a_cDateReader)
    {
        Base_Soldier soldier = new Base_Soldier();
        soldier.Set_Soldier_Kind(a_cDateReader);
        Base_Soldier_Manager.Get_Instance().Add_value(soldier);
    }
}
