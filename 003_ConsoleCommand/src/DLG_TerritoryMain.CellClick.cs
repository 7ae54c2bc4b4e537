/*
 * Drives the territory screen's building cells: it wires each cell's buttons and responds when
 * they are clicked. Set_ButtonFunc decides which handler a cell's select button reaches. A cell
 * with a placed building goes to OnOpenDlg. An empty cell goes to OnBuildingCilck or OnUnLock,
 * depending on whether the cell is sealed. The click handlers first call Set_Visible_Button to
 * clear every cell's overlays and the building menu. They then read the position from the button's
 * data, look up the building and branch on its function type. State shared across calls includes
 * m_arrCellData (indexed by cell position), the one-shot presetData pair and
 * UserData.lastSelectBuildingCellPos.
 */
using UnityEngine;
using System.Collections.Generic;
using Protocol;
using Protocol.Plugin.Define;

public partial class DLG_TerritoryMain : Form, IUpdateable, IDragInertiaPanel
{
	/// <summary>
	/// Resets the whole screen to a no-selection state before a click handler shows anything new.
	/// It also zeroes lastSelectBuildingCellPos, which OnOpenDlg sets again at its end.
	/// </summary>
	public void Set_Visible_Button()
	{
		// Cells are numbered from 1, so the loop passes i + 1. With a count of 3 it clears cells
		// 1, 2 and 3, never cell 0. Layer 5 is left as it is.
		for (int i = 0; i < Territory_Total_Manager.Get_Instance().Get_Territory_Cell_Count(); ++i)
		{
			SetShowLayer_SubDLG(i + 1, 1, false);
			SetShowLayer_SubDLG(i + 1, 2, false);
			SetShowLayer_SubDLG(i + 1, 3, false);
			SetShowLayer_SubDLG(i + 1, 4, false);
			SetShowLayer_SubDLG(i + 1, 6, false);
			SetShowLayer_SubDLG(i + 1, 7, false);
		}
		if (FocusEffect.RecommendChallengeEffectParent != null)
		{
			FocusEffect.RecommendChallengeEffectParent.SetActive(false);
		}
		m_bShowFunctionBtn = false;
		if (mainBottom_dlg != null)
		{
			mainBottom_dlg.SetBuildingMenu(new List<BuildingMenuInfo>());
		}
		NrTSingleton<UserData>.Instance.lastSelectBuildingCellPos = 0;
		ReleseSelectEffect();
	}

	public void OnGeneralSet(UITextButton obj)
	{
		Set_Visible_Button();
		UITextButton clickedButton = obj;
		// The button's data holds the cell position, as set by Set_ButtonFunc.
		int cellPos = (int)clickedButton.data;
		Building building = Common_Building_Manager.Get_UserBuilding(cellPos);
		if (null == building)
		{
			return;
		}
		bool checkStatus = true;
		// Building_Unique 2500 skips the status check and always reaches GeneralSetting.
		if (2500 == building.Building_Unique)
		{
			checkStatus = false;
		}
		// A nonzero BuildingStatus blocks general assignment and shows notify text 838 instead.
		// The notify dialog is opened even when the auto message dialog is visible; only the
		// message text is skipped then.
		if (checkStatus && building.BuildingStatus != 0)
		{
			string textByNotify = NrTSingleton<TableText>.Instance.GetTextByNotify("838");
			DLG_Notify_Message_mobile notifyDlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<DLG_Notify_Message_mobile>(G_ID.NOTIFY_MESSAGE_DLG, string.Empty);
			if (notifyDlg != null && !MonoBehaviour_Singleton<UIMgr>.Instance.IsVisible(G_ID.AUTO_MSG_DLG))
			{
				notifyDlg.Set_MessageType(eCOMMON_NOTIFY_MESSAGE_TYPE.eONLY_TEXT_MESSAGE, textByNotify);
			}
		}
		else
		{
			GeneralSetting(cellPos, GENERAL_SORT_SUBGENRAL.ALL);
		}
		// The event trigger fires whether the notice or the selection dialog was shown. It is
		// skipped only when there is no building at the cell.
		EventConditionHandler instance = NrTSingleton<EventConditionHandler>.Instance;
		string strTargetButtonName = "BT_GeneralSet6";
		int nKey = cellPos;
		instance.FormButtonClick.OnTrigger(G_ID.TERRITORYMAIN_DLG, strTargetButtonName, nKey);
	}

