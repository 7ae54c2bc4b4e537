using UnityEngine;
using PROTOCOL;
using PROTOCOL.GAME;
using PROTOCOL.GAME.ID;
using Protocol.Plugin.Define;
using UnityDefine;
using UnityForms;

/// <summary>
/// The territory window's members that the other parts call: loading a cell's layers from its
/// view, the level panel and commander portrait, the per-tick checks, the building menus and
/// their handlers, and the castle fire and building effects.
/// </summary>
public partial class DLG_TerritoryMain : Form, IUpdateable, IDragInertiaPanel
{
	/// <summary> The layers of a cell, as SetShowLayer_SubDLG takes them (CellControl.Cell_Layer). </summary>
	public enum CELLSHOW
	{
		INFO = 4,		// work bar: gauge, time, soldier or item name
		RESET = 5,		// collect, free and reward buttons
		PERIOD = 6,		// the working general's portrait
	}

	public enum eTerritory_LayerIndex
	{
		BUTTON = 3,			// the work menu
		BUILDING_TIME = 4,	// the work bar with the time left
	}

	/// <summary> The territory table's cell types (Territory_Cell.m_i16Cell_Type) of the city, farm and castle cells. </summary>
	public enum CellType
	{
		CELL_TYPE_CITY = 1,
		CELL_TYPE_CASTLE = 12,
		CELL_TYPE_FARM = 20,
	}

	// The slots a cell type's building takes (Common_Building_Manager.Get_CellSize); the commander
	// buttons of a two- or three-slot building are its own.
	const int CELL_SIZE_SMALL = 1;
	const int CELL_SIZE_MIDDLE = 2;
	const int CELL_SIZE_LARGE = 3;

	// Function type of the general office, as OnOpenDlg numbers it.
	const int FUNCTION_TYPE_GENERAL_OFFICE = 15;

	public bool IsValidCellData(int cellPos)
	{
		return cellPos > 0 && cellPos < m_arrCellData.Length && m_arrCellData[cellPos] != null && m_arrCellData[cellPos].m_bLoadComplete;
	}

	#region cell loading

	/// <summary>
	/// Places the cell's view at its map position and anchors it to the building group, so it keeps
	/// its place when the root container is resized.
	/// </summary>
	private void SetLocalTransform(Transform anchorTarget, GameObject cellGo, Vector3 position)
	{
		cellGo.transform.localPosition = position;
		UIWidget widget = cellGo.GetComponent<UIWidget>();
		if (widget != null)
		{
			SetAnchors(ref widget, anchorTarget, position, cellGo.name);
		}
	}

	/// <summary>
	/// Anchors the four sides of the widget to the target's centre, at the offsets that keep it at
	/// the given position and size.
	/// </summary>
	private void SetAnchors(ref UIWidget widget, Transform target, Vector3 position, string name)
	{
		if (widget == null || target == null)
		{
			TsLog.LogWarning("SetAnchors: no widget or target for {0}", name);
			return;
		}

		float halfWidth = widget.width * 0.5f;
		float halfHeight = widget.height * 0.5f;
		widget.leftAnchor.Set(target, 0.5f, position.x - halfWidth);
		widget.rightAnchor.Set(target, 0.5f, position.x + halfWidth);
		widget.bottomAnchor.Set(target, 0.5f, position.y - halfHeight);
		widget.topAnchor.Set(target, 0.5f, position.y + halfHeight);
		widget.ResetAndUpdateAnchors();
	}

	/// <summary> Layer 0: the building image, its select button and the level panel. </summary>
	private void Set_Layer0(CellControl cell)
	{
		cell.m_dtBuildingIMG = cell.Get<UITexture>("DT_BuildingIMG");
		cell.m_dtBDIMG_Work = cell.Get<UITexture>("DT_BDIMG_Work");
		cell.m_btSelect = cell.Get<UITextButton>("BT_BDSelect");
		cell.m_dtLvPanel = cell.Get<UISprite>("DT_LvPanel");
		cell.m_dtLvC = cell.Get<UISprite>("DT_LvC");
		cell.m_dtLvL = cell.Get<UISprite>("DT_LvL");
		cell.m_dtLvR = cell.Get<UISprite>("DT_LvR");
		cell.m_bCreateLayer[0] = true;
	}

	/// <summary> Layer 1: the building's name and level. </summary>
	private void Set_Layer1(CellControl cell)
	{
		cell.m_laBDName = cell.Get<UILabel>("LA_BDName");
		cell.m_bCreateLayer[1] = true;
	}

