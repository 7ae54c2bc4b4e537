/*
 * Drives the staff-office research detail panel. For the research index passed to ShowDetailInfo,
 * it shows a general, the research's current and next-level effect, a scrolling list of
 * prerequisites and resource costs, and the start and speed-up buttons. ShowDetailInfo stores the
 * index and picks a general, which writes the selected general ID into StaffOfficeManager; the
 * cost, condition and button methods read that ID and index back, so the general has to be chosen
 * first. Update refreshes the running-job layers on each call and recomputes the gold cost when
 * the clock has moved. The click handlers re-check building, prerequisite, resource and gold
 * requirements before sending a start or immediate-complete request, and open purchase dialogs
 * when something is short.
 */
using Teldetec.Memory;
using PROTOCOL;
using PROTOCOL.GAME;
using Protocol.Plugin.Define;
using System;
using System.Collections.Generic;
using System.Text;
using UnityDefine;
using UnityEngine;

/// <summary>
/// A Form that is also refreshed through IUpdateable. Of its lifecycle overrides only
/// OnInitComponent and OnShow do any work, so nothing is displayed until a caller invokes
/// ShowDetailInfo or UpdateData.
/// </summary>
public class DlgStaffOfficeDetail : Form, IUpdateable
{
	// Control List
	private UITexture m_DT_staffofficeBG;
	private UITextButton m_BT_Close2;
	private UITexture m_DT_GenPortrait;
	/// <summary>
	/// Five star sprites found as DT_Grade0 to DT_Grade4. DT_Grade5 and DT_Grade6 are held
	/// separately and always get the sprite for star index 0.
	/// </summary>
	private UISprite[] m_DT_Grade = new UISprite[5];
	private UISprite DT_Grade5;
	private UISprite DT_Grade6;
	private UISprite DT_Icon_Awakening;
	private UISprite m_DT_GenStat_BG;
	private UISprite m_DT_GeneralNameBG;
	private UILabel m_La_GeneralName;
	private UILabel m_La_GeneralSName;
	private UISprite m_DT_Country;
	private UITextButton m_BT_GenSelect;
	private UILabel m_Label_INT01;
	private UILabel m_Label_INT02;
	private UILabel m_Label_POL01;
	private UILabel m_Label_POL02;
	private UILabel m_La_EmptyGen;
	private UILabel m_La_Int_Info;
	private BindScrollView m_Nlb_ResearchCondition;
	private UILabel m_La_ResearchName;
	private UILabel m_La_ResearchExplain;
	private UILabel m_La_ResearchEffect;
	private UISprite m_DT_ResearchIcon;
	private UILabel m_La_ResearchText;
	private UILabel m_La_ResearchMaxLevel;
	private UISprite m_DT_Tier;
	private UISprite m_DT_ResourceIcon;
	private UILabel m_La_Power;
	private UILabel m_La_Researching;
	private UISprite m_DT_Researchicon_C;
	private UILabel m_La_Researchtext_C;
	private UILabel m_La_Researchname_C;
	private UILabel m_La_Researchexplain_C;
	private UILabel m_La_Researcheffect_C;
	private UILabel m_La_MakingTime;
	private UISprite m_DT_Tier_C;
	private UISprite m_DT_ResourceIcon_C;
	private UITextButton m_BT_Start;
	private UITextButton m_BT_AccStartItem;
	private UILabel m_La_AccStartItem;
	private UILabel m_La_Cost_Item;
	private UITextButton m_BT_AccStart;
	private UISprite m_DT_Icon_Gold;
	private UILabel m_La_EmptyGen_C;
	private UILabel m_La_Cost_Gold;
	private UISprite m_DT_ResearchTime;
	private UILabel m_La_Time;
	private UILabel m_La_StartResearch;
	private UILabel m_La_Stat_Detail;
	private UISprite m_DT_GoldBG;
	private UILabel m_La_Researching2;
	private UITextButton m_BT_BG;

	private enum NLB_ResearchCondition_Column : int
	{
		DT_ConditionListBG = 0,
		DT_ConditionIcon,
		La_ConditionNum,
		DT_Check,
		BT_Condition,
		La_ConditionBT
	}

	/// <summary>
	/// One row of the condition list, built by SetResearchCondition and rendered by
	/// SetResearchConditionItem. btData is stored on the row button and read back by btCallback,
	/// which casts it to long (a research index or an item unique).
	/// </summary>
	public class ConditionInfo
	{
		public string iconName;
		public string checkIconName;
		public string numTxt;
		public bool isEnableBT;
		public object btData;
		public Action<UITextButton> btCallback;
		public bool isEnableLabelBT;
		public string labelBT_Txt;
	}

	/// <summary>
	/// Building unique of the staff office. It is used for the under-construction check, for
	/// finding the acting general's building and as an argument of the purchase-dialog requests.
	/// </summary>
	private const long STAFF_OFFICE_UNIQUE = 1600;
	/// <summary>
	/// These four item uniques choose both the per-resource research buff and the row icon. A
	/// required item matching none of them gets only the shared buffs and no icon name.
	/// </summary>
	private const long ITEM_UNIQUE_RICE = 600001;
	private const long ITEM_UNIQUE_WOOD = 600011;
	private const long ITEM_UNIQUE_COPPER = 600021;
	private const long ITEM_UNIQUE_IRON = 600031;
	/// <summary>
	/// Gold item unique, used for the immediate-complete gold check and, in OnClickUseItem, as the
	/// fallback when no material item is owned.
	/// </summary>
	private const long ITEM_UNIQUE_GOLD = 700001;

	/// <summary>
	/// Four animation frames for the researching label, indexed 0 to 3 by ValueUpdate.
	/// </summary>
	private string[] m_strDot1 = new string[4];
	/// <summary>
	/// Scratch output string for CTextParser.ReplaceParam, reused by SetBottomButton and
	/// SetResearchWork.
	/// </summary>
	private string m_strContents = string.Empty;
	/// <summary>
	/// Template loaded once in OnInitComponent and filled with Lv and ResearchName by
	/// SetResearchWork.
	/// </summary>
	private string m_strFormat = string.Empty;
	/// <summary>
	/// Reused builder for the level text; SetResearchInfo sets its Length to 0 before each use.
	/// </summary>
	private StringBuilder m_sbTemp = new StringBuilder();
	/// <summary>
	/// Uniques of owned items that can supply the clicked resource. OnClickUseItem rebuilds it on
	/// each click and reads only its count.
	/// </summary>
	private List<long> m_itemInfoList = new List<long>();
	/// <summary>
	/// Scratch copy of every supply-material item, scanned by OnClickUseItem.
	/// </summary>
	private List<Item_Total_Info> m_tempitemInfoList = new List<Item_Total_Info>();

	/// <summary>
	/// Research currently shown. ShowDetailInfo sets it and OnClickClose resets it to 0; every
	/// refresh, cost and request path reads it.
	/// </summary>
	private long m_i64SelectedResearchIdx;
	/// <summary>
	/// Clock value at the last gold recalculation in Update. It starts at 0, so the first Update
	/// call recalculates.
	/// </summary>
	private long m_lastUpdateTime;

	public DlgStaffOfficeDetail()
	{
	}

	/// <summary>
	/// Binds every control by name and wires the click handlers. It must run before any other
	/// method here, since they all dereference these fields.
	/// </summary>
	public override void OnInitComponent()
	{
		int i = 0;
		m_DT_staffofficeBG = GetControl<UITexture>("DT_staffofficeBG");
		m_BT_Close2 = GetControl<UITextButton>("BT_Close2");
		m_BT_Close2.Click = OnClickClose;
		m_DT_GenPortrait = GetControl<UITexture>("DT_GenPortrait");
		// Appends the index to the name, so DT_Grade0 through DT_Grade4 are found.
		for (i = 0; i < 5; i++)
		{
			m_DT_Grade[i] = GetControl<UISprite>("DT_Grade" + i);
		}
		DT_Grade5 = GetControl<UISprite>("DT_Grade5");
		DT_Grade6 = GetControl<UISprite>("DT_Grade6");
		DT_Icon_Awakening = GetControl<UISprite>("DT_Icon_Awakening");
		m_DT_GenStat_BG = GetControl<UISprite>("DT_GenStat_BG");
		m_DT_GeneralNameBG = GetControl<UISprite>("DT_GeneralNameBG");
		m_La_GeneralName = GetControl<UILabel>("La_GeneralName");
		m_La_GeneralSName = GetControl<UILabel>("La_GeneralSName");
		m_DT_Country = GetControl<UISprite>("DT_Country");
		m_BT_GenSelect = GetControl<UITextButton>("BT_GenSelect");
		m_BT_GenSelect.Click = OnClickGenSelect;
		m_Label_INT01 = GetControl<UILabel>("Label_INT01");
		m_Label_INT02 = GetControl<UILabel>("Label_INT02");
		m_Label_POL01 = GetControl<UILabel>("Label_POL01");
		m_Label_POL02 = GetControl<UILabel>("Label_POL02");
		m_La_EmptyGen = GetControl<UILabel>("La_EmptyGen");
		m_La_Int_Info = GetControl<UILabel>("La_Int_Info");
		m_Nlb_ResearchCondition = GetControl<BindScrollView>("nlb_ResearchCondition");
		// Init takes the container depth and GUI layer. OnChange is the bind callback that turns
		// each ConditionInfo added later into row content.
		m_Nlb_ResearchCondition.Init(container.depth, (int)TsLayer.GUI);
		m_Nlb_ResearchCondition.OnChange += SetResearchConditionItem;
		m_La_ResearchName = GetControl<UILabel>("La_Researchname");
		m_La_ResearchExplain = GetControl<UILabel>("La_Researchexplain");
		m_La_ResearchEffect = GetControl<UILabel>("La_Researcheffect");
		m_DT_ResearchIcon = GetControl<UISprite>("DT_Researchicon");
		m_La_ResearchText = GetControl<UILabel>("La_Researchtext");
		m_La_ResearchMaxLevel = GetControl<UILabel>("La_ResearchMaxLevel");
		m_DT_Tier = GetControl<UISprite>("DT_Tier");
		m_DT_ResourceIcon = GetControl<UISprite>("DT_Resourceicon");
		m_La_Power = GetControl<UILabel>("La_Power");
		m_La_Researching = GetControl<UILabel>("La_Researching");
		m_DT_Researchicon_C = GetControl<UISprite>("DT_Researchicon_C");
		m_La_Researchtext_C = GetControl<UILabel>("La_Researchtext_C");
		m_La_Researchname_C = GetControl<UILabel>("La_Researchname_C");
		m_La_Researchexplain_C = GetControl<UILabel>("La_Researchexplain_C");
		m_La_Researcheffect_C = GetControl<UILabel>("La_Researcheffect_C");
		m_La_MakingTime = GetControl<UILabel>("La_MakingTime");
		m_DT_Tier_C = GetControl<UISprite>("DT_Tier_C");
		m_DT_ResourceIcon_C = GetControl<UISprite>("DT_Resourceicon_C");
		m_BT_Start = GetControl<UITextButton>("BT_Start");
		m_BT_Start.Click = OnClickStart;
		m_BT_AccStartItem = GetControl<UITextButton>("BT_AccStartItem");
		m_BT_AccStartItem.Click = OnClickAccStartItem;
		m_La_AccStartItem = GetControl<UILabel>("La_AccStartItem");
		m_La_Cost_Item = GetControl<UILabel>("La_Cost_Item");
		m_BT_AccStart = GetControl<UITextButton>("BT_AccStart");
		m_BT_AccStart.Click = OnClickAccStart;
		m_DT_Icon_Gold = GetControl<UISprite>("DT_Icon_Gold");
		m_La_EmptyGen_C = GetControl<UILabel>("La_EmptyGen_C");
		m_La_Cost_Gold = GetControl<UILabel>("La_Cost_Gold");
		m_DT_ResearchTime = GetControl<UISprite>("DT_ResearchTime");
		m_La_Time = GetControl<UILabel>("La_Time");
		m_La_StartResearch = GetControl<UILabel>("La_StartResearch");
		m_La_Stat_Detail = GetControl<UILabel>("La_Stat_Detail");
		m_DT_GoldBG = GetControl<UISprite>("DT_GoldBG");
		m_La_Researching2 = GetControl<UILabel>("La_Researching2");
		m_BT_BG = GetControl<UITextButton>("BT_BG");
		m_BT_BG.Click = OnClickBG;

		// The four dot frames and the researching-label format are read from the interface text
		// table once, here.
		m_strDot1[0] = NrTSingleton<TableText>.Instance.GetTextByInterface("1312");
		m_strDot1[1] = NrTSingleton<TableText>.Instance.GetTextByInterface("1313");
		m_strDot1[2] = NrTSingleton<TableText>.Instance.GetTextByInterface("1314");
		m_strDot1[3] = NrTSingleton<TableText>.Instance.GetTextByInterface("1315");
		m_strFormat = NrTSingleton<TableText>.Instance.GetTextByInterface("1380");

		// Layer 7 is the one shown alongside the item-use dialog. It starts hidden; OnClickUseItem
		// turns it on and the dismiss paths turn it off.
		SetShowLayer(7, false);
		SetBackGround();
	}

