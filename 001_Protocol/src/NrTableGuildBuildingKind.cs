/*
 * Maps each building index to its kind row. Clear empties it and the loader adds rows through
 * AddBaseData. Get returns null and GetBuildingName returns string.Empty for an unknown index.
 */
using System.Collections.Generic;

/// <summary>
/// 데이터 테이블 클래스
/// </summary>
public class NrTableGuildBuildingKind : NrTSingleton<NrTableGuildBuildingKind>
{
    // 테이블의 데이터를 자료형에 담는 곳
    private Dictionary<int, NrDataGuildBuildingKind> m_dic_GuildBuildingKind = new Dictionary<int, NrDataGuildBuildingKind>();

    private NrTableGuildBuildingKind() { }
    
    public void Clear()
    {
        m_dic_GuildBuildingKind.Clear();
    }

    //---------------------------------------------------------------------------
    public void AddBaseData(NrDataGuildBuildingKind baseData)
    {
        // A repeated index replaces the earlier row, so the last row loaded wins, unlike the
        // build-info table, which keeps the first.
        if(m_dic_GuildBuildingKind.ContainsKey(baseData.m_nGB_Idx))
        {
            m_dic_GuildBuildingKind[baseData.m_nGB_Idx] = baseData;
        }
        else
        {
            m_dic_GuildBuildingKind.Add(baseData.m_nGB_Idx, baseData);
        }
    }

    public NrDataGuildBuildingKind Get(int a_nGB_Idx)
    {
        if(m_dic_GuildBuildingKind.ContainsKey(a_nGB_Idx))
        {
            return m_dic_GuildBuildingKind[a_nGB_Idx];
        }

        return null;
    }

    public string GetBuildingName(int a_nGB_Idx)
    {
        string strBuildingName = string.Empty;

        if (m_dic_GuildBuildingKind.ContainsKey(a_nGB_Idx))
        {
            // The name comes from TableText, using the row's name type and key.
            strBuildingName = NrTSingleton<TableText>.Instance.GetText(m_dic_GuildBuildingKind[a_nGB_Idx].m_nGBName_Type, m_dic_GuildBuildingKind[a_nGB_Idx].m_strGBName_Key);
        }

        return strBuildingName;
    }
}