	private void Set_LoadType1(CellControl cell, int cellType, Vector3 pos) { Load_CellLayers(cell, CELL_SIZE_SMALL, true); }
	private void Set_LoadType2(CellControl cell, int cellType, Vector3 pos) { Load_CellLayers(cell, CELL_SIZE_MIDDLE, true); }
	private void Set_LoadType3(CellControl cell, int cellType, Vector3 pos) { Load_CellLayers(cell, CELL_SIZE_MIDDLE, true); }
	private void Set_LoadType4(CellControl cell, int cellType, Vector3 pos) { Load_CellLayers(cell, CELL_SIZE_MIDDLE, true); }
	private void Set_LoadType5(CellControl cell, int cellType, Vector3 pos) { Load_CellLayers(cell, CELL_SIZE_MIDDLE, true); }
	private void Set_LoadType6(CellControl cell, int cellType, Vector3 pos) { Load_CellLayers(cell, CELL_SIZE_SMALL, true); }
	private void Set_LoadType7(CellControl cell, int cellType, Vector3 pos) { Load_CellLayers(cell, CELL_SIZE_MIDDLE, true); }
	private void Set_LoadType8(CellControl cell, int cellType, Vector3 pos) { Load_CellLayers(cell, CELL_SIZE_MIDDLE, true); }
	// The barracks' commander layer of a type 9 cell is made on first use (CreateLayer_Type9).
	private void Set_LoadType9(CellControl cell, int cellType, Vector3 pos) { Load_CellLayers(cell, CELL_SIZE_LARGE, false); }
	private void Set_LoadType10(CellControl cell, int cellType, Vector3 pos) { Load_CellLayers(cell, CELL_SIZE_SMALL, true); }
	private void Set_LoadType11(CellControl cell, int cellType, Vector3 pos) { Load_CellLayers(cell, CELL_SIZE_LARGE, true); }
	private void Set_LoadType12(CellControl cell, int cellType, Vector3 pos) { Load_CellLayers(cell, CELL_SIZE_SMALL, true); }
	private void Set_LoadType13(CellControl cell, int cellType, Vector3 pos) { Load_CellLayers(cell, CELL_SIZE_SMALL, true); }
	private void Set_LoadType14(CellControl cell, int cellType, Vector3 pos) { Load_CellLayers(cell, CELL_SIZE_MIDDLE, true); }
	private void Set_LoadType15(CellControl cell, int cellType, Vector3 pos) { Load_CellLayers(cell, CELL_SIZE_MIDDLE, true); }
	private void Set_LoadType16(CellControl cell, int cellType, Vector3 pos) { Load_CellLayers(cell, CELL_SIZE_MIDDLE, true); }
	private void Set_LoadType17(CellControl cell, int cellType, Vector3 pos) { Load_CellLayers(cell, CELL_SIZE_MIDDLE, true); }
	private void Set_LoadType18(CellControl cell, int cellType, Vector3 pos) { Load_CellLayers(cell, CELL_SIZE_MIDDLE, true); }
	private void Set_LoadType19(CellControl cell, int cellType, Vector3 pos) { Load_CellLayers(cell, CELL_SIZE_SMALL, true); }
	private void Set_LoadType20(CellControl cell, int cellType, Vector3 pos) { Load_CellLayers(cell, CELL_SIZE_SMALL, true); }
	private void Set_LoadType21(CellControl cell, int cellType, Vector3 pos) { Load_CellLayers(cell, CELL_SIZE_SMALL, true); }
	private void Set_LoadType22(CellControl cell, int cellType, Vector3 pos) { Load_CellLayers(cell, CELL_SIZE_MIDDLE, true); }
	private void Set_LoadType23(CellControl cell, int cellType, Vector3 pos) { Load_CellLayers(cell, CELL_SIZE_SMALL, true); }

	private void Load_CellLayers(CellControl cell, int cellSize, bool withMenuLayer)
	{
		if (withMenuLayer)
		{
			Load_CellLayer(cell, (int)CellControl.Cell_Layer.Normal_Menu, cellSize);
		}
		Load_CellLayer(cell, (int)CELLSHOW.INFO, cellSize);
		Load_CellLayer(cell, (int)CELLSHOW.RESET, cellSize);
		Load_CellLayer(cell, (int)CELLSHOW.PERIOD, cellSize);
	}

