using System;
using static Plugin_Item;

/// <summary>
/// The chat window: the lines of the chosen tab (normal or guild, kept by NrChatManager), the
/// input that sends a line to the chosen tab's chat, and the running notice on top.
/// </summary>
public class MainChatDlg : Form
{
	/// <summary>
	/// The tabs in the order of the tab bar.
	/// </summary>
	private static readonly CHAT_TYPE[] s_Tabs = new CHAT_TYPE[] { CHAT_TYPE.CHAT_TYPE_NORMAL, CHAT_TYPE.CHAT_TYPE_GUILD };

	private UITabBar m_TB_Tab;
	private BindScrollView m_NLB_Chat;
	private UIInput m_TF_Chat;
	private UILabel m_La_Notice;

	/// <summary>
	/// True while the window is not shown; the system chat then keeps its lines to itself.
	/// </summary>
	public bool HideControl
	{
		get { return !base.isVisible; }
	}

	public override void OnInitComponent()
	{
		base.dataBindContext.Get<UITextButton>("BT_Close").Click = (UITextButton obj) => base.Close();
		base.dataBindContext.Get<UITextButton>("BT_Send").Click = (UITextButton obj) => SendChat();
		m_La_Notice = GetControl<UILabel>("La_Notice");
		m_La_Notice.text = string.Empty;
		m_TF_Chat = GetControl<UIInput>("TF_Chat");
		m_TF_Chat.onSubmit.Add(new EventDelegate(SendChat));
		m_NLB_Chat = GetControl<BindScrollView>("NLB_Chat");
		m_NLB_Chat.Init(base.container.depth, (int)UnityDefine.TsLayer.GUI);
		m_NLB_Chat.OnChange += SetChatItem;

		m_TB_Tab = GetControl<UITabBar>("ToolBar_Tab");
		for (int i = 0; i < m_TB_Tab.tabInfo_List.Count; i++)
		{
			m_TB_Tab.GetTabInfo((uint)i).callback = OnClickTab;
		}
		m_TB_Tab.selectIndex = (uint)Math.Max(0, Array.IndexOf(s_Tabs, GetSelectTab()));
		m_TB_Tab.UpdateTabMenu();
	}

	/// <summary>
	/// The guild's last lines are asked for once (the chat manager keeps them), then the list is
	/// filled.
	/// </summary>
	public override void OnInitData()
	{
		NrTSingleton<NrChatManager>.Instance.GetGuildChatList();
		FillList();
	}

	public CHAT_TYPE GetSelectTab()
	{
		return NrTSingleton<NrChatManager>.Instance.m_SelectTab;
	}

	public bool IsChatFocused()
	{
		return m_TF_Chat != null && m_TF_Chat.isSelected;
	}

	/// <summary>
	/// Switches tab: the chat manager keeps the choice, and the list shows that tab's lines.
	/// </summary>
	private void OnClickTab(uint idx)
	{
		if (idx >= s_Tabs.Length)
		{
			return;
		}
		NrTSingleton<NrChatManager>.Instance.m_SelectTab = s_Tabs[idx];
		FillList();
	}

	private void FillList()
	{
		m_NLB_Chat.Clear();
		MainChatMsgData[] lines = NrTSingleton<NrChatManager>.Instance.GetArrayChatData(NrTSingleton<NrChatManager>.Instance.GetCommonTabType(GetSelectTab()));
		if (lines != null)
		{
			for (int i = 0; i < lines.Length; i++)
			{
				if (!NrTSingleton<NrChatManager>.Instance.IsSystemMsgLimit(lines[i]))
				{
					m_NLB_Chat.AddItem(lines[i]);
				}
			}
		}
		m_NLB_Chat.Repostiion();
	}

	private void SetChatItem(LoopBaseItem item, object data)
	{
		MainChatMsgData line = (MainChatMsgData)data;
		item.Get<UILabel>("La_ChatText").text = string.Format("{0}{1} : {2}", NrTSingleton<CTextParser>.Instance.GetTextColor(line.color), line.name, line.msg);
	}

	/// <summary>
	/// A line to the tab it is meant for; shown when that tab is the one chosen.
	/// </summary>
	public void SelectTabSetText(CHAT_TYPE tab, MainChatMsgData data)
	{
		if (tab != GetSelectTab())
		{
			return;
		}
		AddLine(data);
	}

	public void PushMsg(CHAT_TYPE type, string name, string text)
	{
		SetText(type, name, text, NrTSingleton<NrChatManager>.Instance.GetChatDlgColor(type), null);
	}

	/// <summary>
	/// A line of a chat type, shown when the chosen tab is the one the manager keeps that type
	/// under (GetCommonTabType); world and error lines show on every tab.
	/// </summary>
	public void SetText(CHAT_TYPE type, string name, string text, string color, GameItem linkItem)
	{
		if (type != CHAT_TYPE.CHAT_TYPE_WORLD && type != CHAT_TYPE.CHAT_TYPE_ERROR && NrTSingleton<NrChatManager>.Instance.GetCommonTabType(type) != GetSelectTab())
		{
			return;
		}
		AddLine(new MainChatMsgData(type, name, color, text, linkItem));
	}

	private void AddLine(MainChatMsgData data)
	{
		m_NLB_Chat.AddItem(data);
		m_NLB_Chat.Repostiion();
	}

	public void AddRunNotiMessage(string a_strMessage)
	{
		m_La_Notice.text = a_strMessage;
	}

	/// <summary>
	/// Sends the typed line to the chosen tab's chat and shows it at once, as the other chat
	/// inputs do.
	/// </summary>
	private void SendChat()
	{
		string text = m_TF_Chat.value;
		if (string.IsNullOrEmpty(text))
		{
			return;
		}
		PROTOCOL.GAME.GS_CHAT_REQ kNetData = new PROTOCOL.GAME.GS_CHAT_REQ();
		kNetData.i64RoomUnique = 0;
		kNetData.byChatType = (byte)GetSelectTab();
		kNetData.LinkItem = new GameItem();
		TKMarshal.StringChar(text, ref kNetData.szChatStr);
		PROTOCOL.SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_CHAT_REQ, kNetData);
		NrTSingleton<NrChatManager>.Instance.ShowPushText(text, kNetData.byChatType, kNetData.i64RoomUnique, NrTSingleton<NrChatManager>.Instance.GetChatDlgColor((CHAT_TYPE)kNetData.byChatType), kNetData.LinkItem);
		m_TF_Chat.value = string.Empty;
	}
}
