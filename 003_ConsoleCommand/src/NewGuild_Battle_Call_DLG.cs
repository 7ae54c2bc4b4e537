/*
 * Lets the player pick a gather time between GATHER_MINUTE_MIN and GATHER_MINUTE_MAX minutes,
 * using a slider or plus/minus buttons. It then opens the soldier selection dialog for an ally
 * battle against the unit passed to SetTarget. The slider holds the value: OnChange_HS_Solnum maps
 * its 0-to-1 position to a minute offset, and SetGatherTime stores and shows the result. The
 * buttons only move the slider. Click_BT_Assemble first checks the war count limit and a
 * building's save capacity, and stops with a message if either check fails.
 */
using GAME;
using PROTOCOL.GAME;
using System;
using UnityEngine;

public class NewGuild_Battle_Call_DLG : Form
{
	/// <summary>
	/// Inclusive bounds of the gather time in minutes. The slider mapping and both button steps use
	/// their difference, which is 55 with these values.
	/// </summary>
	public static int GATHER_MINUTE_MIN = 5;

	public static int GATHER_MINUTE_MAX = 60;

	private UITextButton m_BT_Assemble;

	private UISlider m_HS_Solnum;

	private UILabel m_La_CallTime;

	private UITextButton m_BT_HSPlus;

	private UITextButton m_BT_HSMinus;

	private Protocol.Plugin.Define.WORLDMAP_UNIT_INFO m_unit_info;

	/// <summary>
	/// Current gather time in minutes, handed to the selection dialog on assemble.
	/// </summary>
	private int m_gather_minute;

	public override void OnInitComponent()
	{
		UITextButton control = base.GetControl<UITextButton>("BT_Close");
		control.Click = delegate(UITextButton obj)
		{
			base.Close();
		};
		this.m_BT_Assemble = base.GetControl<UITextButton>("BT_Assemble");
		this.m_BT_Assemble.Click = new Action<UITextButton>(this.Click_BT_Assemble);
		this.m_La_CallTime = base.GetControl<UILabel>("La_CallTime");
		this.m_BT_HSPlus = base.GetControl<UITextButton>("BT_HSPlus");
		this.m_BT_HSPlus.Click = new Action<UITextButton>(this.Click_BT_HSPlus);
		this.m_BT_HSMinus = base.GetControl<UITextButton>("BT_HSMinus");
		this.m_BT_HSMinus.Click = new Action<UITextButton>(this.Click_BT_HSMinus);
		this.m_HS_Solnum = base.GetControl<UISlider>("HS_Solnum");
		this.m_HS_Solnum.onChange.Add(new EventDelegate(new EventDelegate.Callback(this.OnChange_HS_Solnum)));
		// Offset 0 starts the dialog at the minimum of 5 minutes.
		this.SetGatherTime(0);
	}

	public override void OnInitData()
	{
	}

	public override void OnShow()
	{
	}

	public override void OnHide()
	{
	}

	public override void OnEnter()
	{
	}

	public override void OnClose()
	{
	}

	public override void OnRefresh()
	{
	}

	/// <summary>
	/// time is an offset above the minimum, so 0 gives 5 minutes and 55 gives 60.
	/// </summary>
	private void SetGatherTime(int time)
	{
		this.m_gather_minute = time + NewGuild_Battle_Call_DLG.GATHER_MINUTE_MIN;
		this.m_La_CallTime.text = this.m_gather_minute.ToString();
	}

	/// <summary>
	/// Must be called before assembling; otherwise Select_Sol_Dlg receives m_unit_info's default
	/// value.
	/// </summary>
	public void SetTarget(Protocol.Plugin.Define.WORLDMAP_UNIT_INFO _data)
	{
		this.m_unit_info = _data;
	}

	public void Click_BT_Assemble(UITextButton obj)
	{
		// The war limit is the common constant plus the summed buff value. At or above that count,
		// the result-code message shows and no dialog opens.
		int maxWarCount = COMMON_CONSTANT_Manager.GetInstance().GetValue(eCOMMON_CONSTANT.eCOMMON_CONSTANT_MAX_WAR_COUNT);
		maxWarCount += (int)NrTSingleton<CharBuffManager>.Instance.GetBuffValueSum(0L, 16200);
		if (NrTSingleton<WarManager>.Instance.GetWarCount() >= maxWarCount)
		{
			NrTSingleton<Common_ResultCode>.Instance.show_message(eRESULT.R_FAIL_WAR_COUNT_MAX, 0, 0, 0L);
			return;
		}
		int building_Level_byKind = Common_Building_Manager.Get_Building_Level_byKind(1300);
		int saveMaxCount = Territory_Total_Manager.Get_Instance().Get_SaveMaxCount(1300, building_Level_byKind);
		// A save capacity of zero or less for building kind 1300 at its current level blocks the
		// call with a system message.
		if (saveMaxCount <= 0)
		{
			string message = NrTSingleton<TableText>.Instance.GetTextByInterface("1579");
			Main_UI_SystemMessage.ADDMessage(message, SYSTEM_MESSAGE_TYPE.INFO_MESSAGE);
			return;
		}
		Select_Sol_Dlg select_Sol_Dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<Select_Sol_Dlg>(G_ID.SELECT_SOL_DLG, string.Empty);
		if (select_Sol_Dlg != null)
		{
			// The target and gather minute are handed over before the dialog builds its general
			// list and data.
			select_Sol_Dlg.SetAllyBattle(this.m_unit_info, this.m_gather_minute);
			select_Sol_Dlg.SetMissionCapableGeneralList();
			select_Sol_Dlg.InitData();
		}
	}

	private void OnChange_HS_Solnum()
	{
		// The offset is round(55 * value), so a slider value of 0.2 gives 11 and a time of 16
		// minutes.
		float minuteOffset = Mathf.Round((float)(NewGuild_Battle_Call_DLG.GATHER_MINUTE_MAX - NewGuild_Battle_Call_DLG.GATHER_MINUTE_MIN) * this.m_HS_Solnum.value);
		this.SetGatherTime((int)minuteOffset);
	}

	private void Click_BT_HSPlus(UITextButton obj)
	{
		if (this.m_gather_minute >= NewGuild_Battle_Call_DLG.GATHER_MINUTE_MAX)
		{
			return;
		}
		int nextMinute = this.m_gather_minute + 1;
		// Moves the slider one minute up rather than setting m_gather_minute, which is left to
		// OnChange_HS_Solnum when the value changes. From 16 minutes the value becomes 12/55,
		// about 0.218, which maps back to offset 12 and 17 minutes.
		this.m_HS_Solnum.value = (float)(nextMinute - NewGuild_Battle_Call_DLG.GATHER_MINUTE_MIN) / (float)(NewGuild_Battle_Call_DLG.GATHER_MINUTE_MAX - NewGuild_Battle_Call_DLG.GATHER_MINUTE_MIN);
	}

	private void Click_BT_HSMinus(UITextButton obj)
	{
		// Stopping at the minimum keeps the computed slider value from going below 0.
		if (this.m_gather_minute <= NewGuild_Battle_Call_DLG.GATHER_MINUTE_MIN)
		{
			return;
		}
		int nextMinute = this.m_gather_minute - 1;
		this.m_HS_Solnum.value = (float)(nextMinute - NewGuild_Battle_Call_DLG.GATHER_MINUTE_MIN) / (float)(NewGuild_Battle_Call_DLG.GATHER_MINUTE_MAX - NewGuild_Battle_Call_DLG.GATHER_MINUTE_MIN);
	}
}
