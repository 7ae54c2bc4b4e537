/*
 * Keeps a rolling history of at most eight hospital healing entries in one list. Entries arrive
 * either as ready units or as general and soldier healing notifications. Notifications are turned
 * into new units with history ID 0 and a target type of 0 for a general or 1 for a soldier. When
 * the list is full, the entry at index 0 is dropped before appending. The notification paths sort
 * by healing time first, so the dropped entry is the earliest one. Set rebuilds the list from
 * another history through the same capped add.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using PROTOCOL;
using PROTOCOL.GAME;
using Protocol.Plugin.Define;

public class NrHospitalHistory
{
    /// <summary>
    /// Holds unit references in insertion order until SortTime reorders them; GetList hands out
    /// this same list, so changes made through it bypass the cap of eight.
    /// </summary>
    private List<HOSPITAL_HISTORY_UNIT> m_HistoryList = new List<HOSPITAL_HISTORY_UNIT>();

    public NrHospitalHistory()
    {
    }

    /// <summary>
    /// Adds the source's unit objects themselves, not copies, so both histories share them; because
    /// each add goes through the cap, a source holding more than eight keeps only its last eight
    /// here.
    /// </summary>
    public void Set(NrHospitalHistory pkList)
    {
        m_HistoryList.Clear();
        if (pkList.GetList().Count == 0)
        {
            return;
        }
        foreach (HOSPITAL_HISTORY_UNIT cur in pkList.GetList())
        {
            this.AddHistoryUnit(cur);
        }
    }

    /// <summary>
    /// Returns null for an index at or past the end of the list.
    /// </summary>
    public HOSPITAL_HISTORY_UNIT GetHistoryUnit(int idx)
    {
        if (idx >= this.m_HistoryList.Count)
        {
            return null;
        }
        return this.m_HistoryList[idx];
    }

    public int GetCount()
    {
        return this.m_HistoryList.Count;
    }

    public List<HOSPITAL_HISTORY_UNIT> GetList()
    {
        return this.m_HistoryList;
    }

    /// <summary>
    /// Drops whatever sits at index 0 without sorting, so the removed entry is the first in current
    /// list order, which is the oldest only while nothing has resorted the list.
    /// </summary>
    public void AddHistoryUnit(HOSPITAL_HISTORY_UNIT unit)
    {
        if (this.m_HistoryList.Count >= 8)
        {
            this.m_HistoryList.RemoveAt(0);
        }
        this.m_HistoryList.Add(unit);
    }

    public void AddHistoryUnit(GS_HOSPITAL_GENERAL_HEALING_NFY gen)
    {
        if (this.m_HistoryList.Count >= 8)
        {
            this.SortTime();
            this.m_HistoryList.RemoveAt(0);
        }
        HOSPITAL_HISTORY_UNIT historyUnit = new HOSPITAL_HISTORY_UNIT();
        historyUnit.m_i64HospitalHistoryID = 0L;
        historyUnit.m_i16TargetType = 0;
        // The general's kind is looked up from the character manager by the notification's general
        // index; m_i32SoldierNum stays at its default.
        historyUnit.m_i32TargetKind = NrTSingleton<NrCharacterManager>.Instance.GetCharKind(gen.GEN_IDX);
        historyUnit.m_i64HealingTime = gen.Time;
        this.m_HistoryList.Add(historyUnit);
    }

    public void AddHistoryUnit(GS_HOSPITAL_SOLDIER_HEALING_NFY sol)
    {
        if (this.m_HistoryList.Count >= 8)
        {
            this.SortTime();
            this.m_HistoryList.RemoveAt(0);
        }
        HOSPITAL_HISTORY_UNIT historyUnit = new HOSPITAL_HISTORY_UNIT();
        // Locally built entries carry history ID 0; a soldier entry has target type 1.
        historyUnit.m_i64HospitalHistoryID = 0L;
        historyUnit.m_i16TargetType = 1;
        historyUnit.m_i32TargetKind = sol.Sol_Kind;
        historyUnit.m_i32SoldierNum = sol.SOL_CNT;
        historyUnit.m_i64HealingTime = sol.Time;
        this.m_HistoryList.Add(historyUnit);
    }

    /// <summary>
    /// Yields units lazily in current list order; changing the list during enumeration makes the
    /// List enumerator throw InvalidOperationException.
    /// </summary>
    public IEnumerable GetVelue()
    {
        foreach (HOSPITAL_HISTORY_UNIT i in m_HistoryList)
        {
            yield return i;
        }
        yield break;
    }

    public void SortTime()
    {
        this.m_HistoryList.Sort(new Comparison<HOSPITAL_HISTORY_UNIT>(NrHospitalHistory.CompareTime));
    }

    /// <summary>
    /// Orders ascending by m_i64HealingTime, so after SortTime index 0 holds the earliest healing;
    /// for example, times 50, 20, 30 sort to 20, 30, 50 and the 20 entry is removed next.
    /// </summary>
    private static int CompareTime(HOSPITAL_HISTORY_UNIT x, HOSPITAL_HISTORY_UNIT y)
    {
        if (x.m_i64HealingTime > y.m_i64HealingTime)
        {
            return 1;
        }
        if (x == y)
        {
            return 0;
        }
        return -1;
    }
}
