/*
 * Stores detail rows in one list per building index, each list holding that index's levels. Clear
 * empties it and the loader adds rows through AddBaseData. Get finds a row by index and level, and
 * GetUniqueFromResource searches every list for a resource type and level.
 */
using System.Collections.Generic;

/// <summary>
/// 데이터 테이블 클래스
/// </summary>
public class NrTableGuildBuildingDetail : NrTSingleton<NrTableGuildBuildingDetail>
{
    // 테이블의 데이터를 자료형에 담는 곳
    private Dictionary<int, List<NrDataGuildBuildingDetail>> m_dic_NewGuildSkill = new Dictionary<int, List<NrDataGuildBuildingDetail>>();

    private NrTableGuildBuildingDetail() { }

    public void Clear()
    {
        m_dic_NewGuildSkill.Clear();
    }

    //---------------------------------------------------------------------------
    public void AddBaseData(NrDataGuildBuildingDetail baseData)
    {
        if(m_dic_NewGuildSkill.ContainsKey(baseData.m_nGBIdx))
        {
            // The first row for an index and level is kept, and later duplicates are dropped.
            if (IsExistData(baseData.m_nGBIdx, baseData.m_nGBLevel))
            {
                return;
            }
            else
            {
                m_dic_NewGuildSkill[baseData.m_nGBIdx].Add(baseData);
            }
        }
        else
        {
            List<NrDataGuildBuildingDetail> data = new List<NrDataGuildBuildingDetail>();
            data.Add(baseData);
            m_dic_NewGuildSkill.Add(baseData.m_nGBIdx, data);
        }
    }

    /// <summary>
    /// The indexer throws KeyNotFoundException for an absent index, so the index must be present.
    /// AddBaseData checks ContainsKey first.
    /// </summary>
    public bool IsExistData(int a_nGBKind, int a_nGBLevel)
    {
        foreach (NrDataGuildBuildingDetail data in m_dic_NewGuildSkill[a_nGBKind])
        {
            if(data.m_nGBLevel == a_nGBLevel)
            {
                return true;
            }
        }

        return false;
    }

    public NrDataGuildBuildingDetail Get(int a_nGBIdx, int a_nGBLevel)
    {
        if (m_dic_NewGuildSkill.ContainsKey(a_nGBIdx))
        {
            foreach (NrDataGuildBuildingDetail data in m_dic_NewGuildSkill[a_nGBIdx])
            {
                if (data.m_nGBLevel == a_nGBLevel)
                {
                    return data;
                }
            }
        }

        // Returns null when the index or the level is absent.
        return null;
    }

    public int GetUniqueFromResource(long i64ResourceType, int a_nGBLevel)
    {
        // Returns the index of the first match in dictionary enumeration order, or 0 when no row
        // matches both the resource type and the level.
        foreach (List<NrDataGuildBuildingDetail> list in m_dic_NewGuildSkill.Values)
        {
            for (int i = 0; i < list.Count; ++i)
            {
                if (list[i].m_nResourceType == i64ResourceType && list[i].m_nGBLevel == a_nGBLevel)
                {
                    return list[i].m_nGBIdx;
                }
            }
        }

        return 0;
    }
}
