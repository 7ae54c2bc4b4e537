using static ValtaNix.NDataReader;

/// <summary>
/// 테이블 관리 클래스
/// </summary>
public class NrBaseGuildBuildingKind : NrTableBase
{
    //--------------------------------------------------------------------------------------
    public NrBaseGuildBuildingKind(string filePath)
        : base(filePath, false, NrTableBase.DEFAULT_USE_VALDATEC_FROM_DBTABLE)
    { 
        //데이터 테이블을 로드하기 전에 클리어 한번 하고 간다.
        NrTSingleton<NrTableGuildBuildingKind>.Instance.Clear();
    }

    public override void ParseRowData(Row row)
    {
        // A separate object per row is needed because the table keeps the reference.
        NrDataGuildBuildingKind data = new NrDataGuildBuildingKind();
        data.SetData(row);
        
        // A later row with the same building index replaces the earlier one.
        NrTSingleton<NrTableGuildBuildingKind>.Instance.AddBaseData(data);
    }
}
