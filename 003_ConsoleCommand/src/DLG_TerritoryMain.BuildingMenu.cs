/*
 * Builds the territory screen's building menus and scenery: popup buttons per cell type, seasonal
 * background and tree bundles, ambient background effects, cloud tweens, camera clamping and
 * building image loading. SetBackGround requests bundles through the string BundleDownload
 * overload and then calls InitBackGroundEffect(true). InitBackGroundEffect keeps the effects it
 * creates in backGroundEffect so that a later call with false can remove them. Both BundleDownload
 * overloads turn a path into a platform bundle name and pass the texture to
 * BundleLoadManager.Load. Cells are addressed by index into m_arrCellData, which the menu,
 * empty-cell, expansion and button-visibility methods share.
 */
using System;
using ArabicSupport;
using PROTOCOL;
using Protocol.Plugin.Define;
using UnityEngine;
using UnityForms;

public partial class DLG_TerritoryMain : Form, IUpdateable, IDragInertiaPanel
{
	//건물 종류에 따라 메뉴를 설정해준다.
	private void SetSubMenu(CellControl cellData, int _cellType, int a_nCellpos)
	{
		// When no user building sits at a_nCellpos the method returns before the Clear below, so
		// the cell's buildingMenu_List keeps whatever it already held.
		var l_BuildingData = Common_Building_Manager.Get_UserBuilding(a_nCellpos);
		if (l_BuildingData == null)
		{
			return;
		}

		// Only cell type 9 reads this function type, to choose between the cure and the generic
		// building gold handler.
		int l_nFunctionType = Territory_Total_Manager.Get_Instance().Get_FunctionType(l_BuildingData.Building_Unique);
		TableText tableText = NrTSingleton<TableText>.Instance;

		// The list is reached through m_arrCellData rather than cellData, so
		// m_arrCellData[a_nCellpos] must be non-null here or this line throws.
		m_arrCellData[a_nCellpos].buildingMenu_List.Clear();
		// Cell types 4, 8, 13, 19 and 23 add no buttons, and a value outside 1 to 23 matches no
		// case, so the cleared list gets no new entries.
		switch (_cellType)
		{
		// Cell type 1 is the only case that offers the Buff button.
		case 1:
			cellData.AddMenuBtn(Protocol.Plugin.Define.eBuildingMenuType.Detail, OnDetailButton, a_nCellpos,
				tableText.GetTextByInterface("271"));
			cellData.AddMenuBtn(Protocol.Plugin.Define.eBuildingMenuType.GoldUse_Build, OnGoldUse_Building, a_nCellpos,
				tableText.GetTextByInterface("273"));
			cellData.AddMenuBtn(Protocol.Plugin.Define.eBuildingMenuType.ItemUse_Build, OnClickUseItem_TimeCut, a_nCellpos,
				tableText.GetTextByInterface("272"));
			cellData.AddMenuBtn(Protocol.Plugin.Define.eBuildingMenuType.Buff, OnClickBuffState, a_nCellpos,
				tableText.GetTextByInterface("145"));
			break;
		// Cases 2, 3 and 5 have the same five-button layout and differ only in the third entry:
		// Altar, GuildSupport or HallOfBattle.
		case 2:
			cellData.AddMenuBtn(Protocol.Plugin.Define.eBuildingMenuType.Detail, OnDetailButton, a_nCellpos,
				tableText.GetTextByInterface("271"));
			cellData.AddMenuBtn(Protocol.Plugin.Define.eBuildingMenuType.Upgrade, OnUpgradeButton, a_nCellpos,
				tableText.GetTextByInterface("145"));
			cellData.AddMenuBtn(Protocol.Plugin.Define.eBuildingMenuType.Altar, OnAltar, a_nCellpos,
				tableText.GetTextByInterface("26"));
			cellData.AddMenuBtn(Protocol.Plugin.Define.eBuildingMenuType.GoldUse_Build, OnGoldUse_Building, a_nCellpos,
				tableText.GetTextByInterface("273"));
			cellData.AddMenuBtn(Protocol.Plugin.Define.eBuildingMenuType.ItemUse_Build, OnClickUseItem_TimeCut, a_nCellpos,
				tableText.GetTextByInterface("272"));
			break;
		case 3:
			cellData.AddMenuBtn(Protocol.Plugin.Define.eBuildingMenuType.Detail, OnDetailButton, a_nCellpos,
				tableText.GetTextByInterface("271"));
			cellData.AddMenuBtn(Protocol.Plugin.Define.eBuildingMenuType.Upgrade, OnUpgradeButton, a_nCellpos,
				tableText.GetTextByInterface("145"));
			cellData.AddMenuBtn(Protocol.Plugin.Define.eBuildingMenuType.GuildSupport, OnGuildSupport, a_nCellpos,
				tableText.GetTextByInterface("3121"));
			cellData.AddMenuBtn(Protocol.Plugin.Define.eBuildingMenuType.GoldUse_Build, OnGoldUse_Building, a_nCellpos,
				tableText.GetTextByInterface("273"));
			cellData.AddMenuBtn(Protocol.Plugin.Define.eBuildingMenuType.ItemUse_Build, OnClickUseItem_TimeCut, a_nCellpos,
				tableText.GetTextByInterface("272"));
			break;
		case 4:
			break;
		case 5:
			cellData.AddMenuBtn(Protocol.Plugin.Define.eBuildingMenuType.Detail, OnDetailButton, a_nCellpos,
				tableText.GetTextByInterface("271"));
			cellData.AddMenuBtn(Protocol.Plugin.Define.eBuildingMenuType.Upgrade, OnUpgradeButton, a_nCellpos,
				tableText.GetTextByInterface("145"));
			cellData.AddMenuBtn(Protocol.Plugin.Define.eBuildingMenuType.HallOfBattle, OnClickHallOfBattle, a_nCellpos,
				tableText.GetTextByInterface("3121"));
			cellData.AddMenuBtn(Protocol.Plugin.Define.eBuildingMenuType.GoldUse_Build, OnGoldUse_Building, a_nCellpos,
				tableText.GetTextByInterface("273"));
			cellData.AddMenuBtn(Protocol.Plugin.Define.eBuildingMenuType.ItemUse_Build, OnClickUseItem_TimeCut, a_nCellpos,
				tableText.GetTextByInterface("272"));
			break;
		// The gold button depends on two timers. While BuildingTime has not ended it uses
		// OnGoldUse_Building. Once that has ended but LastCollectTime has not, it uses
		// OnGoldUse_Training. When both have ended no gold button is added, so the menu holds only
		// Detail and the item button. Cases 10, 14, 20, 21 and 22 repeat this pattern.
		case 6:
			cellData.AddMenuBtn(Protocol.Plugin.Define.eBuildingMenuType.Detail, OnDetailButton, a_nCellpos,
				tableText.GetTextByInterface("271"));
			if (false == Plugin_Common.Is_End_Time(l_BuildingData.BuildingTime))
			{
				cellData.AddMenuBtn(Protocol.Plugin.Define.eBuildingMenuType.GoldUse_Build, OnGoldUse_Building, a_nCellpos,
					tableText.GetTextByInterface("273"));
			}
			else if (false == Plugin_Common.Is_End_Time(l_BuildingData.LastCollectTime))
			{
				cellData.AddMenuBtn(Protocol.Plugin.Define.eBuildingMenuType.GoldUse_Build, OnGoldUse_Training, a_nCellpos,
					tableText.GetTextByInterface("273"));
			}


			cellData.AddMenuBtn(Protocol.Plugin.Define.eBuildingMenuType.ItemUse_Build, OnClickUseItem_TimeCut, a_nCellpos,
				tableText.GetTextByInterface("272"));
			break;
		// Cell type 7 has no Detail, gold or item buttons; its four entries lead to the gold
		// collection, daily reward, trade and exchange handlers.
		case 7:
			cellData.AddMenuBtn(Protocol.Plugin.Define.eBuildingMenuType.GetGold, OnShowGoldGet, a_nCellpos,
				tableText.GetTextByInterface("1548"));
			cellData.AddMenuBtn(Protocol.Plugin.Define.eBuildingMenuType.DailyEvent, OnShowDailyReward, a_nCellpos,
				tableText.GetTextByInterface("995"));
			cellData.AddMenuBtn(Protocol.Plugin.Define.eBuildingMenuType.Trade, OnShowTrade, a_nCellpos,
				tableText.GetTextByInterface("753"));
			cellData.AddMenuBtn(Protocol.Plugin.Define.eBuildingMenuType.ItemShop, OnClickExchange, a_nCellpos,
				tableText.GetTextByInterface("2984"));
			break;
		case 8:
			break;
		// Cell types 9, 12 and 15 put BarrackSet ahead of Detail.
		case 9:
			cellData.AddMenuBtn(Protocol.Plugin.Define.eBuildingMenuType.BarrackSet, OnGeneralSet, a_nCellpos,
				tableText.GetTextByInterface("124"));
			cellData.AddMenuBtn(Protocol.Plugin.Define.eBuildingMenuType.Detail, OnDetailButton, a_nCellpos,
				tableText.GetTextByInterface("271"));

			// A MAKEUP_HOSPITAL building sends its gold button to OnGoldUse_Cure; any other
			// building of this cell type uses OnGoldUse_Building.
			if (l_nFunctionType == (int)eBuildingFunction.MAKEUP_HOSPITAL)
			{
				cellData.AddMenuBtn(Protocol.Plugin.Define.eBuildingMenuType.GoldUse_Build, OnGoldUse_Cure, a_nCellpos,
					tableText.GetTextByInterface("273"));
			}
			else
			{
				cellData.AddMenuBtn(Protocol.Plugin.Define.eBuildingMenuType.GoldUse_Build, OnGoldUse_Building, a_nCellpos,
					tableText.GetTextByInterface("273"));
			}

			cellData.AddMenuBtn(Protocol.Plugin.Define.eBuildingMenuType.ItemUse_Build, OnClickUseItem_TimeCut, a_nCellpos,
				tableText.GetTextByInterface("272"));
			break;
		// Same timer-based gold choice as case 6, with an ArmySet button inserted after Detail.
		case 10:
			cellData.AddMenuBtn(Protocol.Plugin.Define.eBuildingMenuType.Detail, OnDetailButton, a_nCellpos,
				tableText.GetTextByInterface("271"));
			cellData.AddMenuBtn(Protocol.Plugin.Define.eBuildingMenuType.ArmySet, On_OpenSoldierInfoDLG, a_nCellpos,
				tableText.GetTextByInterface("225"));
			if (false == Plugin_Common.Is_End_Time(l_BuildingData.BuildingTime))
			{
				cellData.AddMenuBtn(Protocol.Plugin.Define.eBuildingMenuType.GoldUse_Build, OnGoldUse_Building, a_nCellpos,
					tableText.GetTextByInterface("273"));
			}
			else if (false == Plugin_Common.Is_End_Time(l_BuildingData.LastCollectTime))
			{
				cellData.AddMenuBtn(Protocol.Plugin.Define.eBuildingMenuType.GoldUse_Build, OnGoldUse_Training, a_nCellpos,
					tableText.GetTextByInterface("273"));
			}

			cellData.AddMenuBtn(Protocol.Plugin.Define.eBuildingMenuType.ItemUse_Build, OnClickUseItem_TimeCut, a_nCellpos,
				tableText.GetTextByInterface("272"));
			break;
		case 11:
			cellData.AddMenuBtn(Protocol.Plugin.Define.eBuildingMenuType.Detail, OnDetailButton, a_nCellpos,
				tableText.GetTextByInterface("271"));
			cellData.AddMenuBtn(Protocol.Plugin.Define.eBuildingMenuType.GoldUse_Build, OnGoldUse_Building, a_nCellpos,
				tableText.GetTextByInterface("273"));
			cellData.AddMenuBtn(Protocol.Plugin.Define.eBuildingMenuType.ItemUse_Build, OnClickUseItem_TimeCut, a_nCellpos,
				tableText.GetTextByInterface("272"));
			break;
		// Adds a CastleWall entry between Detail and the gold button; otherwise the layout matches
		// case 9's non-hospital branch.
		case 12:
			cellData.AddMenuBtn(Protocol.Plugin.Define.eBuildingMenuType.BarrackSet, OnGeneralSet, a_nCellpos,
				tableText.GetTextByInterface("124"));
			cellData.AddMenuBtn(Protocol.Plugin.Define.eBuildingMenuType.Detail, OnDetailButton, a_nCellpos,
				tableText.GetTextByInterface("271"));
			cellData.AddMenuBtn(Protocol.Plugin.Define.eBuildingMenuType.CastleWall, OnClickCastleWall, a_nCellpos,
				tableText.GetTextByInterface("1199"));
			cellData.AddMenuBtn(Protocol.Plugin.Define.eBuildingMenuType.GoldUse_Build, OnGoldUse_Building, a_nCellpos,
				tableText.GetTextByInterface("273"));
			cellData.AddMenuBtn(Protocol.Plugin.Define.eBuildingMenuType.ItemUse_Build, OnClickUseItem_TimeCut, a_nCellpos,
				tableText.GetTextByInterface("272"));
			break;
		case 13:
			break;
		case 14:
			cellData.AddMenuBtn(Protocol.Plugin.Define.eBuildingMenuType.Detail, OnDetailButton, a_nCellpos,
				tableText.GetTextByInterface("271"));
			if (false == Plugin_Common.Is_End_Time(l_BuildingData.BuildingTime))
			{
				cellData.AddMenuBtn(Protocol.Plugin.Define.eBuildingMenuType.GoldUse_Build, OnGoldUse_Building, a_nCellpos,
					tableText.GetTextByInterface("273"));
			}
			else if (false == Plugin_Common.Is_End_Time(l_BuildingData.LastCollectTime))
			{
				cellData.AddMenuBtn(Protocol.Plugin.Define.eBuildingMenuType.GoldUse_Build, OnGoldUse_Training, a_nCellpos,
					tableText.GetTextByInterface("273"));
			}

			cellData.AddMenuBtn(Protocol.Plugin.Define.eBuildingMenuType.ItemUse_Build, OnClickUseItem_TimeCut, a_nCellpos,
				tableText.GetTextByInterface("272"));
			break;
		case 15:
			// This entry uses the barrack-set type and label and opens the general-set handler, like
			// cell types 9 and 12.
			cellData.AddMenuBtn(Protocol.Plugin.Define.eBuildingMenuType.BarrackSet, OnGeneralSet, a_nCellpos,
				tableText.GetTextByInterface("124"));
			cellData.AddMenuBtn(Protocol.Plugin.Define.eBuildingMenuType.Detail, OnDetailButton, a_nCellpos,
				tableText.GetTextByInterface("271"));
			cellData.AddMenuBtn(Protocol.Plugin.Define.eBuildingMenuType.GoldUse_Build, OnGoldUse_Building, a_nCellpos,
				tableText.GetTextByInterface("273"));
			cellData.AddMenuBtn(Protocol.Plugin.Define.eBuildingMenuType.ItemUse_Build, OnClickUseItem_TimeCut, a_nCellpos,
				tableText.GetTextByInterface("272"));
			break;
		// The gold button here goes to OnGoldUse_Make instead of the building handler.
		case 16:
			cellData.AddMenuBtn(Protocol.Plugin.Define.eBuildingMenuType.Detail, OnDetailButton, a_nCellpos,
				tableText.GetTextByInterface("271"));
			cellData.AddMenuBtn(Protocol.Plugin.Define.eBuildingMenuType.GoldUse_Build, OnGoldUse_Make, a_nCellpos,
				tableText.GetTextByInterface("273"));
			cellData.AddMenuBtn(Protocol.Plugin.Define.eBuildingMenuType.ItemUse_Build, OnClickUseItem_TimeCut, a_nCellpos,
				tableText.GetTextByInterface("272"));
			break;
		// Adds an Expedition entry; the remaining buttons follow the common Detail, gold and item
		// layout.
		case 17:
			cellData.AddMenuBtn(Protocol.Plugin.Define.eBuildingMenuType.Detail, OnDetailButton, a_nCellpos,
				tableText.GetTextByInterface("271"));
			cellData.AddMenuBtn(Protocol.Plugin.Define.eBuildingMenuType.Expedition, OnExpedition, a_nCellpos,
				tableText.GetTextByInterface("693"));
			cellData.AddMenuBtn(Protocol.Plugin.Define.eBuildingMenuType.GoldUse_Build, OnGoldUse_Building, a_nCellpos,
				tableText.GetTextByInterface("273"));
			cellData.AddMenuBtn(Protocol.Plugin.Define.eBuildingMenuType.ItemUse_Build, OnClickUseItem_TimeCut, a_nCellpos,
				tableText.GetTextByInterface("272"));
			break;
		// The Development button opens OnClickResearch.
		case 18:
			cellData.AddMenuBtn(Protocol.Plugin.Define.eBuildingMenuType.Detail, OnDetailButton, a_nCellpos,
				tableText.GetTextByInterface("271"));
			cellData.AddMenuBtn(Protocol.Plugin.Define.eBuildingMenuType.Development, OnClickResearch, a_nCellpos,
				tableText.GetTextByInterface("1086"));
			cellData.AddMenuBtn(Protocol.Plugin.Define.eBuildingMenuType.GoldUse_Build, OnGoldUse_Building, a_nCellpos,
				tableText.GetTextByInterface("273"));
			cellData.AddMenuBtn(Protocol.Plugin.Define.eBuildingMenuType.ItemUse_Build, OnClickUseItem_TimeCut, a_nCellpos,
				tableText.GetTextByInterface("272"));
			break;
		case 19:
			break;
		case 20:
			cellData.AddMenuBtn(Protocol.Plugin.Define.eBuildingMenuType.Detail, OnDetailButton, a_nCellpos,
				tableText.GetTextByInterface("271"));
			if (false == Plugin_Common.Is_End_Time(l_BuildingData.BuildingTime))
			{
				cellData.AddMenuBtn(Protocol.Plugin.Define.eBuildingMenuType.GoldUse_Build, OnGoldUse_Building, a_nCellpos,
					tableText.GetTextByInterface("273"));
			}
			else if (false == Plugin_Common.Is_End_Time(l_BuildingData.LastCollectTime))
			{
				cellData.AddMenuBtn(Protocol.Plugin.Define.eBuildingMenuType.GoldUse_Build, OnGoldUse_Training, a_nCellpos,
					tableText.GetTextByInterface("273"));
			}

			cellData.AddMenuBtn(Protocol.Plugin.Define.eBuildingMenuType.ItemUse_Build, OnClickUseItem_TimeCut, a_nCellpos,
				tableText.GetTextByInterface("272"));
			break;
		case 21:
			cellData.AddMenuBtn(Protocol.Plugin.Define.eBuildingMenuType.Detail, OnDetailButton, a_nCellpos,
				tableText.GetTextByInterface("271"));
			if (false == Plugin_Common.Is_End_Time(l_BuildingData.BuildingTime))
			{
				cellData.AddMenuBtn(Protocol.Plugin.Define.eBuildingMenuType.GoldUse_Build, OnGoldUse_Building, a_nCellpos,
					tableText.GetTextByInterface("273"));
			}
			else if (false == Plugin_Common.Is_End_Time(l_BuildingData.LastCollectTime))
			{
				cellData.AddMenuBtn(Protocol.Plugin.Define.eBuildingMenuType.GoldUse_Build, OnGoldUse_Training, a_nCellpos,
					tableText.GetTextByInterface("273"));
			}

			cellData.AddMenuBtn(Protocol.Plugin.Define.eBuildingMenuType.ItemUse_Build, OnClickUseItem_TimeCut, a_nCellpos,
				tableText.GetTextByInterface("272"));
			break;
		case 22:
			cellData.AddMenuBtn(Protocol.Plugin.Define.eBuildingMenuType.Detail, OnDetailButton, a_nCellpos,
				tableText.GetTextByInterface("271"));
			if (false == Plugin_Common.Is_End_Time(l_BuildingData.BuildingTime))
			{
				cellData.AddMenuBtn(Protocol.Plugin.Define.eBuildingMenuType.GoldUse_Build, OnGoldUse_Building, a_nCellpos,
					tableText.GetTextByInterface("273"));
			}
			else if (false == Plugin_Common.Is_End_Time(l_BuildingData.LastCollectTime))
			{
				cellData.AddMenuBtn(Protocol.Plugin.Define.eBuildingMenuType.GoldUse_Build, OnGoldUse_Training, a_nCellpos,
					tableText.GetTextByInterface("273"));
			}

			cellData.AddMenuBtn(Protocol.Plugin.Define.eBuildingMenuType.ItemUse_Build, OnClickUseItem_TimeCut, a_nCellpos,
				tableText.GetTextByInterface("272"));
			break;
		case 23:

			break;
		}
	}