	public override void OnInitData()
	{
	}

	public override void OnShow()
	{
		// Re-applies the container's current depth to the scroll view on every show; Init already
		// used the depth once in OnInitComponent.
		m_Nlb_ResearchCondition.depth = container.depth;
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
	/// Loads the background from Resources. On failure only a warning is logged and the texture
	/// keeps whatever it had before.
	/// </summary>
	void SetBackGround()
	{
		string strPath = "Texture/Territory/";
		Texture2D tx = ResourceCache.LoadFromResources(strPath + "territory_general_bg") as Texture2D;

		if (null != tx)
		{
			m_DT_staffofficeBG.mainTexture = tx;
		}
		else
		{
			TsLog.LogWarning("Texture/Territory/territory_general_bg.png load fail~~~!!!");
		}
	}

	/// <summary>
	/// SetResearchWork runs on every call. The gold recalculation below runs only when
	/// Plugin_Common.GetCurTime has moved past the stored value, so it happens at most once per
	/// distinct clock value.
	/// </summary>
	public void Update()
	{
		SetResearchWork();

		if (m_lastUpdateTime < Plugin_Common.GetCurTime())
		{
			StaffOfficeResearchWork work = NrTSingleton<StaffOfficeManager>.Instance.GetStaffOfficeResearchWork();
			STAFF_OFFICE_KIND info = NrTSingleton<NrStaffOfficeInfoManager>.Instance.Get(m_i64SelectedResearchIdx);
			if (info == null)
				return;

			// 연구 기술 레벨
			int level = 1;

			// The cost row is the next level to research. With no research record the level stays
			// 1; a record at level 3 makes it 4. A running job then overrides it with the job's
			// own level.
			StaffOfficeResearch research = NrTSingleton<StaffOfficeManager>.Instance.GetStaffOfficeResearch(m_i64SelectedResearchIdx);
			if (research != null)
			{
				level = research.GetLevel() + 1;
			}

			if (work != null && work.IsWork())
			{
				level = work.GetLevel();
			}

			STAFF_OFFICE_DETAIL detailInfo = NrTSingleton<NrStaffOfficeInfoManager>.Instance.GetDetailInfo(m_i64SelectedResearchIdx, level);
			if (detailInfo == null)
				return;

			// Applies the academy multiplier for the selected general to the table time. For
			// example, TIME 3600 at rate 0.8 gives 2880, and Max stops the result from going below
			// 0.
			float academyDecreaseRate = NrTSingleton<StaffOfficeManager>.Instance.GetResearchTimeDecreaseRate(NrTSingleton<StaffOfficeManager>.Instance.GetSelectedGeneralID(), false);
			long needTime = (long)Math.Max(0, detailInfo.TIME * academyDecreaseRate);

			if (work != null && work.IsWork())
			{
				// While a job runs, its remaining time replaces the estimate, so the shown gold
				// drops as the job advances.
				needTime = work.GetCompleteTime() - Plugin_Common.GetCurTime();
			}

			// Gold is the time divided by the TIME_RESOURCE_RATION constant, then truncated: 2880
			// with a value of 60 gives 48. On_ResearchOK derives its own time with a different
			// formula, so editing this one does not change the amount that handler checks.
			int needGold = (int)(needTime / COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.TIME_RESOURCE_RATION));
			m_La_Cost_Gold.text = needGold.ToString("N0");

			// The early returns above skip this store, so when the kind or detail row is missing
			// the check runs again on the next call.
			m_lastUpdateTime = Plugin_Common.GetCurTime();
		}
	}

	/// <summary>
	/// While the item-use dialog is visible, a click only closes that dialog and hides layer 7.
	/// OnClickGenSelect, OnClickStart, OnClickAccStartItem and OnClickAccStart begin with the same
	/// guard.
	/// </summary>
	public void OnClickClose(UITextButton obj)
	{
		DLG_CustomUserItem itemUseUi = MonoBehaviour_Singleton<UIMgr>.Instance.Get<DLG_CustomUserItem>(G_ID.DLG_CUSTOM_USER_ITEM);
		if (itemUseUi != null && itemUseUi.isVisible == true)
		{
			if (itemUseUi != null)
			{
				itemUseUi.CloseAnimation();
			}
			SetShowLayer(7, false);
		}
		else
		{
			GameMessage.MsgHandler.Handle("Sound_RequestAudioClipImmedatePlay", "UI_SFX", "ETC", "COMMON_CLICK");
			// The index, the manager's general ID and the parent DlgStaffOffice selection are all
			// reset before closing. This way the next ShowDetailInfo starts with no leftover
			// general or index.
			m_i64SelectedResearchIdx = 0;

			NrTSingleton<StaffOfficeManager>.Instance.SetSelectedGeneralID(0);

			DlgStaffOffice dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<DlgStaffOffice>(G_ID.DLG_STAFF_OFFICE);
			if (dlg != null)
				dlg.InitSelectedResearchIdx();

			Close();
		}
	}

	void OnClickGenSelect(UITextButton obj)
	{
		DLG_CustomUserItem itemUseUi = MonoBehaviour_Singleton<UIMgr>.Instance.Get<DLG_CustomUserItem>(G_ID.DLG_CUSTOM_USER_ITEM);
		if (itemUseUi != null && itemUseUi.isVisible == true)
		{
			if (itemUseUi != null)
			{
				itemUseUi.CloseAnimation();
			}
			SetShowLayer(7, false);
			return;
		}

		// When no general is eligible for missions, the selector is not opened and an OK message
		// box is shown instead.
		NrGeneral[] generalList = NrTSingleton<NrCharacterManager>.Instance.GetMissionCapableActiveGeneralList();
		if (generalList.Length == 0)
		{
			string strMessage = NrTSingleton<TableText>.Instance.GetText("MessageBox", "8");
			string strTitle = NrTSingleton<TableText>.Instance.GetText("MessageBox", "11");
			MsgBoxUI msg = MonoBehaviour_Singleton<UIMgr>.Instance.Load<MsgBoxUI>(G_ID.MSGBOXUI_DLG);
			if (msg != null)
			{
				msg.SetMsg(null, null, null, null, strMessage, strTitle, null, eMsgType.MB_OK);
				msg.Open<MsgBoxUI>();
			}
			return;
		}

		SubGeneral_Select_Dlg SelectDlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<SubGeneral_Select_Dlg>(G_ID.SUBGENERAL_SELECE_DLG);
		if (SelectDlg != null)
		{
			// Opens the general selector in research-target mode, sorted for the staff office
			// list, and passes it the office's cell position.
			SelectDlg.SetOpenMode(Protocol.Plugin.Define.OpenMode.SELECT_TARGET_RESEARCH, 1, GENERAL_SORT_SUBGENRAL.STAFF_OFFICE_GENERAL_LIST_ROW, NrTSingleton<StaffOfficeManager>.Instance.GetCellPos());
		}
	}