	/// <summary> Makes a layer of a type 9 cell that its loader left out. </summary>
	public void CreateLayer_Type9(int cellPos, int layer)
	{
		CellControl cell = m_arrCellData[cellPos];
		if (cell == null || cell.m_bCreateLayer[layer])
		{
			return;
		}
		Load_CellLayer(cell, layer, CELL_SIZE_LARGE);
	}

	/// <summary>
	/// Binds one layer's controls from the cell's view and hands its buttons the cell position and
	/// their handlers. A control that the cell type's view lacks stays null.
	/// </summary>
	private void Load_CellLayer(CellControl cell, int layer, int cellSize)
	{
		switch (layer)
		{
		case (int)CellControl.Cell_Layer.Normal_Menu:
			if (cellSize == CELL_SIZE_LARGE)
			{
				cell.m_dt3General = cell.Get<UITexture>("DT_3General");
				cell.m_bt3GeneralSet = Bind_Button(cell, "BT_3GeneralSet", OnGeneralSet);
				cell.m_la3GeneralSet = cell.Get<UILabel>("LA_3GeneralSet");
				cell.m_bt3Cure = Bind_Button(cell, "BT_3Cure", OnGoldUse_Cure);
			}
			else if (cellSize == CELL_SIZE_MIDDLE)
			{
				cell.m_dt2General = cell.Get<UITexture>("DT_2General");
				cell.m_bt2GeneralSet = Bind_Button(cell, "BT_2GeneralSet", OnGeneralSet);
				cell.m_la2GeneralSet = cell.Get<UILabel>("LA_2GeneralSet");
			}
			else
			{
				cell.m_dtGeneral = cell.Get<UITexture>("DT_General");
				cell.m_btGeneralSet = Bind_Button(cell, "BT_GeneralSet", OnGeneralSet);
				cell.m_laGeneralSet = cell.Get<UILabel>("LA_GeneralSet");
			}
			cell.m_btGetExcel = Bind_Button(cell, "BT_GetExcel", OnClickUseGold_Accel);
			cell.m_laGetExcel = cell.Get<UILabel>("LA_GetExcel");
			cell.m_btTimeExcel = Bind_Button(cell, "BT_TimeExcel", OnClickUseItem_Accel);
			cell.m_laTimeExcel = cell.Get<UILabel>("LA_TimeExcel");
			cell.m_btCure = Bind_Button(cell, "BT_Cure", OnGoldUse_Cure);
			cell.m_laCure = cell.Get<UILabel>("LA_Cure");
			cell.m_btTraining = Bind_Button(cell, "BT_Training", OnTrainingButton);
			cell.m_btResearch = Bind_Button(cell, "BT_Research", OnClickResearch);
			cell.m_btStoryMode4 = Bind_Button(cell, "BT_StoryMode", OnClickStoryMode);
			cell.m_btGeneralRecruit4 = Bind_Button(cell, "BT_GeneralRecruit", OnClickPub);
			cell.m_BT_SolRefuge15 = Bind_Button(cell, "BT_SolRefuge", Click_BT_SolRefuge);
			cell.TreasureShipButton = Bind_Button(cell, "BT_TreasureShip", OnShowGoldGet);
			cell.DailyRewardButton = Bind_Button(cell, "BT_DailyReward", OnShowDailyReward);
			cell.TraderButton = Bind_Button(cell, "BT_Trader", OnShowTrade);
			cell.ExchangeShopButton = Bind_Button(cell, "BT_ExchangeShop", OnClickExchange);
			cell._buildingChangeButton = Bind_Button(cell, "BT_BuildingChange", OnClickBuildingChange);
			break;

		case (int)CELLSHOW.INFO:
			cell.m_pbWorkGage = cell.Get<UIProgressBar>("PB_WorkGage");
			cell.m_dtWorkIcon = cell.Get<UISprite>("DT_WorkIcon");
			cell.m_laWorkTime = cell.Get<UILabel>("LA_WorkTime");
			cell.m_laSolNum = cell.Get<UILabel>("LA_SolNum");
			cell.m_laSolName = cell.Get<UILabel>("LA_SolName");
			cell.m_dtSolNameBG = cell.Get<UISprite>("DT_SolNameBG");
			cell.m_dtResearchBG = cell.Get<UISprite>("DT_ResearchBG");
			cell.m_laResearchName = cell.Get<UILabel>("LA_ResearchName");
			break;

		case (int)CELLSHOW.RESET:
			// The click handlers of these buttons change with the building's state, so they are set
			// where the state is checked.
			cell.m_btCollection = Bind_Button(cell, "BT_Collection", null);
			cell.m_bt2Collection = Bind_Button(cell, "BT_2Collection", null);
			cell.m_btFreeUP = Bind_Button(cell, "BT_FreeUP", null);
			cell.m_bt2FreeUP = Bind_Button(cell, "BT_2FreeUP", null);
			cell.m_BT_GuildSupportReq = Bind_Button(cell, "BT_GuildSupportReq", null);
			cell.m_BT_All_Support = Bind_Button(cell, "BT_All_Support", null);
			cell.m_BT_OkAssist = Bind_Button(cell, "BT_OkAssist", OnClick_Assist);
			cell.m_btQuest = Bind_Button(cell, "BT_Quest", null);
			cell.m_btBuildingNoticeIcon = Bind_Button(cell, "BT_BuildingNoticeIcon", null);
			cell.m_BT_TryPossible = Bind_Button(cell, "BT_TryPossible", null);
			cell.m_BT_WeeklyReward = Bind_Button(cell, "BT_WeeklyReward", null);
			cell.m_dtUpgradePossible = cell.Get<UISprite>("DT_UpgradePossible");
			cell.m_dtQuest7 = cell.Get<UISprite>("DT_Quest");
			cell.m_dt2Quest7 = cell.Get<UISprite>("DT_2Quest");
			// Each of them is shown by the code that finds the building in its state (Set_FreeButton,
			// ShowCollectIcon, Show_Assist_Button, the checks of the pub and colosseum...): they
			// start hidden.
			foreach (Component control in new Component[] { cell.m_btCollection, cell.m_bt2Collection, cell.m_btFreeUP, cell.m_bt2FreeUP,
				cell.m_BT_GuildSupportReq, cell.m_BT_All_Support, cell.m_BT_OkAssist, cell.m_btQuest, cell.m_btBuildingNoticeIcon,
				cell.m_BT_TryPossible, cell.m_BT_WeeklyReward, cell.m_dtUpgradePossible, cell.m_dtQuest7, cell.m_dt2Quest7 })
			{
				if (control != null)
				{
					control.gameObject.SetActive(false);
				}
			}
			break;

		case (int)CELLSHOW.PERIOD:
			cell.m_dtViewGeneral = cell.Get<UITexture>("DT_ViewGeneral");
			cell.m_dtViewGeneralBG = cell.Get<UISprite>("DT_ViewGeneralBG");
			cell.m_laStatDetail = cell.Get<UILabel>("LA_StatDetail");
			break;
		}
		cell.m_bCreateLayer[layer] = true;
	}

