using static ValtaNix.NDataReader;
using UnityEngine;

public class General_Stat_Value_Data : NrTableData
{
    public int STR;                // 무력 스텟 값
    public int ResourceSale1;      // 무력 스텟 자원 생산량 증가
    public int CMD;                // 통솔 스텟 값
    public int ResourceSale2;      // 통솔 스텟 자원 생산량 증가
    public int INT;                // 지력 스텟 값
    public int ResourceSale3;      // 지력 스텟 자원 생산량 증가
    public int POL;                // 정치 스텟 값
    public int ResourceSale4;      // 정치 스텟 자원 생산량 증가


    public General_Stat_Value_Data()
    {
        Init();
    }

    public void Init()
    {
        STR = 0;
        ResourceSale1 = 0;
        CMD = 0;
        ResourceSale2 = 0;
        INT = 0;
        ResourceSale3 = 0;
        POL = 0;
        ResourceSale4 = 0;
    }

    public override void SetData(Row row)
    {
        Init();
        int iTmp = 0;

       
        // Columns alternate a stat threshold and its resource bonus: STR, CMD, INT, then POL.
        row.GetColumn(iTmp++, out STR);                //무력 스탯 값
        row.GetColumn(iTmp++, out ResourceSale1);
        row.GetColumn(iTmp++, out CMD);
        row.GetColumn(iTmp++, out ResourceSale2);
        row.GetColumn(iTmp++, out INT);
        row.GetColumn(iTmp++, out ResourceSale3);
        row.GetColumn(iTmp++, out POL);
        row.GetColumn(iTmp++, out ResourceSale4);
    }
}

public class NrTableGeneralStatValue : NrTableBase
{
    public NrTableGeneralStatValue(string a_strFilePath) : base(a_strFilePath, false, DEFAULT_USE_VALDATEC_FROM_DBTABLE)
    {
        // Clears only the base stat list, leaving the add and forge lists loaded.
        NrTSingleton<GeneralStatValueManger>.Instance.Clear_StatDataValue();
    }

    public override void ParseRowData(Row row)
    {
        General_Stat_Value_Data data = new General_Stat_Value_Data();
        data.SetData(row);
        NrTSingleton<GeneralStatValueManger>.Instance.Set_StatDataValue(data);
    }
} 
