/*
 * Row type for hero grades and its loader. The loader tags each record with eRT_GENERAL_GRADE_INFO
 * and passes it to NrBaseTableManager instead of keeping a store of its own.
 */
using static ValtaNix.NDataReader;
using UnityEngine;

public class General_Grade_Info_Data : NrTableData
{
    public int Grade;             // 등급
    public int SubGSlot;          // 등급에 따른 부장 슬롯 수

    public General_Grade_Info_Data()
    {
        SetTypeIndex(eResourceType.eRT_GENERAL_GRADE_INFO);
        Init();
    }

    public void Init()
    {
        Grade = 0;
        SubGSlot = 0;
    }

    public override void SetData(Row tsRow)
    {
        Init();
        tsRow.GetColumn(0, out Grade);
        tsRow.GetColumn(1, out SubGSlot);
    }
}

public class NrTableGeneralGradeInfo : NrTableBase
{
    public NrTableGeneralGradeInfo(string strFilePath) : base(strFilePath, false, DEFAULT_USE_VALDATEC_FROM_DBTABLE)
    {
        // Unlike the other loaders here, this constructor clears nothing and only sets the XML tag
        // name.
        XMLTagName = "general_grade_info";
    }

    public override void ParseRowData(Row tsRow)
    {
        General_Grade_Info_Data pRecord = new General_Grade_Info_Data();
        pRecord.SetData(tsRow);
        NrTSingleton<NrBaseTableManager>.Instance.SetData(pRecord);
    }
}
