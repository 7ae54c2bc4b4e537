/*
 * Keeps the list of game events received from the server and answers queries on it. AddActive
 * turns a protocol event record into an EventInfoSubData, replacing any entry with the same event
 * index, so each index appears at most once. Lookups go by event index, by position in insertion
 * order, or by function type and state. RefreshEventInfo raises a flag that Update clears only
 * once the UI creator reports it has updated.
 */
using System;
using UnityForms;
using UnityEngine;
using System.Collections.Generic;
using Protocol;

public class EventInfoSubData
{
    public int m_iEventIndex = 0;
    public string m_strTitle = string.Empty;
    public int m_iIconUnique = 0;
    public int m_iStartTime = 0;
    public int m_iEndTime = 0;
    /// <summary>
    /// Holds exactly six parameters, copied one to one by AddActive.
    /// </summary>
    public long[] m_lParam = new long[6];
    public string m_strImagePath = string.Empty;
    public string m_strImagePath_mobile = string.Empty;
    public Protocol.Plugin.Define.eEVENT_STATE m_eEvnetState = 0; // 이벤트 상태.	
    public eEVENT_FUNC_TYPE m_eEventFuncType = eEVENT_FUNC_TYPE.EVENT_FUNC_BUFF;

    public EventInfoSubData()
    {

    }
}

public class NrEventInfoManager : NrTSingleton<NrEventInfoManager>
{
    bool m_bRefresh = false;
    bool m_bAddInfo = false;

    private string m_strCurDay = string.Empty;

    List<EventInfoSubData> m_Active = new List<EventInfoSubData>();

    private NrEventInfoManager()
    {
        DateTime Date = Plugin_Common.GetNowTime();
        // Stores the weekday name, later compared by CheckChangeDay.
        m_strCurDay = Date.DayOfWeek.ToString();
    }

    public void Clear()
    {
        
    }

    public void Update()
    {
        if (m_bRefresh)
        {
            // While the UI reports no update the flag stays raised, so the check repeats on every
            // Update call.
            if (false == NrTSingleton<FormsManager>.Instance.iCreater.NrEventInfoManager_IsUpdate())
            {
                return;
            }
			
			m_bRefresh = false;
        }
    }

    public void CheckChangeDay(DateTime Date)
    {
        // Only records the new weekday name; nothing else reacts to the change here.
        if (m_strCurDay != Date.DayOfWeek.ToString())
        {
            m_strCurDay = Date.DayOfWeek.ToString();
        }
    }


    public void AddActive(Protocol.Plugin.Define.GAME_EVENT_INFO_NEW EventInfo)
    {
        // Dropping any existing entry first keeps one entry per event index, with the newest data
        // replacing the old.
        RemoveActive(EventInfo.event_index);

        EventInfoSubData Data = new EventInfoSubData();
        Data.m_iEventIndex = EventInfo.event_index;
        Data.m_strTitle = TKString.NEWString(EventInfo.event_title);
        Data.m_iIconUnique = EventInfo.icon_unique;
        Data.m_iStartTime = EventInfo.start_time;
        Data.m_iEndTime = EventInfo.end_time;
        int i = 0;
        // Copies exactly six values, so the incoming Param array needs at least six elements.
        for (i = 0; i < 6; ++i)
        {
            Data.m_lParam[i] = EventInfo.Param[i];
        }
        Data.m_strImagePath = TKString.NEWString(EventInfo.ImagePath);
        Data.m_strImagePath_mobile = TKString.NEWString(EventInfo.ImagePath_mobile);
        Data.m_eEvnetState = (Protocol.Plugin.Define.eEVENT_STATE)EventInfo.EventState;
        Data.m_eEventFuncType = (eEVENT_FUNC_TYPE)EventInfo.Function;

        m_Active.Add(Data);
    }

    public void RemoveActive(int iEventIndex)
    {
        foreach (EventInfoSubData Data in m_Active)
        {
            if (Data.m_iEventIndex == iEventIndex)
            {
                // Returning right after Remove keeps the foreach from continuing over a changed
                // list; only the first match is removed.
                m_Active.Remove(Data);
                return;
            }
        }
    }

    public EventInfoSubData GetActive(int iEventIndex)
    {
        foreach (EventInfoSubData Data in m_Active)
        {
            if (Data.m_iEventIndex == iEventIndex)
            {
                return Data;
            }
        }

        return null;
    }

    public EventInfoSubData GetActiveFromIndex(int iIndex)
    {
        int i = 0;
        // Positions follow insertion order; an index below zero or past the end gives null.
        foreach (EventInfoSubData Data in m_Active)
        {
            if (i == iIndex)
            {
                return Data;
            }
            ++i;
        }

        return null;
    }

    public int GetActiveCount()
    {
        return m_Active.Count;
    }

    /// <summary>
    /// Adds a duration in minutes to a time held as HHMM: start 1050 plus 90 minutes gives m = 1050
    /// + 30 = 1080, the minutes 50 + 30 reach 60 so m becomes 1120, then one hour adds 100 for
    /// 1220.
    /// </summary>
    public short ConvertEndTime(short _StartTime, short _DurationTime)
    {
        int m = _StartTime + (_DurationTime % 60);
        if (_StartTime % 100 + _DurationTime % 60 >= 60)
        {
            m += 40;
        }
        int h = m + (_DurationTime / 60) * 100;
        short result = (short)h;
        return result;
    }

    //------------------------------------------------------------------------------
    public void RefreshEventInfo(bool bAddInfo)
    {
        m_bRefresh = true;
        m_bAddInfo = bAddInfo;
    }

    public EventInfoSubData GetWakeFuntionEvent()
    {
        // Returns the first entry in list order that is both a wake-function event and in the
        // active state.
        foreach (EventInfoSubData Data in m_Active)
        {
            if (Data.m_eEventFuncType == eEVENT_FUNC_TYPE.EVENT_FUNC_WAKE &&
                Data.m_eEvnetState == Protocol.Plugin.Define.eEVENT_STATE.EVENT_ACTIVE)
            {
                return Data;
            }
        }
        return null;
    }
}
