/*
 * Loads the guild warehouse table: the constructor empties the shared
 * NrTableGuildBuildingWareHouse, and each parsed row becomes one NrDataGuildBuildingWareHouse
 * added to it.
 */
using static ValtaNix.NDataReader;

/// <summary>
/// 테이블 관리 클래스
/// </summary>
public class NrBaseGuildBuildingWareHouse : NrTableBase
{
    //--------------------------------------------------------------------------------------
    public NrBaseGuildBuildingWareHouse(string filePath)
        : base(filePath, false, NrTableBase.DEFAULT_USE_VALDATEC_FROM_DBTABLE)
    { 
        //데이터 테이블을 로드하기 전에 클리어 한번 하고 간다.
        NrTSingleton<NrTableGuildBuildingWareHouse>.Instance.Clear();
    }

    public override void ParseRowData(Row row)
    {
        NrDataGuildBuildingWareHouse data = new NrDataGuildBuildingWareHouse();
        data.SetData(row);
        
        // SetData must run first, because the table keys on m_nResourceType and a repeated type
        // replaces the earlier entry.
        NrTSingleton<NrTableGuildBuildingWareHouse>.Instance.AddBaseData(data);
    }
}
