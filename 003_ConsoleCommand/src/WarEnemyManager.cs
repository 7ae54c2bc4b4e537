/*
 * Caches enemy war data in three maps: enemy info keyed by war ID in sorted order, per-war lists
 * of troop entries that are unique by i32SolKind, and lists of enemy war IDs grouped under an ally
 * war ID. ClearListInfo uses the info map's keys to drop matching entries from the other two maps.
 * A single selected war ID is held alongside the maps.
 */
using System.Collections.Generic;
using Protocol.Plugin.Define;

public class WarEnemyManager : NrTSingleton<WarEnemyManager>
{
    private SortedDictionary<long, WAR_ENEMY_INFO> m_warEnemyInfoList = new SortedDictionary<long, WAR_ENEMY_INFO>(); // key - i64WarID
    private Dictionary<long, List<WAR_ENEMY_SOL_INFO>> m_warEnemySolInfo = new Dictionary<long, List<WAR_ENEMY_SOL_INFO>>(); // key - i64WarID
    private Dictionary<long, List<long>> m_warEnemyWarID = new Dictionary<long, List<long>>(); // key - i64WarID_Ally
    private long m_i64SelectedWarID;

    private WarEnemyManager() { }

    public bool Initialize()
    {
        return true;
    }

    public void Clear()
    {
        // This empties the info and troop entries; m_warEnemyWarID and m_i64SelectedWarID keep
        // their contents.
        m_warEnemyInfoList.Clear();

        foreach (List<WAR_ENEMY_SOL_INFO> solInfo in m_warEnemySolInfo.Values)
            solInfo.Clear();

        m_warEnemySolInfo.Clear();
    }

    public void SetInfo(WAR_ENEMY_INFO info)
    {
        // The first info stored for a war ID wins; later ones with the same ID are ignored until
        // RemoveInfo is called.
        if (false == m_warEnemyInfoList.ContainsKey(info.i64WarID))
            m_warEnemyInfoList.Add(info.i64WarID, info);
    }

    public WAR_ENEMY_INFO GetInfo(long i64WarID)
    {
        if (false == m_warEnemyInfoList.ContainsKey(i64WarID))
            return null;
        else
            return m_warEnemyInfoList[i64WarID];
    }

    /// <summary>
    /// This returns the live value view, not a copy, so it reflects later changes, and enumerating
    /// it while the map changes throws.
    /// </summary>
    public SortedDictionary<long, WAR_ENEMY_INFO>.ValueCollection GetInfoList()
    {
        return m_warEnemyInfoList.Values;
    }

    public void RemoveInfo(long i64WarID)
    {
        if (m_warEnemyInfoList.ContainsKey(i64WarID))
            m_warEnemyInfoList.Remove(i64WarID);
    }

    public void SetSolInfo(WAR_ENEMY_SOL_INFO sol_info)
    {
        if (false == m_warEnemySolInfo.ContainsKey(sol_info.i64WarID))
            m_warEnemySolInfo.Add(sol_info.i64WarID, new List<WAR_ENEMY_SOL_INFO>());

        bool bExist = false;

        // The key was ensured just above, so this array is never null here; it is a copy used only
        // for the duplicate check.
        WAR_ENEMY_SOL_INFO[] solInfoList = GetSolInfo(sol_info.i64WarID);
        if (null != solInfoList)
        {
            for (int i = 0; i < solInfoList.Length; ++i)
            {
                // An entry whose i32SolKind already exists for this war is dropped, so each kind
                // appears once and GetSolKindCount counts distinct kinds.
                if (solInfoList[i].i32SolKind == sol_info.i32SolKind)
                {
                    bExist = true;
                    break;
                }
            }
        }

        if (bExist)
            return;

        m_warEnemySolInfo[sol_info.i64WarID].Add(sol_info);
    }

    public WAR_ENEMY_SOL_INFO[] GetSolInfo(long i64WarID)
    {
        if (false == m_warEnemySolInfo.ContainsKey(i64WarID))
            return null;

        // ToArray copies the list, so callers can't change the stored list through the result.
        return m_warEnemySolInfo[i64WarID].ToArray();
    }

    public void RemoveSolInfo(long i64WarID)
    {
        if (m_warEnemySolInfo.ContainsKey(i64WarID))
        {
            m_warEnemySolInfo[i64WarID].Clear();
            m_warEnemySolInfo.Remove(i64WarID);
        }
    }

    public int GetSolKindCount(long i64WarID)
    {
        if (false == m_warEnemySolInfo.ContainsKey(i64WarID))
            return 0;

        return m_warEnemySolInfo[i64WarID].Count;
    }

    public void SetWarID(long i64WarID_Ally, long i64WarID)
    {
        if (false == m_warEnemyWarID.ContainsKey(i64WarID_Ally))
            m_warEnemyWarID.Add(i64WarID_Ally, new List<long>());

        // Duplicates are not checked, so adding the same pair twice stores the ID twice.
        m_warEnemyWarID[i64WarID_Ally].Add(i64WarID);
    }

    public long[] GetWarID_Info(long i64WarID)
    {
        if (false == m_warEnemyWarID.ContainsKey(i64WarID))
            return null;

        return m_warEnemyWarID[i64WarID].ToArray();
    }

    public void RemoveWarID_Info(long i64WarID)
    {
        if (m_warEnemyWarID.ContainsKey(i64WarID))
        {
            m_warEnemyWarID[i64WarID].Clear();
            m_warEnemyWarID.Remove(i64WarID);
        }
    }

    public void ClearListInfo()
    {
        // Only war IDs present in the info map get their troop and grouped-ID entries removed;
        // entries under other keys stay.
        foreach (long i64WarID in m_warEnemyInfoList.Keys)
        {
            RemoveSolInfo(i64WarID);
            RemoveWarID_Info(i64WarID);
        }

        m_warEnemyInfoList.Clear();
    }

    public void SetSelectedWarID(long i64SelectedWarID)
    {
        m_i64SelectedWarID = i64SelectedWarID;
    }

    public long GetSelectedWarID()
    {
        return m_i64SelectedWarID;
    }
}
