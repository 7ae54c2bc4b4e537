using static ValtaNix.NDataReader;
using UnityEngine;

public class General_AddStat_Value_Data : NrTableData
{
    public int CMD_STR;            // 통솔, 무력 스텟 값
    public int ResourceSale1;      // 통솔, 무력 스텟 자원 생산량 증가
    public int CMD_INT;            // 통솔, 지력 스텟 값
    public int ResourceSale2;      // 통솔, 지력 스텟 자원 생산량 증가
    public int INT_POL;            // 지력, 정치 스텟 값
    public int ResourceSale3;      // 지력, 정치 스텟 자원 생산량 증가


    public General_AddStat_Value_Data()
    {
        Init();
    }

    public void Init()
    {
        CMD_STR = 0;
        ResourceSale1 = 0;
        CMD_INT = 0;
        ResourceSale2 = 0;
        INT_POL = 0;
        ResourceSale3 = 0;
    }

    public override void SetData(Row row)
    {
        Init();
        int iTmp = 0;

       
        // Columns alternate a combined-stat threshold and its bonus, in three pairs.
        row.GetColumn(iTmp++, out CMD_STR);                //추가 스탯 값
        row.GetColumn(iTmp++, out ResourceSale1);
        row.GetColumn(iTmp++, out CMD_INT);
        row.GetColumn(iTmp++, out ResourceSale2);
        row.GetColumn(iTmp++, out INT_POL);
        row.GetColumn(iTmp++, out ResourceSale3);
    }
}

public class NrTableGeneralAddStatValue : NrTableBase
{
    public NrTableGeneralAddStatValue(string a_strFilePath) : base(a_strFilePath, false, DEFAULT_USE_VALDATEC_FROM_DBTABLE)
    {
        // Clears only the combined-stat list of the shared manager.
        NrTSingleton<GeneralStatValueManger>.Instance.Clear_AddStatDataValue();
    }

    public override void ParseRowData(Row row)
    {
        General_AddStat_Value_Data data = new General_AddStat_Value_Data();
        data.SetData(row);
        NrTSingleton<GeneralStatValueManger>.Instance.Set_AddStatDataValue(data);
    }
}
