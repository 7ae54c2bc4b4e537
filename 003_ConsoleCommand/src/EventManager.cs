using System.Collections.Generic;
using Protocol.Plugin.Define;

/// <summary>
/// The events: the event schedule table (banner, title and explanation of each event index) and
/// the events the server runs or announces (EVENT_DATA, each naming its event code and index).
/// </summary>
public class EventManager : NrTSingleton<EventManager>
{
    private Dictionary<int, EventScheduleInfo> m_kSchedule = new Dictionary<int, EventScheduleInfo>();
    private List<EVENT_DATA> m_kEventData = new List<EVENT_DATA>();

    private EventManager()
    {
    }

    public void Set_DataValue(EventScheduleInfo data)
    {
        m_kSchedule[data.IDX] = data;
    }

    /// <summary>
    /// The server's events; they replace the ones kept.
    /// </summary>
    public void SetEventData(EVENT_DATA[] events)
    {
        m_kEventData.Clear();
        foreach (EVENT_DATA data in events)
        {
            if (data != null)
            {
                m_kEventData.Add(data);
            }
        }
    }

    /// <summary>
    /// The events running now (bDoing) or announced and not running yet.
    /// </summary>
    public EVENT_DATA[] GetEventData(bool bDoing)
    {
        List<EVENT_DATA> list = new List<EVENT_DATA>();
        foreach (EVENT_DATA data in m_kEventData)
        {
            if ((data.isDoing != 0) == bDoing)
            {
                list.Add(data);
            }
        }
        return list.ToArray();
    }

    /// <summary>
    /// The event with this code (case ignored); null when the server runs none.
    /// </summary>
    public EVENT_DATA GetEventData(string eventCode)
    {
        foreach (EVENT_DATA data in m_kEventData)
        {
            if (string.Compare(TKString.NEWString(data.event_Code), eventCode, true) == 0)
            {
                return data;
            }
        }
        return null;
    }

    private EVENT_DATA GetEventDataByIdx(int idx)
    {
        foreach (EVENT_DATA data in m_kEventData)
        {
            if (data.IDX == idx)
            {
                return data;
            }
        }
        return null;
    }

    public bool IsDoing(string eventCode)
    {
        EVENT_DATA data = GetEventData(eventCode);
        return data != null && data.isDoing != 0;
    }

    public int GetEventIdx(string eventCode)
    {
        EVENT_DATA data = GetEventData(eventCode);
        return data == null ? 0 : data.IDX;
    }

    public string GetEventCode(int idx)
    {
        EVENT_DATA data = GetEventDataByIdx(idx);
        return data == null ? string.Empty : TKString.NEWString(data.event_Code);
    }

    public string GetBundlePath(int idx)
    {
        EventScheduleInfo info;
        return m_kSchedule.TryGetValue(idx, out info) ? info.BundlePath : string.Empty;
    }

    public string GetEventTitle(int idx)
    {
        EventScheduleInfo info;
        return m_kSchedule.TryGetValue(idx, out info) ? NrTSingleton<TableText>.Instance.GetTextByInterface(info.TitleTextKey) : string.Empty;
    }

    public string GetEventDetail(int idx)
    {
        EventScheduleInfo info;
        return m_kSchedule.TryGetValue(idx, out info) ? NrTSingleton<TableText>.Instance.GetTextByInterface(info.DetailTextKey) : string.Empty;
    }
}