	/// <summary>
	/// Runs its checks in this order: construction, building requirement, research prerequisites,
	/// then resources. The first failing check shows its message and stops;
	/// GS_RESEARCH_WORK_START_REQ is sent only when all of them pass.
	/// </summary>
	void OnClickStart(UITextButton obj)
	{
		DLG_CustomUserItem itemUseUi = MonoBehaviour_Singleton<UIMgr>.Instance.Get<DLG_CustomUserItem>(G_ID.DLG_CUSTOM_USER_ITEM);
		if (itemUseUi != null && itemUseUi.isVisible == true)
		{
			if (itemUseUi != null)
			{
				itemUseUi.CloseAnimation();
			}
			SetShowLayer(7, false);
			return;
		}

		Protocol.Plugin.Define.Building building = Common_Building_Manager.Get_UserBuilding_byUnique(STAFF_OFFICE_UNIQUE);
		// A positive BuildingTime on the staff office building blocks starting. A missing building
		// does not.
		if (building != null && 0 < building.BuildingTime)
		{
			string strMessage = NrTSingleton<TableText>.Instance.GetTextByNotify("844");
			DLG_Notify_Message_mobile notifyUi = MonoBehaviour_Singleton<UIMgr>.Instance.Open<DLG_Notify_Message_mobile>(G_ID.NOTIFY_MESSAGE_DLG);
			if (notifyUi != null)
			{
				notifyUi.Set_MessageType(eCOMMON_NOTIFY_MESSAGE_TYPE.eONLY_TEXT_MESSAGE, strMessage);
			}
			return;
		}

		STAFF_OFFICE_KIND info = NrTSingleton<NrStaffOfficeInfoManager>.Instance.Get(m_i64SelectedResearchIdx);
		if (info == null)
			return;

		// 연구 기술 레벨
		int level = 1;

		// Starting always uses the next level: the recorded level plus 1, or 1 when there is no
		// record. A running job is not considered here.
		StaffOfficeResearch research = NrTSingleton<StaffOfficeManager>.Instance.GetStaffOfficeResearch(m_i64SelectedResearchIdx);
		if (research != null)
		{
			level = research.GetLevel() + 1;
		}

		STAFF_OFFICE_DETAIL detailInfo = NrTSingleton<NrStaffOfficeInfoManager>.Instance.GetDetailInfo(m_i64SelectedResearchIdx, level);
		if (detailInfo == null)
			return;

		// The building requirement applies when either the index or the level field is positive.
		if (0 < detailInfo.NEED_BUILDING_IDX || 0 < detailInfo.NEED_BUILDING_LEVEL)
		{
			bool isContain = Common_Building_Manager.Is_Contain_Building((int)detailInfo.NEED_BUILDING_IDX, detailInfo.NEED_BUILDING_LEVEL);
			if (isContain == false)
			{
				string strMessage = NrTSingleton<TableText>.Instance.GetTextByNotify("840");
				Main_UI_SystemMessage.ADDMessage(strMessage, SYSTEM_MESSAGE_TYPE.NOTIFY_1);
				return;
			}
		}

		bool isContainResearch = true;

		// Checks up to three research prerequisites. A slot counts only when both its index and
		// level are positive, and a slot whose kind row is missing is skipped rather than failed.
		// The owned level defaults to 0, so an unresearched prerequisite fails any positive
		// required level.
		for (int i = 0; i < 3; i++)
		{
			if (0 < detailInfo.NEED_RESEARCH_IDX[i] && 0 < detailInfo.NEED_RESEARCH_LEVEL[i])
			{
				STAFF_OFFICE_KIND needInfo = NrTSingleton<NrStaffOfficeInfoManager>.Instance.Get(detailInfo.NEED_RESEARCH_IDX[i]);
				if (needInfo == null)
					continue;

				// 연구 기술 레벨
				int needLevel = 0;

				StaffOfficeResearch needResearch = NrTSingleton<StaffOfficeManager>.Instance.GetStaffOfficeResearch(detailInfo.NEED_RESEARCH_IDX[i]);
				if (needResearch != null)
				{
					needLevel = needResearch.GetLevel();
				}

				if (needLevel < detailInfo.NEED_RESEARCH_LEVEL[i])
				{
					isContainResearch = false;
					break;
				}
			}
		}

		if (isContainResearch == false)
		{
			string strMessage = NrTSingleton<TableText>.Instance.GetTextByNotify("841");
			Main_UI_SystemMessage.ADDMessage(strMessage, SYSTEM_MESSAGE_TYPE.NOTIFY_1);

			return;
		}

		bool isCanUse = true;
		long[] NeedItem = new long[4];
		int[] NeedItemQuantity = new int[4];
		int quantity = 0;
		int shortQuantityCount = 0;
		// Walks all five cost slots, skipping any with no unique or a non-positive count. quantity
		// is what the player currently owns.
		for (int i = 0; i < 5; i++)
		{
			if ((0 >= detailInfo.NEED_ITEM_UNIQUE[i]) || (0 >= detailInfo.NEED_ITEM_CNT[i]))
				continue;

			quantity = Common_Item.GetItemNum(detailInfo.NEED_ITEM_UNIQUE[i]);

			int originCount = detailInfo.NEED_ITEM_CNT[i];
			int needCount = originCount;

			// 연구 버프
			double researchIncreaseRate = 0;
			// The rate starts at 0 and is passed through a chain of GetBuffValueMul calls, each
			// taking the previous result. The order is: this resource type's buff, the global
			// research buff, then the selected general's global buff.
			if (detailInfo.NEED_ITEM_UNIQUE[i] == ITEM_UNIQUE_RICE)
			{
				researchIncreaseRate = NrTSingleton<CharBuffManager>.Instance.GetBuffValueMul(researchIncreaseRate, 0, (int)Protocol.Plugin.Define.BuffKind.Research_Increase_Rice);
			}
			else if (detailInfo.NEED_ITEM_UNIQUE[i] == ITEM_UNIQUE_WOOD)
			{
				researchIncreaseRate = NrTSingleton<CharBuffManager>.Instance.GetBuffValueMul(researchIncreaseRate, 0, (int)Protocol.Plugin.Define.BuffKind.Research_Increase_Wood);
			}
			else if (detailInfo.NEED_ITEM_UNIQUE[i] == ITEM_UNIQUE_COPPER)
			{
				researchIncreaseRate = NrTSingleton<CharBuffManager>.Instance.GetBuffValueMul(researchIncreaseRate, 0, (int)Protocol.Plugin.Define.BuffKind.Research_Increase_Copper);
			}
			else if (detailInfo.NEED_ITEM_UNIQUE[i] == ITEM_UNIQUE_IRON)
			{
				researchIncreaseRate = NrTSingleton<CharBuffManager>.Instance.GetBuffValueMul(researchIncreaseRate, 0, (int)Protocol.Plugin.Define.BuffKind.Research_Increase_Iron);
			}

			researchIncreaseRate = NrTSingleton<CharBuffManager>.Instance.GetBuffValueMul(researchIncreaseRate, 0, (int)Protocol.Plugin.Define.BuffKind.Research_Increase_All);

			// 대표 장수
			if (NrTSingleton<StaffOfficeManager>.Instance.GetSelectedGeneralID() > 0)
			{
				researchIncreaseRate = NrTSingleton<CharBuffManager>.Instance.GetBuffValueMul(researchIncreaseRate, NrTSingleton<StaffOfficeManager>.Instance.GetSelectedGeneralID(), (int)Protocol.Plugin.Define.BuffKind.Research_Increase_All);
			}

			// The combined rate is taken off the original count, so 1000 at a rate of 0.1 leaves
			// 900.
			needCount = (int)(needCount - (originCount * researchIncreaseRate));

			// 장수 자원 소모 감소
			int generalStat = Common_General.GetGeneralStatForTerritory(NrTSingleton<StaffOfficeManager>.Instance.GetCellPos(), NrTSingleton<StaffOfficeManager>.Instance.GetSelectedGeneralID());

			// A second reduction applies only when the general's territory stat reaches
			// TERRITORY_INT_POL_RATE_CONDITION.
			if (generalStat >= COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.TERRITORY_INT_POL_RATE_CONDITION))
			{
				NrGeneral baseGeneral = NrTSingleton<NrCharacterManager>.Instance.GetGeneral(NrTSingleton<StaffOfficeManager>.Instance.GetSelectedGeneralID());
				if (baseGeneral != null)
				{
					int statValue = (int)baseGeneral.Get_POL(baseGeneral.GetGrade(), 0) + (int)baseGeneral.Get_INT(baseGeneral.GetGrade(), 0);
					// Looks up a rate for the general's POL+INT and divides it by 10000, capping
					// it at RESOURCE_REDUCTION_RATE_LIMIT divided by 100. For example, 1500
					// becomes 0.15, and a limit of 10 caps it at 0.10.
					double rate = NrTSingleton<GeneralStatValueManger>.Instance.Get_AddStatResourceRate(eGeneralAddStatType.PRODUCTION_ABILITY, statValue) / 10000f;
					if (rate > COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.RESOURCE_REDUCTION_RATE_LIMIT) / 100.0f)
					{
						rate = COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.RESOURCE_REDUCTION_RATE_LIMIT) / 100.0f;
					}

					// This reduction is also taken from originCount, so the two reductions add.
					// 1000 with 0.1 and 0.1 becomes 800, not 810.
					needCount = (int)(needCount - (originCount * rate));
				}
			}

			// Clamps the result to zero when the reductions add up to more than the whole cost.
			needCount = Math.Max(0, needCount);

			if (quantity < needCount)
			{
				isCanUse = false;
				// The arrays hold only four shortages. A fifth short slot still blocks the start
				// but is not passed to the purchase dialog.
				if (shortQuantityCount < NeedItem.Length)
				{
					NeedItem[shortQuantityCount] = detailInfo.NEED_ITEM_UNIQUE[i];
					NeedItemQuantity[shortQuantityCount] = needCount - quantity;
					shortQuantityCount++;
				}
			}
		}

		if (isCanUse == false)
		{
			// Unused array entries stay 0, so the dialog gets zero uniques and quantities for
			// them. Set_Tasking gives it the start-request id plus the cell, building unique,
			// selected general and research index.
			MsgBox_BuyResource_Dlg dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<MsgBox_BuyResource_Dlg>(G_ID.MSGBOX_BUYRESOURCE_DLG);
			if (dlg != null)
			{
				dlg.Set_BuyItem(NeedItem[0], NeedItemQuantity[0],
								NeedItem[1], NeedItemQuantity[1],
								NeedItem[2], NeedItemQuantity[2],
								NeedItem[3], NeedItemQuantity[3]);
				dlg.Set_Tasking((int)PROTOCOL.CLIENT_TO_SERVER.GS_RESEARCH_WORK_START_REQ,
								NrTSingleton<StaffOfficeManager>.Instance.GetCellPos(),
								(int)STAFF_OFFICE_UNIQUE,
								0, 0, 0, NrTSingleton<StaffOfficeManager>.Instance.GetSelectedGeneralID(), m_i64SelectedResearchIdx);
			}
			return;
		}

		// The request is sent without waiting for a reply. The layers switch at once to the
		// running view, and general selection is hidden.
		GS_RESEARCH_WORK_START_REQ pqReq = new GS_RESEARCH_WORK_START_REQ();
		pqReq.i64ResearchIDX = m_i64SelectedResearchIdx;
		pqReq.i64GeneralID = NrTSingleton<StaffOfficeManager>.Instance.GetSelectedGeneralID();
		PROTOCOL.SendPacket.GetInstance().SendObject((int)PROTOCOL.GAME.ID.ePACKET_ID.GS_RESEARCH_WORK_START_REQ, pqReq);

		SetShowLayer(3, false);
		SetShowLayer(4, true);
		m_BT_GenSelect.gameObject.SetActive(false);

		// Reports the BT_Start click to EventConditionHandler after the request has been sent.
		NrTSingleton<EventConditionHandler>.Instance.FormButtonClick.OnTrigger(G_ID.DLG_STAFF_OFFICE_DETAIL, "BT_Start");
	}

	void OnClickAccStartItem(UITextButton obj)
	{
		DLG_CustomUserItem itemUseUi = MonoBehaviour_Singleton<UIMgr>.Instance.Get<DLG_CustomUserItem>(G_ID.DLG_CUSTOM_USER_ITEM);
		if (itemUseUi != null && itemUseUi.isVisible == true)
		{
			if (itemUseUi != null)
			{
				itemUseUi.CloseAnimation();
			}
			SetShowLayer(7, false);
			return;
		}

		Protocol.Plugin.Define.Building building = null;

		int function_kind = 0;
		// Opens the time-cut dialog for every staff-office-type building found across all territory
		// cells. With none, nothing happens.
		for (int index = 0; index < Territory_Total_Manager.Get_Instance().Get_Territory_Cell_Count(); ++index)
		{
			// Null results are skipped. A building matches when the function type of its unique is
			// STAFF_OFFICE.
			building = Common_Building_Manager.Get_UserBuilding(index);
			if (building == null)
				continue;
			function_kind = Territory_Total_Manager.Get_Instance().Get_FunctionType(building.Building_Unique);

			if (function_kind == (int)eFUNCTION_TYPE.STAFF_OFFICE)
			{
				DLG_MsgBox_TimeCut msgbox = MonoBehaviour_Singleton<UIMgr>.Instance.Open<DLG_MsgBox_TimeCut>(G_ID.DLG_MSGBOX_TIMECUT);
				if (msgbox != null)
				{
					msgbox.SetData(building.BuildingID);
				}
			}
		}
	}

	void OnClickAccStart(UITextButton obj)
	{
		DLG_CustomUserItem itemUseUi = MonoBehaviour_Singleton<UIMgr>.Instance.Get<DLG_CustomUserItem>(G_ID.DLG_CUSTOM_USER_ITEM);
		if (itemUseUi != null && itemUseUi.isVisible == true)
		{
			if (itemUseUi != null)
			{
				itemUseUi.CloseAnimation();
			}
			SetShowLayer(7, false);
			return;
		}

		// Opens a staff-office shorten confirmation box. On_ResearchOK runs on confirm; On_NO only
		// closes the box.
		Territory_MessageBox_DLG dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Load<Territory_MessageBox_DLG>(G_ID.MSGBOX_TERRITORY_DLG);
		if (dlg != null)
		{
			dlg.Data_Init(On_ResearchOK, null, On_NO, null, NrTSingleton<StaffOfficeManager>.Instance.GetCellPos(), eTerritoryMsgBox_Type.eSTAFF_OFFICE_SHORTEN);
			dlg.container.Open<Territory_MessageBox_DLG>();
		}
	}

	/// <summary>
	/// Confirm handler for the gold speed-up, used for both an idle and a running job. It repeats
	/// the start checks, works out the time to buy out, checks gold before resources, and sends
	/// GS_IMMEDIATE_RESEARCH_WORK_COMPLETE_REQ.
	/// </summary>
	void On_ResearchOK(Territory_MessageBox_DLG a_cthis, object a_cObject)
	{
		Protocol.Plugin.Define.Building building = Common_Building_Manager.Get_UserBuilding_byUnique(STAFF_OFFICE_UNIQUE);
		if (building != null && 0 < building.BuildingTime)
		{
			string strMessage = NrTSingleton<TableText>.Instance.GetTextByNotify("844");
			DLG_Notify_Message_mobile notifyUi = MonoBehaviour_Singleton<UIMgr>.Instance.Open<DLG_Notify_Message_mobile>(G_ID.NOTIFY_MESSAGE_DLG);
			if (notifyUi != null)
			{
				notifyUi.Set_MessageType(eCOMMON_NOTIFY_MESSAGE_TYPE.eONLY_TEXT_MESSAGE, strMessage);
			}
			return;
		}

		STAFF_OFFICE_KIND info = NrTSingleton<NrStaffOfficeInfoManager>.Instance.Get(m_i64SelectedResearchIdx);
		if (info == null)
			return;

		// 연구 기술 레벨
		int level = 1;

		StaffOfficeResearch research = NrTSingleton<StaffOfficeManager>.Instance.GetStaffOfficeResearch(m_i64SelectedResearchIdx);
		if (research != null)
		{
			level = research.GetLevel() + 1;
		}

		// Unlike OnClickStart, a running job overrides the level with its own, so the detail row
		// matches the job being finished.
		StaffOfficeResearchWork work = NrTSingleton<StaffOfficeManager>.Instance.GetStaffOfficeResearchWork();
		if (work != null && work.IsWork())
		{
			level = work.GetLevel();
		}

		STAFF_OFFICE_DETAIL detailInfo = NrTSingleton<NrStaffOfficeInfoManager>.Instance.GetDetailInfo(m_i64SelectedResearchIdx, level);
		if (detailInfo == null)
			return;

		// 전랑 버프
		double buffNeedTimeValue = NrTSingleton<CharBuffManager>.Instance.GetBuffValueMul(0, 0, (int)Protocol.Plugin.Define.BuffKind.Research_Time_Decrease);

		// 전쟁 상황
		double warNeedTimeValue = NrTSingleton<CharBuffManager>.Instance.GetBuffValueMul(0, 0, (int)Protocol.Plugin.Define.BuffKind.War_Situation_Facility_Research_Dec);

		// The two buff values move the table time in opposite directions. TIME 1000 with 0.2 and
		// 0.1 gives 1000 - 200 + 100 = 900.
		long needTime = (long)(detailInfo.TIME - (detailInfo.TIME * buffNeedTimeValue) + (detailInfo.TIME * warNeedTimeValue));

		// 장수 민심 감소
		buffNeedTimeValue = Common_General.GetGeneralStatForTerritory(NrTSingleton<StaffOfficeManager>.Instance.GetCellPos(), NrTSingleton<StaffOfficeManager>.Instance.GetSelectedGeneralID()) * 0.01;

		// The general's territory stat is treated as a percentage: 20 gives 0.2, so 900 becomes
		// 720.
		needTime -= (long)(needTime * buffNeedTimeValue);

		needTime = Math.Max(0, needTime);

		if (work != null && work.IsWork())
		{
			// A running job replaces all of the above with its remaining time, so the buffs and
			// stat affect only a job that has not started.
			needTime = (work.GetCompleteTime() - Plugin_Common.GetCurTime());
		}

		if (0 < detailInfo.NEED_BUILDING_IDX || 0 < detailInfo.NEED_BUILDING_LEVEL)
		{
			bool isContain = Common_Building_Manager.Is_Contain_Building((int)detailInfo.NEED_BUILDING_IDX, detailInfo.NEED_BUILDING_LEVEL);
			if (isContain == false)
			{
				string strMessage = NrTSingleton<TableText>.Instance.GetTextByNotify("840");
				Main_UI_SystemMessage.ADDMessage(strMessage, SYSTEM_MESSAGE_TYPE.NOTIFY_1);
				return;
			}
		}

		bool isContainResearch = true;
		for (int i = 0; i < 3; i++)
		{
			if (0 < detailInfo.NEED_RESEARCH_IDX[i] && 0 < detailInfo.NEED_RESEARCH_LEVEL[i])
			{
				STAFF_OFFICE_KIND needInfo = NrTSingleton<NrStaffOfficeInfoManager>.Instance.Get(detailInfo.NEED_RESEARCH_IDX[i]);
				if (needInfo == null)
					continue;

				// 연구 기술 레벨
				int needLevel = 0;

				StaffOfficeResearch needResearch = NrTSingleton<StaffOfficeManager>.Instance.GetStaffOfficeResearch(detailInfo.NEED_RESEARCH_IDX[i]);
				if (needResearch != null)
				{
					needLevel = needResearch.GetLevel();
				}

				if (needLevel < detailInfo.NEED_RESEARCH_LEVEL[i])
				{
					isContainResearch = false;
					break;
				}
			}
		}

		if (isContainResearch == false)
		{
			string strMessage = NrTSingleton<TableText>.Instance.GetTextByNotify("841");
			Main_UI_SystemMessage.ADDMessage(strMessage, SYSTEM_MESSAGE_TYPE.NOTIFY_1);

			return;
		}

		bool isCanUse = true;
		long[] NeedItem = new long[4];
		int[] NeedItemQuantity = new int[4];
		int quantity = 0;
		int shortQuantityCount = 0;
		// Resource costs are checked only when a work object exists and is idle. With a running
		// job, or when GetStaffOfficeResearchWork returns null, no resource check happens.
		if (work != null && !work.IsWork()) // 연구 아직 시작한 상태가 아니면.
		{
			for (int i = 0; i < 5; i++)
			{
				if ((0 >= detailInfo.NEED_ITEM_UNIQUE[i]) || (0 >= detailInfo.NEED_ITEM_CNT[i]))
					continue;

				// Uses the same reduction formula as OnClickStart and SetResearchCondition; the
				// three must be kept in step for the shown costs to match the checks.
				quantity = Common_Item.GetItemNum(detailInfo.NEED_ITEM_UNIQUE[i]);

				int originCount = detailInfo.NEED_ITEM_CNT[i];
				int needCount = originCount;

				// 연구 버프
				double researchIncreaseRate = 0;
				if (detailInfo.NEED_ITEM_UNIQUE[i] == ITEM_UNIQUE_RICE)
				{
					researchIncreaseRate = NrTSingleton<CharBuffManager>.Instance.GetBuffValueMul(researchIncreaseRate, 0, (int)Protocol.Plugin.Define.BuffKind.Research_Increase_Rice);
				}
				else if (detailInfo.NEED_ITEM_UNIQUE[i] == ITEM_UNIQUE_WOOD)
				{
					researchIncreaseRate = NrTSingleton<CharBuffManager>.Instance.GetBuffValueMul(researchIncreaseRate, 0, (int)Protocol.Plugin.Define.BuffKind.Research_Increase_Wood);
				}
				else if (detailInfo.NEED_ITEM_UNIQUE[i] == ITEM_UNIQUE_COPPER)
				{
					researchIncreaseRate = NrTSingleton<CharBuffManager>.Instance.GetBuffValueMul(researchIncreaseRate, 0, (int)Protocol.Plugin.Define.BuffKind.Research_Increase_Copper);
				}
				else if (detailInfo.NEED_ITEM_UNIQUE[i] == ITEM_UNIQUE_IRON)
				{
					researchIncreaseRate = NrTSingleton<CharBuffManager>.Instance.GetBuffValueMul(researchIncreaseRate, 0, (int)Protocol.Plugin.Define.BuffKind.Research_Increase_Iron);
				}

				researchIncreaseRate = NrTSingleton<CharBuffManager>.Instance.GetBuffValueMul(researchIncreaseRate, 0, (int)Protocol.Plugin.Define.BuffKind.Research_Increase_All);

				// 대표 장수
				if (NrTSingleton<StaffOfficeManager>.Instance.GetSelectedGeneralID() > 0)
				{
					researchIncreaseRate = NrTSingleton<CharBuffManager>.Instance.GetBuffValueMul(researchIncreaseRate, NrTSingleton<StaffOfficeManager>.Instance.GetSelectedGeneralID(), (int)Protocol.Plugin.Define.BuffKind.Research_Increase_All);
				}

				needCount = (int)(needCount - (originCount * researchIncreaseRate));

				// 장수 자원 소모 감소
				int generalStat = Common_General.GetGeneralStatForTerritory(NrTSingleton<StaffOfficeManager>.Instance.GetCellPos(), NrTSingleton<StaffOfficeManager>.Instance.GetSelectedGeneralID());

				if (generalStat >= COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.TERRITORY_INT_POL_RATE_CONDITION))
				{
					NrGeneral baseGeneral = NrTSingleton<NrCharacterManager>.Instance.GetGeneral(NrTSingleton<StaffOfficeManager>.Instance.GetSelectedGeneralID());
					if (baseGeneral != null)
					{
						int statValue = (int)baseGeneral.Get_POL(baseGeneral.GetGrade(), 0) + (int)baseGeneral.Get_INT(baseGeneral.GetGrade(), 0);
						double rate = NrTSingleton<GeneralStatValueManger>.Instance.Get_AddStatResourceRate(eGeneralAddStatType.PRODUCTION_ABILITY, statValue) / 10000f;
						if (rate > COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.RESOURCE_REDUCTION_RATE_LIMIT) / 100.0f)
						{
							rate = COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.RESOURCE_REDUCTION_RATE_LIMIT) / 100.0f;
						}

						needCount = (int)(needCount - (originCount * rate));
					}
				}

				needCount = Math.Max(0, needCount);

				if (quantity < needCount)
				{
					isCanUse = false;
					if (shortQuantityCount < NeedItem.Length)
					{
						NeedItem[shortQuantityCount] = detailInfo.NEED_ITEM_UNIQUE[i];
						NeedItemQuantity[shortQuantityCount] = needCount - quantity;
						shortQuantityCount++;
					}
				}
			}
		}

		// Gold comes from needTime and TIME_RESOURCE_RATION, truncated as in Update.
		int needGold = (int)(needTime / COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.TIME_RESOURCE_RATION));
		Plugin_Item.GameItem needItem = Common_Item.GetItem(ITEM_UNIQUE_GOLD, needGold);
		// A null result from GetItem is treated as not enough gold, and the buy dialog opens for
		// the difference: 48 needed with 30 owned opens it for 18. Gold is checked before
		// resources, so a gold shortfall is reported first.
		if (needItem == null)
		{
			MsgBox_BuyGold_Dlg.OpenDlg(needGold - Common_Item.GetItemNum(ITEM_UNIQUE_GOLD));
			return;
		}

		if (isCanUse == false)
		{
			// Same purchase dialog as in OnClickStart, but it carries the immediate-complete
			// request id instead of the start id.
			MsgBox_BuyResource_Dlg dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<MsgBox_BuyResource_Dlg>(G_ID.MSGBOX_BUYRESOURCE_DLG);
			if (dlg != null)
			{
				dlg.Set_BuyItem(NeedItem[0], NeedItemQuantity[0],
								NeedItem[1], NeedItemQuantity[1],
								NeedItem[2], NeedItemQuantity[2],
								NeedItem[3], NeedItemQuantity[3]);
				dlg.Set_Tasking((int)PROTOCOL.CLIENT_TO_SERVER.GS_IMMEDIATE_RESEARCH_WORK_COMPLETE_REQ,
								NrTSingleton<StaffOfficeManager>.Instance.GetCellPos(),
								(int)STAFF_OFFICE_UNIQUE,
								0, 0, 0, NrTSingleton<StaffOfficeManager>.Instance.GetSelectedGeneralID(), m_i64SelectedResearchIdx);
			}
			return;
		}

		if (work != null && work.IsWork())
		{
			// For a running job the selected general ID is overwritten with the job's general, so
			// the request names that general rather than the one shown.
			NrTSingleton<StaffOfficeManager>.Instance.SetSelectedGeneralID(work.GetGeneralID());
		}

		GS_IMMEDIATE_RESEARCH_WORK_COMPLETE_REQ pqReq = new GS_IMMEDIATE_RESEARCH_WORK_COMPLETE_REQ();
		pqReq.i64ResearchIDX = m_i64SelectedResearchIdx;
		pqReq.i64GeneralID = NrTSingleton<StaffOfficeManager>.Instance.GetSelectedGeneralID();
		pqReq.bIsOnProcess = false;
		PROTOCOL.SendPacket.GetInstance().SendObject((int)PROTOCOL.GAME.ID.ePACKET_ID.GS_IMMEDIATE_RESEARCH_WORK_COMPLETE_REQ, pqReq);

		// Only an idle job switches to the running layer here; a running job's layers are left to
		// SetResearchWork.
		if (work != null && !work.IsWork()) // 연구 아직 시작한 상태가 아니면.
		{
			SetShowLayer(4, true);
		}
	}

	/// <summary>
	/// Closes the territory message box looked up by its ID.
	/// </summary>
	void On_NO(Territory_MessageBox_DLG a_cthis, object a_oObject)
	{
		Territory_MessageBox_DLG Territory_MessageBox_DLG = MonoBehaviour_Singleton<UIMgr>.Instance.Get<Territory_MessageBox_DLG>(G_ID.MSGBOX_TERRITORY_DLG);
		if (Territory_MessageBox_DLG != null)
		{
			Territory_MessageBox_DLG.Close();
		}
	}

	/// <summary>
	/// Unlike the other handlers, this closes the item-use dialog without checking whether it is
	/// visible, and always hides layer 7.
	/// </summary>
	void OnClickBG(UITextButton obj)
	{
		DLG_CustomUserItem itemUseUi = MonoBehaviour_Singleton<UIMgr>.Instance.Get<DLG_CustomUserItem>(G_ID.DLG_CUSTOM_USER_ITEM);
		if (itemUseUi != null)
		{
			itemUseUi.CloseAnimation();
		}
		SetShowLayer(7, false);
	}

	/// <summary>
	/// Re-renders the currently selected research through ShowDetailInfo.
	/// </summary>
	public void UpdateData()
	{
		ShowDetailInfo(m_i64SelectedResearchIdx);
	}

	/// <summary>
	/// Entry point that switches the panel to a research. AutoSelectGeneral runs first because it
	/// stores the selected general ID that SetResearchCondition and SetBottomButton read for their
	/// reductions. SetGeneralInfo already calls those two, so each runs twice per show.
	/// </summary>
	public void ShowDetailInfo(long i64SelectedResearchIdx)
	{
		m_i64SelectedResearchIdx = i64SelectedResearchIdx;

		// 현재 m_i64SelectedResearchIdx 가 work 정보 인지.
		bool isWorkedSelectedResearch = false;

		StaffOfficeResearchWork work = NrTSingleton<StaffOfficeManager>.Instance.GetStaffOfficeResearchWork();
		if (work != null && work.IsWork() && m_i64SelectedResearchIdx == work.GetIdx())
		{
			isWorkedSelectedResearch = true;
		}

		// Layer 3 shows only when the chosen research is not the running job. Layer 4 starts
		// hidden, and SetResearchWork turns it on for the running job on the next Update.
		SetShowLayer(2, true);
		SetShowLayer(3, !isWorkedSelectedResearch);
		SetShowLayer(4, false);

		AutoSelectGeneral();
		SetResearchInfo();
		SetResearchCondition();
		SetBottomButton();

		// The general can be changed only while no research is running.
		if (work != null && work.IsWork())
		{
			m_BT_GenSelect.gameObject.SetActive(false);
		}
		else
		{
			m_BT_GenSelect.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// First choice is the acting general assigned to the staff office building, if that general
	/// has position type 0 and active flag 1. Otherwise it takes the eligible general with the
	/// highest INT+POL, and a running job's general overrides that fallback.
	/// </summary>
	void AutoSelectGeneral()
	{
		// 설치 건물에서 부대장 가져오기.
		long generalID = 0;
		NrGeneral general = null;

		long buildingID = Common_Building_Manager.Get_UserBuildingID_byUnique(STAFF_OFFICE_UNIQUE);

		if (buildingID > 0)
		{
			generalID = NrTSingleton<UserData>.Instance.FirstActingGeneral.GetGeneralID(buildingID);

			if (generalID > 0)
			{
				general = NrTSingleton<NrCharacterManager>.Instance.GetGeneral(generalID);
				// A building general who fails either test is dropped, which sends the code to the
				// fallback search.
				if (general != null && (general.GetPosType() != 0 || general.GetActive() != 1))
				{
					general = null;
				}
			}
		}

		if (general == null)
		{
			NrGeneral[] generalList = NrTSingleton<NrCharacterManager>.Instance.GetGeneralValue();
			general = null;
			int highStat = 0;
			float intStat = 0;
			float polStat = 0;
			float totalStat = 0;
			for (int i = 0; i < generalList.Length; ++i)
			{
				if (generalList[i].GetPosType() != 0 || generalList[i].GetActive() != 1)
					continue;

				intStat = generalList[i].Get_INT(generalList[i].GetGrade(), 0);
				polStat = generalList[i].Get_POL(generalList[i].GetGrade(), 0);
				totalStat = intStat + polStat;

				// The strict comparison keeps the first of equal totals. highStat is stored
				// truncated, so with totals 150.7 then 150.9 it holds 150 after the first and the
				// second wins.
				if (highStat < totalStat)
				{
					highStat = (int)totalStat;
					general = generalList[i];
				}
			}

			// 현재 작업중인 연구가 있다면.
			StaffOfficeResearchWork work = NrTSingleton<StaffOfficeManager>.Instance.GetStaffOfficeResearchWork();
			// Applies only in the fallback path; a valid building general is kept even while a job
			// runs.
			if (work != null && work.IsWork())
			{
				general = NrTSingleton<NrCharacterManager>.Instance.GetGeneral(work.GetGeneralID());
			}
		}

		// general is null when nothing qualifies, and SetGeneralInfo shows that as the empty
		// state.
		SetGeneralInfo(general);
	}

	/// <summary>
	/// Shows the general and records its ID in StaffOfficeManager, or resets the ID to 0 when given
	/// null. It ends by rebuilding the bottom buttons and the condition list, because the costs
	/// depend on that ID.
	/// </summary>
	public void SetGeneralInfo(NrGeneral general)
	{
		string templateText = string.Empty;
		string labelText = string.Empty;
		if (general != null)
		{
			// 장수 ID 저장.
			NrTSingleton<StaffOfficeManager>.Instance.SetSelectedGeneralID(general.GetGeneralID());

			if (null != m_La_EmptyGen)
			{
				m_La_EmptyGen.gameObject.SetActive(false);
			}

			if (null != m_DT_GenPortrait)
			{
				m_DT_GenPortrait.gameObject.SetActive(true);

				NrTSingleton<NrCharKindInfoManager>.Instance.Set_Portrait(container.formId, container.createId, ref m_DT_GenPortrait, general.GetCharKind(), eCHAR_IMG_TYPE.BUST, (int)UnityDefine.TsLayer.EFFECT_MIDDLE);
			}

			if (null != m_DT_Country)
			{
				eCOUNTRY eCountry = (eCOUNTRY)NrTSingleton<NrCharKindInfoManager>.Instance.Get_Country(general.GetCharKind());

				m_DT_Country.spriteName = Common_General.GetNationImageName(eCountry);
				m_DT_Country.gameObject.SetActive(true);
			}

			if (null != m_La_GeneralName)
			{
				templateText = NrTSingleton<TableText>.Instance.GetTextByInterface("378");
				labelText = string.Empty;

				NrTSingleton<CTextParser>.Instance.ReplaceParam(ref labelText,
																new object[] {
                                                        templateText,
                                                        "GLV",  general.GetLevel(),
                                                        "GName",general.GetName()
					});

				m_La_GeneralName.text = labelText;
				m_La_GeneralName.gameObject.SetActive(true);
			}

			if (null != m_La_GeneralSName)
			{
				m_La_GeneralSName.text = general.GetSubName();
				m_La_GeneralSName.gameObject.SetActive(true);
			}

			if (null != m_DT_GeneralNameBG)
			{
				m_DT_GeneralNameBG.gameObject.SetActive(true);
			}

			if (null != m_Label_INT02)
			{
				// Get_INT with argument 1 is shown as the base and with 0 as the total; the
				// difference is the bonus. Total 95 and base 80 give a bonus of 15 and use
				// template 1214. With no bonus only the base is shown, and a base of 0 or less
				// hides the label.
				float INT = general.Get_INT(general.GetGrade(), 0);
				float baseINT = general.Get_INT(general.GetGrade(), 1);
				float addINT = INT - baseINT;

				templateText = NrTSingleton<TableText>.Instance.GetTextByInterface("161");
				labelText = string.Empty;
				NrTSingleton<CTextParser>.Instance.ReplaceParam(ref labelText, new object[] { templateText, "BaseINT", baseINT });
				m_Label_INT02.text = labelText;
				if (baseINT > 0)
				{
					if (addINT > 0)
					{
						templateText = NrTSingleton<TableText>.Instance.GetTextByInterface("1214");
						NrTSingleton<CTextParser>.Instance.ReplaceParam(ref labelText, new object[] { templateText, "total", INT, "base", baseINT, "add", addINT });
						m_Label_INT02.text = labelText;
					}
					else
					{
						m_Label_INT02.text = baseINT.ToString();
					}
					m_Label_INT02.gameObject.SetActive(true);
				}
				else
				{
					m_Label_INT02.gameObject.SetActive(false);
				}
			}

			if (null != m_DT_GenStat_BG)
			{
				m_DT_GenStat_BG.gameObject.SetActive(true);
			}

			if (null != m_Label_POL02)
			{
				// POL uses the same layout as INT: template 163 for the base, 1214 when there is a
				// bonus, hidden when the base is 0 or less.
				float POL = general.Get_POL(general.GetGrade(), 0);
				float basePOL = general.Get_POL(general.GetGrade(), 1);
				float addPOL = POL - basePOL;

				templateText = NrTSingleton<TableText>.Instance.GetTextByInterface("163");
				labelText = string.Empty;
				NrTSingleton<CTextParser>.Instance.ReplaceParam(ref labelText, new object[] { templateText, "BasePOL", basePOL });
				m_Label_POL02.text = labelText;
				if (basePOL > 0)
				{
					if (addPOL > 0)
					{
						templateText = NrTSingleton<TableText>.Instance.GetTextByInterface("1214");
						NrTSingleton<CTextParser>.Instance.ReplaceParam(ref labelText, new object[] { templateText, "total", POL, "base", basePOL, "add", addPOL });
						m_Label_POL02.text = labelText;
					}
					else
					{
						m_Label_POL02.text = basePOL.ToString();
					}
					m_Label_POL02.gameObject.SetActive(true);
				}
				else
				{
					m_Label_POL02.gameObject.SetActive(false);
				}
			}

			for (int i = 0; i < 5; ++i)
			{
				if (null != m_DT_Grade[i])
				{
					// Each star sprite is chosen from its index and the grade, so the grade
					// decides how many appear filled.
					m_DT_Grade[i].spriteName = Common_General.GetGeneralStarKey(i, general.GetGrade());
				}
			}

			DT_Grade5.spriteName = Common_General.GetGeneralStarKey(0, general.GetGrade());
			DT_Grade6.spriteName = Common_General.GetGeneralStarKey(0, general.GetGrade());
			// When the grade's units digit is above 5, the awakening icon is shown; a digit of 7
			// selects icon_awakening_lv2.
			if (Common_General.GetGeneralUnitsDigit(general.GetGrade()) > 5)
			{
				DT_Icon_Awakening.gameObject.SetActive(true);

				DT_Icon_Awakening.spriteName = string.Format("icon_awakening_lv{0}", Common_General.GetGeneralUnitsDigit(general.GetGrade()) - 5);
			}
			else
			{
				DT_Icon_Awakening.gameObject.SetActive(false);
			}

			if (null != m_La_Int_Info)
			{
				m_La_Int_Info.gameObject.SetActive(true);
			}
		}
		else
		{
			// Empty state: the selected ID goes back to 0 and every general control is hidden.
			NrTSingleton<StaffOfficeManager>.Instance.SetSelectedGeneralID(0);

			m_La_EmptyGen.gameObject.SetActive(true);
			m_DT_GenPortrait.gameObject.SetActive(false);
			m_DT_Country.gameObject.SetActive(false);
			m_La_GeneralName.gameObject.SetActive(false);
			m_La_GeneralSName.gameObject.SetActive(false);
			m_DT_GeneralNameBG.gameObject.SetActive(false);

			m_Label_INT01.gameObject.SetActive(false);
			m_Label_INT02.gameObject.SetActive(false);
			m_Label_POL01.gameObject.SetActive(false);
			m_Label_POL02.gameObject.SetActive(false);
			m_DT_GenStat_BG.gameObject.SetActive(false);

			for (int i = 0; i < 5; ++i)
			{
				m_DT_Grade[i].gameObject.SetActive(false);
			}

			DT_Grade5.gameObject.SetActive(false);
			DT_Grade6.gameObject.SetActive(false);
			DT_Icon_Awakening.gameObject.SetActive(false);
			m_La_Int_Info.gameObject.SetActive(false);
		}

		SetBottomButton();
		SetResearchCondition();
	}

	/// <summary>
	/// Fills both the normal and the _C copies of the icon, tier, level, name, explanation and
	/// effect labels. Icons are drawn gray when no research record exists. It returns early,
	/// leaving the earlier text, when the kind row or the buff function row is missing.
	/// </summary>
	void SetResearchInfo()
	{
		string templateText = string.Empty;
		string labelText = string.Empty;
		// 연구 상세 가져오기.
		STAFF_OFFICE_KIND info = NrTSingleton<NrStaffOfficeInfoManager>.Instance.Get(m_i64SelectedResearchIdx);
		if (info == null)
			return;

		int maxLevel = NrTSingleton<NrStaffOfficeInfoManager>.Instance.GetMaxLevel(m_i64SelectedResearchIdx);

		// 연구 기술 레벨
		int level = 0;
		bool isMaxLevel = false;

		StaffOfficeResearch research = NrTSingleton<StaffOfficeManager>.Instance.GetStaffOfficeResearch(m_i64SelectedResearchIdx);
		if (research != null)
		{
			level = research.GetLevel();
		}

		if (level >= maxLevel)
		{
			isMaxLevel = true;
		}

		m_DT_ResearchIcon.spriteName = info.ICON_NAME;
		m_DT_ResearchIcon.atlas = MonoBehaviour_Singleton<AtlasMgr>.Instance.GetAtlasBySpriteName(m_DT_ResearchIcon.spriteName);
		if (research != null)
			m_DT_ResearchIcon.color = Color.white;
		else
			m_DT_ResearchIcon.color = Color.gray;


		m_DT_Researchicon_C.spriteName = info.ICON_NAME;
		m_DT_Researchicon_C.atlas = MonoBehaviour_Singleton<AtlasMgr>.Instance.GetAtlasBySpriteName(m_DT_Researchicon_C.spriteName);
		if (research != null)
			m_DT_Researchicon_C.color = Color.white;
		else
			m_DT_Researchicon_C.color = Color.gray;

		m_DT_Tier.spriteName = info.TIER;
		m_DT_Tier.atlas = MonoBehaviour_Singleton<AtlasMgr>.Instance.GetAtlasBySpriteName(m_DT_Tier.spriteName);
		if (research != null)
			m_DT_Tier.color = Color.white;
		else
			m_DT_Tier.color = Color.gray;

		m_DT_Tier_C.spriteName = info.TIER;
		m_DT_Tier_C.atlas = MonoBehaviour_Singleton<AtlasMgr>.Instance.GetAtlasBySpriteName(m_DT_Tier_C.spriteName);
		if (research != null)
			m_DT_Tier_C.color = Color.white;
		else
			m_DT_Tier_C.color = Color.gray;

		// The resource icons are given the tier sprite name as well.
		m_DT_ResourceIcon.spriteName = info.TIER;
		m_DT_ResourceIcon.atlas = MonoBehaviour_Singleton<AtlasMgr>.Instance.GetAtlasBySpriteName(m_DT_ResourceIcon.spriteName);
		if (research != null)
			m_DT_ResourceIcon.color = Color.white;
		else
			m_DT_ResourceIcon.color = Color.gray;

		m_DT_ResourceIcon_C.spriteName = info.TIER;
		m_DT_ResourceIcon_C.atlas = MonoBehaviour_Singleton<AtlasMgr>.Instance.GetAtlasBySpriteName(m_DT_ResourceIcon_C.spriteName);
		if (research != null)
			m_DT_ResourceIcon_C.color = Color.white;
		else
			m_DT_ResourceIcon_C.color = Color.gray;

		//연구 레벨
		m_sbTemp.Length = 0;
		// With a record, the level text is prefixed by the record's colour string. Without one it
		// uses gray [7F7F7F] markup, for example [7F7F7F]0/5.
		if (research != null)
			m_sbTemp.AppendFormat("{0}{1}/{2}", research.GetColorString(), level, maxLevel);
		else
			m_sbTemp.AppendFormat("[7F7F7F]{0}/{1}", level, maxLevel);

		m_La_ResearchText.text = m_sbTemp.ToString();
		m_La_Researchtext_C.text = m_sbTemp.ToString();

		//연구 레벨
		m_La_ResearchMaxLevel.gameObject.SetActive(isMaxLevel);

		//연구 이름
		labelText = string.Empty;
		templateText = NrTSingleton<TableText>.Instance.GetTextByInterface("726");
		String name = NrTSingleton<TableText>.Instance.GetText(info.LANG_TYPE, info.LANG_IDX);
		NrTSingleton<CTextParser>.Instance.ReplaceParam(ref labelText, new object[] { templateText, "Name", name, "Value1", level, "Value2", maxLevel });
		m_La_ResearchName.text = labelText;
		m_La_Researchname_C.text = labelText;

		//연구 설명
		m_La_ResearchExplain.text = NrTSingleton<TableText>.Instance.GetText(info.LANG_TYPE_EXPLAIN, info.LANG_IDX_EXPLAIN);
		m_La_Researchexplain_C.text = NrTSingleton<TableText>.Instance.GetText(info.LANG_TYPE_EXPLAIN, info.LANG_IDX_EXPLAIN);

		int nowLevel = 0;
		if (research != null)
		{
			nowLevel = research.GetLevel();
		}
		// The next level is capped at the maximum, and isMaxLevel is recomputed from whether
		// current + 1 exceeds it. At level 5 of 5 the new row is level 5 and only the current
		// value is shown.
		int newLevel = nowLevel + 1;

		isMaxLevel = false;
		if (maxLevel < newLevel)
		{
			newLevel = maxLevel;
			isMaxLevel = true;
		}

		BUFF_DETAIL NowBuffdetailinfo = null;
		// Detail rows for the current and next levels. If no row exists for the current level
		// (such as level 0), its value stays 0 in the effect text.
		STAFF_OFFICE_DETAIL NowDetailInfo = NrTSingleton<NrStaffOfficeInfoManager>.Instance.GetDetailInfo(m_i64SelectedResearchIdx, nowLevel);
		if (NowDetailInfo != null)
		{
			NowBuffdetailinfo = NrTSingleton<TableBuff_Manager>.Instance.GetDetailData(NowDetailInfo.BUFF_KIND);
		}

		BUFF_DETAIL NewBuffdetailinfo = null;
		STAFF_OFFICE_DETAIL NewDetailInfo = NrTSingleton<NrStaffOfficeInfoManager>.Instance.GetDetailInfo(m_i64SelectedResearchIdx, newLevel);
		if (NewDetailInfo != null)
		{
			NewBuffdetailinfo = NrTSingleton<TableBuff_Manager>.Instance.GetDetailData(NewDetailInfo.BUFF_KIND);
		}

		//연구 효과
		BUFF_KIND buff_kind_research = null;

		buff_kind_research = NrTSingleton<TableBuff_Manager>.Instance.GetBuffData(info.BUFF_FUNCTIONS);
		if (buff_kind_research == null)
			return;

		//연구소 힘 수치
		m_La_Power.text = Plugin_Common.Number_Format((long)NewDetailInfo.POWER);

		float fNowValue = 0;
		float fNewValue = 0;
		templateText = string.Empty;
		labelText = string.Empty;
		// IsPercent 0 divides PARAM1 by 100, so 1250 shows as 12.5. A value of 1 shows PARAM1 with
		// N0, so 1250 shows as 1,250 in an English culture. A value of 2 hides the effect label,
		// and any other value leaves it unchanged.
		if (buff_kind_research.IsPercent == 0)
		{
			m_La_ResearchEffect.gameObject.SetActive(true);
			if (!isMaxLevel)
			{
				templateText = NrTSingleton<TableText>.Instance.GetTextByInterface("999");
				if (NowBuffdetailinfo != null) fNowValue = NowBuffdetailinfo.PARAM1 / 100.0f;
				if (NewBuffdetailinfo != null) fNewValue = NewBuffdetailinfo.PARAM1 / 100.0f;

				NrTSingleton<CTextParser>.Instance.ReplaceParam(ref labelText, new object[] { templateText, "num1", fNowValue.ToString("G0"), "num2", fNewValue.ToString("G0") });
				m_La_ResearchEffect.text = labelText;
				m_La_Researcheffect_C.text = labelText;
			}
			else
			{
				templateText = NrTSingleton<TableText>.Instance.GetTextByInterface("809");
				if (NowBuffdetailinfo != null) fNowValue = NowBuffdetailinfo.PARAM1 / 100.0f;
				NrTSingleton<CTextParser>.Instance.ReplaceParam(ref labelText, new object[] { templateText, "num", fNowValue.ToString("G0") });
				m_La_ResearchEffect.text = labelText;
				m_La_Researcheffect_C.text = labelText;
			}
		}
		else if (buff_kind_research.IsPercent == 1)
		{
			m_La_ResearchEffect.gameObject.SetActive(true);
			if (!isMaxLevel)
			{
				templateText = NrTSingleton<TableText>.Instance.GetTextByInterface("998");
				if (NowBuffdetailinfo != null) fNowValue = NowBuffdetailinfo.PARAM1;
				if (NewBuffdetailinfo != null) fNewValue = NewBuffdetailinfo.PARAM1;

				NrTSingleton<CTextParser>.Instance.ReplaceParam(ref labelText, new object[] { templateText, "num1", fNowValue.ToString("N0"), "num2", fNewValue.ToString("N0") });
				m_La_ResearchEffect.text = labelText;
				m_La_Researcheffect_C.text = labelText;
			}
			else
			{
				templateText = NrTSingleton<TableText>.Instance.GetTextByInterface("810");
				if (NowBuffdetailinfo != null) fNowValue = NowBuffdetailinfo.PARAM1;
				NrTSingleton<CTextParser>.Instance.ReplaceParam(ref labelText, new object[] { templateText, "num", fNowValue.ToString("N0") });
				m_La_ResearchEffect.text = labelText;
				m_La_Researcheffect_C.text = labelText;
			}
		}
		else if (buff_kind_research.IsPercent == 2)
		{
			m_La_ResearchEffect.gameObject.SetActive(false);
		}

		LeanTween.cancel(m_La_Researching.gameObject);
		SetDotAnimation();
	}

	void SetDotAnimation()
	{
		// Tweens 0..4 over 1.2 seconds and restarts itself on completion, so the dots loop
		// forever. Each SetResearchInfo call replaces the running tween chain on the same object.
		LeanTween.value(m_La_Researching.gameObject, ValueUpdate, 0.0f, 4.0f, 1.2f).setOnComplete(SetDotAnimation);
	}

	/// <summary>
	/// Truncates the tweened value, so 2.7 shows frame 2. At the final value of 4.0 the index is
	/// out of range, and the label keeps frame 3 until the next cycle starts.
	/// </summary>
	void ValueUpdate(float fValue)
	{
		int nIndex = (int)fValue;
		if (m_strDot1.Length <= nIndex)
		{
			return;
		}
		m_La_Researching.text = m_strDot1[nIndex];
	}

	/// <summary>
	/// Rebuilds the list for the next level: building row first, then research rows, then resource
	/// rows. Each row gets a check icon and, when unmet, a button; Repostiion lays them out once at
	/// the end.
	/// </summary>
	void SetResearchCondition()
	{
		//clear
		m_Nlb_ResearchCondition.Clear();
		// 연구 상세 가져오기.
		STAFF_OFFICE_KIND info = NrTSingleton<NrStaffOfficeInfoManager>.Instance.Get(m_i64SelectedResearchIdx);
		if (info == null)
			return;

		// 연구 기술 레벨
		int level = 1;

		StaffOfficeResearch research = NrTSingleton<StaffOfficeManager>.Instance.GetStaffOfficeResearch(m_i64SelectedResearchIdx);
		if (research != null)
		{
			level = research.GetLevel() + 1;
		}

		STAFF_OFFICE_DETAIL detailInfo = NrTSingleton<NrStaffOfficeInfoManager>.Instance.GetDetailInfo(m_i64SelectedResearchIdx, level);
		if (detailInfo == null)
			return;

		// The building row is listed only when both the index and the level are positive.
		if (0 < detailInfo.NEED_BUILDING_IDX && 0 < detailInfo.NEED_BUILDING_LEVEL)
		{
			ConditionInfo setData = new ConditionInfo();

			setData.iconName = "Win_I_SandGlass";
			string txt = string.Format("Lv.{0} {1}", detailInfo.NEED_BUILDING_LEVEL, Territory_Total_Manager.Get_Instance().Get_Building_Kind_Name((int)detailInfo.NEED_BUILDING_IDX));
			setData.numTxt = txt;

			bool isContain = Common_Building_Manager.Is_Contain_Building((int)detailInfo.NEED_BUILDING_IDX, detailInfo.NEED_BUILDING_LEVEL);
			if (isContain == true)
			{
				setData.checkIconName = "Win_I_CheckOn";
			}
			else
			{
				setData.checkIconName = "Win_I_CheckOut";
			}
			setData.isEnableBT = false;
			setData.isEnableLabelBT = false;

			m_Nlb_ResearchCondition.AddItem(setData);
		}

		for (int i = 0; i < 3; i++)
		{
			if (0 < detailInfo.NEED_RESEARCH_IDX[i] && 0 < detailInfo.NEED_RESEARCH_LEVEL[i])
			{
				STAFF_OFFICE_KIND needInfo = NrTSingleton<NrStaffOfficeInfoManager>.Instance.Get(detailInfo.NEED_RESEARCH_IDX[i]);
				if (needInfo == null)
					continue;

				// 연구 기술 레벨
				int needLevel = 0;

				StaffOfficeResearch needResearch = NrTSingleton<StaffOfficeManager>.Instance.GetStaffOfficeResearch(detailInfo.NEED_RESEARCH_IDX[i]);
				if (needResearch != null)
				{
					needLevel = needResearch.GetLevel();
				}

				ConditionInfo setData = new ConditionInfo();

				setData.iconName = "Win_B_Magnifier";
				string lvName = NrTSingleton<TableText>.Instance.GetText(needInfo.LANG_TYPE, needInfo.LANG_IDX);
				string txt = string.Format("Lv.{0} {1}", detailInfo.NEED_RESEARCH_LEVEL[i], lvName);
				setData.numTxt = txt;

				// An unmet prerequisite row gets a button carrying the prerequisite's index, which
				// OnClickMoveSkill uses to show that research.
				if (needLevel >= detailInfo.NEED_RESEARCH_LEVEL[i])
				{
					setData.checkIconName = "Win_I_CheckOn";
					setData.isEnableBT = false;
					setData.isEnableLabelBT = false;
				}
				else
				{
					setData.checkIconName = "Win_I_CheckOut";
					setData.isEnableBT = true;
					setData.btData = detailInfo.NEED_RESEARCH_IDX[i];
					setData.btCallback = OnClickMoveSkill;
					setData.isEnableLabelBT = true;
					setData.labelBT_Txt = NrTSingleton<TableText>.Instance.GetTextByInterface("64");
				}

				m_Nlb_ResearchCondition.AddItem(setData);
			}
		}

		for (int i = 0; i < 5; i++)
		{
			// Uses the same reduction as OnClickStart, so the displayed amount matches what that
			// check requires as long as the selected general does not change.
			if ((0 >= detailInfo.NEED_ITEM_UNIQUE[i]) || (0 >= detailInfo.NEED_ITEM_CNT[i]))
				continue;

			int originCount = detailInfo.NEED_ITEM_CNT[i];
			int needCount = originCount;

			// 연구 버프
			double researchIncreaseRate = 0;
			if (detailInfo.NEED_ITEM_UNIQUE[i] == ITEM_UNIQUE_RICE)
			{
				researchIncreaseRate = NrTSingleton<CharBuffManager>.Instance.GetBuffValueMul(researchIncreaseRate, 0, (int)Protocol.Plugin.Define.BuffKind.Research_Increase_Rice);
			}
			else if (detailInfo.NEED_ITEM_UNIQUE[i] == ITEM_UNIQUE_WOOD)
			{
				researchIncreaseRate = NrTSingleton<CharBuffManager>.Instance.GetBuffValueMul(researchIncreaseRate, 0, (int)Protocol.Plugin.Define.BuffKind.Research_Increase_Wood);
			}
			else if (detailInfo.NEED_ITEM_UNIQUE[i] == ITEM_UNIQUE_COPPER)
			{
				researchIncreaseRate = NrTSingleton<CharBuffManager>.Instance.GetBuffValueMul(researchIncreaseRate, 0, (int)Protocol.Plugin.Define.BuffKind.Research_Increase_Copper);
			}
			else if (detailInfo.NEED_ITEM_UNIQUE[i] == ITEM_UNIQUE_IRON)
			{
				researchIncreaseRate = NrTSingleton<CharBuffManager>.Instance.GetBuffValueMul(researchIncreaseRate, 0, (int)Protocol.Plugin.Define.BuffKind.Research_Increase_Iron);
			}

			researchIncreaseRate = NrTSingleton<CharBuffManager>.Instance.GetBuffValueMul(researchIncreaseRate, 0, (int)Protocol.Plugin.Define.BuffKind.Research_Increase_All);

			// 대표 장수
			if (NrTSingleton<StaffOfficeManager>.Instance.GetSelectedGeneralID() > 0)
			{
				researchIncreaseRate = NrTSingleton<CharBuffManager>.Instance.GetBuffValueMul(researchIncreaseRate, NrTSingleton<StaffOfficeManager>.Instance.GetSelectedGeneralID(), (int)Protocol.Plugin.Define.BuffKind.Research_Increase_All);
			}

			needCount = (int)(needCount - (originCount * researchIncreaseRate));

			// 장수 자원 소모 감소
			int generalStat = Common_General.GetGeneralStatForTerritory(NrTSingleton<StaffOfficeManager>.Instance.GetCellPos(), NrTSingleton<StaffOfficeManager>.Instance.GetSelectedGeneralID());

			if (generalStat >= COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.TERRITORY_INT_POL_RATE_CONDITION))
			{
				NrGeneral baseGeneral = NrTSingleton<NrCharacterManager>.Instance.GetGeneral(NrTSingleton<StaffOfficeManager>.Instance.GetSelectedGeneralID());
				if (baseGeneral != null)
				{
					int statValue = (int)baseGeneral.Get_POL(baseGeneral.GetGrade(), 0) + (int)baseGeneral.Get_INT(baseGeneral.GetGrade(), 0);
					double rate = NrTSingleton<GeneralStatValueManger>.Instance.Get_AddStatResourceRate(eGeneralAddStatType.PRODUCTION_ABILITY, statValue) / 10000f;
					if (rate > COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.RESOURCE_REDUCTION_RATE_LIMIT) / 100.0f)
					{
						rate = COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.RESOURCE_REDUCTION_RATE_LIMIT) / 100.0f;
					}

					needCount = (int)(needCount - (originCount * rate));
				}
			}

			needCount = Math.Max(0, needCount);

			ConditionInfo setData = new ConditionInfo();

			if (detailInfo.NEED_ITEM_UNIQUE[i] == ITEM_UNIQUE_RICE)
			{
				setData.iconName = "Win_I_RiceS";
			}
			else if (detailInfo.NEED_ITEM_UNIQUE[i] == ITEM_UNIQUE_WOOD)
			{
				setData.iconName = "Win_I_WoodS";
			}
			else if (detailInfo.NEED_ITEM_UNIQUE[i] == ITEM_UNIQUE_COPPER)
			{
				setData.iconName = "Win_I_CopperS";
			}
			else if (detailInfo.NEED_ITEM_UNIQUE[i] == ITEM_UNIQUE_IRON)
			{
				setData.iconName = "Win_I_IronS";
			}

			string txt = Plugin_Common.Number_Format(needCount);
			setData.numTxt = txt;

			int quantity = Common_Item.GetItemNum(detailInfo.NEED_ITEM_UNIQUE[i]);
			// Compares owned against the reduced count. An unmet row gets a button carrying the
			// item unique for OnClickUseItem.
			if (quantity >= needCount)
			{
				setData.checkIconName = "Win_I_CheckOn";
				setData.isEnableBT = false;
				setData.isEnableLabelBT = false;
			}
			else
			{
				setData.checkIconName = "Win_I_CheckOut";
				setData.isEnableBT = true;
				setData.btData = detailInfo.NEED_ITEM_UNIQUE[i];
				setData.btCallback = OnClickUseItem;
				setData.isEnableLabelBT = true;
				setData.labelBT_Txt = NrTSingleton<TableText>.Instance.GetTextByInterface("59");
			}

			m_Nlb_ResearchCondition.AddItem(setData);
		}

		m_Nlb_ResearchCondition.Repostiion();
	}

	/// <summary>
	/// Bind callback for the scroll view. Both branches of each test set visibility explicitly, so
	/// a row object never keeps button or label state from earlier data.
	/// </summary>
	void SetResearchConditionItem(LoopBaseItem _item, object _data)
	{
		ConditionInfo info = (ConditionInfo)_data;

		_item.Get<UISprite>("DT_ConditionIcon", info.iconName);
		_item.Get<UISprite>("DT_Check", info.checkIconName);
		UILabel conditionNumLabel = _item.Get<UILabel>("La_ConditionNum");
		conditionNumLabel.text = info.numTxt;

		UITextButton button = _item.Get<UITextButton>("BT_Condition");
		if (info.isEnableBT == true)
		{
			button.gameObject.SetActive(true);
			// data and Click are set together, and the handlers cast data back to long.
			button.data = info.btData;
			button.Click = info.btCallback;
		}
		else
		{
			button.gameObject.SetActive(false);
		}

		UILabel buttonLabel = _item.Get<UILabel>("La_ConditionBT");
		if (info.isEnableLabelBT == true)
		{
			buttonLabel.gameObject.SetActive(true);
			buttonLabel.text = info.labelBT_Txt;
		}
		else
		{
			buttonLabel.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Collects owned supply-material items whose unique, or first parameter, equals the clicked
	/// resource unique. If there are none and no gold is owned, it shows a notice and plays the
	/// fail sound. Otherwise it opens DLG_CustomUserItem for that resource, hooks CheckItemUse and
	/// shows layer 7.
	/// </summary>
	void OnClickUseItem(UITextButton obj)
	{
		long lKind = (long)obj.data;

		int count = 0;
		m_itemInfoList.Clear();
		m_tempitemInfoList.Clear();
		m_tempitemInfoList.AddRange(Item_Total_Manager.Get_Instance().Get_ValuesFuncID((int)Plugin_Item.E_SUPPLY_FUNCTION.SUPPLY_MATERIAL));
		for (int i = 0; i < m_tempitemInfoList.Count; i++)
		{
			if (m_tempitemInfoList[i].m_lUnique == lKind
				|| m_tempitemInfoList[i].m_laParam[0] == lKind)
			{
				count = Common_Item.GetItemNum(m_tempitemInfoList[i].m_lUnique);
				if (count <= 0)
					continue;
				m_itemInfoList.Add(m_tempitemInfoList[i].m_lUnique);
			}
		}

		count = Common_Item.GetItemNum(ITEM_UNIQUE_GOLD);
		if (m_itemInfoList.Count <= 0 && count <= 0)
		{
			string strMessage = NrTSingleton<TableText>.Instance.GetTextByNotify("2448");
			Main_UI_SystemMessage.ADDMessage(strMessage, SYSTEM_MESSAGE_TYPE.NOTIFY_1);
			NrSound.ImmedatePlay("UI_SFX", "ETC", "FAIL_COMMON");
			return;
		}

		DLG_CustomUserItem itemUseUi = MonoBehaviour_Singleton<UIMgr>.Instance.Open<DLG_CustomUserItem>(G_ID.DLG_CUSTOM_USER_ITEM);
		if (itemUseUi != null)
		{
			itemUseUi.SetItemListResource((int)lKind);
			itemUseUi.CheckItemUse = CheckItemUse;
			itemUseUi.Show();
		}

		SetShowLayer(7, true);
	}

	/// <summary>
	/// Returns false when the item table has an entry for kind, and true when it has none.
	/// </summary>
	bool CheckItemUse(long kind)
	{
		Item_Total_Info itemInfo = Item_Total_Manager.Get_Instance().Get_Value(kind);
		if (itemInfo != null)
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// Jumps to the prerequisite research by re-running ShowDetailInfo, which also repeats the
	/// general selection.
	/// </summary>
	void OnClickMoveSkill(UITextButton obj)
	{
		long selectedResearchIdx = (long)obj.data;
		ShowDetailInfo(selectedResearchIdx);
	}

	/// <summary>
	/// Sets bottom-control visibility from three flags: any job running, the running job being the
	/// shown one, and the shown research at maximum. With another research running, Start and the
	/// gold speed-up are hidden and layer 6 is on. With the shown research running, both speed-ups
	/// appear. When idle and below maximum, Start and the gold speed-up appear.
	/// </summary>
	void SetBottomButton()
	{
		// 작업중 체크.
		bool isWork = false;
		bool isWorkedSelectedResearch = false;

		StaffOfficeResearchWork work = NrTSingleton<StaffOfficeManager>.Instance.GetStaffOfficeResearchWork();
		if (work != null)
		{
			isWork = work.IsWork();
			// The index is compared even when the job is idle; every use of this flag is combined
			// with isWork.
			if (m_i64SelectedResearchIdx == work.GetIdx())
			{
				isWorkedSelectedResearch = true;
			}
		}

		STAFF_OFFICE_KIND info = NrTSingleton<NrStaffOfficeInfoManager>.Instance.Get(m_i64SelectedResearchIdx);
		if (info == null)
			return;

		int maxLevel = NrTSingleton<NrStaffOfficeInfoManager>.Instance.GetMaxLevel(m_i64SelectedResearchIdx);

		int level = 0;
		// costLevel picks the cost row: the next level, or the running job's level. level is the
		// current level and is used for the max-level test.
		int costLevel = 1;
		bool isMaxLevel = false;

		StaffOfficeResearch research = NrTSingleton<StaffOfficeManager>.Instance.GetStaffOfficeResearch(m_i64SelectedResearchIdx);
		if (research != null)
		{
			costLevel = research.GetLevel() + 1;
			level = research.GetLevel();
		}

		if (work != null && work.IsWork())
		{
			costLevel = work.GetLevel();
		}

		if (level >= maxLevel)
		{
			isMaxLevel = true;
		}

		SetShowLayer(6, (isWork && !isWorkedSelectedResearch));

		m_BT_Start.gameObject.SetActive(!(isWork || isMaxLevel));

		m_BT_AccStartItem.gameObject.SetActive((isWork && isWorkedSelectedResearch && isMaxLevel == false));
		m_La_AccStartItem.gameObject.SetActive((isWork && isWorkedSelectedResearch && isMaxLevel == false));
		m_La_Cost_Item.gameObject.SetActive((isWork && isWorkedSelectedResearch && isMaxLevel == false));

		m_BT_AccStart.gameObject.SetActive(((isWork == false || isWorkedSelectedResearch == true) && isMaxLevel == false));
		m_BT_AccStart.isEnabled = ((isWork == false || isWorkedSelectedResearch == true) && isMaxLevel == false);

		m_DT_Icon_Gold.gameObject.SetActive(((isWork == false || isWorkedSelectedResearch == true) && isMaxLevel == false));
		m_La_EmptyGen_C.gameObject.SetActive(((isWork == false || isWorkedSelectedResearch == true) && isMaxLevel == false));
		m_La_Cost_Gold.gameObject.SetActive(((isWork == false || isWorkedSelectedResearch == true) && isMaxLevel == false));

		m_DT_ResearchTime.gameObject.SetActive(!(isWork || isMaxLevel));
		m_La_Time.gameObject.SetActive(!(isWork || isMaxLevel));
		m_La_StartResearch.gameObject.SetActive(!(isWork || isMaxLevel));
		m_La_Stat_Detail.gameObject.SetActive(!(isWork || isMaxLevel));
		m_DT_GoldBG.gameObject.SetActive(((isWork == false || isWorkedSelectedResearch == true) && isMaxLevel == false));

		STAFF_OFFICE_DETAIL detailInfo = NrTSingleton<NrStaffOfficeInfoManager>.Instance.GetDetailInfo(m_i64SelectedResearchIdx, costLevel);
		if (detailInfo == null)
			return;

		// 학원 처리
		float academyDecreaseRate = NrTSingleton<StaffOfficeManager>.Instance.GetResearchTimeDecreaseRate(NrTSingleton<StaffOfficeManager>.Instance.GetSelectedGeneralID(), false);
		// Same academy-rate estimate as Update, replaced by the remaining time while a job runs.
		long needTime = (long)Math.Max(0, detailInfo.TIME * academyDecreaseRate);

		if (work != null && work.IsWork())
		{
			needTime = work.GetCompleteTime() - Plugin_Common.GetCurTime();
		}

		int needGold = (int)(needTime / COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.TIME_RESOURCE_RATION));
		m_La_Cost_Gold.text = needGold.ToString("N0");
		// The time label is updated only when a work object exists and is idle; with null work it
		// keeps its previous text.
		if (work != null && work.IsWork() == false)
		{
			m_La_Time.text = Plugin_Common.TimeToText_Normal(needTime);
		}

		// Shows the reduction as a whole percent: a rate of 0.85 gives 15.
		int decreasePer = (int)Math.Round((1.0f - academyDecreaseRate) * 100f);
		string txt = NrTSingleton<TableText>.Instance.GetTextByInterface("3102");
		NrTSingleton<CTextParser>.Instance.ReplaceParam(ref m_strContents, new object[] { txt, "GSetPer", decreasePer.ToString("G0") });
		m_La_Stat_Detail.text = m_strContents;
	}

	/// <summary>
	/// Called from every Update. Shows layer 4 with the countdown when the shown research is
	/// running, and layer 6 when a different one is. Whenever any job runs, it writes the running
	/// research's level and name into the second researching label.
	/// </summary>
	void SetResearchWork()
	{
		bool isWork = false;
		bool isWorkedSelectedResearch = false;
		long remainTime = 0;

		StaffOfficeResearchWork work = NrTSingleton<StaffOfficeManager>.Instance.GetStaffOfficeResearchWork();
		if (work != null && work.IsWork())
		{
			isWork = true;
			if (m_i64SelectedResearchIdx == work.GetIdx())
			{
				isWorkedSelectedResearch = true;
			}

			remainTime = work.GetCompleteTime() - Plugin_Common.GetCurTime();
		}

		SetShowLayer(4, (isWork && isWorkedSelectedResearch));
		SetShowLayer(6, (isWork && !isWorkedSelectedResearch));

		if (work != null && isWork && isWorkedSelectedResearch)
		{
			m_La_MakingTime.text = Plugin_Common.TimeToText_Normal(remainTime);
		}

		if (work != null && isWork)
		{
			m_strContents = string.Empty;
			STAFF_OFFICE_KIND info = NrTSingleton<NrStaffOfficeInfoManager>.Instance.Get(work.GetIdx());
			// When the running job's kind row is missing, the label is set to an empty string.
			if (info != null)
				NrTSingleton<CTextParser>.Instance.ReplaceParam(ref m_strContents, new object[] { m_strFormat, "Lv", work.GetLevel(), "ResearchName", NrTSingleton<TableText>.Instance.GetText(info.LANG_TYPE, info.LANG_IDX) });
			m_La_Researching2.text = m_strContents;
		}
	}

	/// <summary>
	/// Public way for other forms to hide layer 7 on this one.
	/// </summary>
	public void SetItemUseCloseButtonOff()
	{
		SetShowLayer(7, false);
	}

	/// <summary>
	/// Returns 0 after OnClickClose or before the first ShowDetailInfo.
	/// </summary>
	public long GetSelectedResearchIdx()
	{
		return m_i64SelectedResearchIdx;
	}
}