	private UITextButton Bind_Button(CellControl cell, string key, System.Action<UITextButton> onClick)
	{
		UITextButton button = cell.Get<UITextButton>(key);
		if (button != null)
		{
			button.data = cell.m_nCellpos;
			if (onClick != null)
			{
				button.Click = onClick;
			}
		}
		return button;
	}

	#endregion

	#region level panel and commander

	/// <summary>
	/// Shows the level in the cell's level panel: one centre digit below 10, else the tens and ones
	/// digits.
	/// </summary>
	public void SetBuildingLevelPanel(int cellPos, int level)
	{
		if (cellPos <= 0 || cellPos >= m_arrCellData.Length || m_arrCellData[cellPos] == null)
		{
			return;
		}
		CellControl cell = m_arrCellData[cellPos];
		if (cell.m_dtLvPanel == null || cell.m_dtLvC == null || cell.m_dtLvL == null || cell.m_dtLvR == null)
		{
			return;
		}

		bool oneDigit = level < 10;
		cell.m_dtLvC.gameObject.SetActive(oneDigit);
		cell.m_dtLvL.gameObject.SetActive(!oneDigit);
		cell.m_dtLvR.gameObject.SetActive(!oneDigit);
		if (oneDigit)
		{
			cell.m_dtLvC.spriteName = string.Format("I_Level_{0}", level);
		}
		else
		{
			cell.m_dtLvL.spriteName = string.Format("I_Level_{0}", level / 10);
			cell.m_dtLvR.spriteName = string.Format("I_Level_{0}", level % 10);
		}
	}

	/// <summary> Keeps the cell's commander and shows his portrait; without one the slot is empty. </summary>
	public void Set_GeneralSelect(int cellPos, long generalID)
	{
		CellControl cell = m_arrCellData[cellPos];
		if (cell == null)
		{
			return;
		}
		cell.m_lGeneralID = generalID;

		Texture portrait = (0 < generalID) ? Common_General.Get_Portrait_Small(generalID)
			: MonoBehaviour_Singleton<AtlasMgr>.Instance.GetTexture2D("Win_T_Transparant");
		if (cell.m_dtGeneral != null)
		{
			cell.m_dtGeneral.mainTexture = portrait;
		}
		if (cell.m_dt2General != null)
		{
			cell.m_dt2General.mainTexture = portrait;
		}
		if (cell.m_dt3General != null)
		{
			cell.m_dt3General.mainTexture = portrait;
		}
	}

