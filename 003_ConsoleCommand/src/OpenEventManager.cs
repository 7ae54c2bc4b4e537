using System.Collections.Generic;

/// <summary>
/// The opening event: the reward box the player may open once the event's time is done, and the
/// items in it.
/// </summary>
public class OpenEventManager : NrTSingleton<OpenEventManager>
{
    public const string EVENT_CODE = "open_event";

    private long m_lEventDoneTick;
    private List<long> m_kItemUnique = new List<long>();
    private List<int> m_kItemCount = new List<int>();

    private OpenEventManager()
    {
    }

    public string GetEventCode()
    {
        return EVENT_CODE;
    }

    /// <summary>
    /// The server's event state: when the box opens and the items it holds.
    /// </summary>
    public void SetData(long eventDoneTick, long[] itemUnique, int[] itemCount)
    {
        m_lEventDoneTick = eventDoneTick;
        m_kItemUnique.Clear();
        m_kItemCount.Clear();
        for (int i = 0; i < itemUnique.Length && i < itemCount.Length; i++)
        {
            m_kItemUnique.Add(itemUnique[i]);
            m_kItemCount.Add(itemCount[i]);
        }
    }

    public long GetEventDoneTick()
    {
        return m_lEventDoneTick;
    }

    /// <summary>
    /// The item in a slot of the box; 0 for an empty slot.
    /// </summary>
    public long GetRewardItemUnique(int index)
    {
        return (index < 0 || index >= m_kItemUnique.Count) ? 0 : m_kItemUnique[index];
    }

    public int GetRewardItemCount(int index)
    {
        return (index < 0 || index >= m_kItemCount.Count) ? 0 : m_kItemCount[index];
    }
}
