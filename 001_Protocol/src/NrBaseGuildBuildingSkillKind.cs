/*
 * Loads the guild building skill kind table: the constructor empties the shared
 * NrTableGuildBuildingSkillKind, and each parsed row becomes one NrDataGuildBuildingSkillKind
 * added to it.
 */
using static ValtaNix.NDataReader;

/// <summary>
/// 테이블 관리 클래스
/// </summary>
public class NrBaseGuildBuildingSkillKind : NrTableBase
{
    //--------------------------------------------------------------------------------------
    public NrBaseGuildBuildingSkillKind(string filePath)
        : base(filePath, false, NrTableBase.DEFAULT_USE_VALDATEC_FROM_DBTABLE)
    { 
        //데이터 테이블을 로드하기 전에 클리어 한번 하고 간다.
        NrTSingleton<NrTableGuildBuildingSkillKind>.Instance.Clear();
    }

    public override void ParseRowData(Row row)
    {
        NrDataGuildBuildingSkillKind data = new NrDataGuildBuildingSkillKind();
        data.SetData(row);
        
        // SetData must run first, because the table keys on m_nParamType and a repeated type
        // replaces the earlier entry.
        NrTSingleton<NrTableGuildBuildingSkillKind>.Instance.AddBaseData(data);
    }
}