	//-----------------------------------------------------------------------------------
	private void SetBackGround()
	{
		string l_strPath = string.Empty;

		// The season path from SeasonManager selects the main background bundle under territory/.
		string l_strSeasonPath = NrTSingleton<SeasonManager>.Instance.GetSeasonPath();

		l_strPath = string.Format("territory/{0}", l_strSeasonPath);
		BundleDownload(m_dtBG, l_strPath);

		// Season 4 loads a second background layer into m_dtBG3 and lowers it by 14.5 units. The
		// shift is relative to its current local position, so each pass through this branch lowers
		// it again.
		if (4 == NrTSingleton<SeasonManager>.Instance.GetSeason())
		{
			l_strPath = string.Format("territory/{0}", "Winter2_BG");
			BundleDownload(m_dtBG3, l_strPath);

			Vector3 l_position = m_dtBG3.transform.localPosition;
			m_dtBG3.transform.localPosition = new Vector3(l_position.x, l_position.y - 14.5f);
		}

		Vector3 l_Offset = Vector3.zero;
		// The water effect has an infinite lifetime and is not added to backGroundEffect, so
		// InitBackGroundEffect(false) does not remove it.
		var l_baseEffect = BaseEffectManager.GetInstance()
			.CreateUnit(m_dtBG.gameObject, m_dtBG.gameObject, "fx_BG_water", float.PositiveInfinity, l_Offset);
		l_baseEffect.SetLayer((int)UnityDefine.TsLayer.TERRITORY);

		// Runs right after the bundle loads are requested. The effects attach to m_dtBG and the
		// other scene objects, not to the loaded textures.
		InitBackGroundEffect(true);

		//------------------------------------------------------------------------------
		// 제단 나무
		l_strPath = "territory/AltarTree";
		// The tree bundle gets the suffix _3 in season 4 and _0 otherwise, the same rule
		// BundleDownload applies to building images. For example, season 4 gives
		// territory/AltarTree_3.
		switch (NrTSingleton<SeasonManager>.Instance.GetSeason())
		{
		case 4:
			l_strPath = string.Format("{0}{1}", l_strPath, "_3");
			
			break;
		default:
			l_strPath = string.Format("{0}{1}", l_strPath, "_0");
			
			break;
		}
		BundleDownload(m_dtTree, l_strPath);
	}


