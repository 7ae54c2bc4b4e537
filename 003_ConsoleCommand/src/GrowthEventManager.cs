using System.Collections.Generic;

/// <summary>
/// The growth plan event: its steps (GrowthEvent rows, in table order), whether the player has
/// opened the plan, and which steps the player already took (the server's notice).
/// </summary>
public class GrowthEventManager : NrTSingleton<GrowthEventManager>
{
    public const string EVENT_CODE = "growth_event";

    private List<GrowthEvent> m_kEvents = new List<GrowthEvent>();
    private HashSet<int> m_kCheckEnd = new HashSet<int>();
    private bool m_bOpen;

    private GrowthEventManager()
    {
    }

    public string GetEventCode()
    {
        return EVENT_CODE;
    }

    public void Set_DataValue(GrowthEvent data)
    {
        m_kEvents.Add(data);
    }

    /// <summary>
    /// The server's state: the indexes of the steps taken (the first checkEndIDXCount of them)
    /// and whether the plan is open.
    /// </summary>
    public void SetData(int[] checkEndIDX, int checkEndIDXCount, bool isOpen)
    {
        m_kCheckEnd.Clear();
        for (int i = 0; i < checkEndIDXCount && i < checkEndIDX.Length; i++)
        {
            m_kCheckEnd.Add(checkEndIDX[i]);
        }
        m_bOpen = isOpen;
    }

    public void SetData(int[] checkEndIDX, int checkEndIDXCount, byte isOpen)
    {
        SetData(checkEndIDX, checkEndIDXCount, isOpen != 0);
    }

    public int GetGrowthEventCount()
    {
        return m_kEvents.Count;
    }

    public GrowthEvent GetGrowthEventData(int index)
    {
        return (index < 0 || index >= m_kEvents.Count) ? null : m_kEvents[index];
    }

    public bool IsOpen()
    {
        return m_bOpen;
    }

    public bool IsCheckEnd(int idx)
    {
        return m_kCheckEnd.Contains(idx);
    }

    /// <summary>
    /// True when the plan is open and a step the player's level reached is still to be taken.
    /// </summary>
    public bool isExistRecvItem()
    {
        if (!m_bOpen)
        {
            return false;
        }
        int level = NrTSingleton<NrCharacterManager>.Instance.GetLevel();
        foreach (GrowthEvent data in m_kEvents)
        {
            if (data.param <= level && !m_kCheckEnd.Contains(data.IDX))
            {
                return true;
            }
        }
        return false;
    }
}
