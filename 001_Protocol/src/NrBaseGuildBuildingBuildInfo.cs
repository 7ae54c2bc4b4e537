/*
 * Loads the guild building build-info table: the constructor empties the shared
 * NrTableGuildBuildingBuildInfo, and each parsed row becomes one NrDataGuildBuildingBuildInfo
 * added to it.
 */
using static ValtaNix.NDataReader;

/// <summary>
/// 테이블 관리 클래스
/// </summary>
public class NrBaseGuildBuildingBuildInfo : NrTableBase
{
    //--------------------------------------------------------------------------------------
    public NrBaseGuildBuildingBuildInfo(string filePath)
        : base(filePath, false, NrTableBase.DEFAULT_USE_VALDATEC_FROM_DBTABLE)
    { 
        //데이터 테이블을 로드하기 전에 클리어 한번 하고 간다.
        NrTSingleton<NrTableGuildBuildingBuildInfo>.Instance.Clear();
    }

    public override void ParseRowData(Row row)
    {
        NrDataGuildBuildingBuildInfo data = new NrDataGuildBuildingBuildInfo();
        data.SetData(row);
        
        // SetData must run first, because the table files each entry under its index and level.
        NrTSingleton<NrTableGuildBuildingBuildInfo>.Instance.AddBaseData(data);
    }
}
