/*
 * Stores soldier upgrade rows keyed by soldier kind in a sorted map and answers per-kind lookups
 * on costs, time, country and building requirements. Each lookup gives 0 for an unknown kind,
 * which looks the same as a stored 0. Because the map is sorted, walks over its values run in
 * ascending kind order. The building-level queries work together: Get_Next_Makesol first finds the
 * nearest required building level above the current one. It then lists the kinds needing exactly
 * that level whose country matches or is 0.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class NrTableSoldierUpgradeManager : NrTSingleton<NrTableSoldierUpgradeManager>
{
    SortedDictionary<int, Soldier_Upgrade_Data> m_sdSoldierUpgrade;

    private NrTableSoldierUpgradeManager()
    {
        m_sdSoldierUpgrade = new SortedDictionary<int, Soldier_Upgrade_Data>();
    }

    public void Clear()
    {
        Clear_DataValue();
    }

    public void Clear_DataValue()
    {
        m_sdSoldierUpgrade.Clear();
    }

    /// <summary>
    /// Ignores null rows and keeps the first row per kind, so later rows for the same kind are
    /// dropped.
    /// </summary>
    public void Set_DataValue(Soldier_Upgrade_Data _pData)
    {
        if (_pData == null)
            return;

        if (m_sdSoldierUpgrade.ContainsKey(_pData.SOL_KIND) == false)
            m_sdSoldierUpgrade.Add(_pData.SOL_KIND, _pData);
    }

    /// <summary>
    /// Looks only at the kind numbered one above solKind. It is returned when its country equals
    /// iCountry or is 0, otherwise 0 is returned. Example: solKind 4 yields 5 only if kind 5 is
    /// stored and fits the country.
    /// </summary>
    public int GetNextSolKind(int solKind, int iCountry)
    {
        if (m_sdSoldierUpgrade.ContainsKey(solKind + 1))
        {
            if (m_sdSoldierUpgrade[solKind + 1].m_i16Country == iCountry || m_sdSoldierUpgrade[solKind + 1].m_i16Country == 0)
                return m_sdSoldierUpgrade[solKind + 1].SOL_KIND;
        }

        return 0;
    }

    public int GetBuildingLevel(int solKind)
    {
        if (m_sdSoldierUpgrade.ContainsKey(solKind))
            return m_sdSoldierUpgrade[solKind].BD_LV;

        return 0;
    }

    public int Get_NeedRice(int a_nSolKind)
    {
        if (m_sdSoldierUpgrade.ContainsKey(a_nSolKind))
            return m_sdSoldierUpgrade[a_nSolKind].NEED_RICE;

        return 0;
    }


    public int Get_NeedWood(int a_nSolKind)
    {
        if (m_sdSoldierUpgrade.ContainsKey(a_nSolKind))
            return m_sdSoldierUpgrade[a_nSolKind].NEED_WOOD;

        return 0;
    }

    public int Get_NeedCopper(int a_nSolKind)
    {
        if (m_sdSoldierUpgrade.ContainsKey(a_nSolKind))
            return m_sdSoldierUpgrade[a_nSolKind].NEED_COOPER;

        return 0;
    }

    public int Get_NeedIron(int a_nSolKind)
    {
        if (m_sdSoldierUpgrade.ContainsKey(a_nSolKind))
            return m_sdSoldierUpgrade[a_nSolKind].NEED_IRON;

        return 0;
    }

    public long Get_UpgradeTime(int a_nSolKind)
    {
        if (m_sdSoldierUpgrade.ContainsKey(a_nSolKind))
            return m_sdSoldierUpgrade[a_nSolKind].MAKE_TIME;

        return 0;
    }

    public Int16 Get_Country(int a_nSolKind)
    {
        if (m_sdSoldierUpgrade.ContainsKey(a_nSolKind))
            return m_sdSoldierUpgrade[a_nSolKind].m_i16Country;

        return 0;
    }

    public int Get_SolMakeBDUnique(int a_nSolKind)
    {
        if (m_sdSoldierUpgrade.ContainsKey(a_nSolKind))
            return m_sdSoldierUpgrade[a_nSolKind].m_i32Build_Unique;

        return 0;
    }

    #region 병사생산 정보

    // 01.
    public Int16 Get_SolUpgrade_NeedState1(int a_nSolKind)
    {
        if (m_sdSoldierUpgrade.ContainsKey(a_nSolKind))
            return m_sdSoldierUpgrade[a_nSolKind].m_i16NeedState[0];

        return 0;
    }

    // 02.
    public Int16 Get_SolUpgrade_NeedState2(int a_nSolKind)
    {
        if (m_sdSoldierUpgrade.ContainsKey(a_nSolKind))
            return m_sdSoldierUpgrade[a_nSolKind].m_i16NeedState[1];

        return 0;
    }

    // 03.
    public int Get_SolUpgrade_BaseRate(int a_nSolKind)
    {
		if (m_sdSoldierUpgrade.ContainsKey(a_nSolKind))
            return m_sdSoldierUpgrade[a_nSolKind].m_i32Upgrade_Rate;

        return 0;
    }

    /// <summary>
    /// Finds the smallest BD_LV strictly above the current level. Example: stored levels 2, 5 and 7
    /// with current 3 give 5; if no level is higher, 0 is returned.
    /// </summary>
    public int Get_Next_Makesol_BDLevel(int a_nNowBDLevel)
    {
        // The starting gap is 100, so a level 100 or more above the current one is never picked.
        int iChackLevel = 100;
        int iLevel = 0;

        foreach (Soldier_Upgrade_Data _pData in m_sdSoldierUpgrade.Values)
        {
            if (a_nNowBDLevel < _pData.BD_LV)
            {
                if ((_pData.BD_LV - a_nNowBDLevel) < iChackLevel)
                {
                    iChackLevel = (_pData.BD_LV - a_nNowBDLevel);
                    iLevel = _pData.BD_LV;
                }
            }
        }

        return iLevel;
    }


    /// <summary>
    /// Lists kinds needing exactly this building level, in ascending kind order; a row with country
    /// 0 matches every country.
    /// </summary>
    public int[] Get_MakeSol(int a_nBDLevel, int a_nCountry)
    {
        List<int> olSolKind = new List<int>();

        foreach (Soldier_Upgrade_Data _pData in m_sdSoldierUpgrade.Values)
        {
            if (_pData.BD_LV == a_nBDLevel && (_pData.m_i16Country == a_nCountry || _pData.m_i16Country == 0))
                olSolKind.Add(_pData.SOL_KIND);
        }

        return olSolKind.ToArray();
    }

    public int[] Get_Next_Makesol(int a_nBDLevel, int a_nCountry)
    {
        // When no higher level exists this is 0, so the next call lists rows whose BD_LV is 0.
        int nnextBDLevel = Get_Next_Makesol_BDLevel(a_nBDLevel);

        int[] nsolarray = Get_MakeSol(nnextBDLevel, a_nCountry);

        return nsolarray;
    }

    #endregion
}
