/*
 * Lists events under two tabs. Each tab fetches an EVENT_DATA array from EventManager (true for
 * the first tab, false for the second), and SetNLB loads it into a horizontal BindScrollView.
 * SetNLB_EventItem fills each list item with images, texts, a date label and an optional detail
 * button. That button stores either an event code, dispatched on click through two static handler
 * dictionaries filled by SetEventButton, or a URL that is opened directly. Because the
 * dictionaries are static, handlers registered once serve every instance of the dialog, and Update
 * restyles the growth and pickup gacha buttons every frame.
 */
using UnityEngine;
using Protocol;
using Protocol.Plugin;
using Protocol.Plugin.Define;
using System;
using System.Collections.Generic;

public class Event_Dlg : Form, IUpdateable
{
    private UIButton							m_BT_Close;
    UITabBar m_TB_ToolBar = null;                               // ChangeTopMenu Tab button
    BindScrollView m_NLB_EventList = null;                         // ChangeTopMenu List


    /// <summary>
    /// True while the second tab's data is loaded; exposed through IS_WAIT_EVENT.
    /// </summary>
    bool m_isSelectWait = false;

    // Key : EventCode, Value : Click Callback Method
    private static Dictionary<string, Action> m_eventButtonDic = new Dictionary<string, Action>();
    /// <summary>
    /// Handlers that take a stored argument, keyed by lowercased event code like m_eventButtonDic.
    /// OnClick_OpenEvent checks this dictionary only when m_eventButtonDic has no entry for the
    /// code.
    /// </summary>
    private static Dictionary<string, eventButtonObj> m_eventButtonDic_Obj = new Dictionary<string, eventButtonObj>();


    public override void OnInitComponent()
	{
        SetLayer0();
    }

	/// <summary>
	/// SetData uses m_TB_ToolBar and m_NLB_EventList, which SetLayer0 binds, so it needs
	/// OnInitComponent to have run first.
	/// </summary>
	public override void	OnInitData()
	{
        SetData();
    }

    public override void OnShow()
    {
        // Matches the list's depth to the form container each time the form is shown.
        m_NLB_EventList.depth = container.depth;
    }

    public override void OnHide()
	{
    }

	public override void	OnEnter()
	{
	}

	public override void	OnClose()
	{
    }

    public override void OnRefresh()
    {
    }

	private void	SetLayer0()
	{
        m_BT_Close							= GetControl<UITextButton>("BT_Close");
        SetCloseButton(m_BT_Close);

        // ChangeTopMenu 
        m_TB_ToolBar = GetControl<UITabBar>("TB_ToolBar");

        // Set TopMenu Label
        m_TB_ToolBar.GetTabInfo(0u).tabName = NrTSingleton<TableText>.Instance.GetTextByInterface("1770");
        m_TB_ToolBar.GetTabInfo(1u).tabName = NrTSingleton<TableText>.Instance.GetTextByInterface("1771");

        // Set Callback
        m_TB_ToolBar.GetTabInfo(0u).callback = OnClick_Tab_Doing;
        m_TB_ToolBar.GetTabInfo(1u).callback = OnClick_Tab_Wait;
        m_TB_ToolBar.selectIndex = 0u;
        
        m_TB_ToolBar.UpdateTabMenu();
        

        m_NLB_EventList = GetControl<BindScrollView>("NLB_EventList");
        m_NLB_EventList.scrollDirection = UIScrollView.Movement.Horizontal;
        // The list is set up with the container's depth and the GUI layer, and every item it draws
        // is filled by SetNLB_EventItem.
        m_NLB_EventList.Init(container.depth, (int)UnityDefine.TsLayer.GUI);
        m_NLB_EventList.OnChange += SetNLB_EventItem;
	}

    /// <summary>
    /// Runs every frame through IUpdateable. Re-running SetButton keeps the detail buttons in step
    /// with the managers' state, so a growth event button switches to the receive style as soon as
    /// isExistRecvItem becomes true.
    /// </summary>
    public void Update()
    {
        SetButton();
    }

    public void SetData()
    {
        // Loads the first tab's data and then clicks tab 0, so the dialog opens on the first tab.
        SetDoingTabData();
        m_TB_ToolBar.Clk_TabBtn(0u);
    }