	//------------------------------------------------------------------------------
	#region BackGroundEffect

	public void InitBackGroundEffect(bool active)
	{
		if (active)
		{
			// Effects are created only in the territory scene, only once the fire end time has
			// passed, and only while the list is empty. The empty check stops repeated calls from
			// stacking duplicate effects.
			if (Teldetec.Framework.Stage.Scene.CurScene == Teldetec.Framework.Stage.Scene.Type.TERRITORY
			    && false == (NrTSingleton<UserData>.Instance.CastleWall.GetFireEndTime() >= Plugin_Common.GetCurTime())
			    && backGroundEffect.Count == 0)
			{
				// Each source object is optional and a null one is skipped, so one pass adds
				// between zero and four effects to backGroundEffect.
				if (m_dt_Soldier_Walk_1 != null)
				{
					var l_baseEffect =
						BaseEffectManager.GetInstance()
							.CreateUnit(m_dt_Soldier_Walk_1.gameObject, "fx_soldier_walk", float.PositiveInfinity);
					// Walking-soldier effects are shrunk to 0.05 and put on EFFECT_LOW, half the
					// 0.1 scale used for the background fire.
					l_baseEffect.SetLocalScale(0.05f, 0.05f, 0.05f);
					l_baseEffect.SetLayer((int)UnityDefine.TsLayer.EFFECT_LOW);
					backGroundEffect.Add(l_baseEffect);
				}

				if (m_dt_Soldier_Walk_2 != null)
				{
					var l_baseEffect =
						BaseEffectManager.GetInstance()
							.CreateUnit(m_dt_Soldier_Walk_2.gameObject, "fx_soldier_walk", float.PositiveInfinity);
					l_baseEffect.SetLocalScale(0.05f, 0.05f, 0.05f);
					l_baseEffect.SetLayer((int)UnityDefine.TsLayer.EFFECT_LOW);
					backGroundEffect.Add(l_baseEffect);
				}

				if (m_dtAltar_Effect != null)
				{
					var l_baseEffect =
						BaseEffectManager.GetInstance()
							.CreateUnit(m_dtAltar_Effect.gameObject, "fx_Altar_fire", float.PositiveInfinity);
					l_baseEffect.SetLayer((int)UnityDefine.TsLayer.EFFECT_LOW);
					backGroundEffect.Add(l_baseEffect);
				}

				// The fire effect is parented to m_dtBG like the water effect from SetBackGround
				// but, unlike it, is tracked for removal.
				if (m_dtBG != null)
				{
					Vector3 l_offset = Vector3.zero;
					var l_baseEffect = BaseEffectManager.GetInstance()
						.CreateUnit(m_dtBG.gameObject, m_dtBG.gameObject, "fx_BG_fire_territory", float.PositiveInfinity,
							l_offset);
					l_baseEffect.SetLayer((int)UnityDefine.TsLayer.EFFECT_LOW);

					l_baseEffect.SetLocalScale(0.1f, 0.1f, 0.1f);
					backGroundEffect.Add(l_baseEffect);
				}
			}
		} //--- end if (active)
		else if (false == active)
		{
			// Removes every tracked effect and then empties the list. This also restores the
			// empty-list condition, so the next call with true can recreate the effects.
			for (int i = 0; i < backGroundEffect.Count; ++i)
			{
				BaseEffectManager.GetInstance().RemoveInstantEffect(backGroundEffect[i]);
			}
			backGroundEffect.Clear();
		} //--- end else if (false == active)
	} //--- end InitBackGroundEffect
	#endregion BackGroundEffect

