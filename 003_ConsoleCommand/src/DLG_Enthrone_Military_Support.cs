/*
 * Shows how many generals an occupation currently has against its maximum, and on OK checks a
 * building level and the war-count limit before passing the unit and both counts to the
 * general-selection dialog. InitializeComponent loads the layout and SetComponent binds the
 * controls. SetUnitInfo and SetOccupyInfo must then be called before OK can do anything.
 * SetOccupyInfo writes La_SolNUM, so it also needs SetComponent to have run first.
 */
using TsBundle;

public class DLG_Enthrone_Military_Support : UnityForms.EzForm
{
	private UnityForms.Button BT_Close;
	private UnityForms.Button Button_ok;
	private UnityForms.Button Button_cancel;
	private UnityForms.Label La_SolNUM; // 장군수, 전체 장군수

	/// <summary>
	/// Stays null until SetUnitInfo is called; while either this field or occupyInfo is null,
	/// OnClickOk returns without any message.
	/// </summary>
	Protocol.Plugin.Define.WORLDMAP_UNIT_INFO unitInfo = null;

	Protocol.Plugin.Define.ENTHRONE_BATTLE_OCCUPY occupyInfo = null;


	public override void InitializeComponent()
	{
		UnityForms.EzForm form = this;
		TopMost = true;
		NrTSingleton<UIBaseFileManager>.Instance.LoadFileAll(eUIOsType._960x640, ref form, "Enthrone/DLG_Enthrone_Military_Support_mobile", G_ID.DLG_ENTHRONE_MILITARYSUPPORT, false);
		SetLocation(0.0f, 0.0f, G_UI_LAYER.UI);
		SetScreenCenter();
		ShowInvisibleBG();
	}
	public override void SetComponent()
	{
		BT_Close = GetControl("BT_Close") as UnityForms.Button;
		BT_Close.Click = OnClickClose;
		Button_ok = GetControl("Button_ok") as UnityForms.Button;
		Button_ok.Click = OnClickOk;
		Button_cancel = GetControl("Button_cancel") as UnityForms.Button;
		Button_cancel.Click = OnClickClose;
		La_SolNUM = GetControl("La_SolNUM") as UnityForms.Label;
	}
	public void SetUnitInfo(Protocol.Plugin.Define.WORLDMAP_UNIT_INFO _unitInfo)
	{
		unitInfo = _unitInfo;
	}

	/// <summary>
	/// A null argument clears occupyInfo but leaves the label's previous text in place, and it also
	/// disables OK.
	/// </summary>
	public void SetOccupyInfo(Protocol.Plugin.Define.ENTHRONE_BATTLE_OCCUPY _occupy_info)
	{
		occupyInfo = _occupy_info;
		if (occupyInfo != null)
		{
			string strText = NrTSingleton<TableText>.Instance.GetTextByInterface("423");
			// Fills the "solnum" and "maxsolnum" placeholders with formatted counts; for example,
			// 3 and 10 put those two numbers into the template text.
			NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strText, strText, "solnum", Plugin_Common.Number_Format(occupyInfo.solNumNow), "maxsolnum", Plugin_Common.Number_Format(occupyInfo.solNumMax));
			La_SolNUM.Text = strText;
		}
	}
	void OnClickClose(IUIObject obj)
	{
		CloseAnimation(UnityForms.EzForm.eAnimation.Close);
	}

	void OnClickOk(IUIObject obj)
	{
		if (unitInfo == null || occupyInfo == null)
		{
			return;
		}

		// 검증 
		// 기본 검증 영웅전당
		int hero_building_level = Common_Building_Manager.Get_Building_Level_byKind(1300);
		// A level of zero or below shows a notice and stops here, so the selection dialog never
		// opens.
		if (hero_building_level <= 0)
		{
			string msg = NrTSingleton<TableText>.Instance.GetTextByInterface("1579");
			Main_UI_SystemMessage.ADDMessage(msg);
			return;
		}

		// The limit is a constant plus the summed buff, truncated to int. For example, 3 + 1.0
		// gives 4, so four running wars block the request.
		int LimitValue = COMMON_CONSTANT_Manager.GetInstance().GetValue((GAME.eCOMMON_CONSTANT)(GAME.eCOMMON_CONSTANT.REMAIN_ATTACKDEFENSECOUNT));
		LimitValue += (int)NrTSingleton<CharBuffManager>.Instance.GetBuffValueSum(0, (int)eBUFF_KIND.ATTACKABLE_NUMBER_ADD);

		if (NrTSingleton<WarManager>.Instance.GetWarCount() >= LimitValue)
		{
			NrTSingleton<Common_ResultCode>.Instance.show_message((eRESULT)9336, 0, 0, 0);
			return;
		}


		Select_Sol_Dlg dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<Select_Sol_Dlg>(G_ID.SELECT_SOL_DLG);
		if (dlg != null)
		{
			// This needs SetOccupyInfo to have been called; unitInfo and occupyInfo are
			// checked for null above.
			dlg.SetEnthroneSupport(unitInfo, occupyInfo.solNumNow, occupyInfo.solNumMax);
			dlg.SetMissionCapableGeneralList();
			dlg.InitData();
		}

		// This closes the dialog even when the selection dialog failed to open.
		Close();
	}
}