    void SetDoingTabData()
    {
        m_isSelectWait = false;
        SetNLB(NrTSingleton<EventManager>.Instance.GetEventData(true));
    }

    void SetWaitTabData()
    {
        m_isSelectWait = true;
        SetNLB(NrTSingleton<EventManager>.Instance.GetEventData(false));
    }

    public bool IS_WAIT_EVENT
    {
        get { return m_isSelectWait; }
    }

    /// <summary>
    /// The list is cleared first, so a null array leaves it empty, and null entries inside the
    /// array are skipped. SetButton runs at the end so the buttons are styled at once rather than
    /// on the next Update.
    /// </summary>
    void SetNLB(EVENT_DATA[] data)
    {
        m_NLB_EventList.Clear();

        if (data == null)
        {
            return;
        }

        for (int i = 0; i < data.Length; ++i)
        {
            EVENT_DATA event_data = data[i];
            if (event_data == null) continue;

            m_NLB_EventList.AddItem(event_data);
        }
        m_NLB_EventList.Repostiion();

        SetButton();
    }

    /// <summary>
    /// Fills one list item from its EVENT_DATA. Both images load from bundle paths ending in the
    /// platform postfix and the asset extension; the event image path comes from EventManager by
    /// the event's IDX.
    /// </summary>
    void SetNLB_EventItem(LoopBaseItem _item, object _data)
    {
        EVENT_DATA event_data = (EVENT_DATA)_data;
        int index = _item.index;

        string str = string.Format( "bundle/ui_image/Card_Basic{0}{1}", TsPlatform.GetPlatformPostfix(), TsBundle.Option.extAsset);
        BundleLoadManager.Load(_item.Get<UITexture>("DT_ITEMBG"), str, this, true);

        str = string.Format("bundle/{0}{1}{2}",NrTSingleton<EventManager>.Instance.GetBundlePath(event_data.IDX),TsPlatform.GetPlatformPostfix(),
            TsBundle.Option.extAsset);
        BundleLoadManager.Load(_item.Get<UITexture>("DT_Image"), str, this, true);

        _item.Get<UILabel>("La_Name").text = NrTSingleton<EventManager>.Instance.GetEventTitle(event_data.IDX);
        _item.Get<UILabel>("La_DetailTxt").text = NrTSingleton<EventManager>.Instance.GetEventDetail(event_data.IDX);
        
        _item.Get<UILabel>("La_Date").text = SetDateLabel(event_data);

        string eventCode = NrTSingleton<EventManager>.Instance.GetEventCode(event_data.IDX);
        // In review mode, the event with code event_board never shows its detail button, whatever
        // its buttonVisibleState.
        bool isReviewModeException = TKConfig.I.IsReviewMode && !string.IsNullOrEmpty(eventCode) && eventCode.Equals("event_board");
        // buttonVisibleState 1 stores the event code on the button for dispatch through the
        // handler dictionaries. A value of 2 stores the event's URL to be opened directly, and any
        // other value hides the button.
        if ( (!isReviewModeException && event_data.buttonVisibleState == 1) )
        {
            _item.Get<UITextButton>("BT_Detail").gameObject.SetActive(true);
            
            UITextButton button = _item.Get<UITextButton>("BT_Detail");
            button.data = eventCode;
            button.Click = OnClick_OpenEvent;
        }
        // 이벤트 게시판 URL로 바로 연결하기용
        else if (!isReviewModeException && event_data.buttonVisibleState == 2)
        {
            _item.Get<UITextButton>("BT_Detail").gameObject.SetActive(true);

            // 버튼의 데이터에 URL을 넣어놓자
            UITextButton button = _item.Get<UITextButton>("BT_Detail");
            button.data = TKString.NEWString( event_data.event_url );
            button.Click = OnClick_OpenEvent_URL;
        }
        else
        {
            _item.Get<UITextButton>("BT_Detail").gameObject.SetActive(false);
        }
        
    }