	#endregion

	#region update checks

	/// <summary> The first cell from 1 whose building has the function type, or 0. </summary>
	private int Get_CellPos_byFunctionType(int functionType)
	{
		for (int i = 1; i <= m_nCellNum; i++)
		{
			Protocol.Plugin.Define.Building building = Common_Building_Manager.Get_UserBuilding(i);
			if (building != null && Territory_Total_Manager.Get_Instance().Get_FunctionType(building.Building_Unique) == functionType)
			{
				return i;
			}
		}
		return 0;
	}

	/// <summary> Hands every building to the factory manager again when buildings were added or removed. </summary>
	private void CheckFactory()
	{
		if (factoryManager == null)
		{
			return;
		}

		int buildingCount = 0;
		for (int i = 1; i <= m_nCellNum; i++)
		{
			Protocol.Plugin.Define.Building building = Common_Building_Manager.Get_UserBuilding(i);
			if (building != null && 0 < building.BuildingID)
			{
				buildingCount++;
			}
		}
		if (buildingCount == userBuildingLength)
		{
			return;
		}
		userBuildingLength = buildingCount;

		for (int i = 1; i <= m_nCellNum; i++)
		{
			factoryManager.CheckAndSetFactory(Common_Building_Manager.Get_UserBuilding(i));
		}
	}

	/// <summary>
	/// Holding a touch or the mouse for TouchPressTime_BuildingInfo shows every building's name and
	/// portrait; letting go hides them again.
	/// </summary>
	private void CheckInputForBuildingInfoTime()
	{
		bool pressed = Input.touchCount > 0 || Input.GetMouseButton(0);
		if (pressed)
		{
			if (lastTouchPressTime == 0)
			{
				lastTouchPressTime = Time.time;
			}
			else if (!m_bShowAllBuildingInfo && Time.time - lastTouchPressTime >= TouchPressTime_BuildingInfo)
			{
				m_bShowAllBuildingInfo = true;
				for (int i = 1; i <= m_nCellNum; i++)
				{
					Show_Territory_BuildingInfo(i, true);
				}
			}
			return;
		}

		lastTouchPressTime = 0;
		if (m_bShowAllBuildingInfo)
		{
			m_bShowAllBuildingInfo = false;
			for (int i = 1; i <= m_nCellNum; i++)
			{
				Show_Territory_BuildingInfo(i, false);
			}
		}
	}

	/// <summary> Marks the general office when an expedition has come back. </summary>
	private void Check_GeneralOffice_Situation()
	{
		if (generalOffice_CellPos == 0)
		{
			generalOffice_CellPos = Get_CellPos_byFunctionType(FUNCTION_TYPE_GENERAL_OFFICE);
		}
		if (!IsValidCellData(generalOffice_CellPos))
		{
			return;
		}

		CellControl cell = m_arrCellData[generalOffice_CellPos];
		bool complete = NrTSingleton<ExpeditionManager>.Instance.GetCompleteExpedition() >= 1;
		if (cell.m_btCollection == null || cell.m_btCollection.gameObject.activeSelf == complete)
		{
			return;
		}
		if (complete)
		{
			cell.SetLayer((int)CELLSHOW.RESET, true);
			cell.m_btCollection.data = generalOffice_CellPos;
			// OnOpenDlg opens the expedition reward while one is waiting.
			cell.m_btCollection.Click = OnOpenDlg;
		}
		cell.m_btCollection.gameObject.SetActive(complete);
	}

	/// <summary> Marks the colosseum while battles remain and while the weekly reward waits (checked once a second). </summary>
	private void Check_Colosseum_Possible()
	{
		if (m_nColosseumCheckTime > Plugin_Common.GetTick())
		{
			return;
		}
		m_nColosseumCheckTime = Plugin_Common.GetTick() + 1000;

		int cellPos = Get_CellPos_byFunctionType((int)eBUILDINGTYPE.BUILDINGTYPE_ARENA);
		if (!IsValidCellData(cellPos))
		{
			return;
		}

		ColosseumManager colosseum = NrTSingleton<ColosseumManager>.Instance;
		bool open = !colosseum.IsClosedColosseum();
		bool tryPossible = open && colosseum.IsRemainBattleCnt();
		bool weeklyReward = open && colosseum.CanWeeklyRewardGet();
		CellControl cell = m_arrCellData[cellPos];
		if (tryPossible || weeklyReward)
		{
			cell.SetLayer((int)CELLSHOW.RESET, true);
		}
		if (cell.m_BT_TryPossible != null)
		{
			cell.m_BT_TryPossible.gameObject.SetActive(tryPossible);
		}
		if (cell.m_BT_WeeklyReward != null)
		{
			cell.m_BT_WeeklyReward.gameObject.SetActive(weeklyReward);
		}
	}