	/// <summary>
	/// The cell's function type can override the caller's sortTarget. Type 25 forces TOWER, and the
	/// listed types force EDUCATION. For any other type, such as 8, the caller's value (ALL by
	/// default) is kept.
	/// </summary>
	public void GeneralSetting(int a_nCellPos, GENERAL_SORT_SUBGENRAL sortTarget = GENERAL_SORT_SUBGENRAL.ALL)
	{
		int functionType = Common_Building_Manager.Get_Bulding_FucType(a_nCellPos);
		switch (functionType)
		{
		case 25:
			sortTarget = GENERAL_SORT_SUBGENRAL.TOWER;
			break;
		case 3:
		case 4:
		case 5:
		case 6:
		case 7:
		case 11:
		case 17:
		case 18:
		case 19:
		case 20:
		case 21:
		case 22:
		case 23:
			sortTarget = GENERAL_SORT_SUBGENRAL.EDUCATION;
			break;
		}
		SubGeneral_Select_Dlg selectDlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<SubGeneral_Select_Dlg>(G_ID.SUBGENERAL_SELECE_DLG, string.Empty);
		if (selectDlg != null)
		{
			selectDlg.SetOpenMode(OpenMode.BUILDING, 1, sortTarget, a_nCellPos);
		}
	}

	/// <summary>
	/// Rebuilds one cell's select button, images and level panel from the current building data.
	/// Cells with no data or with cell type 13 are left untouched.
	/// </summary>
	public void Set_ButtonFunc(int a_nCellPos)
	{
		if (null == m_arrCellData[a_nCellPos])
		{
			return;
		}
		if (m_arrCellData[a_nCellPos].m_i16CellType == 13)
		{
			return;
		}
		Building building = Common_Building_Manager.Get_UserBuilding(a_nCellPos);
		// A building counts as placed only with a positive BuildingID; anything else falls to the
		// empty-cell branches below.
		if (null != building && 0 < building.BuildingID)
		{
			m_arrCellData[a_nCellPos].m_btSelect.data = a_nCellPos;
			m_arrCellData[a_nCellPos].m_btSelect.Click = OnOpenDlg;
			int functionType = Common_Building_Manager.Get_Bulding_FucType(a_nCellPos);
			// With status 3, types 24 and 25 show the extra work image with variant 1 over a
			// variant 0 building image. Other types use variant 1 on the building image itself.
			if (building.BuildingStatus == 3)
			{
				if (functionType == 24 || functionType == 25)
				{
					m_arrCellData[a_nCellPos].m_dtBDIMG_Work.gameObject.SetActive(true);
					BundleDownload(m_arrCellData[a_nCellPos].m_dtBDIMG_Work, building.Building_Unique, building.Level, 1, true);
					BundleDownload(m_arrCellData[a_nCellPos].m_dtBuildingIMG, building.Building_Unique, building.Level, 0, true);
				}
				else
				{
					BundleDownload(m_arrCellData[a_nCellPos].m_dtBuildingIMG, building.Building_Unique, building.Level, 1, true);
				}
			}
			else
			{
				// With any other status the work image of types 24 and 25 is hidden again, so a
				// cell that leaves status 3 does not keep it.
				if (functionType == 25 || functionType == 24)
				{
					m_arrCellData[a_nCellPos].m_dtBDIMG_Work.gameObject.SetActive(false);
				}
				BundleDownload(m_arrCellData[a_nCellPos].m_dtBuildingIMG, building.Building_Unique, building.Level, 0, true);
			}
			// The cell caches the building's unique and its general ID. m_lGeneralID is copied
			// even when IsGeneralSet is false and the general select is not shown.
			m_arrCellData[a_nCellPos].m_nBD_Index = building.Building_Unique;
			m_arrCellData[a_nCellPos].m_lGeneralID = building.AssignGeneralID;
			if (Territory_Total_Manager.Get_Instance().IsGeneralSet(building.Building_Unique))
			{
				Set_GeneralSelect(a_nCellPos, building.AssignGeneralID);
			}
			if (null != m_arrCellData[a_nCellPos].m_dtLvPanel)
			{
				m_arrCellData[a_nCellPos].m_dtLvPanel.gameObject.SetActive(true);
				SetBuildingLevelPanel(a_nCellPos, building.Level);
			}
		}
		else if (null == m_arrCellData[a_nCellPos].m_btSelect)
		{
			// This returns before the shared code at the end, which dereferences m_btSelect.
			TsLog.LogError("NULL CellPos:{0} CellType:{1}", a_nCellPos, m_arrCellData[a_nCellPos].m_i16CellType);
			return;
		}
		else
		{
			m_arrCellData[a_nCellPos].m_btSelect.data = a_nCellPos;
			// An empty cell clears its building image to a transparent texture but keeps the image
			// object active.
			m_arrCellData[a_nCellPos].m_dtBuildingIMG.mainTexture = MonoBehaviour_Singleton<AtlasMgr>.Instance.GetTexture2D("Win_T_Transparant");
			m_arrCellData[a_nCellPos].m_dtBuildingIMG.gameObject.SetActive(true);
			// A cell that is not sealed gets a hidden button wired to OnUnLock. Its data is the
			// expansion index rather than the cell position, so OnUnLock receives a different kind
			// of value than the other handlers.
			if (!Common_Building_Manager.IsCellPosSeal(a_nCellPos))
			{
				m_arrCellData[a_nCellPos].m_btSelect.gameObject.SetActive(false);
				m_arrCellData[a_nCellPos].m_btSelect.Click = OnUnLock;
				m_arrCellData[a_nCellPos].m_btSelect.data = Territory_Total_Manager.Get_Instance().Get_Expansion_Index_byCellPos(a_nCellPos);
			}
			else if (m_arrCellData[a_nCellPos].m_i16CellType == 13)
			{
				m_arrCellData[a_nCellPos].m_btSelect.gameObject.SetActive(false);
			}
			else
			{
				// A sealed, buildable empty cell shows its button and opens the build list on
				// click, with the cell position as data.
				m_arrCellData[a_nCellPos].m_btSelect.gameObject.SetActive(true);
				m_arrCellData[a_nCellPos].m_btSelect.Click = OnBuildingCilck;
			}
			if (null != m_arrCellData[a_nCellPos].m_dtLvPanel)
			{
				m_arrCellData[a_nCellPos].m_dtLvPanel.gameObject.SetActive(false);
			}
			// The empty-cell path hides layer 5, where the free and upgrade buttons live, then
			// resets the cell through Init_Cell.
			SetShowLayer_SubDLG(a_nCellPos, 5, false);
			Init_Cell(a_nCellPos);
		}
		// This runs for every branch that did not return early, so m_btSelect is touched after the
		// placed and empty cases alike.
		if (null != m_arrCellData[a_nCellPos].m_btSelect.bg_Texture)
		{
			m_arrCellData[a_nCellPos].m_btSelect.bg_Texture.gameObject.SetActive(true);
		}
		m_arrCellData[a_nCellPos].m_btSelect.UpdateComponent();
	}