    /// <summary>
    /// Visits every item object held by the list's loop manager and passes each detail button that
    /// carries data to all three stylers. Each styler returns at once unless its manager's event
    /// code matches the button's string.
    /// </summary>
    void SetButton()
    {
        if (null == m_NLB_EventList)
        {
            return;
        }

        for (int i = 0; i < m_NLB_EventList.loopManager.itemScripts.Count; i++)
        {
            LoopBaseItem item = m_NLB_EventList.loopManager.itemScripts[i];

            UITextButton button = item.Get<UITextButton>("BT_Detail");

            if (null == button)
            {
                continue;
            }

            if (button.data == null)
            {
                continue;
            }

            SetGrowthEventButton(button, (string)button.data);
            SetGrowthEvent2Button(button, (string)button.data);
            SetPickupGachaEventButton(button, (string)button.data);
        }
    }

    void SetGrowthEventButton(UITextButton button, string eventCode)
    {
        // Both codes are lowercased, so this match ignores letter case.
        if (NrTSingleton<GrowthEventManager>.Instance.GetEventCode().ToLower().CompareTo(eventCode.ToLower()) != 0)
        {
            return;
        }

        // Pending receivable items switch the button to the Win_B_Purchase03 sprite and text 1168;
        // otherwise it goes back to the default sprite and text 649.
        if (NrTSingleton<GrowthEventManager>.Instance.isExistRecvItem() == true)
        {
            SetButton_IsExistRecvItem(button);
        }
        else
        {
            SetButton_Default(button);
        }
    }

    void SetGrowthEvent2Button(UITextButton button, string eventCode)
    {
        if (NrTSingleton<GrowthEvent2Manager>.Instance.GetEventCode().ToLower().CompareTo(eventCode.ToLower()) != 0)
        {
            return;
        }

        if (NrTSingleton<GrowthEvent2Manager>.Instance.isExistRecvItem() == true)
        {
            SetButton_IsExistRecvItem(button);
        }
        else
        {
            SetButton_Default(button);
        }
    }

    void SetPickupGachaEventButton(UITextButton button, string eventCode)
    {
        // Unlike the two growth stylers, this comparison is case-sensitive, and a match always
        // gets the default style.
        if (eventCode != NrTSingleton<PickupGachaEventManager>.Instance.GetEventCode())
        {
            return;
        }

        SetButton_Default(button);
    }

    void SetButton_Default(UITextButton button)
    {
        button.Init_BgSprite("Win_B_Purchase_Active");        

        button.Init_Label(NrTSingleton<TableText>.Instance.GetTextByInterface("649"), 0);
    }

    void SetButton_IsExistRecvItem(UITextButton button)
    {
        button.Init_BgSprite("Win_B_Purchase03");

        button.Init_Label(NrTSingleton<TableText>.Instance.GetTextByInterface("1168"), 0);
    }