	/// <summary> Refreshes the upgrade-possible marker of UPDATE_UNIT_CNT cells a tick, in turn. </summary>
	private void UpdateCheckInfo()
	{
		if (m_nCellNum <= 0)
		{
			return;
		}
		for (int n = 0; n < UPDATE_UNIT_CNT; n++)
		{
			lastUpdateIndex = lastUpdateIndex % m_nCellNum + 1;
			if (IsValidCellData(lastUpdateIndex))
			{
				ShowExtendBuilding(lastUpdateIndex, Common_Building_Manager.CanBuildingExtend(lastUpdateIndex));
			}
		}
	}

	/// <summary>
	/// Marks the pub once its recruit list may be refreshed, until the player has seen the list
	/// (NrTableRecruitPubNotifyManager.NotifyCheck).
	/// </summary>
	private void Check_Pub_Situation()
	{
		if (pub_CellPos == 0)
		{
			pub_CellPos = Get_CellPos_byFunctionType((int)eBUILDINGTYPE.BUILDINGTYPE_PUB);
		}
		if (!IsValidCellData(pub_CellPos))
		{
			return;
		}

		NrMyCharInfo myCharInfo = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo;
		if (myCharInfo == null)
		{
			return;
		}
		NrTableRecruitPubNotifyManager notify = NrTSingleton<NrTableRecruitPubNotifyManager>.Instance;
		if (!notify.NotifyCheck && !myCharInfo.bDoNotRefresh && myCharInfo.NextRefreshTime - Plugin_Common.GetCurTime() <= 0L)
		{
			notify.NotifyCheck = true;
		}

		UITextButton icon = m_arrCellData[pub_CellPos].m_btBuildingNoticeIcon;
		if (icon == null || icon.gameObject.activeSelf == notify.NotifyCheck)
		{
			return;
		}
		if (notify.NotifyCheck)
		{
			m_arrCellData[pub_CellPos].SetLayer((int)CELLSHOW.RESET, true);
			icon.data = pub_CellPos;
			icon.Click = OnClickPub;
		}
		icon.gameObject.SetActive(notify.NotifyCheck);
	}

	/// <summary> Asks the server for the finished medicine (at most once a second). </summary>
	private void SendMediComplete()
	{
		if (lastMediCheckTime != 0 && Time.time - lastMediCheckTime < 1f)
		{
			return;
		}
		lastMediCheckTime = Time.time;

		GS_MEDI_COM_REQ packet = new GS_MEDI_COM_REQ();
		SendPacket.GetInstance().SendObject(ePACKET_ID.GAME_MEDI_COM_REQ, packet);
	}

	#endregion

	#region menus

