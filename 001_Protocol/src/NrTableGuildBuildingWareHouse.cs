/*
 * Maps each resource type, held as a long, to its warehouse row. Clear empties it and the loader
 * adds rows through AddBaseData.
 */
using System.Collections.Generic;

/// <summary>
/// 데이터 테이블 클래스
/// </summary>
public class NrTableGuildBuildingWareHouse : NrTSingleton<NrTableGuildBuildingWareHouse>
{
    // 테이블의 데이터를 자료형에 담는 곳
    private Dictionary<long, NrDataGuildBuildingWareHouse> m_dic_GuildBuildingWareHouse = new Dictionary<long, NrDataGuildBuildingWareHouse>();

    private NrTableGuildBuildingWareHouse() { }

    public void Clear()
    {
        m_dic_GuildBuildingWareHouse.Clear();
    }

    //---------------------------------------------------------------------------
    public void AddBaseData(NrDataGuildBuildingWareHouse baseData)
    {
        // A repeated resource type replaces the earlier row, so the last row loaded wins.
        if(m_dic_GuildBuildingWareHouse.ContainsKey(baseData.m_nResourceType))
        {
            m_dic_GuildBuildingWareHouse[baseData.m_nResourceType] = baseData;
        }
        else
        {
            m_dic_GuildBuildingWareHouse.Add(baseData.m_nResourceType, baseData);
        }
    }

    /// <summary>
    /// The argument is matched against m_nResourceType, the key AddBaseData uses; null is returned
    /// when it is absent.
    /// </summary>
    public NrDataGuildBuildingWareHouse Get(long a_nResourceUnique)
    {
        if(m_dic_GuildBuildingWareHouse.ContainsKey(a_nResourceUnique))
        {
            return m_dic_GuildBuildingWareHouse[a_nResourceUnique];
        }

        return null;
    }
}
