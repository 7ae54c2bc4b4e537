/*
 * Drives the guild building dialog. Four toolbar tabs map to base building uniques 100 to 400, and
 * the list box shows one row for each building unique counted up from that base. Each row is
 * filled from GuildBuildingManager's live building or, when there is none, from the level-1 build
 * table. Show selects the first tab, and every tab change goes through SetTabUI and Update_UI,
 * which refresh the resource labels, the header and the list in that order. Row buttons carry a
 * cBtnData snapshot that the click handlers branch on. Confirmed upgrades and demolitions are sent
 * as request packets.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;
using Teldetec.Memory;
using UnityForms;
using Teldetec.MissionBase;
using Teldetec.Framework.Stage;

/// <summary>
/// The controls are looked up in SetComponent, so Show, Update_UI and every click handler depend on
/// it having run first.
/// </summary>
public class NewGuild_Building_Main_DLG : EzForm
{
	/// <summary>
	/// Column indices for list item cells. Each value is cast to int and passed to SetListItemData,
	/// so the enum order fixes which cell each call writes.
	/// </summary>
	public enum E_NLB_GUILDBUILDING
	{
		DT_ITEMBG = 0,

		DT_ConditionTxtBG,
		DT_NameLine,
		BT_Build,
		La_Condition_0,
		DT_New,
		BT_PullDown,
		La_Condition_1,
		La_Condition_2,
		La_Condition_3,
		La_Condition_4,
		DT_ConditionTxtBG_C,
		BT_GoWorldMap,
		La_Name,
		DT_Complete,
	}

	Button m_BT_Close;
	Toolbar m_TB_ToolBar;
	Label m_La_Title;
	Label m_La_Info;

	DrawTexture m_DT_BuildingImage;
	DrawTexture m_DT_MainBG;

	Button m_BT_Detail;
	Label m_La_Gold;
	Label m_La_GPoint;

	NewListBox m_NLB_GuildBuilding;

	/// <summary>
	/// Per-row payload attached to the Build, demolish and world-map buttons and read back from
	/// obj.Data in their handlers. Unbuilt rows set only the unique, level, guild ID and a state of
	/// -1. Built rows copy every field from the live CGuildBuilding at fill time.
	/// </summary>
	public class cBtnData
	{
		public long i64GBID;
		public long i64GuildID;
		public int i32GBUnique;
		public int i32GBLevel;
		public int i32Pos_X;
		public int i32Pos_Y;
		/// <summary>
		/// Below 0 means not built yet. OnClick_Build reacts to 0, 1 and 3, and any other value
		/// makes it do nothing.
		/// </summary>
		public int i32State;
	}





	/// <summary>
	/// Building uniques of the current tab in row order. Change_GuildBuildingInfo indexes it with
	/// the scroll row index, so it is rebuilt together with the list box in SetNlbUI.
	/// </summary>
	List<int> m_ListGBIdx = new List<int>();
	/// <summary>
	/// Values double as toolbar tab indices. Bind_Event loops up to E_TAB_MAX, and OnClickToolbar
	/// casts the clicked panel index back to this type, so the order must follow the toolbar's
	/// tabs.
	/// </summary>
	public enum E_TAB_TYPE
	{
		E_TAB_GUILD_CASTLE,
		E_TAB_GUILD_ATTACK_TOWER,
		E_TAB_GUILD_RESOURCE_BUILDING,
		E_TAB_GUILD_WAREHOUSE,
		E_TAB_MAX,
	}

	/// <summary>
	/// Base unique and row count of the tab last built by SetNlbUI. Both are reset to 0 before each
	/// rebuild.
	/// </summary>
	private int m_Basic_GBUnique = 0;
	private int m_Build_Cnt_Max = 0;
	/// <summary>
	/// Current tab. It is assigned only in SetTabUI, and Update_UI reads it for the header and the
	/// list.
	/// </summary>
	private E_TAB_TYPE m_eTabType;

	#region Initialize
	public override void InitializeComponent()
	{
		EzForm form = this;
		NrTSingleton<UIBaseFileManager>.Instance.LoadFileAll(eUIOsType.mobile, ref form, "GuildBuilding/dlg_GuildBuilding_Main_mobile", (G_ID)ePopupDepth.ePopupDepth_Bottom + 1, false);
		SetScreenCenter();
		ShowBlackBG();
	}
	public override void SetComponent()
	{
		//배경
		string strPath = "Texture/Territory/";
		// The territory background texture is loaded from resources and drawn in the DT_PubBG
		// control.
		Texture2D texBG = ResourceCache.LoadFromResources(strPath + "territory_pub_bg") as Texture2D;
		m_DT_MainBG = GetControl("DT_PubBG") as DrawTexture;
		m_DT_MainBG.SetTexture(texBG);

		//툴바
		m_BT_Close = GetControl("BT_Close") as Button;
		// Tab captions come from interface text keys. Four tabs are indexed here, matching the
		// four real E_TAB_TYPE values.
		m_TB_ToolBar = GetControl("TB_ToolBar") as Toolbar;
		((UIRadioBtn)(this.m_TB_ToolBar.Control_Tab[0])).Text = NrTSingleton<TableText>.Instance.GetTextByInterface("2599");
		((UIRadioBtn)(this.m_TB_ToolBar.Control_Tab[1])).Text = NrTSingleton<TableText>.Instance.GetTextByInterface("2600");
		((UIRadioBtn)(this.m_TB_ToolBar.Control_Tab[2])).Text = NrTSingleton<TableText>.Instance.GetTextByInterface("2601");
		((UIRadioBtn)(this.m_TB_ToolBar.Control_Tab[3])).Text = NrTSingleton<TableText>.Instance.GetTextByInterface("2602");
		m_La_Title = GetControl("Label_GBDTitle") as Label;
		m_La_Info = GetControl("Label_GBDInfo") as Label;
		m_La_Gold = GetControl("La_Gold") as Label;
		m_La_GPoint = GetControl("La_GPoint") as Label;
		m_DT_BuildingImage = GetControl("DT_GBD_IMG") as DrawTexture;
		m_BT_Detail = GetControl("BT_GBDDetail") as Button;

		// Listbox
		m_NLB_GuildBuilding = GetControl("NLB_GuildBuilding") as NewListBox;
		// With ReUse on, the list box calls Change_GuildBuildingInfo with a row index to refill an
		// item. AddList_GuildbuildingInfo fills items up front only while the reuse pool is not
		// exceeded.
		m_NLB_GuildBuilding.ReUse = true;
		m_NLB_GuildBuilding.AddReUseScrollDelegate(Change_GuildBuildingInfo);

		// Runs after the lookups above because it assigns handlers to those controls.
		Bind_Event();
	}
	void Bind_Event()
	{
		this.m_BT_Close.Click = OnClick_Close;
		this.m_BT_Detail.Click = OnClick_Building_DetailInfo;

		// Every tab shares OnClickToolbar, which tells them apart by the clicked panel index.
		for (int i = 0; i < (int)E_TAB_TYPE.E_TAB_MAX; ++i)
		{
			m_TB_ToolBar.Control_Tab[i].ButtonClick = OnClickToolbar;
		}

		// FirstSetting is called only after every tab handler is bound.
		m_TB_ToolBar.FirstSetting();
	}



	public override void InitData()
	{
		base.InitData();
	}


	public override void Show()
	{
		base.Show();

		// Each time the dialog opens it starts on the castle tab, which rebuilds the header and
		// the whole list.
		SetTabUI(E_TAB_TYPE.E_TAB_GUILD_CASTLE);

		TsAudioManager.Container.RequestAudioClip("UI_SFX", "ETC", "UI_OPEN", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
	}

	#endregion

	#region click event
	void OnClick_Close(IUIObject obj)
	{
		TsLog.LogError("OnClick_Close");
		Close();
		TsAudioManager.Instance.AudioContainer.RequestAudioClip("UI_SFX", "ETC", "UI_CLOSE", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
	}

	/// <summary>
	/// Branches on the state recorded when the row was filled, not on a fresh query. A state below
	/// 0 starts placement through OnBuild, and 0 asks to upgrade. States 1 and 3 post a notice with
	/// the building's map coordinates. Any other state does nothing.
	/// </summary>
	void OnClick_Build(IUIObject obj)
	{
		cBtnData CD = null;
		CD = (cBtnData)obj.Data;
		if (CD == null)
			return;

		if (CD.i32State < 0)
		{
			OnBuild(CD);
		}
		else if (CD.i32State == 0)
		{
			// On the upgrade path the building is fetched again by unique to check its live level.
			// Level 4 or higher posts the max-level text and stops.
			CGuildBuilding GuildBuilding = NrTSingleton<GuildBuildingManager>.Instance.GetGuildBuilding(CD.i32GBUnique);
			if (GuildBuilding != null)
			{
				if (GuildBuilding.get_gb_level() >= 4)
				{
					string strText = NrTSingleton<TableText>.Instance.GetTextByInterface("2911");
					Main_UI_SystemMessage.ADDMessage(strText);
					return;
				}

				//길드 빌딩 업그레이드
				NrDataGuildBuildingBuildInfo kBuildInfo = NrTSingleton<NrTableGuildBuildingBuildInfo>.Instance.Get(CD.i32GBUnique, CD.i32GBLevel + 1);
				// The requirements quoted are those of the next level, CD.i32GBLevel + 1. Without
				// a table row for that level the click is ignored.
				if (kBuildInfo == null)
					return;

				string strBDName = NrTSingleton<TableText>.Instance.GetText(kBuildInfo.m_nGBName_Type, kBuildInfo.m_strGBName_Key);
				string strMessage = string.Empty;
				string strBody = string.Empty;
				// Gold appears in the confirmation text only when the next level costs gold.
				// Otherwise message 104 lists guild points alone.
				if (kBuildInfo.m_nNeedGold > 0)
				{
					strBody = NrTSingleton<TableText>.Instance.GetText("MessageBox", "103");
					NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strMessage, strBody, "GBDName", strBDName, "GPoint", kBuildInfo.m_nNeedGuildPoint.ToString(), "Gold", kBuildInfo.m_nNeedGold);
				}
				else
				{
					strBody = NrTSingleton<TableText>.Instance.GetText("MessageBox", "104");
					NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strMessage, strBody, "GBDName", strBDName, "GPoint", kBuildInfo.m_nNeedGuildPoint.ToString());
				}

				// Yes_Del receives this same cBtnData as its object argument.
				MsgBoxUI MsgBox = MsgBoxUI.Create(Yes_Del, CD, string.Empty, strMessage, eMsgType.MB_OK_CANCEL);
			}
		}
		else if (CD.i32State == 1)
		{
			//건설 진행 중
			CGuildBuilding GuildBuilding = NrTSingleton<GuildBuildingManager>.Instance.GetGuildBuilding(CD.i32GBUnique);
			if (GuildBuilding != null)
			{
				// The building name is always read at level 1 of the unique, whatever the
				// building's current level. The coordinates come from the live building.
				string strBDName = NrTSingleton<NrTableGuildBuildingBuildInfo>.Instance.GetBuildingName(CD.i32GBUnique, 1);
				string strMessage = string.Empty;
				string strBody = NrTSingleton<TableText>.Instance.GetTextByNotify("313");
				NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strMessage, strBody, "GBDName", strBDName, "XSpot", GuildBuilding.get_pos_x().ToString(), "YSpot", GuildBuilding.get_pos_y().ToString());
				Main_UI_SystemMessage.ADDMessage(strMessage);
				return;
			}
		}
		else if (CD.i32State == 3)
		{
			CGuildBuilding GuildBuilding = NrTSingleton<GuildBuildingManager>.Instance.GetGuildBuilding(CD.i32GBUnique);
			if (GuildBuilding != null)
			{
				string strBDName = NrTSingleton<NrTableGuildBuildingBuildInfo>.Instance.GetBuildingName(CD.i32GBUnique, 1);
				string strMessage = string.Empty;
				string strBody = NrTSingleton<TableText>.Instance.GetTextByNotify("334");
				NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strMessage, strBody, "GBDName", strBDName, "XSpot", GuildBuilding.get_pos_x().ToString(), "YSpot", GuildBuilding.get_pos_y().ToString());
				Main_UI_SystemMessage.ADDMessage(strMessage);
				return;
			}
		}



		return;
	}

	/// <summary>
	/// Sends the upgrade request with the level from the snapshot, not the target level. It then
	/// closes this dialog and clears the guild UI through NewGuildManager. A null argument returns
	/// before anything is sent.
	/// </summary>
	public void Yes_Del(MsgBoxUI MsgBox, object obj)
	{
		cBtnData CD = (cBtnData)obj;
		if (CD == null)
			return;

		PROTOCOL.GAME.GS_GUILDBUILDING_UPGRADE_REQ GBUpgradeReq = new PROTOCOL.GAME.GS_GUILDBUILDING_UPGRADE_REQ();
		GBUpgradeReq.i64GBID = CD.i64GBID;
		GBUpgradeReq.i32GBUnique = CD.i32GBUnique;
		GBUpgradeReq.i32GBLevel = CD.i32GBLevel;
		PROTOCOL.SendPacket.GetInstance().SendObject((int)PROTOCOL.GAME.ID.ePACKET_ID.GS_GUILDBUILDING_UPGRADE_REQ, GBUpgradeReq);

		Close();
		NrTSingleton<NewGuildManager>.Instance.Clear_UI();
	}


	#region [길드 건설 메뉴]

	/// <summary>
	/// Checks run in order: member count, guild points, skill grade, the prerequisite building,
	/// then the current scene. The first failure posts its notice and leaves the dialog open. Only
	/// when every check passes does it close the dialog, switch the world view into placement mode
	/// for the kind's cell size, and open the build form.
	/// </summary>
	void OnBuild(cBtnData data)
	{
		// Uses the row's own level, which SetGuildBuildingInfo sets to 1 for unbuilt rows.
		NrDataGuildBuildingBuildInfo kBuildingInfo = NrTSingleton<NrTableGuildBuildingBuildInfo>.Instance.Get(data.i32GBUnique, data.i32GBLevel);
		if (kBuildingInfo == null)
			return;

		// Base unique of this building's kind, used after the checks to look up the cell size for
		// placement.
		int n32Basic_GuildBuildingUnique = NrTSingleton<GuildBuildingManager>.Instance.GetBasicGBUnique(data.i32GBUnique);

		// 실패 메시지
		string strMessage = string.Empty;
		string strMsgName = string.Empty;


		// 공헌도 체크
		if (!NrTSingleton<GuildBuildingManager>.Instance.CheckCondition_NeedPerson(kBuildingInfo.m_nNeedGuildPerson))
		{
			strMsgName = NrTSingleton<TableText>.Instance.GetTextByNotify("303");
			NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strMessage, strMsgName, "Num", kBuildingInfo.m_nNeedGuildPerson);
			Main_UI_SystemMessage.ADDMessage(strMessage, SYSTEM_MESSAGE_TYPE.EVENT_MESSAGE);
			return;
		}

		// 길드 포인트 체크
		if (!NrTSingleton<GuildBuildingManager>.Instance.CheckCondition_GuildPoint(kBuildingInfo.m_nNeedGuildPoint))
		{
			strMsgName = NrTSingleton<TableText>.Instance.GetTextByNotify("304");
			NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strMessage, strMsgName, "Num", kBuildingInfo.m_nNeedGuildPoint);
			Main_UI_SystemMessage.ADDMessage(strMessage, SYSTEM_MESSAGE_TYPE.EVENT_MESSAGE);
			return;
		}

		// 길드 스킬 체크
		if (!NrTSingleton<GuildBuildingManager>.Instance.CheckCondition_SkillGrade(kBuildingInfo.m_nNeedGuildSkillGrade))
		{
			strMsgName = NrTSingleton<TableText>.Instance.GetTextByNotify("305");
			NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strMessage, strMsgName, "Num", kBuildingInfo.m_nNeedGuildSkillGrade);
			Main_UI_SystemMessage.ADDMessage(strMessage, SYSTEM_MESSAGE_TYPE.EVENT_MESSAGE);
			return;
		}

		// 건설 조건
		if (kBuildingInfo.m_nBD_IdxCondition > 0)
		{
			// 건설 되어 있어야하는 건물 우선체크

			// 건물이 완성되어 있는지 확인
			int n32CheckCompleteBuildUnique = NrTSingleton<GuildBuildingManager>.Instance.GetBasicGBUnique(kBuildingInfo.m_nBD_IdxCondition);
			// Completion is tested with the required unique itself. The count and level checks
			// below use its base unique, n32CheckCompleteBuildUnique.
			if (!NrTSingleton<GuildBuildingManager>.Instance.IsExistCompleteBuilding(kBuildingInfo.m_nBD_IdxCondition))
			{
				// 완성된 건물이 없습니다
				string strCheckBuilding = NrTSingleton<NrTableGuildBuildingBuildInfo>.Instance.GetBuildingName(kBuildingInfo.m_nBD_IdxCondition, 1);
				strMsgName = NrTSingleton<TableText>.Instance.GetTextByNotify("306");
				NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strMessage, strMsgName, "GBDName", strCheckBuilding);
				Main_UI_SystemMessage.ADDMessage(strMessage, SYSTEM_MESSAGE_TYPE.EVENT_MESSAGE);
				return;
			}

			// 건물 수 체크
			if (!NrTSingleton<GuildBuildingManager>.Instance.CheckCondition_BasicNumCheck(n32CheckCompleteBuildUnique, kBuildingInfo.m_nBD_NumCondition))
			{
				// 기본 건물 번호로 건물 이름 구하기
				string strBuildingName = NrTSingleton<NrTableGuildBuildingKind>.Instance.GetBuildingName(n32CheckCompleteBuildUnique);
				// A count failure posts notice 306, the same text as a missing building, but names
				// the building by its base kind.
				strMsgName = NrTSingleton<TableText>.Instance.GetTextByNotify("306");
				NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strMessage, strMsgName, "GBDName", strBuildingName);
				Main_UI_SystemMessage.ADDMessage(strMessage, SYSTEM_MESSAGE_TYPE.EVENT_MESSAGE);
				return;
			}

			// 건물 레벨 체크
			if (!NrTSingleton<GuildBuildingManager>.Instance.CheckCondition_LevelCheck(n32CheckCompleteBuildUnique, kBuildingInfo.m_nBD_LevelCondition))
			{
				string strBuildingName = NrTSingleton<NrTableGuildBuildingKind>.Instance.GetBuildingName(n32CheckCompleteBuildUnique);
				strMsgName = NrTSingleton<TableText>.Instance.GetTextByNotify("307");
				NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strMessage, strMsgName
					, "GBDName", strBuildingName, "Num", kBuildingInfo.m_nBD_NumCondition, "Level", kBuildingInfo.m_nBD_LevelCondition);
				Main_UI_SystemMessage.ADDMessage(strMessage, SYSTEM_MESSAGE_TYPE.EVENT_MESSAGE);
				return;
			}
		}

		// Placement is made on the world map (the build window follows its centre): elsewhere the
		// player gets a notice and the window stays open.
		if (!Scene.IsCurScene(Scene.Type.WORLD))
		{
			strMsgName = NrTSingleton<TableText>.Instance.GetTextByNotify("310");
			Main_UI_SystemMessage.ADDMessage(strMsgName, SYSTEM_MESSAGE_TYPE.EVENT_MESSAGE);
			return;
		}

		//길드 포인트로 건설 가능
		Close();
		// The dialog is already closed here, so a missing kind row below returns with no dialog
		// open and no placement started.
		NrTSingleton<NewGuildManager>.Instance.Clear_UI();

		NrDataGuildBuildingKind kBuildingCellInfo = NrTSingleton<NrTableGuildBuildingKind>.Instance.Get(n32Basic_GuildBuildingUnique);
		if (kBuildingCellInfo == null)
			return;

		//길드 월드 화면으로 전환
		World_Main_Dlg worldWindow = MonoBehaviour_Singleton<UIMgr>.Instance.Get<World_Main_Dlg>(G_ID.WORLD_MAIN_DLG);
		// The world dialog is switched to placement only when UIMgr returns it. The build form
		// below is loaded either way.
		if (worldWindow != null)
			worldWindow.ShowGuildBuilding(kBuildingCellInfo.m_nBD_Cell_Size);


		//건설 대기
		DLG_World_GuildBuilding_Build kBuild = NrTSingleton<FormsManager>.Instance.LoadForm(G_ID.WORLD_GUILD_BUILDING_BUILD) as DLG_World_GuildBuilding_Build;
		// The building unique is handed to the build form before InitGrid is called.
		if (kBuild != null)
		{
			kBuild.SetGuildBuildingUnique(data.i32GBUnique);
			kBuild.InitGrid();
		}


		TsLog.LogError("OnClick_Build Idx : {0}", data.i32GBUnique);
	}

	#endregion


	// 철거
	void OnClick_PullDown(IUIObject obj)
	{
		TsLog.LogError("OnClick_PullDown Idx");

		cBtnData CD = null;
		CD = (cBtnData)obj.Data;
		if (CD == null)
			return;

		// Looks up the live building by its 64-bit ID rather than by unique. Without a match, the
		// only result is a log line.
		CGuildBuilding GuildBuilding = NrTSingleton<GuildBuildingManager>.Instance.GetGuildBuilding(CD.i64GBID);
		if (GuildBuilding == null)
		{
			TsLog.LogError("Empty GuildBuilding");
			return;
		}

		string strBDName = GuildBuilding.GetBuildingName();
		string strMsg = NrTSingleton<TableText>.Instance.GetTextByInterface("307");
		string strMessage = string.Empty;

		List<long> listChildGBID = NrTSingleton<GuildBuildingManager>.Instance.GetChildGBIDList(CD.i64GBID);
		// When child buildings exist, message 100 is used and each child's name is appended with a
		// trailing space. For example, children A and B give the message followed by "A B ".
		if (listChildGBID != null && listChildGBID.Count > 0)
		{
			string strBody = NrTSingleton<TableText>.Instance.GetTextByMessageBox("100");
			NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strMessage, strBody, "GBDName", strBDName);

			StringBuilder strClildBuilding = new StringBuilder();
			for (int i = 0; i < listChildGBID.Count; ++i)
			{
				strClildBuilding.AppendFormat("{0} ", NrTSingleton<GuildBuildingManager>.Instance.GetBuildingName(listChildGBID[i]));
			}

			strMessage = string.Format("{0}{1}", strMessage, strClildBuilding.ToString());
		}
		else
		{
			string strBody = NrTSingleton<TableText>.Instance.GetTextByMessageBox("101");
			NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strMessage, strBody, "GBDName", strBDName);
		}

		// OnPullDown receives only the boxed 64-bit ID, not the cBtnData.
		MsgBoxUI MsgBox = MsgBoxUI.Create(OnPullDown, CD.i64GBID, strMsg, strMessage, eMsgType.MB_OK_CANCEL);
	}

	void OnPullDown(MsgBoxUI msgbox, object obj)
	{
		// Unboxes the long passed from OnClick_PullDown. Unlike the upgrade path, this dialog
		// stays open after the request is sent.
		long n64GBID = (long)obj;
		PROTOCOL.GAME.GS_GUILDBUILDING_DEL_REQ packet = new PROTOCOL.GAME.GS_GUILDBUILDING_DEL_REQ();
		packet.i64GBID = n64GBID;
		PROTOCOL.SendPacket.GetInstance().SendObject((int)PROTOCOL.GAME.ID.ePACKET_ID.GS_GUILDBUILDING_DEL_REQ, packet);
	}

	// 이동
	void OnClick_GotoWolrdMap(IUIObject obj)
	{
		cBtnData CD = null;
		CD = (cBtnData)obj.Data;
		if (CD == null)
			return;

		TsLog.LogError("OnClick_GotoWolrdMap Idx : {0}", CD.i32GBUnique);

		CGuildBuilding GuildBuilding = NrTSingleton<GuildBuildingManager>.Instance.GetGuildBuilding(CD.i64GBID);
		if (GuildBuilding == null)
		{
			TsLog.LogError("Empty GuildBuilding");
			return;
		}

		// World cells are reset before the bookmark target is set to the building's coordinates.
		NrTSingleton<WorldCellManager>.Instance.Init();

		NrTSingleton<BookMarkManager>.Instance.POS_X = GuildBuilding.get_pos_x();
		NrTSingleton<BookMarkManager>.Instance.POS_Y = GuildBuilding.get_pos_y();

		// On the world scene, the HUD's left menu performs the move and WORLDCHECK is set. From
		// any other scene, BookMarkManager.WorldMapMove handles the change. If the HUD or its menu
		// is missing, nothing moves, but the dialog still closes below.
		if (Scene.IsCurScene(Scene.Type.WORLD))
		{
			Hud_Dlg hudDlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<Hud_Dlg>(G_ID.HUD);
			if (hudDlg != null && hudDlg.leftMenu != null)
			{
				hudDlg.leftMenu.MoveWorld();
				NrTSingleton<BookMarkManager>.Instance.WORLDCHECK = true;
			}
		}
		else
		{
			NrTSingleton<BookMarkManager>.Instance.WorldMapMove();
		}








		Close();
		NrTSingleton<NewGuildManager>.Instance.Clear_UI();
	}

	#endregion

	#region [Set UI]

	void OnClickToolbar(IUIObject obj)
	{
		// Any open skill effect dialog is closed even when the click changes nothing else.
		MonoBehaviour_Singleton<UIMgr>.Instance.Close(G_ID.GUILD_SKILL_EFFECT_DLG);

		UIPanelTab tab = (UIPanelTab)obj;
		// The sender is cast to UIPanelTab. When its panel index equals the panel manager's
		// current one, the list is not rebuilt.
		if (tab.panel.index == tab.panelManager.CurrentPanel.index)
		{
			return;
		}

		SetTabUI((E_TAB_TYPE)tab.panel.index);
	}

	/// <summary>
	/// m_BT_Detail.data holds the base unique written by Update_BuildingMainUI. It is unboxed as
	/// int, so that method must have run before this button is clicked.
	/// </summary>
	public void OnClick_Building_DetailInfo(IUIObject _obj)
	{
		int Data = (int)_obj.Data;
		Dlg_GuildBuilding_DetailInfo pDLG = NrTSingleton<FormsManager>.Instance.LoadForm(G_ID.RAIDATTACK_DETAILINFO_DLG) as Dlg_GuildBuilding_DetailInfo;
		if (pDLG != null)
			pDLG.SetData(Data);
	}

	/// <summary>
	/// The only place m_eTabType changes, and it is always followed by a full refresh.
	/// </summary>
	void SetTabUI(E_TAB_TYPE a_eType)
	{
		m_eTabType = a_eType;
		Update_UI();
	}


	/// <summary>
	/// Resources, then header, then list. The header and the list each derive the base unique from
	/// m_eTabType on their own.
	/// </summary>
	public void Update_UI()
	{
		Update_Resource_UI();
		Update_BuildingMainUI();
		SetNlbUI(m_eTabType);
	}

	/// <summary>
	/// Writes the formatted count of item 700001 and the guild fund from NewGuildManager to the two
	/// resource labels.
	/// </summary>
	public void Update_Resource_UI()
	{
		//gold
		string strGold = Plugin_Common.Decimal_Number_Format((long)Common_Item.GetItemNum(700001));
		m_La_Gold.SetText(strGold);

		//길드 포인트
		string strGuildPoint = Plugin_Common.Decimal_Number_Format(NrTSingleton<NewGuildManager>.Instance.GetGuildFund());
		m_La_GPoint.SetText(strGuildPoint);
	}

	/// <summary>
	/// The header shows the tab's base unique at the guild's current level of it, or at level 1
	/// when that level is 0 or less.
	/// </summary>
	public void Update_BuildingMainUI()
	{
		int nGBUnique = GetBuildingBasicUnique(m_eTabType);
		int nLevel = NrTSingleton<GuildBuildingManager>.Instance.GetGuildBuildingLevel(nGBUnique);
		if (nLevel <= 0) nLevel = 1;

		// 정보버튼 
		m_BT_Detail.data = nGBUnique;

		// If the build row or the kind row is missing, the title, info and image keep their
		// previous values, while the detail button's data has already changed.
		NrDataGuildBuildingBuildInfo kBuildingInfo = NrTSingleton<NrTableGuildBuildingBuildInfo>.Instance.Get(nGBUnique, nLevel);
		if (kBuildingInfo == null)
		{
			return;
		}

		//GuildBuildingKind
		NrDataGuildBuildingKind kGuildBuildingKind = NrTSingleton<NrTableGuildBuildingKind>.Instance.Get(nGBUnique);
		if (kGuildBuildingKind == null)
			return;

		string strTitle = NrTSingleton<TableText>.Instance.GetText(kGuildBuildingKind.m_nGBName_Type, kGuildBuildingKind.m_strGBName_Key);
		string strInfo = NrTSingleton<TableText>.Instance.GetText(kGuildBuildingKind.m_nExplain_LangType, kGuildBuildingKind.m_strExplain_LangTextKey);

		m_La_Title.SetText(strTitle);
		m_La_Info.SetText(strInfo);

		BundleDownload(m_DT_BuildingImage, kBuildingInfo.m_strPath_Icon_512);
	}

	/// <summary>
	/// Rebuilds the rows: the base unique comes from the tab, the row count from the build table,
	/// and the uniques run base, base+1, and so on. For example, the castle tab with a count of 3
	/// lists 100, 101 and 102. With no kind row for the base, it returns before clearing, so the
	/// previous rows remain.
	/// </summary>
	void SetNlbUI(E_TAB_TYPE a_eType)
	{
		m_Basic_GBUnique = 0;
		m_Build_Cnt_Max = 0;

		m_Basic_GBUnique = GetBuildingBasicUnique(a_eType);

		NrDataGuildBuildingKind kBuildingGradeInfo = NrTSingleton<NrTableGuildBuildingKind>.Instance.Get(m_Basic_GBUnique);
		if (kBuildingGradeInfo == null)
			return;

		//건물의 횟수 정보
		m_Build_Cnt_Max = NrTSingleton<NrTableGuildBuildingBuildInfo>.Instance.GetBuildingCount(m_Basic_GBUnique);

		// The list box and m_ListGBIdx are cleared together so that scroll indices stay aligned
		// with uniques.
		m_NLB_GuildBuilding.Clear();
		m_ListGBIdx.Clear();

		for (int i = 0; i < m_Build_Cnt_Max; i++)
		{
			m_ListGBIdx.Add(m_Basic_GBUnique + i);
		}

		for (int i = 0; i < m_ListGBIdx.Count; i++)
		{
			AddList_GuildbuildingInfo(m_ListGBIdx[i]);
		}

		// Positions are recomputed once, after every row has been added.
		m_NLB_GuildBuilding.RepositionItems();
	}


	// A_tab Type으로 길드 빌딩 Basic GBUnique 을 가져오는 함수
	int GetBuildingBasicUnique(E_TAB_TYPE a_eType)
	{
		// Any value outside the four real tabs, including E_TAB_MAX, yields 0.
		switch (a_eType)
		{
			case E_TAB_TYPE.E_TAB_GUILD_CASTLE:
				return 100;
			case E_TAB_TYPE.E_TAB_GUILD_ATTACK_TOWER:
				return 200;
			case E_TAB_TYPE.E_TAB_GUILD_RESOURCE_BUILDING:
				return 300;
			case E_TAB_TYPE.E_TAB_GUILD_WAREHOUSE:
				return 400;
		}

		return 0;
	}

	/// <summary>
	/// Returns at once when the path is "0". Otherwise it builds the platform bundle name: on
	/// Android, "abc" gives bundle/abc_mobile_and.assetbundle, and on other platforms the
	/// _mobile_ios variant.
	/// </summary>
	public void BundleDownload(DrawTexture a_dtBuildingIMG, string a_strVALDATECPath)
	{
		string strDownLoadPath = string.Empty;

		if (a_strVALDATECPath == "0")
			return;

		if (TsPlatform.IsAndroid)
			strDownLoadPath = string.Format("bundle/{0}_mobile_and.assetbundle", a_strVALDATECPath);
		else
			strDownLoadPath = string.Format("bundle/{0}_mobile_ios.assetbundle", a_strVALDATECPath);
	}

	#endregion

	#region NLB_GuildBuilding
	/// <summary>
	/// Every unique gets an item added. Only items within the reuse pool are filled now, and the
	/// rest are filled by Change_GuildBuildingInfo.
	/// </summary>
	private void AddList_GuildbuildingInfo(int a_nGBIdx)
	{
		NewListItem Item = new NewListItem(m_NLB_GuildBuilding.ColumnNum);

		if (!m_NLB_GuildBuilding.IsReUseListItemsExcced())
		{
			SetGuildBuildingInfo(ref Item, a_nGBIdx);
		}

		m_NLB_GuildBuilding.Add(Item);
	}

	/// <summary>
	/// An index beyond the current unique list is ignored. A fresh item built with the true flag is
	/// filled and replaces the contents at that index.
	/// </summary>
	public void Change_GuildBuildingInfo(IUIObject obj, int index)
	{
		if (index >= m_ListGBIdx.Count)
			return;

		NewListItem Item = new NewListItem(m_NLB_GuildBuilding.ColumnNum, true);
		SetGuildBuildingInfo(ref Item, m_ListGBIdx[index]);

		m_NLB_GuildBuilding.UpdateContents(index, Item);
	}

	/// <summary>
	/// Takes one of two paths. With no live building for the unique, the row shows level-1 build
	/// requirements and a Build button with state -1. With a live building, the row reflects its
	/// state and level and shows the next level's requirements, or the max-level text at level 4
	/// and above.
	/// </summary>
	public void SetGuildBuildingInfo(ref NewListItem a_ListItem, int a_nGBIdx)
	{
		CGuildBuilding pkGuildBuilding = NrTSingleton<GuildBuildingManager>.Instance.GetGuildBuilding(a_nGBIdx);
		if (pkGuildBuilding == null)
		{
			int nLevel = 1;
			NrDataGuildBuildingBuildInfo kBuildingInfo = NrTSingleton<NrTableGuildBuildingBuildInfo>.Instance.Get(a_nGBIdx, nLevel);
			// Without a level-1 build row, the item is left unfilled.
			if (kBuildingInfo == null)
				return;

			string strName = NrTSingleton<TableText>.Instance.GetText(kBuildingInfo.m_nGBName_Type, kBuildingInfo.m_strGBName_Key);
			//건설하기 버튼
			string strTitle = NrTSingleton<TableText>.Instance.GetTextByInterface("48");

			//이름
			a_ListItem.SetListItemData((int)E_NLB_GUILDBUILDING.La_Name, strName);
			//필요 공헌도
			a_ListItem.SetListItemData((int)E_NLB_GUILDBUILDING.La_Condition_0, CheckCondition_NeedPerson(kBuildingInfo.m_nNeedGuildPerson));
			//필요 길드포인트
			a_ListItem.SetListItemData((int)E_NLB_GUILDBUILDING.La_Condition_1, CheckCondition_GuildPoint(kBuildingInfo.m_nNeedGuildPoint));
			//필요 길드경험치
			a_ListItem.SetListItemData((int)E_NLB_GUILDBUILDING.La_Condition_2, CheckCondition_SkillGrade(kBuildingInfo.m_nNeedGuildSkillGrade));
			//필요 건물이 있는지
			a_ListItem.SetListItemData((int)E_NLB_GUILDBUILDING.La_Condition_3, CheckCondition_NumCheck(kBuildingInfo.m_nBD_IdxCondition, kBuildingInfo.m_nBD_NumCondition));
			//필요 건물의 레벨이 있는지
			a_ListItem.SetListItemData((int)E_NLB_GUILDBUILDING.La_Condition_4, CheckCondition_LevelCheck(kBuildingInfo.m_nBD_IdxCondition, kBuildingInfo.m_nBD_LevelCondition));
			//완료 표시			
			a_ListItem.SetListItemData((int)E_NLB_GUILDBUILDING.DT_Complete, false);

			//건설하기
			cBtnData kCD = new cBtnData();
			// State -1 routes a click to OnBuild. The guild ID is taken from NewGuildManager
			// because no building exists yet.
			kCD.i32GBUnique = a_nGBIdx;
			kCD.i32GBLevel = nLevel;
			kCD.i64GuildID = NrTSingleton<NewGuildManager>.Instance.GetGuildID();
			kCD.i32State = -1;
			a_ListItem.SetListItemData((int)E_NLB_GUILDBUILDING.BT_Build, strTitle, kCD, OnClick_Build);

			//철거하기
			a_ListItem.SetListItemData((int)E_NLB_GUILDBUILDING.BT_PullDown, kCD, OnClick_PullDown);
			// Unbuilt rows set the world-map cell, like DT_Complete above, to false.
			a_ListItem.SetListItemData((int)E_NLB_GUILDBUILDING.BT_GoWorldMap, false);
		}
		else
		{
			cBtnData kCD = new cBtnData();
			kCD.i64GBID = pkGuildBuilding.get_gbid();
			kCD.i32GBUnique = pkGuildBuilding.get_gb_unique();
			kCD.i32GBLevel = pkGuildBuilding.get_gb_level();
			kCD.i64GuildID = pkGuildBuilding.get_guildid();
			// State is captured now, so OnClick_Build acts on this value until the row is
			// refilled.
			kCD.i32State = pkGuildBuilding.get_gb_state();

			int nGBLevel = pkGuildBuilding.get_gb_level();
			string strName = NrTSingleton<NrTableGuildBuildingBuildInfo>.Instance.GetBuildingName(a_nGBIdx, nGBLevel);
			string strBTName = NrTSingleton<TableText>.Instance.GetTextByInterface("97");
			string strBTKey = string.Empty;

			int nHp_cur = 0;

			// 0 완료, 1 건설중, 2 ? , 3 파괴
			if (pkGuildBuilding.get_gb_state() == 0)
			{
				//완료 일때는 Hp_Cur
				nHp_cur = pkGuildBuilding.get_hp_cur();

				// nGBLevel now points at the next level and is used below to fetch its
				// requirements. The name above was already read at the current level.
				nGBLevel++;
				// Level 4 or higher gets the B_Disable button key, matching OnClick_Build's
				// refusal to upgrade at that level.
				if (pkGuildBuilding.get_gb_level() >= 4)
					strBTKey = "B_Disable";
				else
					strBTKey = "B_Buildup";

				a_ListItem.SetListItemData((int)E_NLB_GUILDBUILDING.DT_Complete, true);
				a_ListItem.SetListItemData((int)E_NLB_GUILDBUILDING.BT_GoWorldMap, true);
				a_ListItem.SetListItemData((int)E_NLB_GUILDBUILDING.BT_GoWorldMap, kCD, OnClick_GotoWolrdMap);
			}
			else
			{
				//건설중, 파괴 일때는 CurHP
				nHp_cur = pkGuildBuilding.CalCurHP();

				// Any state other than 0 gets the B_Disable key and no completion mark.
				a_ListItem.SetListItemData((int)E_NLB_GUILDBUILDING.DT_Complete, false);
				//빨간색 비활성화
				strBTKey = "B_Disable";	
				
				// State 1 appends the under-construction text and sets the map button to false.
				// State 3 appends the destroyed text and attaches this row's data to the map
				// button. State 2 gets no suffix and no map-button setting.
				if (pkGuildBuilding.get_gb_state() == 1)
				{
					//건설 중
					string strBuild = NrTSingleton<TableText>.Instance.GetTextByInterface("2635");
					strName = string.Format("{0}{1}", strName, strBuild);

					a_ListItem.SetListItemData((int)E_NLB_GUILDBUILDING.BT_GoWorldMap, false);
				}

				if (pkGuildBuilding.get_gb_state() == 3)
				{
					//파괴 중
					string strDestroyed = NrTSingleton<TableText>.Instance.GetTextByInterface("2636");
					strName = string.Format("{0}{1}", strName, strDestroyed);
					//파괴 시
					a_ListItem.SetListItemData((int)E_NLB_GUILDBUILDING.BT_GoWorldMap, true);
					a_ListItem.SetListItemData((int)E_NLB_GUILDBUILDING.BT_GoWorldMap, kCD, OnClick_GotoWolrdMap);
				}
			}

			// Shows the current level, not nGBLevel. A completed level-2 building reads "Lv.2 …"
			// while its conditions are those of level 3.
			string strGBName = string.Format("Lv.{0} {1}", pkGuildBuilding.get_gb_level(), strName);
			a_ListItem.SetListItemData((int)E_NLB_GUILDBUILDING.La_Name, strGBName);

			// At level 4 and above only Condition_2 is written, with the max-level text. The other
			// condition cells are not set on this path.
			if (pkGuildBuilding.get_gb_level() >= 4)
			{
				string strLvMAX = NrTSingleton<TableText>.Instance.GetTextByInterface("2911");
				a_ListItem.SetListItemData((int)E_NLB_GUILDBUILDING.La_Condition_2, strLvMAX);
			}
			else
			{
				NrDataGuildBuildingBuildInfo kBuildingInfo = NrTSingleton<NrTableGuildBuildingBuildInfo>.Instance.Get(a_nGBIdx, nGBLevel);
				// A missing next-level row returns before the Build and demolish buttons are set.
				if (kBuildingInfo == null)
					return;

				//필요 공헌도
				a_ListItem.SetListItemData((int)E_NLB_GUILDBUILDING.La_Condition_0, CheckCondition_NeedPerson(kBuildingInfo.m_nNeedGuildPerson));
				//필요 길드포인트
				a_ListItem.SetListItemData((int)E_NLB_GUILDBUILDING.La_Condition_1, CheckCondition_GuildPoint(kBuildingInfo.m_nNeedGuildPoint));
				//필요 길드경험치
				a_ListItem.SetListItemData((int)E_NLB_GUILDBUILDING.La_Condition_2, CheckCondition_SkillGrade(kBuildingInfo.m_nNeedGuildSkillGrade));
				//필요 건물이 있는지
				a_ListItem.SetListItemData((int)E_NLB_GUILDBUILDING.La_Condition_3, CheckCondition_NumCheck(kBuildingInfo.m_nBD_IdxCondition, kBuildingInfo.m_nBD_NumCondition));
				//필요 건물의 레벨이 있는지
				a_ListItem.SetListItemData((int)E_NLB_GUILDBUILDING.La_Condition_4, CheckCondition_LevelCheck(kBuildingInfo.m_nBD_IdxCondition, kBuildingInfo.m_nBD_LevelCondition));
			}

			string strHp = string.Empty;
			if (nHp_cur >= pkGuildBuilding.get_hp_max())
			{
				string strMsg = NrTSingleton<TableText>.Instance.GetTextByInterface("2633");
				NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strHp, strMsg, "Curr", nHp_cur.ToString(), "Max", pkGuildBuilding.get_hp_max());
			}
			else
			{
				string strMsg = NrTSingleton<TableText>.Instance.GetTextByInterface("2634");
				NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strHp, strMsg, "Curr", nHp_cur.ToString(), "Max", pkGuildBuilding.get_hp_max());
			}

			// Built rows pass caption 97 together with the style key chosen above.
			a_ListItem.SetListItemData((int)E_NLB_GUILDBUILDING.BT_Build, strBTName, strBTKey, kCD, OnClick_Build);
			//철거하기
			a_ListItem.SetListItemData((int)E_NLB_GUILDBUILDING.BT_PullDown, kCD, OnClick_PullDown);
		}
	}

	// 건물 건설 공헌도 조건
	string CheckCondition_NeedPerson(int a_nGuildPersonNum)
	{
		// Formats the requirement text, then prefixes colour code 1105 when GuildBuildingManager
		// reports the condition met, or 1112 when not. The guild point and skill grade helpers
		// below follow the same pattern.
		string strFullName = string.Empty;
		string strName = NrTSingleton<TableText>.Instance.GetTextByInterface("2630");
		NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strFullName, strName, "Num", a_nGuildPersonNum.ToString());

		if (NrTSingleton<GuildBuildingManager>.Instance.CheckCondition_NeedPerson(a_nGuildPersonNum))
			strFullName = string.Format("{0}{1}", NrTSingleton<CTextParser>.Instance.GetTextColor("1105"), strFullName);
		else
			strFullName = string.Format("{0}{1}", NrTSingleton<CTextParser>.Instance.GetTextColor("1112"), strFullName);

		return strFullName;
	}

	// 건물 건설 길드포인트 조건
	string CheckCondition_GuildPoint(long a_nGuildPoint)
	{
		string strFullName = string.Empty;
		string strName = NrTSingleton<TableText>.Instance.GetTextByInterface("2631");
		NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strFullName, strName, "GuildPoint", a_nGuildPoint.ToString());

		if (NrTSingleton<GuildBuildingManager>.Instance.CheckCondition_GuildPoint(a_nGuildPoint))
			strFullName = string.Format("{0}{1}", NrTSingleton<CTextParser>.Instance.GetTextColor("1105"), strFullName);
		else
			strFullName = string.Format("{0}{1}", NrTSingleton<CTextParser>.Instance.GetTextColor("1112"), strFullName);

		return strFullName;
	}

	// 건물 건설 경험치(스킬 레벨) 조건
	string CheckCondition_SkillGrade(int a_nGuildGrade)
	{
		// The same met or unmet colouring, with the grade filling the Step placeholder.
		string strFullName = string.Empty;
		string strName = NrTSingleton<TableText>.Instance.GetTextByInterface("2632");
		NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strFullName, strName, "Step", a_nGuildGrade.ToString());

		if (NrTSingleton<GuildBuildingManager>.Instance.CheckCondition_SkillGrade(a_nGuildGrade))
			strFullName = string.Format("{0}{1}", NrTSingleton<CTextParser>.Instance.GetTextColor("1105"), strFullName);
		else
			strFullName = string.Format("{0}{1}", NrTSingleton<CTextParser>.Instance.GetTextColor("1112"), strFullName);

		return strFullName;
	}

	// 길드 건물 수 조건
	string CheckCondition_NumCheck(int a_nGBUnique, int a_nGBNum)
	{
		// 0이면 출력하지 않기
		if (a_nGBUnique <= 0)
			return string.Empty;

		string strFullName = string.Empty;
		string strBuildingName = string.Empty;

		string strName = NrTSingleton<TableText>.Instance.GetTextByInterface("2628");

		// A required count of exactly 1 checks that this exact unique exists and names it at level
		// 1. Any other count checks how many buildings share its base unique and names the base
		// kind. For example, requiring 201 once tests 201 itself, and requiring it twice tests the
		// count under GetBasicGBUnique(201).
		if (a_nGBNum == 1)
		{
			strBuildingName = NrTSingleton<NrTableGuildBuildingBuildInfo>.Instance.GetBuildingName(a_nGBUnique, 1);
			NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strFullName, strName, "GBDName", strBuildingName, "Num", a_nGBNum);

			// 특정 건물인 경우
			if (NrTSingleton<GuildBuildingManager>.Instance.IsExistBuilding(a_nGBUnique))
				strFullName = string.Format("{0}{1}", NrTSingleton<CTextParser>.Instance.GetTextColor("1105"), strFullName);
			else
				strFullName = string.Format("{0}{1}", NrTSingleton<CTextParser>.Instance.GetTextColor("1112"), strFullName);
		}
		else
		{
			// 건물의 기본 고유 번호 가져오기
			int n32BuildingBasicUnique = NrTSingleton<GuildBuildingManager>.Instance.GetBasicGBUnique(a_nGBUnique);
			strBuildingName = NrTSingleton<NrTableGuildBuildingKind>.Instance.GetBuildingName(n32BuildingBasicUnique);

			NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strFullName, strName, "GBDName", strBuildingName, "Num", a_nGBNum);

			if (NrTSingleton<GuildBuildingManager>.Instance.CheckCondition_BasicNumCheck(n32BuildingBasicUnique, a_nGBNum))
				strFullName = string.Format("{0}{1}", NrTSingleton<CTextParser>.Instance.GetTextColor("1105"), strFullName);
			else
				strFullName = string.Format("{0}{1}", NrTSingleton<CTextParser>.Instance.GetTextColor("1112"), strFullName);
		}


		return strFullName;
	}

	// 건물 레벨 조건
	string CheckCondition_LevelCheck(int a_nGBUnique, int a_nGBLevel)
	{
		// A prerequisite unique of 0 or less yields an empty cell. Otherwise the level is checked
		// against the base unique of the required building, and the kind name is shown.
		if (a_nGBUnique <= 0)
			return string.Empty;

		// 건물의 기본 고유 번호 가져오기
		int n32MinLevelBuildingUnique = NrTSingleton<GuildBuildingManager>.Instance.GetBasicGBUnique(a_nGBUnique);
		string strBuildingName = NrTSingleton<NrTableGuildBuildingKind>.Instance.GetBuildingName(n32MinLevelBuildingUnique);

		string strFullName = string.Empty;

		string strName = NrTSingleton<TableText>.Instance.GetTextByInterface("2629");
		NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strFullName, strName, "GBDName", strBuildingName, "Level", a_nGBLevel);

		if (NrTSingleton<GuildBuildingManager>.Instance.CheckCondition_LevelCheck(n32MinLevelBuildingUnique, a_nGBLevel))
			strFullName = string.Format("{0}{1}", NrTSingleton<CTextParser>.Instance.GetTextColor("1105"), strFullName);
		else
			strFullName = string.Format("{0}{1}", NrTSingleton<CTextParser>.Instance.GetTextColor("1112"), strFullName);

		return strFullName;
	}


	#endregion
}