	/// <summary> The menu of a building at rest: details, upgrade and what the building does. </summary>
	private void SetMainMenu(CellControl cellData, int _cellType, int a_nCellpos)
	{
		TableText tableText = NrTSingleton<TableText>.Instance;

		cellData.buildingMenu_List.Clear();
		// 셀타입13 : 축제광장 : 사용안함
		if (_cellType == 13 || Common_Building_Manager.Get_UserBuilding(a_nCellpos) == null)
		{
			return;
		}

		cellData.AddMenuBtn(eBuildingMenuType.Detail, OnDetailButton, a_nCellpos, tableText.GetTextByInterface("271"));
		cellData.AddMenuBtn(eBuildingMenuType.Upgrade, OnUpgradeButton, a_nCellpos, tableText.GetTextByInterface("145"));
		switch (_cellType)
		{
		case 1:
			cellData.AddMenuBtn(eBuildingMenuType.Buff, OnClickBuffState, a_nCellpos, tableText.GetTextByInterface("145"));
			break;
		case 2:
			cellData.AddMenuBtn(eBuildingMenuType.Altar, OnAltar, a_nCellpos, tableText.GetTextByInterface("26"));
			break;
		case 3:
			cellData.AddMenuBtn(eBuildingMenuType.GuildSupport, OnGuildSupport, a_nCellpos, tableText.GetTextByInterface("3121"));
			break;
		case 5:
			cellData.AddMenuBtn(eBuildingMenuType.HallOfBattle, OnClickHallOfBattle, a_nCellpos, tableText.GetTextByInterface("3121"));
			break;
		case 6:
			cellData.AddMenuBtn(eBuildingMenuType.Training, OnTrainingButton, a_nCellpos, tableText.GetTextByInterface("202"));
			break;
		case 7:
			cellData.AddMenuBtn(eBuildingMenuType.GetGold, OnShowGoldGet, a_nCellpos, tableText.GetTextByInterface("1548"));
			cellData.AddMenuBtn(eBuildingMenuType.DailyEvent, OnShowDailyReward, a_nCellpos, tableText.GetTextByInterface("995"));
			cellData.AddMenuBtn(eBuildingMenuType.Trade, OnShowTrade, a_nCellpos, tableText.GetTextByInterface("753"));
			cellData.AddMenuBtn(eBuildingMenuType.ItemShop, OnClickExchange, a_nCellpos, tableText.GetTextByInterface("2984"));
			break;
		case 8:
			cellData.AddMenuBtn(eBuildingMenuType.Forge, OnShowForgeReinforce, a_nCellpos, tableText.GetTextByInterface("forge_reinforce"));
			break;
		case 9:
			cellData.AddMenuBtn(eBuildingMenuType.BarrackSet, OnGeneralSet, a_nCellpos, tableText.GetTextByInterface("124"));
			cellData.AddMenuBtn(eBuildingMenuType.Medicalcorps, OnClickMedicalcorps, a_nCellpos, tableText.GetTextByInterface("1500"));
			break;
		case 10:
			cellData.AddMenuBtn(eBuildingMenuType.ArmySet, On_OpenSoldierInfoDLG, a_nCellpos, tableText.GetTextByInterface("225"));
			break;
		case 12:
			cellData.AddMenuBtn(eBuildingMenuType.BarrackSet, OnGeneralSet, a_nCellpos, tableText.GetTextByInterface("124"));
			cellData.AddMenuBtn(eBuildingMenuType.CastleWall, OnClickCastleWall, a_nCellpos, tableText.GetTextByInterface("1199"));
			cellData.AddMenuBtn(eBuildingMenuType.StoryMode, OnClickStoryMode, a_nCellpos, tableText.GetTextByInterface("2500"));
			break;
		case 17:
			cellData.AddMenuBtn(eBuildingMenuType.Expedition, OnExpedition, a_nCellpos, tableText.GetTextByInterface("693"));
			break;
		case 18:
			cellData.AddMenuBtn(eBuildingMenuType.Development, OnClickResearch, a_nCellpos, tableText.GetTextByInterface("1086"));
			break;
		}
	}

	/// <summary> A building at rest whose general works in it: its work menu, bar and portrait. </summary>
	private void BuildingUpgrade(int a_nCellPos)
	{
		if (m_arrCellData[a_nCellPos] == null)
		{
			return;
		}
		SetShowLayer_SubDLG(a_nCellPos, (int)eTerritory_LayerIndex.BUTTON, true);
		ShowAccelStatusIcon(a_nCellPos, true);
		m_arrCellData[a_nCellPos].m_laBDName.text = Common_Building_Manager.Get_UserBuilding_LevelName(a_nCellPos);
	}

	/// <summary> The medical corps' window, for the building picked (DLG_Medicalcorps.SetBuilding: its cell is the cure's). </summary>
	private void OnClickMedicalcorps(UITextButton obj)
	{
		Set_Visible_Button();
		DLG_Medicalcorps dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<DLG_Medicalcorps>(G_ID.DLG_MEDICALCORPS);
		if (dlg != null)
		{
			dlg.SetBuilding(Common_Building_Manager.Get_UserBuilding((int)obj.data));
		}
	}

	private void OnClickBuffState(UITextButton obj)
	{
		Set_Visible_Button();
		MonoBehaviour_Singleton<UIMgr>.Instance.Open<DLG_BuffState>(G_ID.DLG_BUFFSTATE);
	}

	private void OnAltar(UITextButton obj)
	{
		Set_Visible_Button();
		MonoBehaviour_Singleton<UIMgr>.Instance.Open<DLG_Altar>(G_ID.DLG_ALTAR);
	}

