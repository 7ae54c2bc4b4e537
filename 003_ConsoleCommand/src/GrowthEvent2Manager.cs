using System.Collections.Generic;

/// <summary>
/// The second growth event: its steps (GrowthEvent2 rows, in table order) and which steps the
/// player already took.
/// </summary>
public class GrowthEvent2Manager : NrTSingleton<GrowthEvent2Manager>
{
    public const string EVENT_CODE = "growth_event2";

    private List<GrowthEvent2> m_kEvents = new List<GrowthEvent2>();
    private HashSet<int> m_kCheckEnd = new HashSet<int>();

    private GrowthEvent2Manager()
    {
    }

    public string GetEventCode()
    {
        return EVENT_CODE;
    }

    public void Set_DataValue(GrowthEvent2 data)
    {
        m_kEvents.Add(data);
    }

    /// <summary>
    /// The indexes of the steps the player took (the first checkEndIDXCount of them).
    /// </summary>
    public void SetData(int[] checkEndIDX, int checkEndIDXCount)
    {
        m_kCheckEnd.Clear();
        for (int i = 0; i < checkEndIDXCount && i < checkEndIDX.Length; i++)
        {
            m_kCheckEnd.Add(checkEndIDX[i]);
        }
    }

    public int GetGrowthEventCount()
    {
        return m_kEvents.Count;
    }

    public GrowthEvent2 GetGrowthEventData(int index)
    {
        return (index < 0 || index >= m_kEvents.Count) ? null : m_kEvents[index];
    }

    public bool IsCheckEnd(int idx)
    {
        return m_kCheckEnd.Contains(idx);
    }

    /// <summary>
    /// True when a step the player's level reached is still to be taken.
    /// </summary>
    public bool isExistRecvItem()
    {
        int level = NrTSingleton<NrCharacterManager>.Instance.GetLevel();
        foreach (GrowthEvent2 data in m_kEvents)
        {
            if (data.param <= level && !m_kCheckEnd.Contains(data.IDX))
            {
                return true;
            }
        }
        return false;
    }
}