	//------------------------------------------------------------------------------
	public void SetMovingCloud()
	{
		// When the cloud is at x >= 0 its target is shifted left by how much the cloud is wider
		// than the form. For example, x 0, cloud width 3000 and form width 1280 give a target of
		// -1720. Otherwise the target is 0.
		float l_moveTo = 0f;
		if (m_DT_Cloud.transform.localPosition.x >= 0f)
		{
			l_moveTo = m_DT_Cloud.transform.localPosition.x - (m_DT_Cloud.width - width);
		}
		else
		{
			l_moveTo = 0;
		}

		// A linear ping-pong loop moves the cloud back and forth indefinitely over 40 seconds per
		// leg; the second cloud uses 35 seconds.
		LeanTween.moveLocalX(m_DT_Cloud.gameObject, l_moveTo, 40f).setLoopPingPong().setEase(LeanTweenType.linear);

		if (m_DT_Cloud.transform.localPosition.x >= 0)
		{
			// The second cloud's target uses its own position and width with the same formula.
			l_moveTo = m_DT_Cloud2.transform.localPosition.x - (m_DT_Cloud2.width - width);
		}
		else
		{
			l_moveTo = 0;
		}

		LeanTween.moveLocalX(m_DT_Cloud2.gameObject, l_moveTo, 35f).setLoopPingPong().setEase(LeanTweenType.linear);
	}


