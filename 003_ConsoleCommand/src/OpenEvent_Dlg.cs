/*
 * Shows the open event reward box: the event period, a countdown, an animated reward icon, and an
 * OK button that claims the reward. SetData fills the period text and starts the box effect. Each
 * Update then refreshes the countdown, the OK button's enabled state and the icon's visibility.
 * Tapping the icon opens the reward detail dialog, and OK sends the claim request and closes the
 * form.
 */
using UnityEngine;
using UnityForms;

/// <summary>
/// Form built from Event/dlg_Open_Event_mobile; a click on the dark background closes it.
/// </summary>
public class OpenEvent_Dlg : EzForm
{
	#region Control member variable declaration
	Button m_BT_OK;
	Label m_LB_Day;
	DrawTexture m_DT_ItemIcon;
	Label m_LB_Time;
	Button m_BT_ItemIcon;

	#endregion

	/// <summary>
	/// The reward effect is created once and then reused: later SetData calls only reactivate it.
	/// </summary>
	BaseEffect allClearEffect;

	public override void InitializeComponent()
	{
		EzForm form = this;
		NrTSingleton<UIBaseFileManager>.Instance.LoadFileAll(eUIOsType.UI_OS_TYPE_MOBILE, ref form, "Event/dlg_Open_Event_mobile", G_ID.OPEN_EVENT_GET_DLG, false);
		ShowBlackBG_Click_Close();
	}
	
	public override void SetComponent()
	{
		SetLayer0();
	}

	void SetLayer0()
	{
		m_BT_OK = GetControl ("BT_OK") as Button;
		m_BT_OK.Click += OnClick_OK;
		m_LB_Day = GetControl ("LB_Day") as Label;
		m_DT_ItemIcon = GetControl ("DT_ItemIcon") as DrawTexture;
		m_LB_Time = GetControl ("LB_Time") as Label;
		m_BT_ItemIcon = GetControl ("BT_ItemIcon") as Button;
		m_BT_ItemIcon.Click += OnClick_RewardInfo;
		// Stores the icon button's starting local position before any box tween runs.
		if(m_BT_ItemIcon != null)
			m_BT_ItemIcon.BoxStartPosition = m_BT_ItemIcon.transform.localPosition;
	}

	public override void Update()
	{
		// Runs the base update first, then refreshes the form state every frame.
		base.Update ();
		
		SetLeftTime();
		SetButtonEnableState();
		SetEffectState();
	}
	
	public void SetData()
	{
		SetExplain();
		SetBoxAni();
	}

	void SetExplain()
	{
		Protocol.Plugin.Define.EVENT_DATA eventData = NrTSingleton<EventManager>.Instance.GetEventData(NrTSingleton<OpenEventManager>.Instance.GetEventCode());
		if(eventData != null)
		{
			System.DateTime startTime = Plugin_Common.GetLocalDate(eventData.startTime);
			System.DateTime endTime = Plugin_Common.GetLocalDate(eventData.endTime);
			string bascStr = NrTSingleton<TableText>.Instance.GetTextByInterface("1878");
			string parseStr = string.Empty;
			// The start and end month, day and hour of the local dates fill the mm1/dd1/hh1 and
			// mm2/dd2/hh2 tokens.
			NrTSingleton<CTextParser>.Instance.ReplaceParam(ref parseStr, bascStr, "mm1", startTime.Month, "dd1", startTime.Day, "hh1", startTime.Hour, "mm2", endTime.Month, "dd2", endTime.Day, "hh2", endTime.Hour);
			m_LB_Day.SetText(parseStr);			
		}
	}
	
	void SetBoxAni()
	{
		if(allClearEffect != null)
		{
			allClearEffect.GetEffect().SetActive(true);
		}
		else
		{
			// Anchors the effect at the icon's centre, half the width right and half the height
			// down, since y is negative.
			Vector3 pos = new Vector3(m_DT_ItemIcon.GetSize().x/2f,-m_DT_ItemIcon.GetSize().y/2f);
			allClearEffect = BaseEffectManager.GetInstance().CreateUnit(m_DT_ItemIcon.gameObject, m_DT_ItemIcon.gameObject, "Fx_Reward", float.PositiveInfinity, pos);
		}

		m_BT_ItemIcon.TweenBoxAnimation();
	}

	void SetLeftTime()
	{
		// Seconds left until the manager's done tick; while positive the label shows them,
		// otherwise layer 1 is hidden.
		long tmpTime = Plugin_Common.Ticks_To_LossSecond(NrTSingleton<OpenEventManager>.Instance.GetEventDoneTick());
		if(tmpTime > 0)
		{
			m_LB_Time.SetText(Plugin_Common.CustomConvertTime_Ing(tmpTime));
		}
		else
		{
			SetShowLayer(1, false);
		}
	}

	void SetButtonEnableState()
	{
		Protocol.Plugin.Define.EVENT_DATA eventData = NrTSingleton<EventManager>.Instance.GetEventData(NrTSingleton<OpenEventManager>.Instance.GetEventCode());
		if(eventData != null)
		{
			// OK is enabled only when the event record exists, isDoing is above 0, and Is_End_Time
			// reports that the done tick has passed.
			if(eventData.isDoing > 0)
			{
				if(Plugin_Common.Is_End_Time(NrTSingleton<OpenEventManager>.Instance.GetEventDoneTick()))
					m_BT_OK.SetEnabled(true);
				else
					m_BT_OK.SetEnabled(false);
			}
			else
			{
				m_BT_OK.SetEnabled(false);
			}
		}
		else
		{
			m_BT_OK.SetEnabled(false);
		}
	}

	void SetEffectState()
	{
		// The icon is hidden while the reward detail dialog is showing and shown again once it is
		// not.
		if(NrTSingleton<FormsManager>.Instance.IsShow(G_ID.OPEN_EVENT_REWARD_DLG))
		{
			m_DT_ItemIcon.Visible = false;
		}
		else
		{
			m_DT_ItemIcon.Visible = true;
		}
	}
	
	#region OnClick Method
	void OnClick_OK(IUIObject obj)
	{
		// The request carries no fields, and the form closes right after sending without waiting
		// for a reply.
		PROTOCOL.GS_OPENEVENT_ITEM_ADD_REQ request = new PROTOCOL.GS_OPENEVENT_ITEM_ADD_REQ();
		PROTOCOL.SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_OPENEVENT_ITEM_ADD_REQ, request);
		Close ();
	}

	void OnClick_RewardInfo(IUIObject obj)
	{
		// The form from ShowForm is cast to the detail dialog, whose SetData fills the five reward
		// slots.
		OpenEvent_Detail_Dlg dlg = NrTSingleton<FormsManager>.Instance.ShowForm(G_ID.OPEN_EVENT_REWARD_DLG) as OpenEvent_Detail_Dlg;
		if(dlg != null)
		{
			dlg.SetData();
		}
	}
	#endregion
}
