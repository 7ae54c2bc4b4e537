/*
 * Maps each building level to its watch tower row. Clear empties it and the loader adds rows
 * through AddBaseData. Get returns null for an unknown level.
 */
using System.Collections.Generic;

/// <summary>
/// 데이터 테이블 클래스
/// </summary>
public class NrTableGuildBuildingWatchTower : NrTSingleton<NrTableGuildBuildingWatchTower>
{
    // 테이블의 데이터를 자료형에 담는 곳
    private Dictionary<int, NrDataGuildBuildingWatchTower> m_dic_GBWatchTower = new Dictionary<int, NrDataGuildBuildingWatchTower>();

    private NrTableGuildBuildingWatchTower() { }
    
    public void Clear()
    {
        m_dic_GBWatchTower.Clear();
    }

    //---------------------------------------------------------------------------
    public void AddBaseData(NrDataGuildBuildingWatchTower baseData)
    {
        // Rows are keyed on level alone, so rows with the same level but a different m_nGBUnique
        // replace one another, and the last one loaded wins.
        if(m_dic_GBWatchTower.ContainsKey(baseData.m_nGBLevel))
        {
            m_dic_GBWatchTower[baseData.m_nGBLevel] = baseData;
        }
        else
        {
            m_dic_GBWatchTower.Add(baseData.m_nGBLevel, baseData);
        }
    }

    public NrDataGuildBuildingWatchTower Get(int a_nGBLevel)
    {
        if(m_dic_GBWatchTower.ContainsKey(a_nGBLevel))
        {
            return m_dic_GBWatchTower[a_nGBLevel];
        }

        return null;
    }
}