    /// <summary>
    /// Builds the period text for one event. An event with limited_Type 2 and active_Type 1 shows
    /// fixed text 1780 with no times. Otherwise both times are converted to local time, and the
    /// branches below are chosen by comparing the raw values and the converted parts.
    /// </summary>
    string SetDateLabel(EVENT_DATA data)
    {
        if (data.limited_Type == 2 && data.active_Type == 1)
        {
            string textIdx = "1780";
            return NrTSingleton<TableText>.Instance.GetTextByInterface(textIdx);
        }

        DateTime startTime = Plugin_Common.GetLocalDate(data.startTime);
        DateTime endTime = Plugin_Common.GetLocalDate(data.endTime);

        string resultString = string.Empty;
        // A start equal to its end is shown as a single moment; different values are shown as a
        // range.
        if (data.startTime != data.endTime)
        {
            // Matching month and day count as the same day; the year is not compared.
            if (startTime.Month == endTime.Month && startTime.Day == endTime.Day)
            {
                // If either minute is non-zero, the range is built from separate month, day, hour
                // and minute texts. For 10:30 to 12:15 the hours differ, so both hour and minute
                // follow the tilde. For 10:00 to 10:45 the hours match, so only the end minute
                // follows, and the start minute text is still shown with 0.
                if (startTime.Minute > 0 || endTime.Minute > 0)
                {
                    string monthString = NrTSingleton<TableText>.Instance.GetTextByInterface("2306");
                    NrTSingleton<CTextParser>.Instance.ReplaceParam(ref monthString, monthString, "month", startTime.Month);
                    string dayString = NrTSingleton<TableText>.Instance.GetTextByInterface("182");
                    NrTSingleton<CTextParser>.Instance.ReplaceParam(ref dayString, dayString, "day", startTime.Day);
                
                    if (startTime.Hour != endTime.Hour)
                    {
                        string startHourString = NrTSingleton<TableText>.Instance.GetTextByInterface("2307");
                        string startMinString = NrTSingleton<TableText>.Instance.GetTextByInterface("185");
                        NrTSingleton<CTextParser>.Instance.ReplaceParam(ref startHourString, startHourString, "hour", startTime.Hour);
                        NrTSingleton<CTextParser>.Instance.ReplaceParam(ref startMinString, startMinString, "min", startTime.Minute);
                        resultString = string.Format("({0} {1} {2} {3} ~ ", monthString, dayString, startHourString, startMinString);

                        string endhHourString = NrTSingleton<TableText>.Instance.GetTextByInterface("2307");
                        string endMinString = NrTSingleton<TableText>.Instance.GetTextByInterface("185");
                        NrTSingleton<CTextParser>.Instance.ReplaceParam(ref endhHourString, endhHourString, "hour", endTime.Hour);
                        NrTSingleton<CTextParser>.Instance.ReplaceParam(ref endMinString, endMinString, "min", endTime.Minute);
                        resultString += string.Format("{0} {1})", endhHourString, endMinString);
                    }
                    else
                    {
                        string startHourString = NrTSingleton<TableText>.Instance.GetTextByInterface("2307");
                        string startMinString = NrTSingleton<TableText>.Instance.GetTextByInterface("185");
                        NrTSingleton<CTextParser>.Instance.ReplaceParam(ref startHourString, startHourString, "hour", startTime.Hour);
                        NrTSingleton<CTextParser>.Instance.ReplaceParam(ref startMinString, startMinString, "min", startTime.Minute);
                        resultString = string.Format("({0} {1} {2} {3} ~ ", monthString, dayString, startHourString, startMinString);

                        string endMinString = NrTSingleton<TableText>.Instance.GetTextByInterface("185");
                        NrTSingleton<CTextParser>.Instance.ReplaceParam(ref endMinString, endMinString, "min", endTime.Minute);
                        resultString += string.Format("{0})", endMinString);
                    }
                }
                else
                {
                    // With whole hours at both ends, template 1781 takes month, day and hour for
                    // the start and the end, so 14:00 to 18:00 gives hh1 = 14 and hh2 = 18.
                    resultString = NrTSingleton<TableText>.Instance.GetTextByInterface("1781");
                    NrTSingleton<CTextParser>.Instance.ReplaceParam(ref resultString, resultString, "mm1", startTime.Month, "dd1", startTime.Day, "hh1", startTime.Hour, "mm2", endTime.Month, "dd2", endTime.Day, "hh2", endTime.Hour);
                }
            }
            else
            {
                // Ranges over different days also use template 1781.
                resultString = NrTSingleton<TableText>.Instance.GetTextByInterface("1781");
                NrTSingleton<CTextParser>.Instance.ReplaceParam(ref resultString, resultString, "mm1", startTime.Month, "dd1", startTime.Day, "hh1", startTime.Hour, "mm2", endTime.Month, "dd2", endTime.Day, "hh2", endTime.Hour);
            }
        }
        else
        {
            string monthString = NrTSingleton<TableText>.Instance.GetTextByInterface("2306");
            NrTSingleton<CTextParser>.Instance.ReplaceParam(ref monthString, monthString, "month", startTime.Month);
            string dayString = NrTSingleton<TableText>.Instance.GetTextByInterface("182");
            NrTSingleton<CTextParser>.Instance.ReplaceParam(ref dayString, dayString, "day", startTime.Day);
            string hourString = NrTSingleton<TableText>.Instance.GetTextByInterface("2307");
            NrTSingleton<CTextParser>.Instance.ReplaceParam(ref hourString, hourString, "hour", startTime.Hour);

            // The single moment opens a parenthesis and closes it after the minute text when the
            // minute is above 0, or straight after the hour otherwise.
            resultString = string.Format("({0} {1} {2}", monthString, dayString, hourString);
            if (startTime.Minute > 0)
            {
                string minString = NrTSingleton<TableText>.Instance.GetTextByInterface("185");
                NrTSingleton<CTextParser>.Instance.ReplaceParam(ref minString, minString, "min", startTime.Minute);
                resultString += string.Format(" {0})", minString);
            }
            else
            {
                resultString += string.Format(")");
            }
            

        }

        return resultString;
    }