	private void OnGuildSupport(UITextButton obj)
	{
		Set_Visible_Button();
		// The window opens when the support info it asks for comes back.
		NrTSingleton<NewGuildManager>.Instance.Send_GS_NEWGUILD_SUPPORT_INFO_GET_REQ(true);
	}

	private void OnClickHallOfBattle(UITextButton obj)
	{
		Set_Visible_Button();
		MonoBehaviour_Singleton<UIMgr>.Instance.Open<Colosseum_Main_DLG>(G_ID.COLOSSEUM_MAIN_DLG);
		NrTSingleton<ColosseumManager>.Instance.Send_GS_COLOSSEUM_INFO_GET_REQ();
	}

	private void OnClickCastleWall(UITextButton obj)
	{
		Set_Visible_Button();
		DLG_CastleWall dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<DLG_CastleWall>(G_ID.DLG_CASTLEWALL);
		Protocol.Plugin.Define.Building building = Common_Building_Manager.Get_UserBuilding((int)obj.data);
		if (dlg != null && building != null)
		{
			dlg.SetBuilding(building);
		}
	}

	private void OnExpedition(UITextButton obj)
	{
		Set_Visible_Button();
		MonoBehaviour_Singleton<UIMgr>.Instance.Open<ExpeditionMain_Dlg>(G_ID.EXPEDITION_MAIN_DLG);
	}

	private void On_OpenSoldierInfoDLG(UITextButton obj)
	{
		Set_Visible_Button();
		MonoBehaviour_Singleton<UIMgr>.Instance.Open<DLG_Soldier_Info_Moblie>(G_ID.SOLDIER_INFO_DLG);
	}

	/// <summary> The finished upgrade waiting on the cell (Set_UpgradeButton) is completed like a free one. </summary>
	private void OnClickBuildingUpgrade(UITextButton obj)
	{
		OnFree(obj);
	}

	#endregion

	#region effects

	public void Show_Effect_LevelUp(int cellPos)
	{
		Show_CellEffect(cellPos, "fx_building_levelup", 3f);
	}

	public void Show_Effect_Demolish(int cellPos)
	{
		Show_CellEffect(cellPos, "fx_building_demolish", 2f);
	}

	private void Show_CellEffect(int cellPos, string effectKey, float lifeTime)
	{
		if (!IsValidCellData(cellPos))
		{
			return;
		}
		GameObject image = m_arrCellData[cellPos].m_dtBuildingIMG.gameObject;
		BaseEffect effect = BaseEffectManager.GetInstance().CreateUnit(image, image, effectKey, lifeTime, Vector3.zero);
		if (effect != null)
		{
			effect.SetLayer((int)TsLayer.EFFECT_LOW);
			effect.SetZoomRate(0.1f);
		}
	}

	/// <summary> Clears what the cell showed while it worked: buttons, work bar and work effects. </summary>
	public void Clean_WorkUI(int cellPos)
	{
		if (!IsValidCellData(cellPos))
		{
			return;
		}
		Set_FreeComplete(cellPos);
		SetShowLayer_SubDLG(cellPos, (int)CELLSHOW.INFO, false);
		m_arrCellData[cellPos].m_BT_GuildSupportReq.gameObject.SetActive(false);
	}

	/// <summary> The castle burns: the background's life stops and the fire is shown over the map. </summary>
	private void ShowDestroyCastle()
	{
		destroyCastle = true;
		InitBackGroundEffect(false);

		destroyCastleEffect = BaseEffectManager.GetInstance().CreateUnit(m_dtBG.gameObject, m_dtBG.gameObject, "fx_BG_fire_territory", float.PositiveInfinity, Vector3.zero);
		if (destroyCastleEffect != null)
		{
			destroyCastleEffect.SetLayer((int)TsLayer.EFFECT_LOW);
			destroyCastleEffect.SetLocalScale(0.1f, 0.1f, 0.1f);
		}
	}

	/// <summary> Follows the castle wall's fire: shows it when it starts, and takes it away when it ends. </summary>
	public void CheckDestroyCastleEffect()
	{
		bool duringFire = NrTSingleton<UserData>.Instance.CastleWall.IsDuringFire();
		if (duringFire && !destroyCastle)
		{
			ShowDestroyCastle();
		}
		else if (!duringFire && destroyCastle)
		{
			destroyCastle = false;
			if (destroyCastleEffect != null)
			{
				BaseEffectManager.GetInstance().RemoveInstantEffect(destroyCastleEffect);
				destroyCastleEffect = null;
			}
			InitBackGroundEffect(true);
		}
	}

	#endregion
}