	/// <summary>
	/// Shows the general select only when the building has a positive AssignGeneralID.
	/// Set_ButtonFunc instead gates on IsGeneralSet for the building's unique.
	/// </summary>
	public void Set_General_Button(int a_nCellPos)
	{
		if (null != m_arrCellData[a_nCellPos])
		{
			Building building = Common_Building_Manager.Get_UserBuilding(a_nCellPos);
			if (null != building && 0 < building.AssignGeneralID)
			{
				Set_GeneralSelect(a_nCellPos, building.AssignGeneralID);
			}
		}
	}

	public void Set_CustomButton(int cellPos, bool a_bState)
	{
		Building building = Common_Building_Manager.Get_UserBuilding(cellPos);
		if (null != m_arrCellData[cellPos] && null != building)
		{
			// The function type here comes from the building's unique through
			// Territory_Total_Manager, not from the cell position. Only types 18 and 19 do
			// anything.
			int functionType = Territory_Total_Manager.Get_Instance().Get_FunctionType(building.Building_Unique);
			if (functionType == 18)
			{
				Set_Barracks_Button(cellPos, a_bState);
			}
			else if (functionType == 19)
			{
				Set_Medicalcorps_Button(cellPos, building, m_arrCellData[cellPos], a_bState);
			}
		}
	}