	#region 건물조작

	/// <summary>
	/// Scans cells in index order and returns the first index whose cell exists, has the requested
	/// type, passes IsCellPosSeal and has no user building. Returns -1 when none qualifies, so
	/// callers must check before indexing with the result.
	/// </summary>
	public int GetEmptyCellPosByCellType(int cellType)
	{
		for (int i = 0; i < m_arrCellData.Length; ++i)
		{
			if (m_arrCellData[i] != null &&
			    m_arrCellData[i].m_i16CellType == cellType &&
			    Common_Building_Manager.IsCellPosSeal(i))
			{
				Building l_Building = Common_Building_Manager.Get_UserBuilding(i);
				if (l_Building == null)
				{
					return i;
				}
			}
		}
		return -1;
	}

	#endregion

	private void OnClickStoryMode(UITextButton obj)
	{
		// The story dialog is opened only when it is not already showing, but the click trigger
		// below fires in either case.
		if (!NrTSingleton<FormsManager>.Instance.IsShow(G_ID.DLG_StoryMode_Main))
		{
			MonoBehaviour_Singleton<UIMgr>.Instance.Open<StoryModeDlg>(G_ID.DLG_StoryMode_Main);
		}

		NrTSingleton<EventConditionHandler>.Instance.FormButtonClick.OnTrigger(G_ID.STORYMODE_DLG, "BT_BuildingBtn0");
	}

