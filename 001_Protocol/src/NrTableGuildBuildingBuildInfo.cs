/*
 * Stores build-info rows in one list per building index, each list holding that index's levels.
 * Clear empties it and the loader adds rows through AddBaseData. Lookups find a row by index and
 * level, and GetBuildingCount counts level-1 rows across the indices in one hundreds group.
 */
using System.Collections.Generic;

/// <summary>
/// 데이터 테이블 클래스
/// </summary>
public class NrTableGuildBuildingBuildInfo : NrTSingleton<NrTableGuildBuildingBuildInfo>
{
    // 테이블의 데이터를 자료형에 담는 곳
    private Dictionary<int, List<NrDataGuildBuildingBuildInfo>> m_dic_BuildInfo = new Dictionary<int, List<NrDataGuildBuildingBuildInfo>>();

    private NrTableGuildBuildingBuildInfo() { }

    public void Clear()
    {
        m_dic_BuildInfo.Clear();
    }

    //---------------------------------------------------------------------------
    public void AddBaseData(NrDataGuildBuildingBuildInfo baseData)
    {
        if(m_dic_BuildInfo.ContainsKey(baseData.m_nGB_Idx))
        {
            // Only the first row for an index and level is kept; a later duplicate is dropped.
            if (IsExistData(baseData.m_nGB_Idx, baseData.m_nGB_Level))
            {
                return;
            }
            else
            {
                m_dic_BuildInfo[baseData.m_nGB_Idx].Add(baseData);
            }
        }
        else
        {
            List<NrDataGuildBuildingBuildInfo> info = new List<NrDataGuildBuildingBuildInfo>();
            info.Add(baseData);
            m_dic_BuildInfo.Add(baseData.m_nGB_Idx, info);
        }
    }

    /// <summary>
    /// This method reads the list through the indexer, so the index must already be present or
    /// KeyNotFoundException is thrown. AddBaseData checks ContainsKey first.
    /// </summary>
    public bool IsExistData(int a_nGBIdx, int a_nGBLevel)
    {
        foreach (NrDataGuildBuildingBuildInfo data in m_dic_BuildInfo[a_nGBIdx])
        {
            if(data.m_nGB_Level == a_nGBLevel)
            {
                return true;
            }
        }

        return false;
    }

    public NrDataGuildBuildingBuildInfo Get(int a_nGBIdx, int a_nGBLevel)
    {
        if (m_dic_BuildInfo.ContainsKey(a_nGBIdx))
        {
            foreach (NrDataGuildBuildingBuildInfo data in m_dic_BuildInfo[a_nGBIdx])
            {
                if (data.m_nGB_Level == a_nGBLevel)
                {
                    return data;
                }
            }
        }

        // Returns null when the index or the level is absent.
        return null;
    }

    public string GetBuildingName(int a_nGBIdx, int a_nGBLevel)
    {
        // The name stays string.Empty when the index or the level is absent.
        string strBuildingName = string.Empty;

        if (m_dic_BuildInfo.ContainsKey(a_nGBIdx))
        {
            foreach (NrDataGuildBuildingBuildInfo data in m_dic_BuildInfo[a_nGBIdx])
            {
                if (data.m_nGB_Level == a_nGBLevel)
                {
                    strBuildingName = NrTSingleton<TableText>.Instance.GetText(data.m_nGBName_Type, data.m_strGBName_Key);
                }
            }
        }

        return strBuildingName;
    }

    public int GetBuildingCount(int a_nBasicGBIdx)
    {
        int nBuildingCount = 0;

        // Indices are grouped by integer division by 100. For 1203, basicIdx is 12, so keys 1201
        // and 1250 are counted and 1301 is not. Each key adds at most one level-1 row.
        int basicIdx = a_nBasicGBIdx / 100;

        foreach(int idx in m_dic_BuildInfo.Keys)
        {
            int nCompareIdx = idx / 100;

            if (nCompareIdx != basicIdx)
                continue;

            foreach (NrDataGuildBuildingBuildInfo data in m_dic_BuildInfo[idx])
            {
                if (data.m_nGB_Level != 1)
                    continue;

                ++nBuildingCount;
            }
        }

        return nBuildingCount;
    } 
}