	public void Set_PanelImage(int cellPos)
	{
		// Season 4 uses the "_w" level panel sprite, and every other season uses the plain one.
		// This assumes m_arrCellData[cellPos] is not null.
		if (null != m_arrCellData[cellPos].m_dtLvPanel)
		{
			if (NrTSingleton<SeasonManager>.Instance.GetSeason() == 4)
			{
				m_arrCellData[cellPos].m_dtLvPanel.spriteName = "I_LevelPanel_w";
			}
			else
			{
				m_arrCellData[cellPos].m_dtLvPanel.spriteName = "I_LevelPanel";
			}
		}
	}

	public void Set_Barracks_Button(int a_nCellPos, bool a_bState)
	{
		Building building = Common_Building_Manager.Get_UserBuilding(a_nCellPos);
		// The function type is checked again here, so a direct call on a cell that is not type 18
		// does nothing.
		if (null != m_arrCellData[a_nCellPos] && null != building && 18 == Territory_Total_Manager.Get_Instance().Get_FunctionType(building.Building_Unique))
		{
			Vector3 eulerAngles = Vector3.zero;
			if (a_bState)
			{
				eulerAngles.x = 90f;
			}
			else
			{
				eulerAngles.x = -90f;
			}
			// Layer 2 is created lazily, only once per cell and only for cell type 9. The
			// m_bCreateLayer flag stops a second creation on later calls.
			if (!m_arrCellData[a_nCellPos].m_bCreateLayer[2] && m_arrCellData[a_nCellPos].m_i16CellType == 9)
			{
				CreateLayer_Type9(a_nCellPos, 2);
			}
		}
	}

	public void Set_Medicalcorps_Button(int cellPos, Building building, CellControl cellCtrl, bool a_bState)
	{
		// Hides sub-dialog layer 2 for this cell.
		SetShowLayer_SubDLG(cellPos, 2, false);
	}

	public void Set_ResourceBuilding_Button(int cellPos, Building building, CellControl cellCtrl)
	{
		// Four Building_Unique values each pick a sprite for the cell's m_btTimeExcel background.
		string sprName = string.Empty;
		if (building.Building_Unique == 1800)
		{
			sprName = "Win_B_FastRice";
		}
		else if (building.Building_Unique == 1900)
		{
			sprName = "Win_B_FastWood";
		}
		else if (building.Building_Unique == 2200)
		{
			sprName = "Win_B_FastCopper";
		}
		else if (building.Building_Unique == 2300)
		{
			sprName = "Win_B_FastIron";
		}
		cellCtrl.m_btTimeExcel.Init_BgSprite(sprName);
	}

	private void OnBuildingCilck(UITextButton obj)
	{
		UITextButton clickedButton = obj;
		Set_Visible_Button();
		// The dialog is loaded here and opened through its container below, after InitData has
		// filled it.
		DLG_Build_List buildListDlg = MonoBehaviour_Singleton<UIMgr>.Instance.Load<DLG_Build_List>(G_ID.BUILDLIST_DLG, string.Empty);
		int index = (int)clickedButton.data;
		if (buildListDlg != null)
		{
			// A positive preset is consumed by this click only, because both fields are cleared at
			// the end whichever branch ran. Without a preset, the list is initialised from the
			// cell position alone.
			if (hasPresetData && presetData > 0)
			{
				buildListDlg.InitData(obj, presetData);
			}
			else
			{
				buildListDlg.InitData(index);
			}
			buildListDlg.container.Open<DLG_Build_List>();
		}
		NrTSingleton<EventConditionHandler>.Instance.FormButtonClick.OnTrigger(G_ID.TERRITORYMAIN_DLG, "BT_BDSelect9", index);
		hasPresetData = false;
		presetData = 0;
	}

