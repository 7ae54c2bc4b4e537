/*
 * Moves and focuses the territory view, runs event and guild-support buttons, and keeps per-cell
 * construction and collection visuals in step with building state. Focus helpers pick a cell or
 * expansion area and pass it to iTweenMainPanelMover, adding a focus or selection effect on the
 * way. Show_Working and ShowCollectIcon read building data from Common_Building_Manager and create
 * or destroy effects in m_beEffect and m_sdBD_UpgradeEffect, both indexed by cell position. Click
 * handlers read the cell position or request info from the button's data and send request packets
 * through SendPacket.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using UnityEngine;
using UnityForms;
using PROTOCOL;
using PROTOCOL.GAME;
using PROTOCOL.GAME.ID;
using Protocol.Plugin.Define;
using UnityDefine;
using TsSDKDefine;
using QuickSDKDefine;

public partial class DLG_TerritoryMain : Form, IUpdateable, IDragInertiaPanel
{
	#region Territory Focus Function

	/// <summary>
	/// Shows the function buttons only when forced or when the cell holds a lazy building, and adds
	/// a focus marker on the named button only if functionParser is non-empty. The panel moves to
	/// the cell in every case, and TerritoryPanelMoveByCellPos ignores positions of zero or below.
	/// </summary>
	public void PanelMoveAndFocusBuildingFunction(int cellPos, string functionParser, bool forceFuncButton = false)
	{
		if (forceFuncButton || IsLazyBuilding(cellPos))
		{
			Set_Visible_Button();
			ShowFunctionButton(cellPos);
			if (!String.IsNullOrEmpty(functionParser))
				CreateBuildingFocusEffect(cellPos, functionParser);
		}

		TerritoryPanelMoveByCellPos(cellPos);
	}
	
	/// <summary>
	/// Rejects non-positive cell positions with a log entry and does nothing else. Otherwise it
	/// hides the buttons, marks the cell's centre (the empty parser leaves the offset at zero) and
	/// tweens the panel there. It also adds a selection highlight unless selectEffect is false.
	/// </summary>
	public void PanelMoveAndFocusToBuild(int cellPos, bool selectEffect = true)
	{
		if (cellPos <= 0)
		{
			TsLog.Log("PanelMoveAndFocusToBuild: 유효하지 않은 화면 이동 값.");
			return;
		}

		Set_Visible_Button();

		CreateBuildingFocusEffect(cellPos, string.Empty);
		TerritoryPanelMoveByCellPos(cellPos);
		
		if (selectEffect)
			SetBuildingSelectEffect(cellPos);
	}

	/// <summary>
	/// Expansion indices are 1-based: index 1 uses m_dtForestSeal[0]. A non-positive index is
	/// logged and ignored.
	/// </summary>
	public void PanelMoveAndFocusToExpansion(int expansionIDX)
	{
		if (expansionIDX <= 0)
		{
			TsLog.Log("PanelMoveAndFocusToExpansion: 유효하지 않은 화면 이동 값.");
			return;
		}
		
		Set_Visible_Button();

		CreateExpansionFocusEffect(expansionIDX);
		TerritoryPanelMoveByExpansionIDX(expansionIDX);
	}

	/// <summary>
	/// Returns the cell of the highest-level building with this unique. The comparison is strict,
	/// so a tie keeps the first one found. With levels 3 at cell 10, 5 at cell 12 and 5 at cell 14,
	/// it returns 12. It returns 0 if the list is empty or every level is 0 or less.
	/// </summary>
	public int GetHighLevelBuildingPos(int buildingUnique)
	{
		List<Protocol.Plugin.Define.Building> useBuildings = Common_Building_Manager.Get_UseBuildings(buildingUnique);
		int maxLevel = 0, maxLevelCellPos = 0;
		for (int i = 0; i < useBuildings.Count; ++i)
		{
			if (useBuildings[i].Level > maxLevel)
			{
				maxLevel = useBuildings[i].Level;
				maxLevelCellPos = useBuildings[i].Cellpos;
			}
		}
		
		return maxLevelCellPos;
	}

	/// <summary>
	/// Finds the highest level that is still strictly below targetLevel. With target 5 and levels
	/// 3, 4 and 6, it returns the cell of the level-4 building. It returns 0 if no building is
	/// below the target.
	/// </summary>
	public int GetBelowLevelBuildingPos(int buildingUnique, int targetLevel)
	{
		List<Protocol.Plugin.Define.Building> useBuildings = Common_Building_Manager.Get_UseBuildings(buildingUnique);
		int maxLevel = 0, maxLevelCellpos = 0;
		for (int i = 0; i < useBuildings.Count; ++i)
		{
			if (useBuildings[i].Level < targetLevel && maxLevel < useBuildings[i].Level)
			{
				maxLevel = useBuildings[i].Level;
				maxLevelCellpos = useBuildings[i].Cellpos;
			}
		}
		
		return maxLevelCellpos;
	}
	
	/// <summary>
	/// Scans every user building for the lowest level among city, farm and castle cell types,
	/// skipping buildings at cell 0. The level starts at int.MaxValue so the first match always
	/// wins, and a later building with the same level does not replace it. It returns -1 when none
	/// qualify.
	/// </summary>
	public int GetLowLeveBuildingCellPos()
	{
		Protocol.Plugin.Define.Building[] userBuilding = Common_Building_Manager.Get_UserBuilding();
		int buildingLevel = int.MaxValue;
		int cellPos = -1;

		for (int i = 0; i < userBuilding.Length; ++i)
		{
			int buildingCellType = Territory_Total_Manager.Get_Instance().Get_CellType_byBuildingKind(userBuilding[i].Building_Unique);
			if (userBuilding[i].Level < buildingLevel && userBuilding[i].Cellpos != 0)
			{
				if (buildingCellType == (int)CellType.CELL_TYPE_CITY ||
					buildingCellType == (int)CellType.CELL_TYPE_FARM ||
					buildingCellType == (int)CellType.CELL_TYPE_CASTLE)
				{
					buildingLevel = userBuilding[i].Level;
					cellPos = userBuilding[i].Cellpos;
				}
			}
		}

		return cellPos;
	}

	/// <summary>
	/// Looks up a free cell of the cell type this building kind needs and tells the player the
	/// result. If one is found, the notify text has its BDName parameter filled with the building
	/// kind name. If not, a different notify text is shown. The caller gets the cell position and
	/// should treat a value of zero or below as no free cell.
	/// </summary>
	public int NotBuiltBuildingShortCutHandle(int buildingUnique)
	{
		int cellType = Territory_Total_Manager.Get_Instance().Get_CellType_byBuildingKind(buildingUnique);
		int emptyCellPos = GetEmptyCellPosByCellType(cellType);
		if (emptyCellPos > 0)
		{
			string notifyMessage = string.Empty;
			NrTSingleton<CTextParser>.Instance.ReplaceParam(ref notifyMessage, NrTSingleton<TableText>.Instance.GetText("Notify", "85"),"BDName", Territory_Total_Manager.Get_Instance().Get_Building_Kind_Name(buildingUnique));
			Main_UI_SystemMessage.ADDMessage(notifyMessage);
		}
		else
		{
			Main_UI_SystemMessage.ADDMessage(NrTSingleton<TableText>.Instance.GetText("Notify", "792"));
		}

		return emptyCellPos;
	}

	/// <summary>
	/// Places a focus marker on the cell's select button. If buttonParser is given, the cell type
	/// number is appended to it (parser "X" on cell type 2 gives "X2"). The first active child with
	/// that exact name supplies the marker offset. With no parser or no match, the marker sits at
	/// the button's origin.
	/// </summary>
	private void CreateBuildingFocusEffect(int territoryCellPos, string buttonParser)
	{
		Territory_Cell cellData = Territory_Total_Manager.Get_Instance().Get_Territory_Cell_Value(territoryCellPos);
		if (cellData == null)
			return;
		
		Transform panelTransform = m_arrCellData[territoryCellPos].m_btSelect.gameObject.transform;
		if(panelTransform == null)
			return;

		Vector2 position = Vector2.zero;
		Vector2 scale = panelTransform.localScale;
		
		if (!String.IsNullOrEmpty(buttonParser))
		{
            buttonParser = buttonParser.Insert(buttonParser.Length, cellData.m_i16Cell_Type.ToString());
			Transform imageTranform = null;

			foreach (Transform item in panelTransform)
			{
				if (item.gameObject.activeSelf && item.name.Equals(buttonParser))
				{
					imageTranform = item;
					break;
				}
			}

			if (imageTranform != null)
			{
				position = imageTranform.localPosition;
			}
		}

		FocusEffect.CreateFocusEffect(panelTransform, position);
	}

	private void CreateExpansionFocusEffect(int expansionIDX)
	{
		Vector3 pos = new Vector3(0, 80, 0);
		// The marker is raised 80 units on the seal of the expansion. The index is shifted by one
		// because the seal array is 0-based.
		FocusEffect.CreateFocusEffect(m_dtForestSeal[expansionIDX - 1].transform, pos);
	}

	/// <summary>
	/// Builds the expansion's bounding rectangle from the four area values and returns its scaled
	/// centre.
	/// </summary>
	private Vector2 GetExpansionCenterPosByExpansionIDX(int expansionIDX)
	{
		Rect boundBox = new Rect();
		boundBox.x 		= Territory_Total_Manager.Get_Instance().Get_Expansion_Area_PosX(expansionIDX);
		boundBox.y 		= Territory_Total_Manager.Get_Instance().Get_Expansion_Area_PosY(expansionIDX);
		boundBox.width 	= Territory_Total_Manager.Get_Instance().Get_Expansion_Area_Width(expansionIDX);
		boundBox.height	= Territory_Total_Manager.Get_Instance().Get_Expansion_Area_Height(expansionIDX);
		return GetCenterPosition(boundBox);
	}
	
	/// <summary>
	/// Takes the rectangle midpoint and then multiplies it by the form's local scale. For example,
	/// x=100, y=50, width 200, height 100 gives (200, 100), and a scale of 0.5 makes that (100,
	/// 50).
	/// </summary>
	private Vector2 GetCenterPosition(Rect imgInfo)
	{
		Vector2 position = Vector2.zero;
		
		position.x = imgInfo.x + imgInfo.width * 0.5f;
		position.y = imgInfo.y + imgInfo.height * 0.5f;
		Vector2 scale = this.container.formUI.transform.localScale;

		position.x *= scale.x;
		position.y *= scale.y;

		return position;
	}

	/// <summary>
	/// Tweens the main panel to the cell's stored position over 2 seconds. Non-positive positions
	/// are ignored.
	/// </summary>
	public void TerritoryPanelMoveByCellPos(int cellPos)
	{
		if (cellPos <= 0) return;
		
		Vector2 centerPos = Territory_Total_Manager.Get_Instance().Get_Cell_Position(cellPos);

		iTweenMainPanelMover.MoveMainPanel(2.0f, centerPos);
	}

	private void TerritoryPanelMoveByExpansionIDX(int expansionIDX)
	{
		if (expansionIDX <= 0) return;
		
        // Converts the seal's world position into the space of the territory camera's parent, so
        // the tween target matches the mover's coordinates. The extra 1.6 argument is passed only
        // for expansions.
        var relativePos = CameraMgr.Instance.territoryCamHander.transform.parent.InverseTransformPoint(m_dtForestSeal[expansionIDX - 1].transform.position);

        iTweenMainPanelMover.MoveMainPanel(2.0f, relativePos, 1.6f);
	}

	/// <summary>
	/// Shifts and mirrors the point before clamping it. Input (800, 500) becomes x = -(800-640) =
	/// -160 and y = 500-360 = 140, and that result is then passed to GetClampPosition.
	/// </summary>
	private Vector2 GetScreenCenterByImgCenter(Vector2 imgCenter)
	{
		imgCenter.x -= 640;
		imgCenter.x *= -1;
		imgCenter.y -= 360;
		Vector2 screenCenter = GetClampPosition(imgCenter);
		return screenCenter;
	}

	/// <summary>
	/// Only one selection highlight exists at a time. The previous one is released before a new
	/// SelectionObjectEffect is attached to the cell's building image.
	/// </summary>
	private void SetBuildingSelectEffect(int cellpos)
	{
		CellControl cell = m_arrCellData[cellpos];
		if (cell == null)
			return;
		
		if (currentSelectEffect != null)
			currentSelectEffect.ReleaseEffect();
		
		currentSelectEffect = cell.m_dtBuildingIMG.gameObject.AddComponent<SelectionObjectEffect>();
    }

	/// <summary>
	/// Clears the reference even when nothing was set, so the next SetBuildingSelectEffect starts
	/// fresh.
	/// </summary>
	private void ReleseSelectEffect()
	{
		if (currentSelectEffect != null)
			currentSelectEffect.ReleaseEffect();
		
		currentSelectEffect = null;
	}

	#endregion
	#region Event Icon Handling + Sub Function

	public void ShowOpenEvent()
	{
		OpenEvent_Dlg open_event_dlg = NrTSingleton<FormsManager>.Instance.ShowForm(G_ID.OPENEVENT_DLG) as OpenEvent_Dlg;
		if (open_event_dlg != null)
		{
			open_event_dlg.SetData();
		}
	}

	public void ShowGrowthEvent()
	{
		GrowthEvent_Dlg grwothEventDlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<GrowthEvent_Dlg>(G_ID.GROWTHEVENT_DLG);
		if (grwothEventDlg != null)
		{
			grwothEventDlg.SetData();
		}
	}

	public void ShowGrowthEvent2()
	{
		GrowthEvent2_Dlg growthEvent2Dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<GrowthEvent2_Dlg>(G_ID.GROWTHEVENT2_DLG);
		if (growthEvent2Dlg != null)
		{
		}
	}

	public void ShowChristmasEvent()
	{
		// When the daily-reward content is disabled, the manager is told to end its display and
		// nothing opens. When the event is not running, nothing happens either.
		if (false == NrTSingleton<ContentLimitManager>.Instance.CanUseContent(ContentLimitManager.eCONTENT_LIMIT_TYPE.eCONTENT_LIMIT_SPECIAL_DAILY_REWARD))
		{
			Christmas_Daily_RewardManager.SetShowEnd(true);
			return;
		}		
		if (NrTSingleton<EventManager>.Instance.IsDoing(Christmas_Daily_RewardManager.GetEventCode()))
		{
			// A failed state from the reward manager shows a system message in place of the
			// dialog.
			if(Christmas_Daily_RewardManager.IsFailed())
			{
				// 서버에서 이벤트 종료/점검 상태 
				Main_UI_SystemMessage.ADDMessage(NrTSingleton<TableText>.Instance.GetTextByNotify("189"), SYSTEM_MESSAGE_TYPE.GAME_REWARD);
			}
			else
			{
				Christmas_Daily_Reward_Dlg dlg = NrTSingleton<FormsManager>.Instance.ShowForm(G_ID.CHRISTMAS_DAILY_REWARD_DLG) as Christmas_Daily_Reward_Dlg;
				if (dlg != null)
				dlg.SetData();
			}
		}
	}

	public void ShowPickupGachaEvent()
	{
		// The list request is sent whether or not Open returned a dialog.
		DLG_Pickup_Gacha dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<DLG_Pickup_Gacha>(G_ID.DLG_PICKUP_GACHA);
		
		// 현재 픽업 뽑기 상점 패킷 요청
		GS_GENERAL_PICKUP_GACHA_LIST_GET_REQ tSendPacket = new GS_GENERAL_PICKUP_GACHA_LIST_GET_REQ();
		SendPacket.GetInstance().SendObject(ePACKET_ID.GS_GENERAL_PICKUP_GACHA_LIST_GET_REQ, tSendPacket);
	}

	public void ShowExchange_shop2()
	{
		Set_Visible_Button();

		// Opens the exchange shop on the ATTSTONE category. It first requests that category's
		// data, then selects the matching toolbar tab using the enum value cast to uint.
		Trade_ExchangeShop_Dlg exchangeShopDlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<Trade_ExchangeShop_Dlg>(G_ID.TRADE_EXCHANGESHOP_DLG);
		if (exchangeShopDlg != null)
		{
			GAME_Type.eITEM_EXCHANGE_CATEGORY_TYPE exchangeType = GAME_Type.eITEM_EXCHANGE_CATEGORY_TYPE.ATTSTONE;
			exchangeShopDlg.RequestFirstData(exchangeType);
			exchangeShopDlg.OnClickToolBar((uint)exchangeType);
		}
	}

	public void ShowNaverSDKEvent()
	{
		// 사용한 적 없음.
	}
	#endregion
	#region GuildSupport Function UI 소스코드

	public void OnClick_AllSupport(UITextButton obj)
	{
		// The button's data carries the cell position, which is used only to hide that cell's
		// all-support button.
		int cellpos = (int)obj.data;

		// A failed all-support call is only logged, and the button is hidden anyway.
		if (NrTSingleton<NewGuildManager>.Instance.GuildSupport_Member_All() == false)
		{
			TsLog.LogError("Failed!! AllSupport!!");
		}

		m_arrCellData[cellpos].m_BT_All_Support.gameObject.SetActive(false);
	}

	public void OnClick_Assist(UITextButton obj)
	{
		// Does nothing while the cure-assist content is turned off.
		if (NrTSingleton<ContentLimitManager>.Instance.CanUseContent(ContentLimitManager.eCONTENT_LIMIT_TYPE.eCONTENT_LIMIT_CUREASSIST_ONOFF) == false)
			return;

		// A guild ID of zero or below means the player has no guild. The notify text is set only
		// when Open returned a dialog and UIMgr does not yet report it as visible.
		if (NrTSingleton<NewGuildManager>.Instance.GetGuildID() <= 0)
		{
			DLG_Notify_Message_mobile dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<DLG_Notify_Message_mobile>(G_ID.NOTIFY_MESSAGE_DLG);
			if (dlg != null && !MonoBehaviour_Singleton<UIMgr>.Instance.IsVisible(G_ID.NOTIFY_MESSAGE_DLG))
				dlg.Set_MessageType(eCOMMON_NOTIFY_MESSAGE_TYPE.eONLY_TEXT_MESSAGE, NrTSingleton<TableText>.Instance.GetTextByNotify("333"));

			return;
		}

		// Opens the assist info dialog before the list request goes out, then shows the loading
		// spinner. The packet has only a dummy byte to fill.
		MonoBehaviour_Singleton<UIMgr>.Instance.Open<DLG_Guild_Assist_Info>(G_ID.DLG_GUILD_ASSIST_INFO);
		GS_NEWGUILD_OTHER_ASSIST_INFO_LIST_GET_REQ data = new GS_NEWGUILD_OTHER_ASSIST_INFO_LIST_GET_REQ();
		data.ui8Dummy = ( byte )0;
		SendPacket.GetInstance().SendObject( (ushort)ePACKET_ID.GS_NEWGUILD_OTHER_ASSIST_INFO_LIST_GET_REQ, data);
		LoadingSpin_Dlg.Show_LoadingSpin(true);
	}

	public void OnClick_SupportReq(UITextButton obj)
	{
		// The button's data must be a stSupportReqInfo, because the cast throws on any other type.
		stSupportReqInfo supportInfo = (stSupportReqInfo)obj.data;

		if (NrTSingleton<NewGuildManager>.Instance.IsExistGuild() == false)
			return;

		// An active lock on the upgrade-request button index drops the click, so repeated taps
		// send nothing.
		if (NrTSingleton<ButtonClickManager>.Instance.Check_Button_Lock((int)eBUTTON_CLICK_INDEX.eBCI_UPGRADE_REQUEST) == true)
			return;

		GS_NEWGUILD_SUPPORTREQ_SET_REQ	packet = new GS_NEWGUILD_SUPPORTREQ_SET_REQ();
		packet.i64BuildingID	= supportInfo.i64BuildingID;
		packet.bySupportType	= supportInfo.bySupportType;

		SendPacket.GetInstance().SendObject(ePACKET_ID.GS_NEWGUILD_SUPPORTREQ_SET_REQ, packet);
	}

	#endregion
	#region Update UI_Information Handler

	private void OnFree(UITextButton obj)
	{
		// While the free-build wait is active, the click is handed to it and no request is sent.
		if (TerritoryFreeBuildWait.IsActive)
		{
			TerritoryFreeBuildWait.OnClickFreeButton();
			return;
		}

		TsAudioManager.Instance.AudioContainer.RequestAudioClip("UI_SFX",
			"DOMESTIC",
			"BUILD_IMMEDIATE",
			NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);

		UITextButton tButton = (UITextButton)obj;
		int cellPos = (int)tButton.data;
		int buildingUnique = Common_Building_Manager.Get_UseBuildingUnique(cellPos);


		// Cancels the cell's scheduled local push on device builds only, since the editor skips
		// it. The packet then asks the server to finish the build on this cell for free.
		if (TsPlatform.IsEditor == false)
			NrUtil.CancelLocalPush(cellPos);

		GS_TERRITORY_FREE_COMPLETE_REQ packet = new GS_TERRITORY_FREE_COMPLETE_REQ();
		packet.i32Cellpos = cellPos;
		packet.i32Building_Unique = buildingUnique;

		SendPacket.GetInstance().SendObject(ePACKET_ID.GS_TERRITORY_FREE_COMPLETE_REQ, packet);
	}

	/// <summary>
	/// Refreshes up to 5 work slots. Each slot holds a cell position, and slots with zero or below,
	/// or with invalid cell data, are skipped. A building still under construction gets a gauge, a
	/// hammer effect, a size-based smoke effect, a work image and either the free or the support
	/// button. A finished building has those effects removed and the completion or upgrade state
	/// shown.
	/// </summary>
	private void Show_Working()
	{
		for (int i = 0; i < 5; i++)
		{
			int cellPos = UserTerritroyManager.Get_TerritoryWork(i);
			if (cellPos > 0)
			{
				if (!IsValidCellData(cellPos)) continue;
				Protocol.Plugin.Define.Building building = Common_Building_Manager.Get_UserBuilding(cellPos);
				if (building != null)
				{
					if (!Plugin_Common.Is_End_Time(building.BuildingTime))
					{
						// Remaining time is taken in whole seconds from the building's tick
						// timestamp. It is compared later with the free-completion threshold.
						long nRemainTime = (long)Plugin_Common.Ticks_To_LossSecond(building.BuildingTime);

						// Lod bar
						Set_NomalGage(cellPos);

						// hammer effect
						Vector3 postion = Vector3.zero;
						// Any non-hammer effect on the cell, such as a collect or completion
						// effect, is destroyed first so that the hammer can replace it.
						if (m_beEffect[cellPos] != null &&
							!m_beEffect[cellPos].GetEffectKey().Contains("hammer"))
						{
							m_beEffect[cellPos].SetDestroyTime(0.0f);
							m_beEffect[cellPos] = null;
						}

						// A new hammer is made when the slot is empty or its underlying effect
						// object is gone. The smoke effect is added in the same step.
						if (m_beEffect[cellPos] == null ||
							m_beEffect[cellPos].GetEffect() == null)
						{
							m_beEffect[cellPos] = BaseEffectManager.GetInstance().CreateUnit(m_arrCellData[cellPos].m_btSelect.gameObject,
								m_arrCellData[cellPos].m_btSelect.gameObject, "Fx_hammer_ui", float.PositiveInfinity, postion);
							m_beEffect[cellPos].SetZoomRate(0.05f);
							m_beEffect[cellPos].SetLayer((int)TsLayer.EFFECT_LOW);

							// Smoke size depends on the cell size. A size-1 decoration gets the
							// medium smoke shifted (-54, +20), other size-1 buildings get the
							// large smoke, size 2 gets medium and size 3 gets small.
							// m_sdBD_UpgradeEffect keys by cell position, so each cell gets at
							// most one smoke.
							int size = Common_Building_Manager.Get_CellSize(cellPos);
							if (size == 1)
							{
								int bd_fucType = Common_Building_Manager.Get_Bulding_FucType(cellPos);
								switch ((eBUILDINGTYPE)bd_fucType)
								{
									case eBUILDINGTYPE.BT_DECORATION:
										if (!m_sdBD_UpgradeEffect.ContainsKey(cellPos))
										{
											Vector3 position = Vector3.zero;
											position.x -= 54;
											position.y += 20;
											BaseEffect effect =
												BaseEffectManager.GetInstance().CreateUnit(m_arrCellData[cellPos].m_dtBuildingIMG.gameObject,
																						   m_arrCellData[cellPos].m_dtBuildingIMG.gameObject,
																						   "fx_buildup_smoke_m", float.PositiveInfinity, position);
											effect.SetLayer((int)TsLayer.EFFECT_LOW);
											effect.SetZoomRate(0.1f);
											m_sdBD_UpgradeEffect.Add(cellPos, effect);
										}
										break;
									default:
										if (!m_sdBD_UpgradeEffect.ContainsKey(cellPos))
										{
											Vector3 position = Vector3.zero;
											BaseEffect effect =
												BaseEffectManager.GetInstance().CreateUnit(m_arrCellData[cellPos].m_dtBuildingIMG.gameObject,
																						   m_arrCellData[cellPos].m_dtBuildingIMG.gameObject,
																						   "fx_buildup_smoke_l", float.PositiveInfinity, position);
											effect.SetLayer((int)TsLayer.EFFECT_LOW);
											effect.SetZoomRate(0.1f);
											m_sdBD_UpgradeEffect.Add(cellPos, effect);
										}
										break;
								}

							}
							else if (size == 2)
							{
								if (!m_sdBD_UpgradeEffect.ContainsKey(cellPos))
								{
									Vector3 position = Vector3.zero;
									BaseEffect effect =
										BaseEffectManager.GetInstance().CreateUnit(m_arrCellData[cellPos].m_dtBuildingIMG.gameObject,
																				   m_arrCellData[cellPos].m_dtBuildingIMG.gameObject,
																				   "fx_buildup_smoke_m", float.PositiveInfinity, position);
									effect.SetLayer((int)TsLayer.EFFECT_LOW);
									effect.SetZoomRate(0.1f);
									m_sdBD_UpgradeEffect.Add(cellPos, effect);
								}
							}
							else if (size == 3)
							{
								if (!m_sdBD_UpgradeEffect.ContainsKey(cellPos))
								{
									Vector3 position = Vector3.zero;
									BaseEffect effect =
										BaseEffectManager.GetInstance().CreateUnit(m_arrCellData[cellPos].m_dtBuildingIMG.gameObject,
																				   m_arrCellData[cellPos].m_dtBuildingIMG.gameObject,
																				   "fx_buildup_smoke_s", float.PositiveInfinity, position);
									effect.SetLayer((int)TsLayer.EFFECT_LOW);
									effect.SetZoomRate(0.1f);
									m_sdBD_UpgradeEffect.Add(cellPos, effect);
								}
							}
						}

						// image change
						int fucType = Common_Building_Manager.Get_Bulding_FucType(cellPos);
						// Training and decoration buildings show their in-progress art on a
						// separate work image. Other types swap the main building image to the
						// working variant, given as the final 1.
						switch ((eBUILDINGTYPE)fucType)
						{
							case eBUILDINGTYPE.BT_TRAINING:
							case eBUILDINGTYPE.BT_DECORATION:
								m_arrCellData[cellPos].m_dtBDIMG_Work.gameObject.SetActive(true);
								BundleDownload(m_arrCellData[cellPos].m_dtBDIMG_Work, building.Building_Unique, building.Level, 1);
								break;

							default:
								BundleDownload(m_arrCellData[cellPos].m_dtBuildingIMG, building.Building_Unique, building.Level, 1);
								break;
						}

						// The instant-construct constant is multiplied by 60 so that it compares
						// with the remaining seconds, and free-construction buffs add to it. A
						// constant of 5 and a buff of 60 give 360, so 300 seconds remaining shows
						// the free button.
						long reTime = COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.SET_INSTANTLY_CONSTRUCT_TIME) * 60;
						reTime += (long)NrTSingleton<CharBuffManager>.Instance.GetBuffValueSum(0, (int)FUNCTION.eBUFF_FUNCTION_TYPE.FREE_CONSTRUCTION_TIME_REDUCE);


						// free button
						if (nRemainTime <= reTime)
						{
							// If a free-build wait is pending, it is started now that its button
							// exists.
							Set_FreeButton(cellPos);

							if (TerritoryFreeBuildWait.WaitFreeButton)
							{
								TerritoryFreeBuildWait.SetActiveStart();

							}
						}

						// support button
						else if (building.BuildingStatus == (int)eBUILDSTATUS.REQUEST)
						{
							// The guild support button appears only when the building is not yet
							// free-completable and its status is REQUEST.
							Show_GuildSupportButton(building, NEWGUILD.NewGuildDefine.eNEWGUILD_SUPPORT_TYPE.eNEWGUILD_ST_BUILDING_UPGRADE);
						}
					}
					else
					{
						/* 건축 완료 */
						if (building.BuildingStatus == (int)eBUILDSTATUS.DESTROY)
						{
							// A destroyed building has its image hidden and set to a transparent
							// texture, and its level panel hidden too.
							m_arrCellData[cellPos].m_dtBuildingIMG.gameObject.SetActive(false);
							m_arrCellData[cellPos].m_dtBuildingIMG.mainTexture = MonoBehaviour_Singleton<AtlasMgr>.Instance.GetTexture2D("Win_T_Transparant");
							m_arrCellData[cellPos].m_dtLvPanel.gameObject.SetActive(false);
						}

						// support button
						if (building.BuildingStatus == (int)eBUILDSTATUS.REQUEST)
						{
							// The REQUEST status here shows the upgrade button. Every other status
							// hides the free and guild-support buttons.
							Set_UpgradeButton(cellPos);
						}
						else
						{
							m_arrCellData[cellPos].m_btFreeUP.gameObject.SetActive(false);
							m_arrCellData[cellPos].m_BT_GuildSupportReq.gameObject.SetActive(false);
						}

						// Hides the button layer, then tears down the hammer and smoke effects
						// that belonged to the construction phase.
						SetShowLayer_SubDLG(cellPos, (int)eTerritory_LayerIndex.BUTTON, false);

						// hammer effect
						if (m_beEffect[cellPos] != null &&
							m_beEffect[cellPos].GetEffectKey() == "Fx_hammer_ui")
						{
							m_beEffect[cellPos].SetDestroyTime(0.0f);
							m_beEffect[cellPos] = null;
						}

						if (m_sdBD_UpgradeEffect.ContainsKey(cellPos))
						{
							m_sdBD_UpgradeEffect[cellPos].SetDestroyTime(0.0f);
							m_sdBD_UpgradeEffect.Remove(cellPos);
						}
						
						Vector3 position = Vector3.zero;
						// The completion effect is attached only if the free button is still
						// active after the steps above and the effect slot is empty.
						if (m_beEffect[cellPos] == null ||
							m_beEffect[cellPos].GetEffect() == null)
						{
							if (m_arrCellData[cellPos].m_btFreeUP.gameObject.activeSelf)
							{
								m_beEffect[cellPos] = BaseEffectManager.GetInstance().CreateUnit(m_arrCellData[cellPos].m_btFreeUP.gameObject,
                                    m_arrCellData[cellPos].m_btFreeUP.gameObject, "Fx_Completbuild_btn", float.PositiveInfinity, position);
								if (m_beEffect[cellPos] != null)
								{
									m_beEffect[cellPos].SetLayer((int)TsLayer.EFFECT_LOW);
									m_beEffect[cellPos].SetZoomRate(0.1f);
								}
							}
						}

						// For ADJUST status, the building switches back to its normal art, given
						// as the final 0, and any separate work image is hidden.
						if (building.BuildingStatus == (int)eBUILDSTATUS.ADJUST)
						{
							int fucType = Common_Building_Manager.Get_Bulding_FucType(cellPos);
							switch ((eBUILDINGTYPE)fucType)
							{
								case eBUILDINGTYPE.BT_TRAINING:
								case eBUILDINGTYPE.BT_DECORATION:
									m_arrCellData[cellPos].m_dtBDIMG_Work.gameObject.SetActive(false);
									BundleDownload(m_arrCellData[cellPos].m_dtBuildingIMG, building.Building_Unique, building.Level, 0);
									break;

								default:
									BundleDownload(m_arrCellData[cellPos].m_dtBuildingIMG, building.Building_Unique, building.Level, 0);
									break;
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Restores the finished building's normal image. For training and decoration it also hides the
	/// separate work image. Nothing happens if the cell has no user building.
	/// </summary>
	public void BuildingUpgradeComplete(int cellPos)
	{
		Protocol.Plugin.Define.Building building = Common_Building_Manager.Get_UserBuilding(cellPos);
		if (building != null)
		{
			int fucType = Common_Building_Manager.Get_Bulding_FucType(cellPos);
			switch ((eBUILDINGTYPE)fucType)
			{
				case eBUILDINGTYPE.BT_TRAINING:
				case eBUILDINGTYPE.BT_DECORATION:
					m_arrCellData[cellPos].m_dtBDIMG_Work.gameObject.SetActive(false);
					BundleDownload(m_arrCellData[cellPos].m_dtBuildingIMG, building.Building_Unique, building.Level, 0);
					break;

				default:
					BundleDownload(m_arrCellData[cellPos].m_dtBuildingIMG, building.Building_Unique, building.Level, 0);
					break;
			}
		}
	}

	

	/// <summary>
	/// Walks every territory cell and handles only buildings whose make type is 3. Once the last
	/// collect time has passed, the cell's collect button is shown, with click and drag-over
	/// collecting and press tracking the collect flag. A resource effect chosen from the produced
	/// item's resource type is attached to it. Before that time, the collect button is hidden and
	/// its effect removed.
	/// </summary>
	private void ShowCollectIcon()
	{
		int buildingUnique = 0, buildingLevel = 0, makeType = 0;
		for (int i = 0; i < Territory_Total_Manager.Get_Instance().Get_Territory_Cell_Count(); i++)
		{
			if (!IsValidCellData(i)) continue;

			buildingUnique = Common_Building_Manager.Get_UseBuildingUnique(i);
			buildingLevel = Common_Building_Manager.Get_Building_Level(i);

			makeType = Territory_Total_Manager.Get_Instance().Get_MakeType(buildingUnique, buildingLevel);
			if (makeType == 3)
			{
				if (Plugin_Common.Is_End_Time(Common_Building_Manager.Get_LastCollectTime(i)))
				{
					m_arrCellData[i].SetLayer(5, true);
					m_arrCellData[i].m_btCollection.gameObject.SetActive(true);
					m_arrCellData[i].m_btCollection.data = i;
					m_arrCellData[i].m_btCollection.Click = OnCollectButton;
				    m_arrCellData[i].m_btCollection.DragOver = OnCollectButton;
					m_arrCellData[i].m_btCollection.Press = ToggleCollectCheck;
					m_arrCellData[i].m_btCollection.Init_BgSprite("Com_I_Transparent");

					string fxEffect = string.Empty;

					long buildingType = Territory_Total_Manager.Get_Instance().Get_MakeIndex(buildingUnique, buildingLevel);
					// The make index is the item the building makes (as OnCollect reads it): its
					// resource type picks the effect.
					switch (Plugin_Common.get_resource_type(buildingType))
					{
						case (int)eRESOURCE_TYPE.eRESOURCE_RICE:
							fxEffect = "Fx_Rice_btn";
							break;
						case (int)eRESOURCE_TYPE.eRESOURCE_WOOD:
							fxEffect = "Fx_Wood_btn";
							break;
						case (int)eRESOURCE_TYPE.eRESOURCE_COPPER:
							fxEffect = "Fx_Copper_btn";
							break;
						case (int)eRESOURCE_TYPE.eRESOURCE_IRON:
							fxEffect = "Fx_Iron_btn";
							break;
					}

					Vector3 position = Vector3.zero;
					// Because && binds tighter than ||, the effect is created when the slot is
					// empty, or when the effect object is gone and no collection sends are
					// pending. Its scale follows the 2D UI root, and the button's collider is
					// enabled.
					if (m_beEffect[i] == null ||
						m_beEffect[i].GetEffect() == null && Common_Building_Manager.Get_CollectionSendListCount() == 0)
					{
						m_beEffect[i] = BaseEffectManager.GetInstance().CreateUnit(m_arrCellData[i].m_btCollection.gameObject,
							m_arrCellData[i].m_btCollection.gameObject, fxEffect, float.PositiveInfinity, position);
						Vector3 scale = MonoBehaviour_Singleton<UIMgr>.Instance.uiRoot2D.transform.localScale;
						m_beEffect[i].SetLocalScale(scale.x, scale.y, scale.z);
						m_beEffect[i].SetLayer((int)TsLayer.EFFECT_LOW);
						m_beEffect[i].SetZoomRate(0.1f);
						m_arrCellData[i].m_btCollection.gameObject.GetComponent<Collider>().enabled = true;
					}
				}
				else
				{
					// Effects already marked for destruction are cleared first.
					if (m_beEffect[i] != null &&
						m_beEffect[i].IsDestroyTime())
					{
						m_beEffect[i].SetDestroyTime(0.0f);
						m_beEffect[i] = null;
					}

					// Remaining button effects are removed except the build-complete one, which
					// belongs to the construction state.
					if (m_beEffect[i] != null &&
						m_beEffect[i].GetEffectKey().Contains("btn") &&
						m_beEffect[i].GetEffectKey() != "Fx_Completbuild_btn")
					{
						m_beEffect[i].SetDestroyTime(0.0f);
						m_beEffect[i] = null;
					}

					m_arrCellData[i].m_btCollection.gameObject.SetActive(false);
				}
			}
		}
	}

	void OnCollectButton(UITextButton obj)
	{
		OnCollect((int)obj.data);
	}

	void ToggleCollectCheck(UITextButton obj, bool flag)
	{
		// The press state is stored globally in UIManager as the collect check flag.
		UIManager.instance.CollectCheck = flag;
	}

	private void OnGoldUse_Building(UITextButton obj)
	{
		// Hides the build-time layer, then opens the territory message box for a build-time
		// shorten. The cell position is passed to both callback slots, and On_OK and On_NO act on
		// the result.
		int cellpos = (int)obj.data;
		if (m_arrCellData[cellpos] != null)
		{
			SetShowLayer_SubDLG(cellpos, (int)eTerritory_LayerIndex.BUILDING_TIME, false);
		}

		Territory_MessageBox_DLG tick = MonoBehaviour_Singleton<UIMgr>.Instance.Load<Territory_MessageBox_DLG>(G_ID.TERRITORY_MSGBOX);
		if (tick != null)
		{
			tick.Data_Init(On_OK, (int)obj.data, On_NO, null, (int)obj.data, eTerritoryMsgBox_Type.eBUILDING_TIME_SHORTEN);
			tick.container.Open<Territory_MessageBox_DLG>();
		}
	}

	private void OnGoldUse_Training(UITextButton obj)
	{
		// Works like the building variant but uses On_TrainingOK and the training-time shorten
		// message type.
		int cellpos = (int)obj.data;
		if (m_arrCellData[cellpos] != null)
		{
			SetShowLayer_SubDLG(cellpos, (int)eTerritory_LayerIndex.BUILDING_TIME, false);
		}

		Territory_MessageBox_DLG tick = MonoBehaviour_Singleton<UIMgr>.Instance.Load<Territory_MessageBox_DLG>(G_ID.TERRITORY_MSGBOX);
		if (tick != null)
		{
			tick.Data_Init(On_TrainingOK, (int)obj.data, On_NO, null, (int)obj.data, eTerritoryMsgBox_Type.eTRAINING_TIME_SHORTEN);
			tick.container.Open<Territory_MessageBox_DLG>();
		}
	}
	#endregion
}
