/*
 * Loads the guild building skill detail table: the constructor empties the shared
 * NrTableGuildBuildingSkillDetail, and each parsed row becomes one NrDataGuildBuildingSkillDetail
 * added to it.
 */
using static ValtaNix.NDataReader;

/// <summary>
/// 테이블 관리 클래스
/// </summary>
public class NrBaseGuildBuildingSkillDetail : NrTableBase
{
    //--------------------------------------------------------------------------------------
    public NrBaseGuildBuildingSkillDetail(string filePath)
        : base(filePath, false, NrTableBase.DEFAULT_USE_VALDATEC_FROM_DBTABLE)
    { 
        //데이터 테이블을 로드하기 전에 클리어 한번 하고 간다.
        NrTSingleton<NrTableGuildBuildingSkillDetail>.Instance.Clear();
    }

    public override void ParseRowData(Row row)
    {
        NrDataGuildBuildingSkillDetail data = new NrDataGuildBuildingSkillDetail();
        data.SetData(row);
        
        // SetData must run first, because the table keys on m_nBuffKind and a repeated kind
        // replaces the earlier entry.
        NrTSingleton<NrTableGuildBuildingSkillDetail>.Instance.AddBaseData(data);
    }
}