	/// <summary>
	/// Returns true only when a building exists, its function type passes any type check, and its
	/// BuildingTime has ended. A missing building returns false.
	/// </summary>
	public bool IsLazyBuilding(int cellPos)
	{
		Building building = Common_Building_Manager.Get_UserBuilding(cellPos);
		if (null == building)
		{
			return false;
		}
		int functionType = Territory_Total_Manager.Get_Instance().Get_FunctionType(building.Building_Unique);
		switch (functionType)
		{
		case 5:
		case 6:
		case 7:
			// For types 5 to 7, an unfinished collect time or a positive Make_Unique makes the
			// building not lazy.
			if (!Plugin_Common.Is_End_Time(building.LastCollectTime) || 0 < building.Make_Unique)
			{
				return false;
			}
			break;
		case 20:
		case 21:
		case 22:
		case 23:
			// For types 20 to 23, a finished collect time with CollectCheck off makes it not lazy.
			// For example, a type 20 mine whose LastCollectTime has passed returns false, because
			// it is ready to collect.
			if (Plugin_Common.Is_End_Time(building.LastCollectTime) && !UIManager.instance.CollectCheck)
			{
				return false;
			}
			break;
		}
		// All other types skip straight to this build-time check.
		if (!Plugin_Common.Is_End_Time(building.BuildingTime))
		{
			return false;
		}
		return true;
	}

	private void TimeRewardEndButton(UITextButton obj)
	{
		DLG_Notify_Message_mobile notifyDlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<DLG_Notify_Message_mobile>(G_ID.NOTIFY_MESSAGE_DLG, string.Empty);
		// The notify dialog is always opened, but interface text 588 is set only when the auto
		// message dialog is not visible.
		if (notifyDlg != null && !MonoBehaviour_Singleton<UIMgr>.Instance.IsVisible(G_ID.AUTO_MSG_DLG))
		{
			string messageText = NrTSingleton<TableText>.Instance.GetTextByInterface("588");
			notifyDlg.Set_MessageType(eCOMMON_NOTIFY_MESSAGE_TYPE.eONLY_TEXT_MESSAGE, messageText);
		}
	}

	public void TestCode_GuildSupport(Building a_Building)
	{
		TsLog.LogError("BuildingID : {0}", a_Building.BuildingID);
	}

