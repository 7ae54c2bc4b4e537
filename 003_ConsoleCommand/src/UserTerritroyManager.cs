/*
 * Keeps the current user's territory info in a static list. Set_UserTerritory clears the list
 * first, so it holds at most one entry, and every getter reads index 0 and returns 0 or null when
 * the list is empty. ai32WorkPos maps a work slot index to a cell position, and Get_TerritoryIndex
 * does the reverse lookup. The setters change the stored object in place.
 */
using System;
using System.Collections.Generic;
using Protocol.Plugin.Define;

// 영지정보 관련 리스트
public static class UserTerritroyManager
{
    private static List<TERRITORY_INFO> m_liUserTerritory = new List<TERRITORY_INFO>();

    public static void Set_UserTerritory(TERRITORY_INFO _Info)
    {
        Clear();

        // A TID of 0 leaves the list empty after the clear, so later getters return 0 or null.
        if (_Info.TID == 0) return;

        if (m_liUserTerritory.Contains(_Info) == false)
            m_liUserTerritory.Add(_Info);
    }

    public static long Get_UserTID()
    {
        if (m_liUserTerritory.Count > 0)
            return m_liUserTerritory[0].TID;

        return 0;
    }

    public static void Clear()
    {
        m_liUserTerritory.Clear();
    }

    public static TERRITORY_INFO Get_UserTerritoryInfo()
    {
        if (m_liUserTerritory.Count > 0)
            return m_liUserTerritory[0];

        return null;
    }

    public static void SetUserTerritoryPos(int x, int y)
    {
        if (m_liUserTerritory.Count > 0)
        {
            if (m_liUserTerritory[0] != null)
            {
                // This writes into the stored TERRITORY_INFO instance, so the change is visible
                // through any reference obtained from Get_UserTerritoryInfo.
                m_liUserTerritory[0].i32PosX = x;
                m_liUserTerritory[0].i32PosY = y;
            }            
        }
    }

    /// <summary>
    /// 유저 영지의 내정 건물 일꾼 배치 작업
    /// </summary>
    /// <returns></returns>
    public static int Get_NormalWorkCell()
    {
        if (m_liUserTerritory.Count > 0)
        {
            return m_liUserTerritory[0].ai32WorkPos[0];   
        }

        return 0;
    }

    public static int[] Get_TerritoryWork()
    {
        if (m_liUserTerritory.Count > 0)
        {
            return m_liUserTerritory[0].ai32WorkPos;
        }

        return null;
    }

    public static void Set_TerritoryWork(int a_nWorkPos, int a_nCellPos)
    {
        if (a_nWorkPos == -1)
            return;

        // -1 means no slot; other indexes up to 5 are written directly into ai32WorkPos.
        if (m_liUserTerritory.Count > 0 && a_nWorkPos <= 5)
        {
            m_liUserTerritory[0].ai32WorkPos[a_nWorkPos] = a_nCellPos;
        }
    }

    public static int Get_TerritoryWork(int a_nWorkPos)
    {
        if (a_nWorkPos == -1)
            return 0;

        // Here the index is checked against the array's real length before reading.
        if (m_liUserTerritory.Count > 0 && a_nWorkPos < m_liUserTerritory[0].ai32WorkPos.Length)
        {
            return m_liUserTerritory[0].ai32WorkPos[a_nWorkPos];
        }

        return 0;
    }

    public static int Get_TerritoryIndex(int cellPos)
    {
        if (m_liUserTerritory.Count > 0)
        {
            for (int i = 0; i < m_liUserTerritory[0].ai32WorkPos.Length; ++i)
            {
                if (m_liUserTerritory[0].ai32WorkPos[i] == cellPos)
                {
                    return i;
                }
            }
        }

        // Returns 0 when no slot holds cellPos or no territory is stored.
        return 0;
    }


}