	private void OnClickPub(UITextButton obj)
	{
		// Opens the pub dialog without an is-showing check, unlike OnClickStoryMode.
		MonoBehaviour_Singleton<UIMgr>.Instance.Open<Pub_Dlg>(G_ID.PUB_DLG);
	}

	#region RegionCamera

	public Vector2 GetClampPosition(Vector2 sourcePosition)
	{
		// The bounds widen as the form is scaled down: minX = -3518 + width*(1 - scale) and maxY =
		// 1979 - height*(1 - scale). For example, width 1280 at scale 0.5 gives minX = -3518 + 640
		// = -2878. At scale 1 the ranges are -3518..0 for x and 0..1979 for y.
		Vector2 l_Size = new Vector2(width, height);

		float l_minX = -3518f + l_Size.x * (1 - container.formUI.transform.localScale.x);
		float l_maxX = 0;
		float l_minY = 0;
		float l_maxY = 1979f - l_Size.y * (1 - container.formUI.transform.localScale.x);

		// On 4:3 screens the y range is shifted by the top menu's local y position, while on 16:10
		// screens x and y are shifted by its x and y. When the menu is not open, the offset stays
		// 0 and the plain bounds apply.
		if (FrameSizeManager.Instance().Is4to3())
		{
			MainTop_Dlg l_Dlg = Hud_Dlg.GetMenu<MainTop_Dlg>(G_ID.MAINTOP_DLG);
			float tempY = 0;
			if (l_Dlg != null)
				tempY = l_Dlg.container.formUI.transform.localPosition.y;

			// On 4:3 only y moves with the top menu. For example, tempY 30 gives a y range of -30
			// to maxY-30, and x keeps its plain bounds.
			sourcePosition.x = Mathf.Clamp(sourcePosition.x, l_minX, l_maxX);
			sourcePosition.y = Mathf.Clamp(sourcePosition.y, l_minY - tempY, l_maxY - tempY);
		}
		else if (FrameSizeManager.Instance().Is16to10())
		{
			MainTop_Dlg l_Dlg = Hud_Dlg.GetMenu<MainTop_Dlg>(G_ID.MAINTOP_DLG);
			float tempX = 0;
			float tempY = 0;
			if (l_Dlg != null)
			{
				tempX = l_Dlg.container.formUI.transform.localPosition.x;
				tempY = l_Dlg.container.formUI.transform.localPosition.y;
			}

			// On 16:10, x is shifted by adding tempX while y subtracts tempY. For example, tempX
			// 50 and tempY 20 give x in minX+50..50 and y in -20..maxY-20.
			sourcePosition.y = Mathf.Clamp(sourcePosition.y, l_minY - tempY, l_maxY - tempY);
			sourcePosition.x = Mathf.Clamp(sourcePosition.x, l_minX + tempX, l_maxX + tempX);
		}
		else
		{
			// Any other aspect ratio uses the plain bounds with no top-menu offset.
			sourcePosition.x = Mathf.Clamp(sourcePosition.x, l_minX, l_maxX);
			sourcePosition.y = Mathf.Clamp(sourcePosition.y, l_minY, l_maxY);
		}

		return sourcePosition;
	}