	private void OnOpenDlg(UITextButton obj)
	{
		Set_Visible_Button();
		UITextButton clickedButton = obj;
		// cellPos is the cell position. It is stored as the last selected cell at the end, after
		// Set_Visible_Button has reset it to 0 at the start.
		int cellPos = (int)clickedButton.data;
		Building building = Common_Building_Manager.Get_UserBuilding(cellPos);
		// Each case requests a sound and then either performs a ready action or falls back to
		// ShowFunctionButton. The shared steps after the switch run for every type.
		int functionType = Territory_Total_Manager.Get_Instance().Get_FunctionType(building.Building_Unique);
		switch (functionType)
		{
		case 15:
			TsAudioManager.Container.RequestAudioClip("UI_SFX", "DOMESTIC", "BUILDING_DEFAULT", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
			// A positive completed-expedition count opens the reward dialog instead of the
			// function buttons.
			if (NrTSingleton<ExpeditionManager>.Instance.GetCompleteExpedition() >= 1)
			{
				MonoBehaviour_Singleton<UIMgr>.Instance.Open<ExpeditionReward_Dlg>(G_ID.EXPEDITION_REWARD_DLG, string.Empty);
			}
			else
			{
				ShowFunctionButton((int)clickedButton.data);
			}
			break;
		case 16:
		{
			TsAudioManager.Container.RequestAudioClip("UI_SFX", "DOMESTIC", "BUILDING_STAFFOFFICE", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
			StaffOfficeResearchWork staffOfficeResearchWork = NrTSingleton<StaffOfficeManager>.Instance.GetStaffOfficeResearchWork();
			if (staffOfficeResearchWork != null && staffOfficeResearchWork.IsWork())
			{
				// Remaining time is complete time minus current time. With complete 1000 and
				// current 1001 the result is -1, so the research is confirmed. A result of exactly
				// 0 still shows the function buttons.
				long researchRemainTime = staffOfficeResearchWork.GetCompleteTime() - Plugin_Common.GetCurTime();
				if (0 > researchRemainTime)
				{
					OnConfirmStaffOfficeButton(clickedButton);
				}
				else
				{
					ShowFunctionButton((int)clickedButton.data);
				}
			}
			else
			{
				ShowFunctionButton((int)clickedButton.data);
			}
			break;
		}
		case 2:
			TsAudioManager.Container.RequestAudioClip("UI_SFX", "DOMESTIC", "BUILDING_ALTAR", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
			ShowFunctionButton((int)clickedButton.data);
			break;
		case 8:
			TsAudioManager.Container.RequestAudioClip("UI_SFX", "DOMESTIC", "BUILDING_BLACKSMITH", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
			// The forge result is collected only when a reinforce or work is active and its end
			// time has passed. Otherwise the function buttons appear.
			if ((ForgeManager.IsReinforcing || ForgeManager.GetWorkIndex() != ForgeManager.NO_WORK) && Plugin_Common.Is_End_Time(ForgeManager.ForgeWorkEndTime))
			{
				OnGetForgeButton(clickedButton);
			}
			else
			{
				ShowFunctionButton((int)clickedButton.data);
			}
			break;
		case 9:
			TsAudioManager.Container.RequestAudioClip("UI_SFX", "DOMESTIC", "BUILDING_DOCK", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
			ShowFunctionButton((int)clickedButton.data);
			break;
		case 10:
			TsAudioManager.Container.RequestAudioClip("UI_SFX", "DOMESTIC", "BUILDING_DOCK", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
			// Type 10 shows no function buttons. It only posts message 3055 while the collect time
			// has not ended, and does nothing otherwise.
			if (!Plugin_Common.Is_End_Time(Common_Building_Manager.Get_LastCollectTime((int)clickedButton.data)))
			{
				Main_UI_SystemMessage.ADDMessage(NrTSingleton<TableText>.Instance.GetTextByInterface("3055"));
			}
			break;
		case 3:
			TsAudioManager.Container.RequestAudioClip("UI_SFX", "DOMESTIC", "BUILDING_DEFAULT", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
			// Types 3 to 7 and 17 share this rule: a finished collect time with a positive
			// Make_Unique collects via OnGetSolButton instead of opening buttons.
			if (Plugin_Common.Is_End_Time(building.LastCollectTime) && 0 < building.Make_Unique)
			{
				OnGetSolButton(clickedButton);
			}
			else
			{
				ShowFunctionButton((int)clickedButton.data);
			}
			break;
		case 4:
			TsAudioManager.Container.RequestAudioClip("UI_SFX", "DOMESTIC", "BUILDING_SIEGEWEAPONFACTORY", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
			if (Plugin_Common.Is_End_Time(building.LastCollectTime) && 0 < building.Make_Unique)
			{
				OnGetSolButton(clickedButton);
			}
			else
			{
				ShowFunctionButton((int)clickedButton.data);
			}
			break;
		case 5:
			TsAudioManager.Container.RequestAudioClip("UI_SFX", "DOMESTIC", "BUILDING_TRAININGSWORD", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
			if (Plugin_Common.Is_End_Time(building.LastCollectTime) && 0 < building.Make_Unique)
			{
				OnGetSolButton(clickedButton);
			}
			else
			{
				ShowFunctionButton((int)clickedButton.data);
			}
			break;
		case 6:
			TsAudioManager.Container.RequestAudioClip("UI_SFX", "DOMESTIC", "BUILDING_TRAININGBOW", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
			if (Plugin_Common.Is_End_Time(building.LastCollectTime) && 0 < building.Make_Unique)
			{
				OnGetSolButton(clickedButton);
			}
			else
			{
				ShowFunctionButton((int)clickedButton.data);
			}
			break;
		case 7:
			TsAudioManager.Container.RequestAudioClip("UI_SFX", "DOMESTIC", "BUILDING_TRAININGHORSE", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
			if (Plugin_Common.Is_End_Time(building.LastCollectTime) && 0 < building.Make_Unique)
			{
				OnGetSolButton(clickedButton);
			}
			else
			{
				ShowFunctionButton((int)clickedButton.data);
			}
			break;
		case 12:
			TsAudioManager.Container.RequestAudioClip("UI_SFX", "DOMESTIC", "BUILDING_PUB", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
			ShowFunctionButton((int)clickedButton.data);
			break;
		case 20:
			TsAudioManager.Container.RequestAudioClip("UI_SFX", "DOMESTIC", "BUILDING_COPPER", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
			// Types 20 to 23 collect directly only when the time has ended, CollectCheck is off
			// and the collection send list is empty. Any of those failing opens the function
			// buttons instead.
			if (Plugin_Common.Is_End_Time(building.LastCollectTime) && !UIManager.instance.CollectCheck && Common_Building_Manager.Get_CollectionSendListCount() == 0)
			{
				OnCollect(cellPos);
			}
			else
			{
				ShowFunctionButton((int)clickedButton.data);
			}
			break;
		case 21:
			TsAudioManager.Container.RequestAudioClip("UI_SFX", "DOMESTIC", "BUILDING_IRONMINE", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
			if (Plugin_Common.Is_End_Time(building.LastCollectTime) && !UIManager.instance.CollectCheck && Common_Building_Manager.Get_CollectionSendListCount() == 0)
			{
				OnCollect(cellPos);
			}
			else
			{
				ShowFunctionButton((int)clickedButton.data);
			}
			break;
		case 22:
			TsAudioManager.Container.RequestAudioClip("UI_SFX", "DOMESTIC", "BUILDING_WOOD", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
			if (Plugin_Common.Is_End_Time(building.LastCollectTime) && !UIManager.instance.CollectCheck && Common_Building_Manager.Get_CollectionSendListCount() == 0)
			{
				OnCollect(cellPos);
			}
			else
			{
				ShowFunctionButton((int)clickedButton.data);
			}
			break;
		case 23:
			TsAudioManager.Container.RequestAudioClip("UI_SFX", "DOMESTIC", "BUILDING_RICE", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
			if (Plugin_Common.Is_End_Time(building.LastCollectTime) && !UIManager.instance.CollectCheck && Common_Building_Manager.Get_CollectionSendListCount() == 0)
			{
				OnCollect(cellPos);
			}
			else
			{
				ShowFunctionButton((int)clickedButton.data);
			}
			break;
		case 18:
			TsAudioManager.Container.RequestAudioClip("UI_SFX", "DOMESTIC", "BUILDING_BARRACK", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
			ShowFunctionButton((int)clickedButton.data);
			break;
		case 1:
			TsAudioManager.Container.RequestAudioClip("UI_SFX", "DOMESTIC", "BUILDING_GOVERNMENT", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
			ShowFunctionButton((int)clickedButton.data);
			break;
		case 17:
			TsAudioManager.Container.RequestAudioClip("UI_SFX", "DOMESTIC", "BUILDING_DEFAULT", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
			if (Plugin_Common.Is_End_Time(building.LastCollectTime) && 0 < building.Make_Unique)
			{
				OnGetSolButton(clickedButton);
			}
			else
			{
				ShowFunctionButton((int)clickedButton.data);
			}
			break;
		case 24:
			TsAudioManager.Container.RequestAudioClip("UI_SFX", "DOMESTIC", "BUILDING_TOWER", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
			ShowFunctionButton((int)clickedButton.data);
			break;
		case 25:
			TsAudioManager.Container.RequestAudioClip("UI_SFX", "DOMESTIC", "BUILDING_DEFAULT", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
			ShowFunctionButton((int)clickedButton.data);
			break;
		case 11:
			TsAudioManager.Container.RequestAudioClip("UI_SFX", "DOMESTIC", "BUILDING_WAREHOUSE", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
			ShowFunctionButton((int)clickedButton.data);
			break;
		case 19:
			TsAudioManager.Container.RequestAudioClip("UI_SFX", "DOMESTIC", "BUILDING_MEDICALCORPS", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
			ShowFunctionButton((int)clickedButton.data);
			break;
		case 26:
			TsAudioManager.Container.RequestAudioClip("UI_SFX", "DOMESTIC", "BUILDING_DEFAULT", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
			// Type 26 opens the resource info dialog and shows no function buttons.
			MonoBehaviour_Singleton<UIMgr>.Instance.Open<DLG_Resource_Info_Mobile>(G_ID.RESOURCE_INFO_DLG, string.Empty);
			break;
		case 27:
			// Type 27 requests no sound.
			ShowFunctionButton((int)clickedButton.data);
			break;
		default:
			TsAudioManager.Container.RequestAudioClip("UI_SFX", "DOMESTIC", "BUILDING_DEFAULT", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
			ShowFunctionButton((int)clickedButton.data);
			break;
		}
		// After any type, the panel pans to the cell, and the three select triggers fire with the
		// cell position. The cell then becomes the last selected building.
		PanelMoveByFunctionButton((int)clickedButton.data);
		NrTSingleton<EventConditionHandler>.Instance.FormButtonClick.OnTrigger(G_ID.TERRITORYMAIN_DLG, "BT_BDSelect6", (int)clickedButton.data);
		NrTSingleton<EventConditionHandler>.Instance.FormButtonClick.OnTrigger(G_ID.TERRITORYMAIN_DLG, "BT_BDSelect7", (int)clickedButton.data);
		NrTSingleton<EventConditionHandler>.Instance.FormButtonClick.OnTrigger(G_ID.TERRITORYMAIN_DLG, "BT_BDSelect", (int)clickedButton.data);
		NrTSingleton<UserData>.Instance.lastSelectBuildingCellPos = cellPos;
	}

	/// <summary>
	/// During the tutorial the panel does not move, so the camera position stays where the tutorial
	/// placed it.
	/// </summary>
	public void PanelMoveByFunctionButton(int cellPos)
	{
		if (TUTORIAL_MODE.onTutorial)
		{
			return;
		}
		Vector3 cell_Position = Territory_Total_Manager.Get_Instance().Get_Cell_Position(cellPos);
		iTweenMainPanelMover.MoveMainPanel(1f, cell_Position, -1f);
	}

	/// <summary>
	/// The free and upgrade buttons share m_btFreeUP and layer 5. Each call overwrites the sprite
	/// and click handler, so the last call decides what the button does.
	/// </summary>
	public void Set_FreeButton(int a_nCellpos)
	{
		m_arrCellData[a_nCellpos].SetLayer(5, true);
		m_arrCellData[a_nCellpos].m_btFreeUP.Init_BgSprite("Win_B_Free");
		m_arrCellData[a_nCellpos].m_btFreeUP.gameObject.SetActive(true);
		m_arrCellData[a_nCellpos].m_btFreeUP.data = a_nCellpos;
		m_arrCellData[a_nCellpos].m_btFreeUP.Click = OnFree;
		// The guild support request button is hidden so it does not sit alongside the free button.
		if (m_arrCellData[a_nCellpos].m_BT_GuildSupportReq.gameObject.activeSelf)
		{
			m_arrCellData[a_nCellpos].m_BT_GuildSupportReq.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Same shared button as Set_FreeButton, but with a transparent sprite, and the click leads to
	/// the building upgrade.
	/// </summary>
	public void Set_UpgradeButton(int a_nCellpos)
	{
		m_arrCellData[a_nCellpos].SetLayer(5, true);
		m_arrCellData[a_nCellpos].m_btFreeUP.Init_BgSprite("Win_T_Transparant");
		m_arrCellData[a_nCellpos].m_btFreeUP.gameObject.SetActive(true);
		m_arrCellData[a_nCellpos].m_btFreeUP.data = a_nCellpos;
		m_arrCellData[a_nCellpos].m_btFreeUP.Click = OnClickBuildingUpgrade;
		// The guild support request button is hidden here too, for the same reason as in
		// Set_FreeButton.
		if (m_arrCellData[a_nCellpos].m_BT_GuildSupportReq.gameObject.activeSelf)
		{
			m_arrCellData[a_nCellpos].m_BT_GuildSupportReq.gameObject.SetActive(false);
		}
	}
}