    /// <summary>
    /// A click callback paired with the argument it is called with.
    /// </summary>
    struct eventButtonObj
    {
        public Action<object> func;
        public object obj;
    }

    /// <summary>
    /// Registers a handler or replaces the existing one, keyed by the lowercased code.
    /// OnClick_OpenEvent lowercases the code stored on the button before the lookup.
    /// </summary>
    public static void SetEventButton(string eventCode, Action func)
    {
        eventCode = eventCode.ToLower();

        if (!m_eventButtonDic.ContainsKey(eventCode))
        {
            m_eventButtonDic.Add(eventCode, func);
        }
        else
        {
            m_eventButtonDic[eventCode] = func;
        }
    }

    /// <summary>
    /// Uses the same add-or-replace rule as the parameterless overload, but for handlers that
    /// receive obj on click. A code registered in both dictionaries runs only the parameterless
    /// handler.
    /// </summary>
    public static void SetEventButton(string eventCode, Action<object> func, object obj)
    {
        eventCode = eventCode.ToLower();

        if (!m_eventButtonDic_Obj.ContainsKey(eventCode))
        {
            eventButtonObj eD = new eventButtonObj();
            eD.func = func;
            eD.obj = obj;
            m_eventButtonDic_Obj.Add(eventCode, eD);
        }
        else
        {
            eventButtonObj eD = new eventButtonObj();
            eD.func = func;
            eD.obj = obj;
            m_eventButtonDic_Obj[eventCode] = eD;
        }
    }
#region Button function

    void OnClick_Tab_Doing(uint _tabIdx)
    {
        SetDoingTabData();
    }

    void OnClick_Tab_Wait(uint _tabIdx)
    {
        SetWaitTabData();
    }

    /// <summary>
    /// Looks up the button's stored code in lowercase. The parameterless dictionary is checked
    /// first, then the one with an argument; a code found in neither does nothing.
    /// </summary>
    private void OnClick_OpenEvent(UITextButton obj)
    {
        if (null == obj)
        {
            return;
        }

        string eventCode = ((string)obj.data).ToLower();

        Action voidFunc;
        if (m_eventButtonDic.TryGetValue(eventCode, out voidFunc))
        {
            voidFunc();
        }
        else
        {
            eventButtonObj eD;
            if (m_eventButtonDic_Obj.TryGetValue(eventCode, out eD))
            {
                eD.func(eD.obj);
            }
        }
    }

    // 이벤트 게시판 URL로 바로 연결하기용
    private void OnClick_OpenEvent_URL(UITextButton obj)
    {
        if (null == obj)
        {
            return;
        }

        // The button's data holds the URL set in SetNLB_EventItem for buttonVisibleState 2; it is
        // written to the log and then passed to Application.OpenURL.
        string url = (string)obj.data;
        Debug.LogError(url);

        Application.OpenURL(url);
        
    }

    /// <summary>
    /// Download callback for a texture bundle. With no main asset, it logs the asset path and
    /// stops; otherwise it applies the texture to obj and sets unloadImmediate on the downloaded
    /// item.
    /// </summary>
    void _OnImageProcess(TsBundle.IDownloadedItem wItem, object obj)
    {
        Texture2D wResTex = null;
        if (null == wItem.mainAsset)
        {
            TsLog.LogWarning("wItem.mainAsset is null -> Path = {0}", wItem.assetPath);
                    return;
        }
        else
        {
            wResTex = wItem.mainAsset as Texture2D;
            _SetImageProcess(wResTex, obj);

            wItem.unloadImmediate = true;
        }
    }

    void _SetImageProcess(Texture2D wItem, object obj)
    {
        Texture2D wResTex = wItem as Texture2D;

        UITexture uio = obj as UITexture;
        // Uses Unity's object truth test, so nothing changes unless the texture exists and obj is
        // a live UITexture; in that case the target is enabled and given the texture.
        if (wResTex && uio)
        {
            uio.enabled = true;
            uio.mainTexture = wResTex;
        }
    }
#endregion
}
