/*
 * Maps each buff kind to its skill detail row. Clear empties it and the loader adds rows through
 * AddBaseData.
 */
using System.Collections.Generic;

/// <summary>
/// 데이터 테이블 클래스
/// </summary>
public class NrTableGuildBuildingSkillDetail : NrTSingleton<NrTableGuildBuildingSkillDetail>
{
    // 테이블의 데이터를 자료형에 담는 곳
    private Dictionary<int, NrDataGuildBuildingSkillDetail> m_dic_GuildBuildingBuffDetail = new Dictionary<int, NrDataGuildBuildingSkillDetail>();

    private NrTableGuildBuildingSkillDetail() { }

    public void Clear()
    {
        m_dic_GuildBuildingBuffDetail.Clear();
    }

    //---------------------------------------------------------------------------
    public void AddBaseData(NrDataGuildBuildingSkillDetail baseData)
    {
        // A repeated buff kind replaces the earlier row, so the last row loaded wins.
        if(m_dic_GuildBuildingBuffDetail.ContainsKey(baseData.m_nBuffKind))
        {
            m_dic_GuildBuildingBuffDetail[baseData.m_nBuffKind] = baseData;
        }
        else
        {
            m_dic_GuildBuildingBuffDetail.Add(baseData.m_nBuffKind, baseData);
        }
    }

    /// <summary>
    /// Returns null for an absent kind, so callers must handle null.
    /// </summary>
    public NrDataGuildBuildingSkillDetail Get(int a_nBuffKind)
    {
        if(m_dic_GuildBuildingBuffDetail.ContainsKey(a_nBuffKind))
        {
            return m_dic_GuildBuildingBuffDetail[a_nBuffKind];
        }

        return null;
    }
}
