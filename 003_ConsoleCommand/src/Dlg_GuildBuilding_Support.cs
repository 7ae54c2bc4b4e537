/*
 * Confirms a support action on a world-map guild building. SetData stores the unit and fills the
 * explanation and the building's current battle power. SetSupportUnit fills the now/max count line
 * and stores both numbers. OK checks the stored values, then opens Select_Sol_Dlg with them and
 * closes this dialog. Both setters need to run before OK: OnClickOk does nothing without a unit
 * and refuses a max of zero or below.
 */
using Protocol.Plugin.Define;
using UnityEngine;
using UnityForms;

public class Dlg_GuildBuilding_Support : EzForm
{
	private Button BT_Close;

	private Button BT_OK;

	private Button BT_Cancel;

	private Label La_SolNUM;

	private Label La_Explain2;

	private Label La_BattlePower;

	private WORLDMAP_UNIT_INFO unitInfo;

	private CGuildBuilding GBInfo;

	private int supportNowNum;

	private int supportMaxNum;

	private long m_TickTime;

	public override void InitializeComponent()
	{
		EzForm ezForm = this;
		base.TopMost = true;
		NrTSingleton<UIBaseFileManager>.Instance.LoadFileAll(eUIOsType.eMOBILE, ref ezForm, "GuildBuilding/dlg_GuildBuilding_Support_mobile", G_ID.GUILDBUILDING_SUPPORT_DLG, false);
		base.SetLocation(0f, 0f, G_UI_LAYER.UI_LAYER_MIDDLE);
		base.SetScreenCenter();
		base.ShowInvisibleBG();
	}

	public override void SetComponent()
	{
		this.BT_Close = (base.GetControl("BT_Close") as Button);
		this.BT_Close.Click = new EZValueChangedDelegate(this.OnClickClose);
		this.BT_OK = (base.GetControl("Button_ok") as Button);
		this.BT_OK.Click = new EZValueChangedDelegate(this.OnClickOk);
		this.BT_Cancel = (base.GetControl("Button_cancel") as Button);
		this.BT_Cancel.Click = new EZValueChangedDelegate(this.OnClickClose);
		this.La_SolNUM = (base.GetControl("La_SolNUM") as Label);
		this.La_Explain2 = (base.GetControl("La_Explain2") as Label);
		this.La_BattlePower = (base.GetControl("La_BattlePower") as Label);
	}

	public void SetData(WORLDMAP_UNIT_INFO _unitInfo)
	{
		this.unitInfo = _unitInfo;
		string explainText = string.Empty;
		string buildingName = NrTSingleton<NrTableGuildBuildingBuildInfo>.Instance.GetBuildingName((int)_unitInfo.unique, (int)_unitInfo.gb_info.i32Level);
		string format = NrTSingleton<TableText>.Instance.GetTextByInterface("2639");
		NrTSingleton<CTextParser>.Instance.ReplaceParam(ref explainText, new object[]
		{
			format,
			"GName",
			buildingName
		});
		this.La_Explain2.SetText(explainText);
		CGuildBuilding guildBuilding = NrTSingleton<GuildBuildingManager>.Instance.GetGuildBuilding(_unitInfo.unit_id);
		if (guildBuilding != null)
		{
			// N0 adds group separators and drops decimals, so 12345 shows as 12,345 under a
			// culture that uses commas.
			string battlePowerText = string.Format("{0:N0}", guildBuilding.get_bp_cur());
			this.La_BattlePower.SetText(battlePowerText);
		}
	}

	public void SetSupportUnit(int nowNum, int maxNum)
	{
		// The max is raised to the save limit for building kind 1300 at its current level, never
		// lowered. For example, maxNum 10 with a save limit of 15 becomes 15, and that raised
		// value is what OnClickOk passes on.
		int consortiaBuildingLv = Common_Building_Manager.Get_Building_Level_byKind(1300);
		int saveMaxCount = Territory_Total_Manager.Get_Instance().Get_SaveMaxCount(1300, consortiaBuildingLv);
		if (saveMaxCount > maxNum)
		{
			maxNum = saveMaxCount;
		}
		string solNumText = string.Empty;
		string solNumFormat = NrTSingleton<TableText>.Instance.GetTextByInterface("423");
		NrTSingleton<CTextParser>.Instance.ReplaceParam(ref solNumText, new object[]
		{
			solNumFormat,
			"solnum",
			Plugin_Common.Number_Format((long)nowNum),
			"maxsolnum",
			Plugin_Common.Number_Format((long)maxNum)
		});
		this.La_SolNUM.Text = solNumText;
		this.supportNowNum = nowNum;
		this.supportMaxNum = maxNum;
	}

	private void OnClickClose(IUIObject obj)
	{
		base.CloseAnimation(EzForm.eAnimation.NONE);
	}

	private void OnClickOk(IUIObject obj)
	{
		if (this.unitInfo == null)
		{
			return;
		}
		// A max of zero or below shows a notice, plays the fail sound and closes the dialog,
		// without opening the selection dialog.
		if (this.supportMaxNum <= 0)
		{
			DLG_Notify_Message_mobile.SetNotifyMsg(NrTSingleton<TableText>.Instance.GetTextByInterface("1564"));
			NrSound.ImmedatePlay("UI_SFX", "ETC", "FAIL_COMMON");
			base.CloseAnimation(EzForm.eAnimation.NONE);
			return;
		}
		// The cap is the common constant plus the summed buff value. For example, 3 + 1 = 4, so
		// with 4 wars already running OK shows the result message and the dialog stays open.
		int warMaxCount = COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.WarMaxCount);
		warMaxCount += (int)NrTSingleton<CharBuffManager>.Instance.GetBuffValueSum(0L, 16200);
		if (NrTSingleton<WarManager>.Instance.GetWarCount() >= warMaxCount)
		{
			NrTSingleton<Common_ResultCode>.Instance.show_message(eRESULT.MISSION_MAX_FULL_WARLIST_FAIL, 0, 0, 0L);
			return;
		}
		Select_Sol_Dlg select_Sol_Dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<Select_Sol_Dlg>(G_ID.SELECT_SOL_DLG, string.Empty);
		if (select_Sol_Dlg != null)
		{
			// SetSupport runs before the list and InitData calls, so the selection dialog already
			// holds the unit and counts when it builds its list.
			select_Sol_Dlg.SetSupport(this.unitInfo, this.supportNowNum, this.supportMaxNum, Select_Sol_Dlg.eOpenMode.GUILDBUILDING_SUPPORT);
			select_Sol_Dlg.SetMissionCapableGeneralList();
			select_Sol_Dlg.InitData();
		}
		base.Close();
	}
}