	public void BundleDownload(UITexture a_dtBuildingIMG, int a_nBuildingKind, int a_nBuildingLevel, short a_i16State,
		bool visibleAfterLoad = true)
	{
		string l_strPath = string.Empty;

		string l_Path = string.Empty;

		// A state of 0 selects the still image path; any other state value selects the work image
		// path.
		if (a_i16State == 0) // 건설 중이 아니라면
		{
			l_Path =
				Territory_Total_Manager.Get_Instance()
					.Get_Building_ImagePath(a_nBuildingKind, a_nBuildingLevel);
		}
		else // 업그레이드 중이라면
		{
			l_Path =
				Territory_Total_Manager.Get_Instance()
					.Get_Building_WorkImagePath(a_nBuildingKind, a_nBuildingLevel);
		}

		// A table value of "0" or an empty path returns without loading, so the texture keeps its
		// current image.
		if (l_Path == "0" || l_Path == string.Empty)
		{
			return;
		}

		// The season suffix follows the same rule as the altar tree. For example, path P in season
		// 2 on Android becomes bundle/P_0_mobile_and.assetbundle.
		switch (NrTSingleton<SeasonManager>.Instance.GetSeason())
		{
		case 4:
			l_Path = string.Format("{0}{1}", l_Path, "_3");
			
			break;
		default:
			l_Path = string.Format("{0}{1}", l_Path, "_0");
			
			break;
		}

		// Every platform that is not Android, the editor included, gets the ios bundle name.
		if (TsPlatform.IsAndroid)
		{
			l_strPath = string.Format("bundle/{0}_mobile_and.assetbundle", l_Path);
		}
		else
		{
			l_strPath = string.Format("bundle/{0}_mobile_ios.assetbundle", l_Path);
		}

		BundleLoadManager.Load(a_dtBuildingIMG, l_strPath, this, visibleAfterLoad);
	}

	/// <summary>
	/// Takes a finished path with no season suffix, so callers such as SetBackGround add any suffix
	/// themselves. Only the exact value "0" stops the load, and the image is always made visible
	/// after loading.
	/// </summary>
	public void BundleDownload(UITexture a_dtBuildingIMG, string l_strPath)
	{
		string l_strBundlePath = string.Empty;

		string l_Path = l_strPath;

		if (l_Path == "0")
		{
			return;
		}

		if (TsPlatform.IsAndroid)
		{
			l_strBundlePath = string.Format("bundle/{0}_mobile_and.assetbundle", l_Path);
		}
		else
		{
			l_strBundlePath = string.Format("bundle/{0}_mobile_ios.assetbundle", l_Path);
		}

		BundleLoadManager.Load(a_dtBuildingIMG, l_strBundlePath, this, true);
	}

