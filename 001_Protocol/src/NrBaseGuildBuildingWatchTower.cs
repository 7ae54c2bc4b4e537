/*
 * Loads the watch tower table: the constructor empties the shared NrTableGuildBuildingWatchTower,
 * and each parsed row becomes one NrDataGuildBuildingWatchTower added to it.
 */
using static ValtaNix.NDataReader;

/// <summary>
/// 테이블 관리 클래스
/// </summary>
public class NrBaseGuildBuildingWatchTower : NrTableBase
{
    //--------------------------------------------------------------------------------------
    public NrBaseGuildBuildingWatchTower(string filePath)
        : base(filePath, false, NrTableBase.DEFAULT_USE_VALDATEC_FROM_DBTABLE)
    { 
        //데이터 테이블을 로드하기 전에 클리어 한번 하고 간다.
        NrTSingleton<NrTableGuildBuildingWatchTower>.Instance.Clear();
    }

    public override void ParseRowData(Row row)
    {
        NrDataGuildBuildingWatchTower data = new NrDataGuildBuildingWatchTower();
        data.SetData(row);
        
        // SetData must run first, because the table keys on m_nGBLevel and a repeated level
        // replaces the earlier entry.
        NrTSingleton<NrTableGuildBuildingWatchTower>.Instance.AddBaseData(data);
    }
}
