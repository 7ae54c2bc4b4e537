/*
 * Loads the guild building detail table: the constructor empties the shared
 * NrTableGuildBuildingDetail, and each parsed row becomes one NrDataGuildBuildingDetail added to
 * it.
 */
using static ValtaNix.NDataReader;

/// <summary>
/// 테이블 관리 클래스
/// </summary>
public class NrBaseGuildBuildingDetail : NrTableBase
{
    //--------------------------------------------------------------------------------------
    public NrBaseGuildBuildingDetail(string filePath)
        : base(filePath, false, NrTableBase.DEFAULT_USE_VALDATEC_FROM_DBTABLE)
    { 
        //데이터 테이블을 로드하기 전에 클리어 한번 하고 간다.
        NrTSingleton<NrTableGuildBuildingDetail>.Instance.Clear();
    }

    public override void ParseRowData(Row row)
    {
        NrDataGuildBuildingDetail data = new NrDataGuildBuildingDetail();
        data.SetData(row);
        
        // SetData must run first, because the table files each entry under its index and level.
        NrTSingleton<NrTableGuildBuildingDetail>.Instance.AddBaseData(data);
    }
}