	#region 이펙트 관련 함수
	/// <summary>
	/// Download callback that expects obj to be the GameObject the effect attaches to. The cast
	/// throws if obj is another type, and a null obj or a missing main asset ends the callback
	/// early.
	/// </summary>
	private void _OnBuildingEffect(TsBundle.IDownloadedItem wItem, object obj)
	{
		GameObject l_dtBuilding = (GameObject)obj;
		if (l_dtBuilding == null)
			return;

		if (wItem.mainAsset == null)
		{
			TsLog.LogWarning("wItem.mainAsset is null -> Path = {0}", wItem.assetPath);
			return;
		}

		GameObject l_prefab = (wItem.mainAsset as GameObject);

		GameObject l_obj =
			(GameObject)
				UnityEngine.Object.Instantiate(l_prefab, Vector3.zero, Quaternion.identity);
		// Moves the instance and all of its children onto the GUI camera's UI layer so that it
		// renders with the territory UI.
		l_obj = NrTSingleton<FormsManager>.Instance.iCreater.SetAllChildLayer(l_obj, GUICamera.UILayer);

		// Object shading is applied only when running in the editor.
		if (TsPlatform.IsEditor)
			Plugin_Common.SetObjectShade(l_obj);

		// The instance sits at a fixed local offset of (70, -90, -17) and a scale of 0.1 relative
		// to the building object, whatever the building's size.
		Vector3 l_vec = Vector3.zero;
		l_vec.x = 70;
		l_vec.y = -90;
		l_vec.z = -17;

		l_obj.transform.parent = l_dtBuilding.transform;
		l_obj.transform.localPosition = l_vec;
		l_obj.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);

		// Set only after the prefab has been instantiated, since the instance is what stays in the
		// scene.
		wItem.unloadImmediate = true;
	}

	public void Show_ExpansionEffect(int a_nCellPos)
	{
		Vector3 l_Offset = Vector3.zero;
		// a_nCellPos indexes m_arrCellData directly, so it must name a filled cell. The effect is
		// not tracked anywhere and is never removed by this class.
		var l_baseEffect = BaseEffectManager.GetInstance().CreateUnit(m_arrCellData[a_nCellPos].m_dtBuildingIMG.gameObject,
			"Fx_Expansion", l_Offset);
		l_baseEffect.SetLayer((int)UnityDefine.TsLayer.EFFECT_LOW);
	}

	public void Set_SealOpenEffect(int a_nSealIndex)
	{
		// a_nSealIndex is 1-based: index 1 maps to m_btForestSeal[0], and 0 would throw an
		// IndexOutOfRangeException. The sound and the unlock animation play only when that seal
		// button exists.
		if (m_btForestSeal[a_nSealIndex - 1] != null)
		{
			TsAudioManager.Instance.AudioContainer.RequestAudioClip("UI_SFX", "DOMESTIC", "EXPANSION_CELL",
				NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
			m_btForestSeal[a_nSealIndex - 1].SetAnimation("fx_ui_unlock_open");
		}
	}

	public void Set_Altar_Effect()
	{
		// Reads the user building at cell 2. The altar effect is shown only once that building's
		// BuildingTime has ended. It is hidden while the timer runs or when no building exists,
		// and the activeSelf checks skip redundant SetActive calls.
		Building l_Data = Common_Building_Manager.Get_UserBuilding(2);
		if (m_dtAltar_Effect != null)
		{
			if (l_Data != null)
			{
				if (Plugin_Common.Is_End_Time(l_Data.BuildingTime) == true)
				{
					if (m_dtAltar_Effect.gameObject.activeSelf == false)
						m_dtAltar_Effect.gameObject.SetActive(true);
				}
				else if (Plugin_Common.Is_End_Time(l_Data.BuildingTime) == false)
				{
					if (m_dtAltar_Effect.gameObject.activeSelf == true)
						m_dtAltar_Effect.gameObject.SetActive(false);
				}
			}
			else
			{
				if (m_dtAltar_Effect.gameObject.activeSelf == true)
					m_dtAltar_Effect.gameObject.SetActive(false);
			}
		}
	}
	#endregion

	public void Building_Button_Visible(int a_nCellPos, bool a_bVisible)
	{
		// Only the cell entry is checked for null; m_btSelect must be assigned on every non-null
		// cell.
		if (m_arrCellData[a_nCellPos] != null)
			m_arrCellData[a_nCellPos].m_btSelect.gameObject.SetActive(a_bVisible);
	}


	#endregion

	public void DataPreSetting(int _presetData)
	{
		// Values of zero or below are ignored and leave any earlier preset unchanged; only a
		// positive value sets hasPresetData and stores the number.
		if (_presetData <= 0)
		{
			return;
		}

		hasPresetData = true;
		presetData = _presetData;
	}
}
