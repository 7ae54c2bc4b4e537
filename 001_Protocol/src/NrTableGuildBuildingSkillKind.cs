/*
 * Maps each param type to its skill kind row. Clear empties it and the loader adds rows through
 * AddBaseData.
 */
using System.Collections.Generic;

/// <summary>
/// 데이터 테이블 클래스
/// </summary>
public class NrTableGuildBuildingSkillKind : NrTSingleton<NrTableGuildBuildingSkillKind>
{
    // 테이블의 데이터를 자료형에 담는 곳
    private Dictionary<int, NrDataGuildBuildingSkillKind> m_dic_GuildBuildingBuffKind = 
        new Dictionary<int, NrDataGuildBuildingSkillKind>();

    private NrTableGuildBuildingSkillKind() { }

    public void Clear()
    {
        m_dic_GuildBuildingBuffKind.Clear();
    }

    //---------------------------------------------------------------------------
    public void AddBaseData(NrDataGuildBuildingSkillKind baseData)
    {
        // A repeated param type replaces the earlier row, so the last row loaded wins.
        if(m_dic_GuildBuildingBuffKind.ContainsKey(baseData.m_nParamType))
        {
            m_dic_GuildBuildingBuffKind[baseData.m_nParamType] = baseData;
        }
        else
        {
            m_dic_GuildBuildingBuffKind.Add(baseData.m_nParamType, baseData);
        }
    }

    /// <summary>
    /// Returns null for a param type with no row, so callers must handle null.
    /// </summary>
    public NrDataGuildBuildingSkillKind Get(int a_nParamType)
    {
        if(m_dic_GuildBuildingBuffKind.ContainsKey(a_nParamType))
        {
            return m_dic_GuildBuildingBuffKind[a_nParamType];
        }

        return null;
    }
}
