/*
 * Row type for the forge table and its loader. The loader empties the forge list in
 * GeneralStatValueManger on construction, then appends one row per table row for
 * Get_ForgeStatAddRate to search.
 */
using static ValtaNix.NDataReader;
using UnityEngine;

public class Forge_General_Stat_Value_Data : NrTableData
{
    public int POL;                  // 정치 스텟 값 
    public int ForgeAddRate;         // 정치 스텟 등급 증가


    public Forge_General_Stat_Value_Data()
    {
        Init();
    }

    public void Init()
    {
        POL = 0;
        ForgeAddRate = 0;
    }

    public override void SetData(Row row)
    {
        // Init zeroes both fields first, then columns 0 and 1 are read in order.
        Init();
        int iTmp = 0;

       
        row.GetColumn(iTmp++, out POL);
        row.GetColumn(iTmp++, out ForgeAddRate);
      
    }
}

public class NrTableForgeGeneralStatValue : NrTableBase
{
    public NrTableForgeGeneralStatValue(string a_strFilePath) : base(a_strFilePath, false, DEFAULT_USE_VALDATEC_FROM_DBTABLE)
    {
        NrTSingleton<GeneralStatValueManger>.Instance.Clear_ForgeStatDataValue();
    }

    public override void ParseRowData(Row row)
    {
        Forge_General_Stat_Value_Data data = new Forge_General_Stat_Value_Data();
        data.SetData(row);
        NrTSingleton<GeneralStatValueManger>.Instance.Set_AddForgeStatDataValue(data);
    }
}
