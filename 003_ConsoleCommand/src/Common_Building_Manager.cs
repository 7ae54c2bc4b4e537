/*
 * Keeps the client's cache of the player's territory buildings in a fixed 100-slot static array.
 * It turns actions on those buildings into server requests after local checks: build, upgrade,
 * demolish, harvest, train and upgrade soldiers, and cancel work. Each action reads prerequisites
 * and costs from Territory_Total_Manager and stock from Common_Item. It then sends a PROTOCOL
 * packet, or opens the buy-resource dialog with the shortfall. Incoming building data is written
 * back through Set_UserBuilding, Set_BuildingInfo_Reset, Set_Building_Status, CheckBuildingData
 * and SetAccelData, which also refresh DLG_TerritoryMain. Clear must run before the lookups that
 * read slots without a null test, and UpdateUserBuildingMaximumSoldierCount must run before
 * IsGetSoldier or IsDemolitionBarracks read its cached totals.
 */
using System;
using System.Collections.Generic;
using Protocol.Plugin.Define;
using UnityEngine;

/// <summary>
/// Static, so every caller shares one building cache until Clear resets it.
/// </summary>
public static class Common_Building_Manager
{
	/// <summary>
	/// Capacity of both slot arrays. Get_UserBuildingNum returns this capacity, not the number of
	/// live buildings.
	/// </summary>
	private const int TOTAL_BUILDING_MAX = 100;

	/// <summary>
	/// Slot array for buildings. Slots start null until Clear fills them with empty Building
	/// objects. A slot counts as live when its BuildingID is positive. Set_BuildingInfo_Delete
	/// zeroes a slot's fields in place instead of nulling it, and Add_UserBuilding reuses a slot
	/// only when both BuildingID and Building_Unique are 0.
	/// </summary>
	private static Building[] m_UserBuilding = new Building[TOTAL_BUILDING_MAX];

	/// <summary>
	/// Building uniques already recorded as first entered, and a null entry is a free slot.
	/// Duplicates are not filtered, and Clear leaves this array untouched.
	/// </summary>
	private static BUILDING_FIRSTENTER[] m_UserBuildingFirst = new BUILDING_FIRSTENTER[TOTAL_BUILDING_MAX];

	/// <summary>
	/// Cell positions queued for collection. Add_CollectionSendList keeps each position in it at
	/// most once.
	/// </summary>
	private static List<int> m_CollectionSendList = new List<int>();

	/// <summary>
	/// Save-max count of the building with unique 1700, cached by
	/// UpdateUserBuildingMaximumSoldierCount, or 0 if the player has none.
	/// </summary>
	private static int _nAssemblyMaximumSoldierCount;

	/// <summary>
	/// Sum of the save-max counts of all live buildings with unique 2000, cached by the same
	/// update.
	/// </summary>
	private static int _nBarracksMaximumSoldierCount;

	/// <summary>
	/// Assembly plus barracks capacity. IsGetSoldier and IsDemolitionBarracks read only this cached
	/// value, so it is stale until the update runs again after building changes.
	/// </summary>
	private static int _nTotalMaximumSoldierCount;

	/// <summary>
	/// Clear resets this to false. Setting it true is left to callers through the public setter.
	/// </summary>
	public static bool IsBuildLoaded { get; set; }

	/// <summary>
	/// Requests a new building of kind a_nBuildingUnique on an empty cell at level 1. It checks
	/// prerequisites first, then item costs. It then either sends GS_TERRITORY_ADD_BUILDING_REQ or
	/// opens the buy-resource dialog for purchasable shortfalls. Every failure path returns before
	/// anything is sent.
	/// </summary>
	public static void Building_Construction(int _CellPos, int a_nBuildingUnique, byte _NowBuild)
	{
		// A cell that already holds a live building ends the request with no message.
		if (Get_UserBuilding(_CellPos) != null)
		{
			return;
		}
		// Checks the up to four prerequisite slots for level 1. Is_Contain_Building treats an
		// index and level of 0 and 0 as met, so empty condition slots pass.
		for (int i = 0; i < 4; i++)
		{
			int conditionIdx = Territory_Total_Manager.Get_Instance().Get_Upgrade_Conditon_IDX(a_nBuildingUnique, 1, i);
			int conditionLevel = Territory_Total_Manager.Get_Instance().Get_Upgrade_Conditon_Level(a_nBuildingUnique, 1, i);
			if (!Is_Contain_Building(conditionIdx, conditionLevel))
			{
				string message = string.Empty;
				// Notify text 739 gets the missing building's kind name in its BDName parameter.
				string format = NrTSingleton<TableText>.Instance.GetText("Notify", "739");
				NrTSingleton<CTextParser>.Instance.ReplaceParam(ref message, new object[]
				{
					format,
					"BDName",
					Territory_Total_Manager.Get_Instance().Get_Building_Kind_Name(conditionIdx)
				});
				Main_UI_SystemMessage.ADDMessage(message, SYSTEM_MESSAGE_TYPE.MIDDLE_BLOCK_TYPE);
				// If the territory screen is open, ChallengeDlg is asked to build or focus the
				// player's highest-level building of the missing kind. The loop stops at the first
				// unmet prerequisite.
				DLG_TerritoryMain territoryMain = MonoBehaviour_Singleton<UIMgr>.Instance.Get<DLG_TerritoryMain>(G_ID.TERRITORY_MAIN_DLG, string.Empty);
				if (territoryMain != null)
				{
					int highLevelBuildingPos = territoryMain.GetHighLevelBuildingPos(conditionIdx);
					ChallengeDlg.HandleBuildOrFocusFunction(territoryMain, highLevelBuildingPos, conditionIdx, conditionIdx, "BT_Upgrade", false);
				}
				return;
			}
		}
		// Index j of these arrays lines up with requirement slot j. Slots without a shortfall stay
		// 0, and Set_BuyItem receives those zeros as they are.
		long[] buyItemUniques = new long[4];
		int[] buyItemCounts = new int[4];
		bool hasAllItems = true;
		for (int j = 0; j < 4; j++)
		{
			long itemUnique = Territory_Total_Manager.Get_Instance().Get_Need_ItemUnique(a_nBuildingUnique, 1, j);
			int itemCount = Territory_Total_Manager.Get_Instance().Get_Need_ItemCNT(a_nBuildingUnique, 1, j);
			// Requirement slots with a count of 0 are unused and skipped.
			if (itemCount > 0)
			{
				if (!Common_Item.IsItem(itemUnique, itemCount))
				{
					// Only these four item uniques can be bought through the resource dialog. A
					// shortfall of any other item stops the whole request with notify text 168,
					// even if resource shortfalls were already recorded in earlier slots.
					if (itemUnique == 600001L || itemUnique == 600011L || itemUnique == 600021L || itemUnique == 600031L)
					{
						buyItemUniques[j] = itemUnique;
						buyItemCounts[j] = Common_Item.GetItemNum(itemUnique) - itemCount;
						hasAllItems = false;
					}
					else
					{
						string message = string.Empty;
						string format = NrTSingleton<TableText>.Instance.GetText("Notify", "168");
						NrTSingleton<CTextParser>.Instance.ReplaceParam(ref message, new object[]
						{
							format,
							"targetname",
							Item_Total_Manager.Get_Instance().GetItemNameByItemID(itemUnique)
						});
						Main_UI_SystemMessage.ADDMessage(message, SYSTEM_MESSAGE_TYPE.BLOCK);
						return;
					}
				}
			}
		}
		// Nothing is short, so the request goes out with the cell, the kind and the _NowBuild flag
		// as given.
		if (hasAllItems)
		{
			PROTOCOL.GAME.GS_TERRITORY_ADD_BUILDING_REQ req = new PROTOCOL.GAME.GS_TERRITORY_ADD_BUILDING_REQ();
			req.i32Cellpos = _CellPos;
			req.i32Building_Unique = a_nBuildingUnique;
			req.ui8NowBuild = _NowBuild;
			PROTOCOL.SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_TERRITORY_ADD_BUILDING_REQ, req);
			return;
		}
		// At least one purchasable shortfall was found. Instead of sending, the buy-resource
		// dialog opens with all four slots, and Set_Tasking gets task code 50015 with the same
		// cell, unique and build flag.
		MsgBox_BuyResource_Dlg buyResourceDlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<MsgBox_BuyResource_Dlg>(G_ID.MSGBOX_BUYRESOURCE_DLG, string.Empty);
		if (buyResourceDlg != null)
		{
			buyResourceDlg.Set_BuyItem(buyItemUniques[0], buyItemCounts[0], buyItemUniques[1], buyItemCounts[1], buyItemUniques[2], buyItemCounts[2], buyItemUniques[3], buyItemCounts[3]);
			buyResourceDlg.Set_Tasking(50015, _CellPos, a_nBuildingUnique, _NowBuild, 0, 0, 0L, 0L, false);
		}
	}

	/// <summary>
	/// Upgrades the live building at _CellPos by one level along the same path as
	/// Building_Construction. It reads prerequisites and costs for Level + 1, and can lower each
	/// item cost by the working general's POL stat. The request sends the current level. When
	/// _NowUpgrade is 0 it also fires the BuildingUpgradeTry event.
	/// </summary>
	public static void Building_Extension(int _CellPos, byte _NowUpgrade, long a_lGeneralID)
	{
		Building building = Get_UserBuilding(_CellPos);
		// A next-building index of 0 means the table has no further level. Notify text 832 is
		// shown and nothing is sent.
		if (Territory_Total_Manager.Get_Instance().Get_NextBuilding_IDX(building.Building_Unique, building.Level) == 0L)
		{
			string message = NrTSingleton<TableText>.Instance.GetText("Notify", "832");
			Main_UI_SystemMessage.ADDMessage(message, SYSTEM_MESSAGE_TYPE.MIDDLE_BLOCK_TYPE);
			return;
		}
		for (int i = 0; i < 4; i++)
		{
			// Prerequisites are those of the level being reached, so a level-3 building is checked
			// against the level-4 conditions.
			int conditionIdx = Territory_Total_Manager.Get_Instance().Get_Upgrade_Conditon_IDX(building.Building_Unique, building.Level + 1, i);
			int conditionLevel = Territory_Total_Manager.Get_Instance().Get_Upgrade_Conditon_Level(building.Building_Unique, building.Level + 1, i);
			if (!Is_Contain_Building(conditionIdx, conditionLevel))
			{
				string message = string.Empty;
				string format = NrTSingleton<TableText>.Instance.GetText("Notify", "739");
				NrTSingleton<CTextParser>.Instance.ReplaceParam(ref message, new object[]
				{
					format,
					"BDName",
					Territory_Total_Manager.Get_Instance().Get_Building_Kind_Name(conditionIdx)
				});
				Main_UI_SystemMessage.ADDMessage(message, SYSTEM_MESSAGE_TYPE.MIDDLE_BLOCK_TYPE);
				DLG_TerritoryMain territoryMain = MonoBehaviour_Singleton<UIMgr>.Instance.Get<DLG_TerritoryMain>(G_ID.TERRITORY_MAIN_DLG, string.Empty);
				if (territoryMain != null)
				{
					int highLevelBuildingPos = territoryMain.GetHighLevelBuildingPos(conditionIdx);
					ChallengeDlg.HandleBuildOrFocusFunction(territoryMain, highLevelBuildingPos, conditionIdx, conditionIdx, "BT_Upgrade", false);
				}
				return;
			}
		}
		long[] buyItemUniques = new long[4];
		int[] buyItemCounts = new int[4];
		bool hasAllItems = true;
		for (int j = 0; j < 4; j++)
		{
			long itemUnique = Territory_Total_Manager.Get_Instance().Get_Need_ItemUnique(building.Building_Unique, building.Level + 1, j);
			int itemCount = Territory_Total_Manager.Get_Instance().Get_Need_ItemCNT(building.Building_Unique, building.Level + 1, j);
			if (itemCount > 0)
			{
				// The general's upgrade state and the threshold constant are read for each
				// requirement slot. When the state reaches the threshold, a POL-based rate lowers
				// this slot's cost before the stock check.
				int generalState = Common_General.GetGeneralStateForBuildigUpgrade(a_lGeneralID);
				int stateLimit = (int)COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.GENERAL_LESS10_TERRITORY_TIME);
				if (generalState >= stateLimit)
				{
					// If the general is not found, the cost stays unreduced.
					NrGeneral general = NrTSingleton<NrCharacterManager>.Instance.GetGeneral(a_lGeneralID);
					if (general != null)
					{
						// The stat rate is divided by 10000 and capped at the POL30 constant
						// divided by 100. A rate of 1500 gives 0.15, and a cap constant of 10
						// limits it to 0.10, so a cost of 1000 becomes (int)(1000 - 100) = 900.
						double reduceRate = NrTSingleton<GeneralStatValueManger>.Instance.Get_StatResourceRate(Protocol.Plugin.Define.eGeneralStatType.POL, (int)general.Get_POL(general.GetGrade(), 0)) / 10000f;
						if (reduceRate > COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.GENERAL_POL30_TERRITORY_TIMEMIN) / 100f)
						{
							reduceRate = COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.GENERAL_POL30_TERRITORY_TIMEMIN) / 100f;
						}
						itemCount = (int)(itemCount - itemCount * reduceRate);
					}
				}
				// The stock check uses the reduced count, so a discount can turn a shortfall into
				// enough.
				if (!Common_Item.IsItem(itemUnique, itemCount))
				{
					if (itemUnique == 600001L || itemUnique == 600011L || itemUnique == 600021L || itemUnique == 600031L)
					{
						buyItemUniques[j] = itemUnique;
						buyItemCounts[j] = Common_Item.GetItemNum(itemUnique) - itemCount;
						hasAllItems = false;
					}
					else
					{
						string message = string.Empty;
						string format = NrTSingleton<TableText>.Instance.GetText("Notify", "168");
						NrTSingleton<CTextParser>.Instance.ReplaceParam(ref message, new object[]
						{
							format,
							"targetname",
							Item_Total_Manager.Get_Instance().GetItemNameByItemID(itemUnique)
						});
						Main_UI_SystemMessage.ADDMessage(message, SYSTEM_MESSAGE_TYPE.BLOCK);
						return;
					}
				}
			}
		}
		if (hasAllItems)
		{
			// The request carries the current level, not Level + 1, along with the ID of the
			// general doing the work.
			PROTOCOL.GAME.GS_TERRITORY_BUILDING_UPGRADE_REQ req = new PROTOCOL.GAME.GS_TERRITORY_BUILDING_UPGRADE_REQ();
			req.i32Cellpos = _CellPos;
			req.ui8NowUpgrade = _NowUpgrade;
			req.i32Building_Unique = building.Building_Unique;
			req.i32BuildingLevel = building.Level;
			req.i64WorkGeneralID = a_lGeneralID;
			PROTOCOL.SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_TERRITORY_BUILDING_UPGRADE_REQ, req);
			// Once the request is sent, the cell's building buttons are hidden on the territory
			// screen if it is open.
			DLG_TerritoryMain territoryMain = MonoBehaviour_Singleton<UIMgr>.Instance.Get<DLG_TerritoryMain>(G_ID.TERRITORY_MAIN_DLG, string.Empty);
			if (territoryMain != null)
			{
				territoryMain.Building_Button_Visible(_CellPos, false);
			}
			// Only a request with _NowUpgrade of 0 reports BuildingUpgradeTry, passing the unique
			// and the level being reached.
			if (_NowUpgrade == 0)
			{
				NrTSingleton<EventConditionHandler>.Instance.BuildingUpgradeTry.Value.Set(building.Building_Unique, building.Level + 1);
				NrTSingleton<EventConditionHandler>.Instance.BuildingUpgradeTry.OnTrigger();
			}
		}
		else
		{
			// The dialog gets task code 50021, and the general ID is passed on so it goes with the
			// request.
			MsgBox_BuyResource_Dlg buyResourceDlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<MsgBox_BuyResource_Dlg>(G_ID.MSGBOX_BUYRESOURCE_DLG, string.Empty);
			if (buyResourceDlg != null)
			{
				buyResourceDlg.Set_BuyItem(buyItemUniques[0], buyItemCounts[0], buyItemUniques[1], buyItemCounts[1], buyItemUniques[2], buyItemCounts[2], buyItemUniques[3], buyItemCounts[3]);
				buyResourceDlg.Set_Tasking(50021, _CellPos, building.Building_Unique, _NowUpgrade, 0, 0, a_lGeneralID, 0L, false);
			}
		}
	}

	/// <summary>
	/// Asks the server to demolish the building at _CellPos after several local checks. Each check
	/// either returns silently or posts a notice, and the delete request goes out only if all pass.
	/// </summary>
	public static void Building_Demolish(int _CellPos, byte _NowDelete)
	{
		Building building = Get_UserBuilding(_CellPos);
		// Any non-zero status, meaning the building is in some state other than idle, returns with
		// no message.
		if (building.BuildingStatus != 0)
		{
			return;
		}
		// A building with a general assigned cannot be demolished, and notify text 2447 says so.
		if (0L < building.AssignGeneralID)
		{
			string message = string.Empty;
			message = NrTSingleton<TableText>.Instance.GetText("Notify", "2447");
			Main_UI_SystemMessage.ADDMessage(message, SYSTEM_MESSAGE_TYPE.MIDDLE_BLOCK_TYPE);
			return;
		}
		// A pending production, marked by a set Make_Unique or Make_Num, blocks demolition with a
		// fixed text message.
		if (0L < building.Make_Unique || 0 < building.Make_Num)
		{
			string message = string.Empty;
			message = string.Format("건물에 진행중인 작업이 있어 철거 할 수 없습니다.(임시)", new object[0]);
			Main_UI_SystemMessage.ADDMessage(message, SYSTEM_MESSAGE_TYPE.MIDDLE_BLOCK_TYPE);
			return;
		}
		// IsDelete returning 0 marks this building kind as not demolishable.
		if (Territory_Total_Manager.Get_Instance().IsDelete(building.Building_Unique) == 0)
		{
			string message = string.Empty;
			message = string.Format("철거 할 수 없는 건물입니다.(임시)", new object[0]);
			Main_UI_SystemMessage.ADDMessage(message, SYSTEM_MESSAGE_TYPE.MIDDLE_BLOCK_TYPE);
			return;
		}
		// For unique 2000, IsDemolitionBarracks checks that the capacity left without this level's
		// capacity still holds all current soldiers. It reads the cached total, so
		// UpdateUserBuildingMaximumSoldierCount must have run.
		if (building.Building_Unique == 2000 && !Common_Building_Manager.IsDemolitionBarracks(building.Level))
		{
			string message = string.Empty;
			message = NrTSingleton<TableText>.Instance.GetTextByNotify("2476");
			Main_UI_SystemMessage.ADDMessage(message, SYSTEM_MESSAGE_TYPE.MIDDLE_BLOCK_TYPE);
			return;
		}
		// The delete request identifies the building by BuildingID as well as by cell and unique.
		PROTOCOL.GAME.GS_TERRITORY_BUILDING_DELETE_REQ req = new PROTOCOL.GAME.GS_TERRITORY_BUILDING_DELETE_REQ();
		req.i64BuildingID = building.BuildingID;
		req.i32Cellpos = _CellPos;
		req.ui8NowDelete = _NowDelete;
		req.i32Building_Unique = building.Building_Unique;
		PROTOCOL.SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_TERRITORY_BUILDING_DELETE_REQ, req);
		DLG_TerritoryMain territoryMain = MonoBehaviour_Singleton<UIMgr>.Instance.Get<DLG_TerritoryMain>(G_ID.TERRITORY_MAIN_DLG, string.Empty);
		if (territoryMain != null)
		{
			territoryMain.Building_Button_Visible(_CellPos, false);
		}
	}

	/// <summary>
	/// Harvests the building at _CellPos, but only for buildings whose make type is 3 at their
	/// current level.
	/// </summary>
	public static void Building_Collection(int _CellPos)
	{
		Building building = Get_UserBuilding(_CellPos);
		int makeType = Territory_Total_Manager.Get_Instance().Get_MakeType(building.Building_Unique, building.Level);
		if (makeType == 3)
		{
			// The harvest request goes out only once LastCollectTime has run out according to
			// Plugin_Common.Is_End_Time. Before that, notify text 2417 is shown.
			if (Plugin_Common.Is_End_Time(building.LastCollectTime))
			{
				PROTOCOL.GAME.GS_TERRITORY_HARVEST_REQ req = new PROTOCOL.GAME.GS_TERRITORY_HARVEST_REQ();
				req.i32Cellpos = building.Cellpos;
				req.i32Building_Unique = building.Building_Unique;
				PROTOCOL.SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_TERRITORY_HARVEST_REQ, req);
			}
			else
			{
				string message = NrTSingleton<TableText>.Instance.GetText("Notify", "2417");
				Main_UI_SystemMessage.ADDMessage(message, SYSTEM_MESSAGE_TYPE.MIDDLE_BLOCK_TYPE);
			}
		}
		else
		{
			// Other make types get notify text 2440 and nothing is sent.
			Main_UI_SystemMessage.ADDMessage(NrTSingleton<TableText>.Instance.GetTextByNotify("2440"), SYSTEM_MESSAGE_TYPE.MIDDLE_BLOCK_TYPE);
		}
	}

	/// <summary>
	/// Starts training a_nNum soldiers of kind a_i32Kind at a_nCellPos with a working general. It
	/// checks the general, whether the kind is allowed for the building's unique and level, and a
	/// count limit. It then computes four resource costs and lowers them by function-type buffs and
	/// a capped general bonus. Finally it either sends GS_TERRITORY_CONSCRIPTION_START_REQ and
	/// schedules a local push for the end, or opens the buy-resource dialog with the shortfall.
	/// </summary>
	public static void Troops_Conscription(int a_nCellPos, int a_i32Kind, int a_nNum, byte _NowGetSol, long a_lGeneralID)
	{
		// A general ID of 0 means no general was chosen, and interface text 3100 is shown.
		if (a_lGeneralID == 0L)
		{
			string noGeneralText = NrTSingleton<TableText>.Instance.GetTextByInterface("3100");
			Main_UI_SystemMessage.ADDMessage(noGeneralText, SYSTEM_MESSAGE_TYPE.MIDDLE_BLOCK_TYPE);
			return;
		}
		Building building = Common_Building_Manager.Get_UserBuilding(a_nCellPos);
		int buildingUnique = building.Building_Unique;
		int buildingLevel = building.Level;
		// Base_Soldier_Manager decides whether this soldier kind can be made by this building
		// unique at this level. If not, interface text 1434 is shown.
		if (!Base_Soldier_Manager.Get_Instance().Is_MakeSol(a_i32Kind, buildingUnique, buildingLevel))
		{
			string cannotMakeText = NrTSingleton<TableText>.Instance.GetTextByInterface("1434");
			Main_UI_SystemMessage.ADDMessage(cannotMakeText, SYSTEM_MESSAGE_TYPE.MIDDLE_BLOCK_TYPE);
			return;
		}
		int maxNum = 0;
		// A request for zero soldiers returns silently.
		if (a_nNum == 0)
		{
			return;
		}
		int functionType = Territory_Total_Manager.Get_Instance().Get_FunctionType(building.Building_Unique);
		// Function type 3 derives its room from the building's make count minus traps already
		// held. Other types compare the request with Get_MaxTraining_Num, which sums over every
		// type 18 building, and stop with a notice if it is exceeded.
		if (functionType == 3)
		{
			int makeCount = Territory_Total_Manager.Get_Instance().Get_MakeCount(building.Building_Unique, building.Level);
			NrSoldierList soldierList = null;
			NrCharUser charUser = NrTSingleton<NrCharacterManager>.Instance.GetChar(1) as NrCharUser;
			if (charUser != null)
			{
				soldierList = charUser.GetPersonInfo().m_kSoldierList;
			}
			int trapCount = soldierList.GetTrapCount();
			if (makeCount - trapCount < maxNum)
			{
				maxNum = makeCount - trapCount;
			}
		}
		else
		{
			maxNum = Common_Building_Manager.Get_MaxTraining_Num(a_lGeneralID);
			if (maxNum < a_nNum)
			{
				string message = "훈련할 병사 수를 확인해 주세요.(임시)";
				Main_UI_SystemMessage.ADDMessage(message, SYSTEM_MESSAGE_TYPE.MIDDLE_BLOCK_TYPE);
				return;
			}
		}
		// The four item uniques are paired by index with the rice, wood, copper and iron needs
		// below, each multiplied by a_nNum. A need of 30 rice per soldier for 10 soldiers costs
		// 300.
		long[] resourceUniques = new long[4];
		resourceUniques[0] = 600001L;
		resourceUniques[1] = 600011L;
		resourceUniques[2] = 600021L;
		resourceUniques[3] = 600031L;
		int[] resourceCounts = new int[4];
		resourceCounts[0] = Base_Soldier_Manager.Get_Instance().Get_NeedRice(a_i32Kind) * a_nNum;
		resourceCounts[1] = Base_Soldier_Manager.Get_Instance().Get_NeedWood(a_i32Kind) * a_nNum;
		resourceCounts[2] = Base_Soldier_Manager.Get_Instance().Get_NeedCopper(a_i32Kind) * a_nNum;
		resourceCounts[3] = Base_Soldier_Manager.Get_Instance().Get_NeedIron(a_i32Kind) * a_nNum;
		// rate is overwritten for each resource. Each branch applies count - count * rate and
		// truncates to int. addStatType records which general bonus kind is used later. Function
		// types other than 3 to 7 keep full costs and stat type 0.
		float rate = 1f;
		Protocol.Plugin.Define.eGeneralAddStatType addStatType = (Protocol.Plugin.Define.eGeneralAddStatType)0;
		if (functionType == 3)
		{
			// Type 3 uses one global buff value for all four resources.
			rate = (float)NrTSingleton<CharBuffManager>.Instance.GetBuffValueMul(0.0, 0L, 18800);
			resourceCounts[0] = (int)((float)resourceCounts[0] - (float)resourceCounts[0] * rate);
			resourceCounts[1] = (int)((float)resourceCounts[1] - (float)resourceCounts[1] * rate);
			resourceCounts[2] = (int)((float)resourceCounts[2] - (float)resourceCounts[2] * rate);
			resourceCounts[3] = (int)((float)resourceCounts[3] - (float)resourceCounts[3] * rate);
			addStatType = Protocol.Plugin.Define.eGeneralAddStatType.AddBarrackResourceRate;
		}
		else if (functionType == 5)
		{
			// For types 5, 6, 7 and 4, each resource has its own buff id. That result is fed as
			// the starting value into a second GetBuffValueMul with an id shared by all four
			// resources of the type.
			rate = (float)NrTSingleton<CharBuffManager>.Instance.GetBuffValueMul(0.0, 0L, 26400);
			rate = (float)NrTSingleton<CharBuffManager>.Instance.GetBuffValueMul((double)rate, 0L, 39400);
			resourceCounts[0] = (int)((float)resourceCounts[0] - (float)resourceCounts[0] * rate);
			rate = (float)NrTSingleton<CharBuffManager>.Instance.GetBuffValueMul(0.0, 0L, 26600);
			rate = (float)NrTSingleton<CharBuffManager>.Instance.GetBuffValueMul((double)rate, 0L, 39400);
			resourceCounts[1] = (int)((float)resourceCounts[1] - (float)resourceCounts[1] * rate);
			rate = (float)NrTSingleton<CharBuffManager>.Instance.GetBuffValueMul(0.0, 0L, 26800);
			rate = (float)NrTSingleton<CharBuffManager>.Instance.GetBuffValueMul((double)rate, 0L, 39400);
			resourceCounts[2] = (int)((float)resourceCounts[2] - (float)resourceCounts[2] * rate);
			rate = (float)NrTSingleton<CharBuffManager>.Instance.GetBuffValueMul(0.0, 0L, 27000);
			rate = (float)NrTSingleton<CharBuffManager>.Instance.GetBuffValueMul((double)rate, 0L, 39400);
			resourceCounts[3] = (int)((float)resourceCounts[3] - (float)resourceCounts[3] * rate);
			addStatType = Protocol.Plugin.Define.eGeneralAddStatType.AddBarrackSpeedRate;
		}
		else if (functionType == 6)
		{
			rate = (float)NrTSingleton<CharBuffManager>.Instance.GetBuffValueMul(0.0, 0L, 27200);
			rate = (float)NrTSingleton<CharBuffManager>.Instance.GetBuffValueMul((double)rate, 0L, 39600);
			resourceCounts[0] = (int)((float)resourceCounts[0] - (float)resourceCounts[0] * rate);
			rate = (float)NrTSingleton<CharBuffManager>.Instance.GetBuffValueMul(0.0, 0L, 27400);
			rate = (float)NrTSingleton<CharBuffManager>.Instance.GetBuffValueMul((double)rate, 0L, 39600);
			resourceCounts[1] = (int)((float)resourceCounts[1] - (float)resourceCounts[1] * rate);
			rate = (float)NrTSingleton<CharBuffManager>.Instance.GetBuffValueMul(0.0, 0L, 27600);
			rate = (float)NrTSingleton<CharBuffManager>.Instance.GetBuffValueMul((double)rate, 0L, 39600);
			resourceCounts[2] = (int)((float)resourceCounts[2] - (float)resourceCounts[2] * rate);
			rate = (float)NrTSingleton<CharBuffManager>.Instance.GetBuffValueMul(0.0, 0L, 27800);
			rate = (float)NrTSingleton<CharBuffManager>.Instance.GetBuffValueMul((double)rate, 0L, 39600);
			resourceCounts[3] = (int)((float)resourceCounts[3] - (float)resourceCounts[3] * rate);
			addStatType = Protocol.Plugin.Define.eGeneralAddStatType.AddBarrackSpeedRate;
		}
		else if (functionType == 7)
		{
			rate = (float)NrTSingleton<CharBuffManager>.Instance.GetBuffValueMul(0.0, 0L, 28000);
			rate = (float)NrTSingleton<CharBuffManager>.Instance.GetBuffValueMul((double)rate, 0L, 39800);
			resourceCounts[0] = (int)((float)resourceCounts[0] - (float)resourceCounts[0] * rate);
			rate = (float)NrTSingleton<CharBuffManager>.Instance.GetBuffValueMul(0.0, 0L, 28200);
			rate = (float)NrTSingleton<CharBuffManager>.Instance.GetBuffValueMul((double)rate, 0L, 39800);
			resourceCounts[1] = (int)((float)resourceCounts[1] - (float)resourceCounts[1] * rate);
			rate = (float)NrTSingleton<CharBuffManager>.Instance.GetBuffValueMul(0.0, 0L, 28400);
			rate = (float)NrTSingleton<CharBuffManager>.Instance.GetBuffValueMul((double)rate, 0L, 39800);
			resourceCounts[2] = (int)((float)resourceCounts[2] - (float)resourceCounts[2] * rate);
			rate = (float)NrTSingleton<CharBuffManager>.Instance.GetBuffValueMul(0.0, 0L, 28600);
			rate = (float)NrTSingleton<CharBuffManager>.Instance.GetBuffValueMul((double)rate, 0L, 39800);
			resourceCounts[3] = (int)((float)resourceCounts[3] - (float)resourceCounts[3] * rate);
			addStatType = Protocol.Plugin.Define.eGeneralAddStatType.AddBarrackSpeedRate;
		}
		else if (functionType == 4)
		{
			rate = (float)NrTSingleton<CharBuffManager>.Instance.GetBuffValueMul(0.0, 0L, 28800);
			rate = (float)NrTSingleton<CharBuffManager>.Instance.GetBuffValueMul((double)rate, 0L, 40000);
			resourceCounts[0] = (int)((float)resourceCounts[0] - (float)resourceCounts[0] * rate);
			rate = (float)NrTSingleton<CharBuffManager>.Instance.GetBuffValueMul(0.0, 0L, 29000);
			rate = (float)NrTSingleton<CharBuffManager>.Instance.GetBuffValueMul((double)rate, 0L, 40000);
			resourceCounts[1] = (int)((float)resourceCounts[1] - (float)resourceCounts[1] * rate);
			rate = (float)NrTSingleton<CharBuffManager>.Instance.GetBuffValueMul(0.0, 0L, 29200);
			rate = (float)NrTSingleton<CharBuffManager>.Instance.GetBuffValueMul((double)rate, 0L, 40000);
			resourceCounts[2] = (int)((float)resourceCounts[2] - (float)resourceCounts[2] * rate);
			rate = (float)NrTSingleton<CharBuffManager>.Instance.GetBuffValueMul(0.0, 0L, 29400);
			rate = (float)NrTSingleton<CharBuffManager>.Instance.GetBuffValueMul((double)rate, 0L, 40000);
			resourceCounts[3] = (int)((float)resourceCounts[3] - (float)resourceCounts[3] * rate);
			addStatType = Protocol.Plugin.Define.eGeneralAddStatType.AddBarrackResourceRate;
		}
		// The general's territory stat is clamped to the GENERAL_10WINRATE_TERRITORY_TIME
		// constant. The extra reduction applies only when the stat reaches that constant after the
		// clamp, so a stat below it adds nothing.
		int generalStatForTerritory = Common_General.GetGeneralStatForTerritory(a_nCellPos, a_lGeneralID);
		if (generalStatForTerritory > (int)COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.GENERAL_10WINRATE_TERRITORY_TIME))
		{
			generalStatForTerritory = (int)COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.GENERAL_10WINRATE_TERRITORY_TIME);
		}
		if (generalStatForTerritory >= (int)COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.GENERAL_10WINRATE_TERRITORY_TIME))
		{
			// The add-stat value is divided by 10000 and capped at the TIMEMIN constant divided by
			// 100. With a value of 800 and a cap constant of 5, the rate is 0.08, capped to 0.05,
			// so a cost of 300 becomes 285.
			double generalRate = (double)Common_General.GetGeneralAddStatForResourceRate(addStatType, a_nCellPos, a_lGeneralID) / 10000.0;
			if (generalRate > COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.GENERAL_10WINRATE_TERRITORY_TIMEMIN) / 100f)
			{
				generalRate = COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.GENERAL_10WINRATE_TERRITORY_TIMEMIN) / 100f;
			}
			resourceCounts[0] = (int)(resourceCounts[0] - resourceCounts[0] * generalRate);
			resourceCounts[1] = (int)(resourceCounts[1] - resourceCounts[1] * generalRate);
			resourceCounts[2] = (int)(resourceCounts[2] - resourceCounts[2] * generalRate);
			resourceCounts[3] = (int)(resourceCounts[3] - resourceCounts[3] * generalRate);
		}
		long[] buyItemUniques = new long[4];
		int[] buyItemCounts = new int[4];
		bool hasAllItems = true;
		// Zero costs are skipped. For a shortfall, the buy count is need minus stock, so needing
		// 500 while holding 320 asks to buy 180.
		for (int i = 0; i < resourceCounts.Length; i++)
		{
			if (resourceCounts[i] != 0)
			{
				if (!Common_Item.IsItem(resourceUniques[i], resourceCounts[i]))
				{
					buyItemUniques[i] = resourceUniques[i];
					buyItemCounts[i] = resourceCounts[i] - Common_Item.GetItemNum(resourceUniques[i]);
					hasAllItems = false;
				}
			}
		}
		if (hasAllItems)
		{
			// The request sends the unreduced soldier count and the building's current unique and
			// level. The cost reductions above only steer the local stock check.
			PROTOCOL.GAME.GS_TERRITORY_CONSCRIPTION_START_REQ req = new PROTOCOL.GAME.GS_TERRITORY_CONSCRIPTION_START_REQ();
			req.i32Cellpos = a_nCellPos;
			req.i32Building_Unique = buildingUnique;
			req.i32Building_Level = buildingLevel;
			req.i32SolKind = a_i32Kind;
			req.i32Sol_Num = a_nNum;
			req.ui8NowGetSol = _NowGetSol;
			req.i64WorkGeneralID = a_lGeneralID;
			PROTOCOL.SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_TERRITORY_CONSCRIPTION_START_REQ, req);
			// The push notice is scheduled only for a normal start (_NowGetSol of 0), outside the
			// editor, with a positive total make time and the MakeEnd push option switched on.
			if (_NowGetSol == 0 && !TsPlatform.IsEditor)
			{
				if (Base_Soldier_Manager.Get_Instance().Get_MakeTime(a_i32Kind) * (long)a_nNum > 0L && System_Config_Dlg.IsSetPushFlag(System_Config_Dlg.PushOption.MakeEnd))
				{
					// Total time is the per-soldier make time times the count, so 60 per soldier
					// for 10 soldiers gives 600.
					long makeTime = Base_Soldier_Manager.Get_Instance().Get_MakeTime(a_i32Kind) * (long)a_nNum;
					long pushTime = 0L;
					// buffRate stays 1.0 for any weapon type not listed, which makes pushTime 0 at
					// the next step.
					double buffRate = 1.0;
					short weaponType = Base_Soldier_Manager.Get_Instance().Get_Sol_Weapon_type(a_i32Kind);
					// Each weapon type chains several GetBuffValueMul calls, some global (general
					// 0) and some for the working general, passing each result into the next.
					if (weaponType == 1)
					{
						buffRate = (double)NrTSingleton<CharBuffManager>.Instance.GetBuffValueMul(0.0, 0L, 19200);
						buffRate = (double)NrTSingleton<CharBuffManager>.Instance.GetBuffValueMul((double)buffRate, a_lGeneralID, 25600);
						buffRate = (double)NrTSingleton<CharBuffManager>.Instance.GetBuffValueMul((double)buffRate, 0L, 23400);
						buffRate = (double)NrTSingleton<CharBuffManager>.Instance.GetBuffValueMul((double)buffRate, a_lGeneralID, 23400);
					}
					else if (weaponType == 5)
					{
						buffRate = (double)NrTSingleton<CharBuffManager>.Instance.GetBuffValueMul(0.0, 0L, 19400);
						buffRate = (double)NrTSingleton<CharBuffManager>.Instance.GetBuffValueMul((double)buffRate, a_lGeneralID, 11000);
					}
					else if (weaponType == 2)
					{
						buffRate = (double)NrTSingleton<CharBuffManager>.Instance.GetBuffValueMul(0.0, 0L, 19800);
						buffRate = (double)NrTSingleton<CharBuffManager>.Instance.GetBuffValueMul((double)buffRate, a_lGeneralID, 25600);
						buffRate = (double)NrTSingleton<CharBuffManager>.Instance.GetBuffValueMul((double)buffRate, 0L, 23400);
						buffRate = (double)NrTSingleton<CharBuffManager>.Instance.GetBuffValueMul((double)buffRate, a_lGeneralID, 23400);
					}
					else if (weaponType == 3)
					{
						buffRate = (double)NrTSingleton<CharBuffManager>.Instance.GetBuffValueMul(0.0, 0L, 20200);
						buffRate = (double)NrTSingleton<CharBuffManager>.Instance.GetBuffValueMul((double)buffRate, a_lGeneralID, 25600);
						buffRate = (double)NrTSingleton<CharBuffManager>.Instance.GetBuffValueMul((double)buffRate, 0L, 23400);
						buffRate = (double)NrTSingleton<CharBuffManager>.Instance.GetBuffValueMul((double)buffRate, a_lGeneralID, 23400);
					}
					else if (weaponType == 4)
					{
						buffRate = (double)NrTSingleton<CharBuffManager>.Instance.GetBuffValueMul(0.0, 0L, 20600);
						buffRate = (double)NrTSingleton<CharBuffManager>.Instance.GetBuffValueMul((double)buffRate, a_lGeneralID, 10400);
						buffRate = (double)NrTSingleton<CharBuffManager>.Instance.GetBuffValueMul((double)buffRate, 0L, 23400);
						buffRate = (double)NrTSingleton<CharBuffManager>.Instance.GetBuffValueMul((double)buffRate, a_lGeneralID, 23400);
					}
					// makeTime 600 with buffRate 0.2 gives 600 - 120 = 480. A clamped general stat
					// of 10 then removes 10 percent: 480 - 48 = 432. A negative result is raised
					// to 0.
					pushTime = makeTime - (long)(makeTime * buffRate);
					buffRate = generalStatForTerritory / 100d;
					pushTime -= (long)(pushTime * buffRate);
					pushTime = (long)Mathf.Max(0f, (float)pushTime);
					// Function types 3 and 4 use interface text 3009 and the rest use 3008. Both
					// fill solname and solnum and pass the cell position as SendLocalPush's first
					// argument.
					if (functionType == 3 || functionType == 4)
					{
						string message = string.Empty;
						string pushFormat = NrTSingleton<TableText>.Instance.GetTextByInterface("3009");
						NrTSingleton<CTextParser>.Instance.ReplaceParam(ref message, new object[]
						{
							pushFormat,
							"solname",
							Base_Soldier_Manager.Get_Instance().Get_SolName(a_i32Kind),
							"solnum",
							a_nNum
						});
						NrUtil.SendLocalPush(a_nCellPos, pushTime, message);
					}
					else
					{
						string message = string.Empty;
						string pushFormat = NrTSingleton<TableText>.Instance.GetTextByInterface("3008");
						NrTSingleton<CTextParser>.Instance.ReplaceParam(ref message, new object[]
						{
							pushFormat,
							"solname",
							Base_Soldier_Manager.Get_Instance().Get_SolName(a_i32Kind),
							"solnum",
							a_nNum
						});
						NrUtil.SendLocalPush(a_nCellPos, pushTime, message);
					}
				}
			}
		}
		else
		{
			// The dialog gets task code 50023 with kind, count and general, so the same training
			// can be requested from there.
			MsgBox_BuyResource_Dlg buyResourceDlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<MsgBox_BuyResource_Dlg>(G_ID.MSGBOX_BUYRESOURCE_DLG, string.Empty);
			if (buyResourceDlg != null)
			{
				buyResourceDlg.Set_BuyItem(buyItemUniques[0], buyItemCounts[0], buyItemUniques[1], buyItemCounts[1], buyItemUniques[2], buyItemCounts[2], buyItemUniques[3], buyItemCounts[3]);
				buyResourceDlg.Set_Tasking(50023, a_nCellPos, building.Building_Unique, _NowGetSol, a_i32Kind, a_nNum, a_lGeneralID, 0L, false);
			}
		}
	}

	/// <summary>
	/// Collects finished soldiers from a building whose make type is 1, 2 or 5, and only once
	/// LastCollectTime has run out. Other make types do nothing and show no message.
	/// </summary>
	public static void Get_Soldier(int a_nCellPos)
	{
		Building building = Get_UserBuilding(a_nCellPos);
		int makeType = Territory_Total_Manager.Get_Instance().Get_MakeType(building.Building_Unique, building.Level);
		if (makeType == 1 || makeType == 2 || makeType == 5)
		{
			if (Plugin_Common.Is_End_Time(building.LastCollectTime))
			{
				PROTOCOL.GAME.GS_TERRITORY_GET_SOLDIER_REQ req = new PROTOCOL.GAME.GS_TERRITORY_GET_SOLDIER_REQ();
				req.i32Cellpos = building.Cellpos;
				req.i32Building_Unique = building.Building_Unique;
				PROTOCOL.SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_TERRITORY_GET_SOLDIER_REQ, req);
			}
			else
			{
				string message = NrTSingleton<TableText>.Instance.GetText("Notify", "2417");
				Main_UI_SystemMessage.ADDMessage(message, SYSTEM_MESSAGE_TYPE.MIDDLE_BLOCK_TYPE);
			}
		}
	}

	/// <summary>
	/// Starts upgrading soldiers of kind a_i32Kind into the next kind for the player's country at
	/// the building on a_nCellPos. Costs are those of the target kind times a_nUpgradeNum, lowered
	/// by the general's POL rate when the need-state threshold is met. The method then sends
	/// GS_TERRITORY_SOL_UPGRADE_START_REQ or opens the buy-resource dialog.
	/// </summary>
	public static void Soldier_Upgrade(int a_nCellPos, int a_i32Kind, int a_nNum, byte _NowGetSol, long a_lGeneralID, int a_nUpgradeNum)
	{
		// A general ID of 0 is refused with interface text 1388.
		if (a_lGeneralID == 0L)
		{
			string noGeneralText = NrTSingleton<TableText>.Instance.GetTextByInterface("1388");
			Main_UI_SystemMessage.ADDMessage(noGeneralText, SYSTEM_MESSAGE_TYPE.MIDDLE_BLOCK_TYPE);
			return;
		}
		// Fewer than 10 soldiers is refused with interface text 1458.
		if (a_nNum < 10)
		{
			string tooFewText = NrTSingleton<TableText>.Instance.GetTextByInterface("1458");
			Main_UI_SystemMessage.ADDMessage(tooFewText, SYSTEM_MESSAGE_TYPE.MIDDLE_BLOCK_TYPE);
			return;
		}
		Building building = Common_Building_Manager.Get_UserBuilding(a_nCellPos);
		int buildingUnique = building.Building_Unique;
		int buildingLevel = building.Level;
		// The building level needed comes from the upgrade table for the source kind.
		int needBuildingLevel = NrTSingleton<NrTableSoldierUpgradeManager>.Instance.GetBuildingLevel(a_i32Kind);
		if (building.Level < needBuildingLevel)
		{
			string levelMessage = "R Fail Not Enough BuildingLevel";
			Main_UI_SystemMessage.ADDMessage(levelMessage, SYSTEM_MESSAGE_TYPE.MIDDLE_BLOCK_TYPE);
		}
		// If character 1 is not an NrCharUser, the method stops without a message.
		NrCharUser charUser = NrTSingleton<NrCharacterManager>.Instance.GetChar(1) as NrCharUser;
		if (charUser == null)
		{
			return;
		}
		NrSoldierInfo soldierInfo = charUser.GetPersonInfo().m_kSoldierList.GetSoldierInfo(a_i32Kind);
		int solCount = soldierInfo.Sol_Cnt;
		if (solCount < a_nNum)
		{
			string countMessage = "R Fail Not Enough Soldier Count";
			Main_UI_SystemMessage.ADDMessage(countMessage, SYSTEM_MESSAGE_TYPE.MIDDLE_BLOCK_TYPE);
		}
		long[] resourceUniques = new long[4];
		resourceUniques[0] = 600001L;
		resourceUniques[1] = 600011L;
		resourceUniques[2] = 600021L;
		resourceUniques[3] = 600031L;
		int[] resourceCounts = new int[4];
		Protocol.Plugin.Define.eCOUNTRY country = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.COUNTRY;
		// The target kind depends on the player's country. A target tied to a country (non-zero)
		// other than the player's stops the request silently.
		int nNextKind = NrTSingleton<NrTableSoldierUpgradeManager>.Instance.GetNextSolKind(a_i32Kind, (int)country);
		int nextKindCountry = NrTSingleton<NrTableSoldierUpgradeManager>.Instance.Get_Country(nNextKind);
		if (nextKindCountry != 0)
		{
			if ((int)NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.COUNTRY != nextKindCountry)
			{
				return;
			}
		}
		// Costs come from the target kind and scale by a_nUpgradeNum, while the request below
		// sends a_nNum as the soldier count.
		resourceCounts[0] = NrTSingleton<NrTableSoldierUpgradeManager>.Instance.Get_NeedRice(nNextKind) * a_nUpgradeNum;
		resourceCounts[1] = NrTSingleton<NrTableSoldierUpgradeManager>.Instance.Get_NeedWood(nNextKind) * a_nUpgradeNum;
		resourceCounts[2] = NrTSingleton<NrTableSoldierUpgradeManager>.Instance.Get_NeedCopper(nNextKind) * a_nUpgradeNum;
		resourceCounts[3] = NrTSingleton<NrTableSoldierUpgradeManager>.Instance.Get_NeedIron(nNextKind) * a_nUpgradeNum;
		// Get_Sol Upgrade_Needstate2 is compared with the same threshold constant
		// Building_Extension uses. One POL rate, capped the same way, then lowers all four costs.
		float needState = Common_General.Get_SolUpgrade_Needstate2(a_lGeneralID, nNextKind);
		if (needState >= COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.GENERAL_LESS10_TERRITORY_TIME))
		{
			NrGeneral general = NrTSingleton<NrCharacterManager>.Instance.GetGeneral(a_lGeneralID);
			if (general != null)
			{
				double reduceRate = NrTSingleton<GeneralStatValueManger>.Instance.Get_StatResourceRate(Protocol.Plugin.Define.eGeneralStatType.POL, (int)general.Get_POL(general.GetGrade(), 0)) / 10000f;
				if (reduceRate > COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.GENERAL_POL30_TERRITORY_TIMEMIN) / 100f)
				{
					reduceRate = COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.GENERAL_POL30_TERRITORY_TIMEMIN) / 100f;
				}
				resourceCounts[0] = (int)(resourceCounts[0] - resourceCounts[0] * reduceRate);
				resourceCounts[1] = (int)(resourceCounts[1] - resourceCounts[1] * reduceRate);
				resourceCounts[2] = (int)(resourceCounts[2] - resourceCounts[2] * reduceRate);
				resourceCounts[3] = (int)(resourceCounts[3] - resourceCounts[3] * reduceRate);
			}
		}
		long[] buyItemUniques = new long[4];
		int[] buyItemCounts = new int[4];
		bool hasAllItems = true;
		for (int i = 0; i < resourceCounts.Length; i++)
		{
			if (resourceCounts[i] != 0)
			{
				if (!Common_Item.IsItem(resourceUniques[i], resourceCounts[i]))
				{
					buyItemUniques[i] = resourceUniques[i];
					// The buy count for each short slot is stock minus need, handed to Set_BuyItem
					// as computed.
					buyItemCounts[i] = Common_Item.GetItemNum(resourceUniques[i]) - resourceCounts[i];
					hasAllItems = false;
				}
			}
		}
		if (hasAllItems)
		{
			PROTOCOL.GAME.GS_TERRITORY_SOL_UPGRADE_START_REQ req = new PROTOCOL.GAME.GS_TERRITORY_SOL_UPGRADE_START_REQ();
			req.i32Cellpos = a_nCellPos;
			req.i32Building_Unique = buildingUnique;
			req.i32Building_Level = buildingLevel;
			req.i32SolKind = a_i32Kind;
			req.i32Sol_Num = a_nNum;
			req.ui8NowGetSol = _NowGetSol;
			req.i64WorkGeneralID = a_lGeneralID;
			PROTOCOL.SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_TERRITORY_SOL_UPGRADE_START_REQ, req);
		}
		else
		{
			// The dialog gets task code 50042 with kind, count and general.
			MsgBox_BuyResource_Dlg buyResourceDlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<MsgBox_BuyResource_Dlg>(G_ID.MSGBOX_BUYRESOURCE_DLG, string.Empty);
			if (buyResourceDlg != null)
			{
				buyResourceDlg.Set_BuyItem(buyItemUniques[0], buyItemCounts[0], buyItemUniques[1], buyItemCounts[1], buyItemUniques[2], buyItemCounts[2], buyItemUniques[3], buyItemCounts[3]);
				buyResourceDlg.Set_Tasking(50042, a_nCellPos, building.Building_Unique, _NowGetSol, a_i32Kind, a_nNum, a_lGeneralID, 0L, false);
			}
		}
	}

	/// <summary>
	/// Opens the time-reward item dialog and fills it from Time_RewardManager. Items whose area is
	/// PIECE go through the piece setter, and all others go through the normal item setter.
	/// </summary>
	public static void Get_TimeReward(int a_nCellPos)
	{
		DLG_MsgBox_GetItem getItemDlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<DLG_MsgBox_GetItem>(G_ID.DLG_TIME_REWARD_GETITEM, string.Empty);
		if (Plugin_Item.Get_Item_Area(Time_RewardManager.GetRewardItemUnique()) == Plugin_Item.E_ITEM_AREA.PIECE)
		{
			getItemDlg.Set_PieceItemInfo(Time_RewardManager.GetRewardItemUnique(), Time_RewardManager.GetRewardItemNum());
		}
		else
		{
			getItemDlg.Set_ItemInfo(Time_RewardManager.GetRewardItemUnique(), Time_RewardManager.GetRewardItemNum());
		}
	}

	/// <summary>
	/// Sends a forge piece add request for ForgeManager's current work index.
	/// </summary>
	public static void Get_Forge(int a_nCellPos)
	{
		PROTOCOL.GS_CHAR_FORGE_PIECE_ADD_REQ req = new PROTOCOL.GS_CHAR_FORGE_PIECE_ADD_REQ();
		req.workIndex = ForgeManager.GetWorkIndex();
		PROTOCOL.SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_CHAR_FORGE_PIECE_ADD_REQ, req);
	}

	/// <summary>
	/// Asks to change the general on the building at the cell. The cached AssignGeneralID goes as
	/// the previous general and a_lGeneralID as the new one. The cache itself is not changed here.
	/// </summary>
	public static void Set_Buiding_General(int a_nCellPos, long a_lGeneralID)
	{
		Building building = Get_UserBuilding(a_nCellPos);
		int buildingUnique = Get_UseBuildingUnique(a_nCellPos);
		PROTOCOL.GAME.GS_TERRITORY_BUILDING_GENERAL_SET_REQ req = new PROTOCOL.GAME.GS_TERRITORY_BUILDING_GENERAL_SET_REQ();
		req.i32CellPos = a_nCellPos;
		req.i32Building_Unique = buildingUnique;
		req.i64GeneralID_Before = building.AssignGeneralID;
		req.i64GeneralID_After = a_lGeneralID;
		PROTOCOL.SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_TERRITORY_BUILDING_GENERAL_SET_REQ, req);
	}

	public static void Get_SupportMoney()
	{
	}

	/// <summary>
	/// Buys a defence object of unique a_lBuildingUnique for building a_lBuildingID. The unique
	/// must be known to Building_Government_Manager, the building level must reach its required
	/// government level, and the player's money must cover the price. Each failing check shows its
	/// own notice.
	/// </summary>
	public static void Buy_DefenceObject(long a_lBuildingID, long a_lBuildingUnique)
	{
		if (!Building_Government_Manager.Get_Instance().Contain(a_lBuildingUnique))
		{
			Main_UI_SystemMessage.ADDMessage("건물을 다시 확인해 주시요(임시)", SYSTEM_MESSAGE_TYPE.MIDDLE_BLOCK_TYPE);
			return;
		}
		// Get_Building_Level is called with a long here, so the BuildingID overload runs, not the
		// cell position one.
		if (Common_Building_Manager.Get_Building_Level(a_lBuildingID) < Building_Government_Manager.Get_Instance().Get_GovernmonetLevel(a_lBuildingUnique))
		{
			Main_UI_SystemMessage.ADDMessage(NrTSingleton<TableText>.Instance.GetTextByNotify("2439"), SYSTEM_MESSAGE_TYPE.MIDDLE_BLOCK_TYPE);
			return;
		}
		if (NrTSingleton<NrCharacterManager>.Instance.Get_Money() < Building_Government_Manager.Get_Instance().Get_BuyPrice(a_lBuildingUnique))
		{
			string message = NrTSingleton<TableText>.Instance.GetText("Notify", "2426");
			Main_UI_SystemMessage.ADDMessage(message, SYSTEM_MESSAGE_TYPE.BLOCK);
			return;
		}
		PROTOCOL.GAME.GS_TERRITORY_DEFENCE_BUY_REQ req = new PROTOCOL.GAME.GS_TERRITORY_DEFENCE_BUY_REQ();
		// The request is tagged with the user's territory ID from UserTerritroyManager.
		req.i64TerritoryID = UserTerritroyManager.Get_UserTID();
		req.i64BuildingID = a_lBuildingID;
		req.i64AddBuilding_Unique = a_lBuildingUnique;
		PROTOCOL.SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_TERRITORY_DEFENCE_BUY_REQ, req);
	}

	/// <summary>
	/// Places a building into the first slot whose BuildingID and Building_Unique are both 0,
	/// through Set_UserBuilding. That call replaces a slot that already has the same BuildingID
	/// instead. With every slot taken, the building is dropped. Slots are read without a null test,
	/// so Clear must have run.
	/// </summary>
	public static void Add_UserBuilding(Building _Building)
	{
		for (int i = 0; i < Common_Building_Manager.m_UserBuilding.Length; i++)
		{
			if (Common_Building_Manager.m_UserBuilding[i].BuildingID == 0L && Common_Building_Manager.m_UserBuilding[i].Building_Unique == 0)
			{
				Common_Building_Manager.Set_UserBuilding(i, _Building);
				break;
			}
		}
	}

	/// <summary>
	/// Returns the first non-null slot with this unique without checking BuildingID. With unique 0
	/// it can therefore return an empty slot.
	/// </summary>
	public static Building Get_UserBuilding_byUnique(long _BuildingUnique)
	{
		Building[] userBuilding = Common_Building_Manager.m_UserBuilding;
		for (int i = 0; i < userBuilding.Length; i++)
		{
			Building building = userBuilding[i];
			if (building != null && building.Building_Unique == _BuildingUnique)
			{
				return building;
			}
		}
		return null;
	}

	/// <summary>
	/// Counts buildings of the unique at or above _Lowerlevel. Buildings at levels 2, 4 and 5 with
	/// _Lowerlevel 4 give 2.
	/// </summary>
	public static int Get_UserBuildingNum_byUnique_N_LowerLevel(long _BuildingUnique, int _Lowerlevel)
	{
		int count = 0;
		Building[] userBuilding = Common_Building_Manager.m_UserBuilding;
		for (int i = 0; i < userBuilding.Length; i++)
		{
			Building building = userBuilding[i];
			if (building != null && building.Building_Unique == _BuildingUnique && building.Level >= _Lowerlevel)
			{
				count++;
			}
		}
		return count;
	}

	/// <summary>
	/// Returns the BuildingID of the first slot with this unique, or 0 if none.
	/// </summary>
	public static long Get_UserBuildingID_byUnique(long _BuildingUnique)
	{
		Building[] userBuilding = Common_Building_Manager.m_UserBuilding;
		for (int i = 0; i < userBuilding.Length; i++)
		{
			Building building = userBuilding[i];
			if (building != null && building.Building_Unique == _BuildingUnique)
			{
				return building.BuildingID;
			}
		}
		return 0L;
	}

	/// <summary>
	/// Records a first-entered unique in the first null slot. Only buildingUnique is copied into a
	/// new object, and a full array drops it silently.
	/// </summary>
	public static void Add_UserFirstBuilding(BUILDING_FIRSTENTER building)
	{
		for (int i = 0; i < Common_Building_Manager.m_UserBuildingFirst.Length; i++)
		{
			if (Common_Building_Manager.m_UserBuildingFirst[i] == null)
			{
				Common_Building_Manager.m_UserBuildingFirst[i] = new BUILDING_FIRSTENTER();
				Common_Building_Manager.m_UserBuildingFirst[i].buildingUnique = building.buildingUnique;
				break;
			}
		}
	}

	/// <summary>
	/// Same as the overload above, but takes the unique directly.
	/// </summary>
	public static void Add_UserFirstBuilding(int buildingUnique)
	{
		for (int i = 0; i < Common_Building_Manager.m_UserBuildingFirst.Length; i++)
		{
			if (Common_Building_Manager.m_UserBuildingFirst[i] == null)
			{
				Common_Building_Manager.m_UserBuildingFirst[i] = new BUILDING_FIRSTENTER();
				Common_Building_Manager.m_UserBuildingFirst[i].buildingUnique = buildingUnique;
				break;
			}
		}
	}

	/// <summary>
	/// Sends the first-enter request for the kind of building at the cell. An empty cell does
	/// nothing.
	/// </summary>
	public static void Check_FirstBuildingEnter(int cellPos)
	{
		Building building = Get_UserBuilding(cellPos);
		if (building == null)
		{
			return;
		}
		Common_Building_Manager.User_FirstBuildingEnter_Req(building.Building_Unique);
	}

	/// <summary>
	/// Sends the first-enter request only for a unique not yet recorded. It does not record the
	/// unique itself, so calls repeat the request until Add_UserFirstBuilding stores it.
	/// </summary>
	public static void User_FirstBuildingEnter_Req(int buildingUnique)
	{
		if (Common_Building_Manager.Is_FirstBuilding(buildingUnique))
		{
			return;
		}
		PROTOCOL.GAME.GS_TERRITORY_BUILDING_FIRSTENTER_REQ req = new PROTOCOL.GAME.GS_TERRITORY_BUILDING_FIRSTENTER_REQ();
		req.buildingUnique = buildingUnique;
		PROTOCOL.SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_TERRITORY_BUILDING_FIRSTENTER_REQ, req);
	}

	/// <summary>
	/// True when any non-null entry holds this unique.
	/// </summary>
	public static bool Is_FirstBuilding(int buildingUnique)
	{
		for (int i = 0; i < Common_Building_Manager.m_UserBuildingFirst.Length; i++)
		{
			if (Common_Building_Manager.m_UserBuildingFirst[i] != null)
			{
				if (Common_Building_Manager.m_UserBuildingFirst[i].buildingUnique == buildingUnique)
				{
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Sets the level on every slot with this BuildingID, not only the first. Slots must be
	/// non-null.
	/// </summary>
	public static void Set_BuildingLevel_ReSet(long _BuildingID, byte _Level)
	{
		for (int i = 0; i < Common_Building_Manager.m_UserBuilding.Length; i++)
		{
			if (Common_Building_Manager.m_UserBuilding[i].BuildingID == _BuildingID)
			{
				Common_Building_Manager.m_UserBuilding[i].Level = _Level;
			}
		}
	}

	/// <summary>
	/// Replaces the slot holding the same BuildingID with the incoming object. If no slot matches,
	/// nothing is stored.
	/// </summary>
	public static void Set_BuildingInfo_Reset(Building _Building)
	{
		for (int i = 0; i < Common_Building_Manager.m_UserBuilding.Length; i++)
		{
			if (Common_Building_Manager.m_UserBuilding[i].BuildingID == _Building.BuildingID)
			{
				// Set_Building_Status runs before the slot is replaced, while it still holds the
				// old status, because its effects depend on the old value.
				Common_Building_Manager.Set_Building_Status(_Building.BuildingID, _Building.BuildingStatus);
				Common_Building_Manager.m_UserBuilding[i] = _Building;
				// Non-zero times are converted with LossSecond_To_Ticks, and zero is kept as 0.
				Common_Building_Manager.m_UserBuilding[i].BuildingTime = ((_Building.BuildingTime != 0L) ? Plugin_Common.LossSecond_To_Ticks(_Building.BuildingTime) : _Building.BuildingTime);
				Common_Building_Manager.m_UserBuilding[i].LastCollectTime = ((_Building.LastCollectTime != 0L) ? Plugin_Common.LossSecond_To_Ticks(_Building.LastCollectTime) : _Building.LastCollectTime);
				// If the territory screen is open, it refreshes the level panel and lets the
				// soldier academy re-check recruiting against the stored building.
				DLG_TerritoryMain territoryMain = MonoBehaviour_Singleton<UIMgr>.Instance.Get<DLG_TerritoryMain>(G_ID.TERRITORY_MAIN_DLG, string.Empty);
				if (territoryMain != null)
				{
					territoryMain.SetBuildingLevelPanel(_Building.Cellpos, (int)_Building.Level);
					territoryMain.soldierAcademyManager.CheckAndSetRecruit(Common_Building_Manager.m_UserBuilding[i]);
				}
				break;
			}
		}
	}

	/// <summary>
	/// Zeroes every field of matching slots in place, so the object stays. This makes the slot
	/// reusable by Add_UserBuilding and not live for cell lookups that require a BuildingID above
	/// 0.
	/// </summary>
	public static void Set_BuildingInfo_Delete(long a_lBuildingID)
	{
		for (int i = 0; i < Common_Building_Manager.m_UserBuilding.Length; i++)
		{
			if (Common_Building_Manager.m_UserBuilding[i].BuildingID == a_lBuildingID)
			{
				Common_Building_Manager.m_UserBuilding[i].BuildingID = 0L;
				Common_Building_Manager.m_UserBuilding[i].Building_Unique = 0;
				Common_Building_Manager.m_UserBuilding[i].Level = 0;
				Common_Building_Manager.m_UserBuilding[i].Cellpos = 0;
				Common_Building_Manager.m_UserBuilding[i].BuildingStatus = 0;
				Common_Building_Manager.m_UserBuilding[i].LastCollectTime = 0L;
				Common_Building_Manager.m_UserBuilding[i].BuildingTime = 0L;
				Common_Building_Manager.m_UserBuilding[i].AssignGeneralID = 0L;
				Common_Building_Manager.m_UserBuilding[i].AssignTime = 0L;
				Common_Building_Manager.m_UserBuilding[i].Make_Unique = 0L;
				Common_Building_Manager.m_UserBuilding[i].Make_Num = 0;
				Common_Building_Manager.m_UserBuilding[i].StartAccelTime = 0L;
				Common_Building_Manager.m_UserBuilding[i].EndAccelTime = 0L;
				Common_Building_Manager.m_UserBuilding[i].AccelRate = 0;
			}
		}
	}

	/// <summary>
	/// Plays a finishing effect only on a change to status 0. From 1 or 3 it plays the level-up
	/// effect, and from 2 the demolish effect, each also clearing the cell's work UI. It then
	/// stores the new status on the first matching slot.
	/// </summary>
	public static void Set_Building_Status(long a_lBuildingID, byte a_ui8Status)
	{
		for (int i = 0; i < Common_Building_Manager.m_UserBuilding.Length; i++)
		{
			if (Common_Building_Manager.m_UserBuilding[i].BuildingID == a_lBuildingID)
			{
				if (a_ui8Status == 0)
				{
					if (Common_Building_Manager.m_UserBuilding[i].BuildingStatus == 1 || Common_Building_Manager.m_UserBuilding[i].BuildingStatus == 3)
					{
						DLG_TerritoryMain territoryMain = MonoBehaviour_Singleton<UIMgr>.Instance.Get<DLG_TerritoryMain>(G_ID.TERRITORY_MAIN_DLG, string.Empty);
						if (territoryMain != null)
						{
							territoryMain.Show_Effect_LevelUp(Common_Building_Manager.m_UserBuilding[i].Cellpos);
							territoryMain.Clean_WorkUI(Common_Building_Manager.m_UserBuilding[i].Cellpos);
						}
					}
					else if (Common_Building_Manager.m_UserBuilding[i].BuildingStatus == 2)
					{
						DLG_TerritoryMain territoryMain = MonoBehaviour_Singleton<UIMgr>.Instance.Get<DLG_TerritoryMain>(G_ID.TERRITORY_MAIN_DLG, string.Empty);
						if (territoryMain != null)
						{
							territoryMain.Show_Effect_Demolish(Common_Building_Manager.m_UserBuilding[i].Cellpos);
							territoryMain.Clean_WorkUI(Common_Building_Manager.m_UserBuilding[i].Cellpos);
						}
					}
				}
				Common_Building_Manager.m_UserBuilding[i].BuildingStatus = a_ui8Status;
				break;
			}
		}
	}

	/// <summary>
	/// Sets the first slot at this cell to a collect time of 30 seconds, converted with
	/// LossSecond_To_Ticks like the times supplied to Set_UserBuilding.
	/// </summary>
	public static void Set_BuildingLastCollectTime(int a_nCellpos)
	{
		for (int i = 0; i < Common_Building_Manager.m_UserBuilding.Length; i++)
		{
			if (Common_Building_Manager.m_UserBuilding[i].Cellpos == a_nCellpos)
			{
				Common_Building_Manager.m_UserBuilding[i].LastCollectTime = Plugin_Common.LossSecond_To_Ticks(30L);
				break;
			}
		}
	}

	public static long Get_CoolTime(long _BuildingID)
	{
		return 0L;
	}

	/// <summary>
	/// Fills every slot with a new Building and marks the cache not loaded. The first-enter array,
	/// the collection list and the cached soldier maxima are left as they are.
	/// </summary>
	public static void Clear()
	{
		for (int i = 0; i < TOTAL_BUILDING_MAX; i++)
		{
			Common_Building_Manager.m_UserBuilding[i] = new Building();
		}
		Common_Building_Manager.IsBuildLoaded = false;
	}

	public static int Get_FreeSearchCount()
	{
		int result = 0;
		// Remaining free searches are the INFOSEARCH_FREE system constant minus character detail
		// 9011, truncated to int. The result is negative if the detail exceeds the constant.
		result = (int)(BASE_SYSTEM_CONSTANT_Manger.GetInstance().Get_Value(Protocol.Plugin.Define.eSYSTEM_CONSTANT.INFOSEARCH_FREE) - NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.GetCharDetail(9011));
		return result;
	}

	public static int Get_PaySearchCount()
	{
		int result = 0;
		// Same calculation for paid searches, using INFOSEARCH_MONEY and character detail 9012.
		result = (int)(BASE_SYSTEM_CONSTANT_Manger.GetInstance().Get_Value(Protocol.Plugin.Define.eSYSTEM_CONSTANT.INFOSEARCH_MONEY) - NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.GetCharDetail(9012));
		return result;
	}

	/// <summary>
	/// Looks up by BuildingID with no null test and returns the first match's level, or 0.
	/// </summary>
	public static int Get_Building_Level(long _BuildingID)
	{
		for (int i = 0; i < Common_Building_Manager.m_UserBuilding.Length; i++)
		{
			if (Common_Building_Manager.m_UserBuilding[i].BuildingID == _BuildingID)
			{
				return (int)Common_Building_Manager.m_UserBuilding[i].Level;
			}
		}
		return 0;
	}

	/// <summary>
	/// Cell overload: only a slot with a positive BuildingID counts, and an empty cell gives 0.
	/// </summary>
	public static int Get_Building_Level(int a_Cellpos)
	{
		for (int i = 0; i < Common_Building_Manager.m_UserBuilding.Length; i++)
		{
			if (Common_Building_Manager.m_UserBuilding[i] != null)
			{
				if (Common_Building_Manager.m_UserBuilding[i].Cellpos == a_Cellpos && 0L < Common_Building_Manager.m_UserBuilding[i].BuildingID)
				{
					return (int)Common_Building_Manager.m_UserBuilding[i].Level;
				}
			}
		}
		return 0;
	}

	/// <summary>
	/// Returns the level of the first slot with this unique, not the highest.
	/// Get_Building_MaxLevel_ByUnique gives the highest.
	/// </summary>
	public static int Get_Building_Level_byKind(int buildingKind)
	{
		for (int i = 0; i < Common_Building_Manager.m_UserBuilding.Length; i++)
		{
			if (Common_Building_Manager.m_UserBuilding[i].Building_Unique == buildingKind)
			{
				return (int)Common_Building_Manager.m_UserBuilding[i].Level;
			}
		}
		return 0;
	}

	/// <summary>
	/// Highest level among all slots with this unique, or 0 when there are none.
	/// </summary>
	public static int Get_Building_MaxLevel_ByUnique(int buildUnique)
	{
		int maxLevel = 0;
		for (int i = 0; i < Common_Building_Manager.m_UserBuilding.Length; i++)
		{
			if (Common_Building_Manager.m_UserBuilding[i] != null)
			{
				if (Common_Building_Manager.m_UserBuilding[i].Building_Unique == buildUnique)
				{
					if ((int)Common_Building_Manager.m_UserBuilding[i].Level > maxLevel)
					{
						maxLevel = (int)Common_Building_Manager.m_UserBuilding[i].Level;
					}
				}
			}
		}
		return maxLevel;
	}

	public static long Get_TroopMax(long _BuildingID)
	{
		return 0L;
	}

	public static long Get_TroopMax(byte _BuildingType)
	{
		return 0L;
	}

	public static long Get_CollectionItem(long _BuildingID)
	{
		return 0L;
	}

	public static int Get_CollectionItem_Num(long _BuildingID)
	{
		return 0;
	}

	/// <summary>
	/// True when any slot holds unique a_nIdx at level a_nLevel or higher, so a requirement of
	/// level 3 is met by a level-4 building. The pair 0 and 0 is always met, which lets unused
	/// prerequisite slots pass. BuildingID is not checked.
	/// </summary>
	public static bool Is_Contain_Building(int a_nIdx, int a_nLevel)
	{
		if (a_nIdx == 0 && a_nLevel == 0)
		{
			return true;
		}
		for (int i = 0; i < Common_Building_Manager.m_UserBuilding.Length; i++)
		{
			if (Common_Building_Manager.m_UserBuilding[i] != null)
			{
				if (Common_Building_Manager.m_UserBuilding[i].Building_Unique == a_nIdx)
				{
					if ((int)Common_Building_Manager.m_UserBuilding[i].Level >= a_nLevel)
					{
						return true;
					}
				}
			}
		}
		return false;
	}

	public static byte Get_DefObject_State_ByUnique(long _Unique)
	{
		return 0;
	}

	/// <summary>
	/// Level of the live building at cell 1, or 0 if that cell is empty.
	/// </summary>
	public static int Get_GovernmentLv()
	{
		int level = 0;
		Building building = Common_Building_Manager.Get_UserBuilding(1);
		if (building != null)
		{
			level = (int)building.Level;
		}
		return level;
	}

	/// <summary>
	/// Stores an incoming building, converting non-zero BuildingTime and LastCollectTime with
	/// LossSecond_To_Ticks and keeping zeros as 0.
	/// </summary>
	public static void Set_UserBuilding(int _index, Building _Building)
	{
		int i;
		// Searches for a slot that already has this BuildingID. An incoming BuildingID of 0
		// matches the first empty slot.
		for (i = 0; i < TOTAL_BUILDING_MAX; i++)
		{
			if (Common_Building_Manager.m_UserBuilding[i].BuildingID == _Building.BuildingID)
			{
				break;
			}
		}
		// A match is replaced in place. Only when no slot matches does _index receive the
		// building.
		if (i < TOTAL_BUILDING_MAX)
		{
			Common_Building_Manager.m_UserBuilding[i] = _Building;
			Common_Building_Manager.m_UserBuilding[i].BuildingTime = ((_Building.BuildingTime != 0L) ? Plugin_Common.LossSecond_To_Ticks(_Building.BuildingTime) : _Building.BuildingTime);
			Common_Building_Manager.m_UserBuilding[i].LastCollectTime = ((_Building.LastCollectTime != 0L) ? Plugin_Common.LossSecond_To_Ticks(_Building.LastCollectTime) : _Building.LastCollectTime);
		}
		else
		{
			Common_Building_Manager.m_UserBuilding[_index] = _Building;
			Common_Building_Manager.m_UserBuilding[_index].BuildingTime = ((_Building.BuildingTime != 0L) ? Plugin_Common.LossSecond_To_Ticks(_Building.BuildingTime) : _Building.BuildingTime);
			Common_Building_Manager.m_UserBuilding[_index].LastCollectTime = ((_Building.LastCollectTime != 0L) ? Plugin_Common.LossSecond_To_Ticks(_Building.LastCollectTime) : _Building.LastCollectTime);
		}
	}

	/// <summary>
	/// Returns the array length of 100, not the number of live buildings.
	/// </summary>
	public static int Get_UserBuildingNum()
	{
		return Common_Building_Manager.m_UserBuilding.Length;
	}

	/// <summary>
	/// Function type of the live building at the cell, or 0 if the cell is empty.
	/// </summary>
	public static int Get_Bulding_FucType(int a_nCellpos)
	{
		for (int i = 0; i < Common_Building_Manager.m_UserBuilding.Length; i++)
		{
			if (Common_Building_Manager.m_UserBuilding[i] != null)
			{
				if (Common_Building_Manager.m_UserBuilding[i].Cellpos == a_nCellpos && 0L < Common_Building_Manager.m_UserBuilding[i].BuildingID)
				{
					return Territory_Total_Manager.Get_Instance().Get_FunctionType(Common_Building_Manager.m_UserBuilding[i].Building_Unique);
				}
			}
		}
		return 0;
	}

	/// <summary>
	/// First non-null slot with this BuildingID, or null.
	/// </summary>
	public static Building Get_UserBuilding_byID(long buildingID)
	{
		Building[] userBuilding = Common_Building_Manager.m_UserBuilding;
		for (int i = 0; i < userBuilding.Length; i++)
		{
			Building building = userBuilding[i];
			if (building != null && building.BuildingID == buildingID)
			{
				return building;
			}
		}
		return null;
	}

	/// <summary>
	/// WorkGeneralID of the live building at the cell, or 0.
	/// </summary>
	public static long Get_WorkGeneralID(int a_cellPos)
	{
		for (int i = 0; i < Common_Building_Manager.m_UserBuilding.Length; i++)
		{
			if (Common_Building_Manager.m_UserBuilding[i] != null)
			{
				if (Common_Building_Manager.m_UserBuilding[i].Cellpos == a_cellPos && 0L < Common_Building_Manager.m_UserBuilding[i].BuildingID)
				{
					return (long)Common_Building_Manager.m_UserBuilding[i].WorkGeneralID;
				}
			}
		}
		return 0L;
	}

	/// <summary>
	/// Unique of the live building at the cell, or 0. The cancel and general-change requests use
	/// it.
	/// </summary>
	public static int Get_UseBuildingUnique(int a_Cellpos)
	{
		for (int i = 0; i < Common_Building_Manager.m_UserBuilding.Length; i++)
		{
			if (Common_Building_Manager.m_UserBuilding[i] != null)
			{
				if (Common_Building_Manager.m_UserBuilding[i].Cellpos == a_Cellpos && 0L < Common_Building_Manager.m_UserBuilding[i].BuildingID)
				{
					return Common_Building_Manager.m_UserBuilding[i].Building_Unique;
				}
			}
		}
		return 0;
	}

	/// <summary>
	/// Collects live buildings of this unique, at most one per cell position. The HashSet records
	/// each cell once it is added, so a later slot at the same cell is skipped.
	/// </summary>
	public static List<Building> Get_UseBuildings(int buildingUnique)
	{
		List<Building> buildings = new List<Building>();
		HashSet<int> seenCellPos = new HashSet<int>();
		for (int i = 0; i < Common_Building_Manager.m_UserBuilding.Length; i++)
		{
			if (!(Common_Building_Manager.m_UserBuilding[i] == null))
			{
				if (!seenCellPos.Contains(Common_Building_Manager.m_UserBuilding[i].Cellpos))
				{
					if (Common_Building_Manager.m_UserBuilding[i].Building_Unique == buildingUnique && 0L < Common_Building_Manager.m_UserBuilding[i].BuildingID)
					{
						buildings.Add(Common_Building_Manager.m_UserBuilding[i]);
						seenCellPos.Add(Common_Building_Manager.m_UserBuilding[i].Cellpos);
					}
				}
			}
		}
		return buildings;
	}

	/// <summary>
	/// Returns LastCollectTime in the stored, converted form. Get_LastCollectTime_LossSecond
	/// converts it back.
	/// </summary>
	public static long Get_LastCollectTime(int a_Cellpos)
	{
		for (int i = 0; i < Common_Building_Manager.m_UserBuilding.Length; i++)
		{
			if (Common_Building_Manager.m_UserBuilding[i] != null)
			{
				if (Common_Building_Manager.m_UserBuilding[i].Cellpos == a_Cellpos && 0L < Common_Building_Manager.m_UserBuilding[i].BuildingID)
				{
					return Common_Building_Manager.m_UserBuilding[i].LastCollectTime;
				}
			}
		}
		return 0L;
	}

	/// <summary>
	/// Returns the building's LastCollectTime_Sec property for the live building at the cell, or 0.
	/// </summary>
	public static long Get_LastCollectTime_Sec(int a_Cellpos)
	{
		for (int i = 0; i < Common_Building_Manager.m_UserBuilding.Length; i++)
		{
			if (Common_Building_Manager.m_UserBuilding[i] != null)
			{
				if (Common_Building_Manager.m_UserBuilding[i].Cellpos == a_Cellpos && 0L < Common_Building_Manager.m_UserBuilding[i].BuildingID)
				{
					return Common_Building_Manager.m_UserBuilding[i].LastCollectTime_Sec;
				}
			}
		}
		return 0L;
	}

	/// <summary>
	/// Slots are matched by cell only, without a BuildingID check. For function types 12, 9, 10, 26
	/// and 27 the result is the bare kind name and the scan continues, so a later slot at the same
	/// cell can still change it. Any other type returns at once, for example "Lv.3 " followed by
	/// the name.
	/// </summary>
	public static string Get_UserBuilding_LevelName(int a_cellpos)
	{
		string levelName = string.Empty;
		for (int i = 0; i < Common_Building_Manager.m_UserBuilding.Length; i++)
		{
			if (Common_Building_Manager.m_UserBuilding[i] != null && Common_Building_Manager.m_UserBuilding[i].Cellpos == a_cellpos)
			{
				int functionType = Territory_Total_Manager.Get_Instance().Get_FunctionType(Common_Building_Manager.m_UserBuilding[i].Building_Unique);
				if (functionType == 12 || functionType == 9 || functionType == 10 || functionType == 26 || functionType == 27)
				{
					levelName = Territory_Total_Manager.Get_Instance().Get_Building_Kind_Name(Common_Building_Manager.m_UserBuilding[i].Building_Unique);
				}
				else
				{
					levelName = string.Format("Lv.{0} {1}", Common_Building_Manager.m_UserBuilding[i].Level, Territory_Total_Manager.Get_Instance().Get_Building_Kind_Name(Common_Building_Manager.m_UserBuilding[i].Building_Unique));
					return levelName;
				}
			}
		}
		return levelName;
	}

	/// <summary>
	/// Kind name of the first slot at this cell, matched without a BuildingID check, or an empty
	/// string.
	/// </summary>
	public static string Get_UserBuilding_Name(int a_cellpos)
	{
		string buildingName = string.Empty;
		for (int i = 0; i < Common_Building_Manager.m_UserBuilding.Length; i++)
		{
			if (Common_Building_Manager.m_UserBuilding[i] != null && Common_Building_Manager.m_UserBuilding[i].Cellpos == a_cellpos)
			{
				buildingName = Territory_Total_Manager.Get_Instance().Get_Building_Kind_Name(Common_Building_Manager.m_UserBuilding[i].Building_Unique);
				return buildingName;
			}
		}
		return buildingName;
	}

	/// <summary>
	/// Puts the building into the first slot with BuildingID 0. Both times are converted with
	/// LossSecond_To_Ticks with no zero test, unlike the indexed overload. When no slot is free,
	/// nothing is stored.
	/// </summary>
	public static void Set_UserBuilding(Building _Building)
	{
		for (int i = 0; i < Common_Building_Manager.m_UserBuilding.Length; i++)
		{
			if (Common_Building_Manager.m_UserBuilding[i].BuildingID == 0L)
			{
				Common_Building_Manager.m_UserBuilding[i] = _Building;
				Common_Building_Manager.m_UserBuilding[i].BuildingTime = Plugin_Common.LossSecond_To_Ticks(_Building.BuildingTime);
				Common_Building_Manager.m_UserBuilding[i].LastCollectTime = Plugin_Common.LossSecond_To_Ticks(_Building.LastCollectTime);
				break;
			}
		}
	}

	/// <summary>
	/// Training limit: the COST_INFORMATIONSEARCH constant plus, for each type 18 building, its
	/// make count times a buff multiplier, plus its assign effect. With a global buff sum of 300, a
	/// general buff sum of 200 and a make count of 200, the multiplier is 1 + 0.03 + 0.02 = 1.05,
	/// adding 210.
	/// </summary>
	public static int Get_MaxTraining_Num(long generalId)
	{
		float buffRate = 1f;
		buffRate += (float)NrTSingleton<CharBuffManager>.Instance.GetBuffValueSum(0L, 18600) * 0.0001f;
		// The general's own buff is added only for a real general ID.
		if (generalId > 0L)
		{
			buffRate += (float)NrTSingleton<CharBuffManager>.Instance.GetBuffValueSum(generalId, 18600) * 0.0001f;
		}
		int maxNum = (int)COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.COST_INFORMATIONSEARCH);
		for (int i = 0; i < Common_Building_Manager.m_UserBuilding.Length; i++)
		{
			int functionType = Territory_Total_Manager.Get_Instance().Get_FunctionType(Common_Building_Manager.m_UserBuilding[i].Building_Unique);
			if (functionType == 18)
			{
				maxNum += (int)(buffRate * Territory_Total_Manager.Get_Instance().Get_MakeCount(Common_Building_Manager.m_UserBuilding[i].Building_Unique, Common_Building_Manager.m_UserBuilding[i].Level));
				maxNum += Common_Building_Manager.Get_AssignEffect_by_SOL_COUNT_TYPE(Common_Building_Manager.m_UserBuilding[i].BuildingID);
			}
		}
		return maxNum;
	}

	/// <summary>
	/// Plain sum of make counts over type 18 buildings, with no constant, buffs or assign effect.
	/// </summary>
	public static int Get_MaxTraining_Num_Base()
	{
		int maxNum = 0;
		for (int i = 0; i < Common_Building_Manager.m_UserBuilding.Length; i++)
		{
			int functionType = Territory_Total_Manager.Get_Instance().Get_FunctionType(Common_Building_Manager.m_UserBuilding[i].Building_Unique);
			if (functionType == 18)
			{
				int makeCount = Territory_Total_Manager.Get_Instance().Get_MakeCount(Common_Building_Manager.m_UserBuilding[i].Building_Unique, Common_Building_Manager.m_UserBuilding[i].Level);
				maxNum += makeCount;
			}
		}
		return maxNum;
	}

	/// <summary>
	/// The part of Get_MaxTraining_Num above the base: the constant, the global buff share and the
	/// assign effects, without the general's buff. With make count 200 and a buff sum of 500, the
	/// buff share is 10.
	/// </summary>
	public static int Get_MaxTraining_Num_Add()
	{
		int addNum = 0;
		int makeCount = 0;
		addNum = (int)COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.COST_INFORMATIONSEARCH);
		for (int i = 0; i < Common_Building_Manager.m_UserBuilding.Length; i++)
		{
			int functionType = Territory_Total_Manager.Get_Instance().Get_FunctionType(Common_Building_Manager.m_UserBuilding[i].Building_Unique);
			if (functionType == 18)
			{
				makeCount = Territory_Total_Manager.Get_Instance().Get_MakeCount(Common_Building_Manager.m_UserBuilding[i].Building_Unique, Common_Building_Manager.m_UserBuilding[i].Level);
				addNum += (int)(makeCount * NrTSingleton<CharBuffManager>.Instance.GetBuffValueSum(0L, 18600) * 0.0001f);
				addNum += Common_Building_Manager.Get_AssignEffect_by_SOL_COUNT_TYPE(Common_Building_Manager.m_UserBuilding[i].BuildingID);
			}
		}
		return addNum;
	}

	/// <summary>
	/// Save-max count of the first function type 25 building at its level, or 0 if there is none,
	/// plus the global buff sum for id 15000.
	/// </summary>
	public static int Get_MaxTrap_Num()
	{
		int maxNum = 0;
		for (int i = 0; i < Common_Building_Manager.m_UserBuilding.Length; i++)
		{
			int functionType = Territory_Total_Manager.Get_Instance().Get_FunctionType(Common_Building_Manager.m_UserBuilding[i].Building_Unique);
			if (functionType == 25)
			{
				maxNum = Territory_Total_Manager.Get_Instance().Get_SaveMaxCount(Common_Building_Manager.m_UserBuilding[i].Building_Unique, Common_Building_Manager.m_UserBuilding[i].Level);
				break;
			}
		}
		maxNum += (int)NrTSingleton<CharBuffManager>.Instance.GetBuffValueSum(0L, 15000);
		return maxNum;
	}

	/// <summary>
	/// Total making time at the first slot matching the cell, with no BuildingID check. Function
	/// types 3 to 7 use the make time of Make_Unique times Make_Num. Type 17 uses the upgrade time
	/// of the next kind for the player's country times Make_Num. Other types give 0.
	/// </summary>
	public static long Get_MakingTime(int a_nCellpos)
	{
		long result = 0L;
		for (int i = 0; i < Common_Building_Manager.m_UserBuilding.Length; i++)
		{
			if (Common_Building_Manager.m_UserBuilding[i] != null)
			{
				if (Common_Building_Manager.m_UserBuilding[i].Cellpos == a_nCellpos)
				{
					int functionType = Territory_Total_Manager.Get_Instance().Get_FunctionType(Common_Building_Manager.m_UserBuilding[i].Building_Unique);
					switch (functionType)
					{
					case 3:
					case 4:
					case 5:
					case 6:
					case 7:
						result = Base_Soldier_Manager.Get_Instance().Get_MakeTime((int)Common_Building_Manager.m_UserBuilding[i].Make_Unique) * (long)Common_Building_Manager.m_UserBuilding[i].Make_Num;
						break;
					case 17:
						{
							Protocol.Plugin.Define.eCOUNTRY country = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.COUNTRY;
							int nNextKind = NrTSingleton<NrTableSoldierUpgradeManager>.Instance.GetNextSolKind((int)Common_Building_Manager.m_UserBuilding[i].Make_Unique, (int)country);
							result = NrTSingleton<NrTableSoldierUpgradeManager>.Instance.Get_UpgradeTime(nNextKind) * (long)Common_Building_Manager.m_UserBuilding[i].Make_Num;
							break;
						}
					}
					return result;
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Sums GetResourceMakeCount over every building of function type 23.
	/// </summary>
	public static int Get_UserRiceMakeCount()
	{
		int count = 0;
		for (int i = 0; i < Common_Building_Manager.m_UserBuilding.Length; i++)
		{
			if (Common_Building_Manager.m_UserBuilding[i] != null)
			{
				if (Territory_Total_Manager.Get_Instance().Get_FunctionType(Common_Building_Manager.m_UserBuilding[i].Building_Unique) == 23)
				{
					count += Common_Building_Manager.GetResourceMakeCount(Common_Building_Manager.m_UserBuilding[i]);
				}
			}
		}
		return count;
	}

	/// <summary>
	/// Same sum for function type 22.
	/// </summary>
	public static int Get_UserWoodMakeCount()
	{
		int count = 0;
		for (int i = 0; i < Common_Building_Manager.m_UserBuilding.Length; i++)
		{
			if (Common_Building_Manager.m_UserBuilding[i] != null)
			{
				if (Territory_Total_Manager.Get_Instance().Get_FunctionType(Common_Building_Manager.m_UserBuilding[i].Building_Unique) == 22)
				{
					count += Common_Building_Manager.GetResourceMakeCount(Common_Building_Manager.m_UserBuilding[i]);
				}
			}
		}
		return count;
	}

	/// <summary>
	/// Same sum for function type 21? No: function type 20.
	/// </summary>
	public static int Get_UserCopperMakeCount()
	{
		int count = 0;
		for (int i = 0; i < Common_Building_Manager.m_UserBuilding.Length; i++)
		{
			if (Common_Building_Manager.m_UserBuilding[i] != null)
			{
				if (Territory_Total_Manager.Get_Instance().Get_FunctionType(Common_Building_Manager.m_UserBuilding[i].Building_Unique) == 20)
				{
					count += Common_Building_Manager.GetResourceMakeCount(Common_Building_Manager.m_UserBuilding[i]);
				}
			}
		}
		return count;
	}

	/// <summary>
	/// Same sum for function type 21.
	/// </summary>
	public static int Get_UserSteelMakeCount()
	{
		int count = 0;
		for (int i = 0; i < Common_Building_Manager.m_UserBuilding.Length; i++)
		{
			if (Common_Building_Manager.m_UserBuilding[i] != null)
			{
				if (Territory_Total_Manager.Get_Instance().Get_FunctionType(Common_Building_Manager.m_UserBuilding[i].Building_Unique) == 21)
				{
					count += Common_Building_Manager.GetResourceMakeCount(Common_Building_Manager.m_UserBuilding[i]);
				}
			}
		}
		return count;
	}

	/// <summary>
	/// Output count for one resource building. The base make count is multiplied while acceleration
	/// runs, then raised by the general's territory stat, then adjusted by the item buff and the
	/// guild double-reward buff. A null argument gives 0.
	/// </summary>
	public static int GetResourceMakeCount(Building buildingData)
	{
		if (buildingData == null)
		{
			return 0;
		}
		int makeCount = Territory_Total_Manager.Get_Instance().Get_MakeCount(buildingData.Building_Unique, (int)buildingData.Level);
		int addCount = 0;
		// The cached building at the same cell supplies the acceleration end time and the assigned
		// general.
		Building building = Common_Building_Manager.Get_UserBuilding((int)buildingData.Cellpos);
		if (building.EndAccelTime > Plugin_Common.GetCurTime())
		{
			// While acceleration runs, addCount becomes makeCount times (multiplier - 1), so the
			// total is makeCount times the multiplier. A count of 100 with a multiplier of 2 gives
			// 200.
			int accelMultiplier = (int)COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.BUILDINGACCEL_BASIC_REVIVE_TIME);
			addCount += makeCount * (accelMultiplier - 1);
		}
		addCount += Common_General.GetGeneralStatForTerritory((int)buildingData.Cellpos, building.AssignGeneralID);
		int itemNum = NrTSingleton<CharBuffManager>.Instance.GetTerritoryItemNumByBuff(building.AssignGeneralID, addCount + makeCount, (int)buildingData.Building_Unique);
		return (int)NrTSingleton<GuildBuildingManager>.Instance.GetBuffApplyValue((long)itemNum, Protocol.Plugin.Define.eGuildBuildingBuffType.TERRITORY_DOUBLE_REWARDS);
	}

	/// <summary>
	/// Extra soldier capacity from a general assigned to the building with this ID. It is non-zero
	/// only for make type 4 with a general assigned.
	/// </summary>
	public static int Get_AssignEffect_by_SOL_COUNT_TYPE(long a_lBuldingID)
	{
		int effect = 0;
		Building building = null;
		for (int i = 0; i < Common_Building_Manager.m_UserBuilding.Length; i++)
		{
			if (Common_Building_Manager.m_UserBuilding[i].BuildingID == a_lBuldingID)
			{
				building = Common_Building_Manager.m_UserBuilding[i];
				break;
			}
		}
		int makeType = Territory_Total_Manager.Get_Instance().Get_MakeType((int)building.Building_Unique, (int)building.Level);
		if (makeType != 4)
		{
			return 0;
		}
		if (building.AssignGeneralID <= 0L)
		{
			return 0;
		}
		int[] needStates = new int[2];
		// Each building kind names up to two stats. The selector values 0 to 4 choose none, CMD,
		// STR, INT or POL of the assigned general.
		needStates[0] = Territory_Total_Manager.Get_Instance().Get_NeedState1((int)building.Building_Unique);
		needStates[1] = Territory_Total_Manager.Get_Instance().Get_NeedState2((int)building.Building_Unique);
		int[] statValues = new int[2];
		for (int j = 0; j < needStates.Length; j++)
		{
			switch (needStates[j])
			{
			case 0:
				statValues[j] = 0;
				break;
			case 1:
				statValues[j] = (int)Common_General.Get_CMD(building.AssignGeneralID);
				break;
			case 2:
				statValues[j] = (int)Common_General.Get_STR(building.AssignGeneralID);
				break;
			case 3:
				statValues[j] = (int)Common_General.Get_INT(building.AssignGeneralID);
				break;
			case 4:
				statValues[j] = (int)Common_General.Get_POL(building.AssignGeneralID);
				break;
			}
		}
		// The weighted sum is divided by a constant with integer division. With stats 50 and 30,
		// weights 2 and 1 and a divisor of 10, (100 + 30) / 10 gives 13.
		effect = (statValues[0] * (int)COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.ASSIGN_SOL_COUNT_STATE1_RATE) + statValues[1] * (int)COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.DLG_BUILDINGACCELPUTOFF3)) / (int)COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.COST_GET_TRAP);
		return effect;
	}

	/// <summary>
	/// Adds the cell only if it is not already queued, so each position appears once.
	/// </summary>
	public static void Add_CollectionSendList(int cellPos)
	{
		if (!Common_Building_Manager.m_CollectionSendList.Contains(cellPos))
		{
			Common_Building_Manager.m_CollectionSendList.Add(cellPos);
		}
	}

	/// <summary>
	/// Removes entries equal to cellPos from the queue.
	/// </summary>
	public static void Remove_CollectionSendList(int cellPos)
	{
		for (int i = 0; i < Common_Building_Manager.m_CollectionSendList.Count; i++)
		{
			if (Common_Building_Manager.m_CollectionSendList[i] == cellPos)
			{
				Common_Building_Manager.m_CollectionSendList.Remove(Common_Building_Manager.m_CollectionSendList[i]);
			}
		}
	}

	public static int Get_CollectionSendListCount()
	{
		return Common_Building_Manager.m_CollectionSendList.Count;
	}

	/// <summary>
	/// Returns the queued cell at index, or -1 when the queue is empty.
	/// </summary>
	public static int Get_CollectionSendList(int index)
	{
		if (Common_Building_Manager.m_CollectionSendList.Count > 0)
		{
			return Common_Building_Manager.m_CollectionSendList[index];
		}
		return -1;
	}

	/// <summary>
	/// Returns the cache array itself, not a copy, so changes by callers alter the cache.
	/// </summary>
	public static Building[] Get_UserBuilding()
	{
		return Common_Building_Manager.m_UserBuilding;
	}

	/// <summary>
	/// An area index within the current expansion count is sealed when character detail 5 + index
	/// is positive. An index beyond the count gives false.
	/// </summary>
	public static bool IsSealArea(int a_nIndex)
	{
		if (Territory_Total_Manager.Get_Instance().Get_Territory_Expansion_Count() >= a_nIndex)
		{
			int sealValue = (int)NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.GetCharDetail(5 + a_nIndex);
			if (0 < sealValue)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Looks up the expansion index for the cell. Index 0 counts as sealed; otherwise it reads the
	/// same character detail as IsSealArea.
	/// </summary>
	public static bool IsCellPosSeal(int a_nCellPos)
	{
		int expansionIndex = Territory_Total_Manager.Get_Instance().Get_Expansion_Index_byCellPos(a_nCellPos);
		if (expansionIndex == 0)
		{
			return true;
		}
		int sealValue = (int)NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.GetCharDetail(5 + expansionIndex);
		return 0 < sealValue;
	}

	/// <summary>
	/// Gold for accelerating the building at the cell is a per-unique constant times the level. A
	/// level-4 building of unique 1800 with a constant of 50 needs 200. Other uniques and empty
	/// cells give 0.
	/// </summary>
	public static int GetBuildingAccelNeedGold(int cellPos)
	{
		Building building = Common_Building_Manager.Get_UserBuilding(cellPos);
		int result = 0;
		if (building != null)
		{
			int buildingUnique = building.Building_Unique;
			int level = (int)building.Level;
			if (buildingUnique == 1800)
			{
				result = (int)(COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.BUILDINGACCEL_100MIN) * (long)level);
			}
			else if (buildingUnique == 1900)
			{
				result = (int)(COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.BUILDINGACCEL_200MIN) * (long)level);
			}
			else if (buildingUnique == 2200)
			{
				result = (int)(COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.BUILDINGACCEL_3MIN) * (long)level);
			}
			else if (buildingUnique == 2300)
			{
				result = (int)(COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.BUILDINGACCEL_6MIN) * (long)level);
			}
		}
		return result;
	}

	public static void SetAccelData(PROTOCOL.GAME.GS_BUILDING_ACCEL_SET_ACK accelAck)
	{
		Common_Building_Manager.SetAccelData(accelAck.buildingID, accelAck.startAccelTime, accelAck.endAccelTime, (int)accelAck.accelRate, accelAck.lastCollectTime);
	}

	/// <summary>
	/// Copies the start time, end time and rate onto the building with this ID. An unknown ID is
	/// ignored.
	/// </summary>
	public static void SetAccelData(long buildingID, long startTime, long endTime, int accelRate, long lastCollect)
	{
		Building building = Common_Building_Manager.Get_UserBuilding_byID(buildingID);
		if (building != null)
		{
			building.StartAccelTime = startTime;
			building.EndAccelTime = endTime;
			building.AccelRate = accelRate;
		}
	}

	/// <summary>
	/// Picks the building to accelerate with an item. The four item kinds map to uniques 1800,
	/// 1900, 2200 and 2300. Any other kind leaves the unique at 0, which matches only a live slot
	/// with unique 0.
	/// </summary>
	public static Building GetBestAccelBuildingByItem(long itemKind)
	{
		Building result = null;
		long curTime = Plugin_Common.GetCurTime();
		int bestLevel = 0;
		long bestBuildingID = 9223372036854775807L;
		int buildingUnique = 0;
		if (itemKind == 700082L)
		{
			buildingUnique = 1800;
		}
		else if (itemKind == 700083L)
		{
			buildingUnique = 1900;
		}
		else if (itemKind == 700084L)
		{
			buildingUnique = 2200;
		}
		else if (itemKind == 700085L)
		{
			buildingUnique = 2300;
		}
		for (int i = 0; i < Common_Building_Manager.m_UserBuilding.Length; i++)
		{
			if (Common_Building_Manager.m_UserBuilding[i] != null && 0L < Common_Building_Manager.m_UserBuilding[i].BuildingID && (int)Common_Building_Manager.m_UserBuilding[i].Building_Unique == buildingUnique)
			{
				// Only buildings whose acceleration has ended qualify. The highest level wins, and
				// ties go to the lower BuildingID. Levels 3 (ID 20), 5 (ID 40) and 5 (ID 30) pick
				// ID 30. With no qualifying building the result is null.
				if (Common_Building_Manager.m_UserBuilding[i].EndAccelTime < curTime && (int)Common_Building_Manager.m_UserBuilding[i].Level >= bestLevel)
				{
					if ((int)Common_Building_Manager.m_UserBuilding[i].Level != bestLevel || Common_Building_Manager.m_UserBuilding[i].BuildingID < bestBuildingID)
					{
						bestLevel = (int)Common_Building_Manager.m_UserBuilding[i].Level;
						bestBuildingID = Common_Building_Manager.m_UserBuilding[i].BuildingID;
						result = Common_Building_Manager.m_UserBuilding[i];
					}
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Counts live buildings of the mapped unique whose acceleration has ended, using the same
	/// item-to-unique mapping as GetBestAccelBuildingByItem.
	/// </summary>
	public static int GetAccelBuildingCntByItem(long itemKind)
	{
		int result = 0;
		int buildingUnique = 0;
		long curTime = Plugin_Common.GetCurTime();
		if (itemKind == 700082L)
		{
			buildingUnique = 1800;
		}
		else if (itemKind == 700083L)
		{
			buildingUnique = 1900;
		}
		else if (itemKind == 700084L)
		{
			buildingUnique = 2200;
		}
		else if (itemKind == 700085L)
		{
			buildingUnique = 2300;
		}
		for (int i = 0; i < Common_Building_Manager.m_UserBuilding.Length; i++)
		{
			if (Common_Building_Manager.m_UserBuilding[i] != null && 0L < Common_Building_Manager.m_UserBuilding[i].BuildingID && (int)Common_Building_Manager.m_UserBuilding[i].Building_Unique == buildingUnique)
			{
				if (Common_Building_Manager.m_UserBuilding[i].EndAccelTime < curTime)
				{
					result++;
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Applies building data that arrives with a status byte. Status 3 stores it, re-seals cells
	/// when the building is at cell 1, and refreshes the level panel and free-complete state.
	/// Status 1 does the same refresh, checks the factory, plays the build-complete sound and fires
	/// BuildComplete. Any other status is stored only if the cell still holds the same unique.
	/// </summary>
	public static void CheckBuildingData(byte status, Building building)
	{
		if (status == 3)
		{
			Common_Building_Manager.Set_BuildingInfo_Reset(building);
			if (building.Cellpos == 1)
			{
				DLG_TerritoryMain territoryMain = MonoBehaviour_Singleton<UIMgr>.Instance.Get<DLG_TerritoryMain>(G_ID.TERRITORY_MAIN_DLG, string.Empty);
				if (territoryMain != null)
				{
					territoryMain.Set_CellSeal();
				}
			}
			DLG_TerritoryMain territoryMainDlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<DLG_TerritoryMain>(G_ID.TERRITORY_MAIN_DLG, string.Empty);
			if (territoryMainDlg != null)
			{
				territoryMainDlg.SetBuildingLevelPanel(building.Cellpos, (int)building.Level);
				territoryMainDlg.Set_FreeComplete(building.Cellpos);
			}
		}
		else if (status == 1)
		{
			Common_Building_Manager.Set_BuildingInfo_Reset(building);
			DLG_TerritoryMain territoryMain = MonoBehaviour_Singleton<UIMgr>.Instance.Get<DLG_TerritoryMain>(G_ID.TERRITORY_MAIN_DLG, string.Empty);
			if (territoryMain != null)
			{
				territoryMain.SetBuildingLevelPanel(building.Cellpos, (int)building.Level);
				territoryMain.Set_FreeComplete(building.Cellpos);
				territoryMain.factoryManager.CheckAndSetFactory(building);
			}
			GameMessage.MsgHandler.Handle("Sound_RequestAudioClipImmedatePlay", new object[]
			{
				"UI_SFX",
				"DOMESTIC",
				"BUILD_COMPLETE"
			});
			NrTSingleton<EventConditionHandler>.Instance.BuildComplete.Value.Set(building.Building_Unique);
			NrTSingleton<EventConditionHandler>.Instance.BuildComplete.OnTrigger();
		}
		else
		{
			Building currentBuilding = Common_Building_Manager.Get_UserBuilding((int)building.Cellpos);
			if (currentBuilding.Building_Unique == building.Building_Unique)
			{
				Common_Building_Manager.Set_BuildingInfo_Reset(building);
				DLG_TerritoryMain territoryMain = MonoBehaviour_Singleton<UIMgr>.Instance.Get<DLG_TerritoryMain>(G_ID.TERRITORY_MAIN_DLG, string.Empty);
				if (territoryMain != null)
				{
					territoryMain.Set_FreeComplete(building.Cellpos);
				}
			}
		}
	}

	/// <summary>
	/// Says whether the building at the cell can be upgraded now. It must exist, be idle and have a
	/// next level, its Level + 1 prerequisites must be met, and every item cost must be in stock.
	/// No message is shown, and the general's POL discount used by Building_Extension is not
	/// applied.
	/// </summary>
	public static bool CanBuildingExtend(int cellPos)
	{
		Building building = Get_UserBuilding(cellPos);
		if (building == null)
		{
			return false;
		}
		if (building.BuildingStatus > 0)
		{
			return false;
		}
		if (Territory_Total_Manager.Get_Instance().Get_NextBuilding_IDX(building.Building_Unique, (int)building.Level) <= 0)
		{
			return false;
		}
		int buildingUnique = building.Building_Unique;
		int nextLevel = (int)(building.Level + 1);
		for (int i = 0; i < 4; i++)
		{
			int conditionIdx = Territory_Total_Manager.Get_Instance().Get_Upgrade_Conditon_IDX(buildingUnique, nextLevel, i);
			int conditionLevel = Territory_Total_Manager.Get_Instance().Get_Upgrade_Conditon_Level(buildingUnique, nextLevel, i);
			if (!Common_Building_Manager.Is_Contain_Building(conditionIdx, conditionLevel))
			{
				return false;
			}
		}
		long itemUnique = 0L;
		for (int j = 0; j < 4; j++)
		{
			itemUnique = Territory_Total_Manager.Get_Instance().Get_Need_ItemUnique(buildingUnique, nextLevel, j);
			int itemCount = Territory_Total_Manager.Get_Instance().Get_Need_ItemCNT(buildingUnique, nextLevel, j);
			if (itemCount > 0)
			{
				if (!Common_Item.IsItem(itemUnique, itemCount))
				{
					return false;
				}
			}
		}
		return true;
	}

	/// <summary>
	/// Shows the VIP buff message box. The time left is the VIP buff end minus the current time,
	/// and errorTime is shown as the new time. OK goes to On_VIP_OK and cancel goes to On_VIP_NO.
	/// </summary>
	public static void Not_Enough_VIPTime(int a_nBuildingUnique, int a_nBuilding_level, long errorTime)
	{
		long leftTime = NrTSingleton<UserData>.Instance.Vip.GetBuffTime() - Plugin_Common.GetCurTime();
		long newTime = errorTime;
		string leftTimeName = NrTSingleton<TableText>.Instance.GetTextByInterface("1441");
		string newTimeName = NrTSingleton<TableText>.Instance.GetTextByInterface("1442");
		string textByMessageBox = NrTSingleton<TableText>.Instance.GetTextByMessageBox("44");
		MsgBox_Dlg.SetMsgBuffActive(textByMessageBox, leftTimeName, newTimeName, leftTime, newTime, new MsgBox_Dlg.FUNC_ACT(Common_Building_Manager.On_VIP_OK), null, new MsgBox_Dlg.FUNC_CANCEL(Common_Building_Manager.On_VIP_NO), null);
	}

	/// <summary>
	/// Closes the territory message box if open, then opens and shows the VIP dialog and reports a
	/// BT_vip click on the VIP popup.
	/// </summary>
	public static void On_VIP_OK(object obj)
	{
		Territory_MessageBox_DLG messageBoxDlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<Territory_MessageBox_DLG>(G_ID.TERRITORY_MESSAGEBOX_DLG, string.Empty);
		if (messageBoxDlg != null)
		{
			messageBoxDlg.Close();
		}
		DLG_Vip vipDlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<DLG_Vip>(G_ID.DLG_VIP, string.Empty);
		if (vipDlg != null)
		{
			vipDlg.Show();
			NrTSingleton<EventConditionHandler>.Instance.FormButtonClick.OnTrigger(G_ID.VIP_POPUP, "BT_vip", null);
		}
	}

	/// <summary>
	/// Only closes the territory message box if it is open.
	/// </summary>
	public static void On_VIP_NO(object obj)
	{
		Territory_MessageBox_DLG messageBoxDlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<Territory_MessageBox_DLG>(G_ID.TERRITORY_MESSAGEBOX_DLG, string.Empty);
		if (messageBoxDlg != null)
		{
			messageBoxDlg.Close();
		}
	}

	/// <summary>
	/// First live building whose work general or assigned general equals generalId, or null.
	/// </summary>
	public static Building Get_UserBuildingByGeneralID(long generalId)
	{
		for (int i = 0; i < Common_Building_Manager.m_UserBuilding.Length; i++)
		{
			if (Common_Building_Manager.m_UserBuilding[i] != null)
			{
				if (0L < Common_Building_Manager.m_UserBuilding[i].BuildingID)
				{
					if ((long)Common_Building_Manager.m_UserBuilding[i].WorkGeneralID == generalId || Common_Building_Manager.m_UserBuilding[i].AssignGeneralID == generalId)
					{
						return Common_Building_Manager.m_UserBuilding[i];
					}
				}
			}
		}
		return null;
	}

	/// <summary>
	/// The main cell lookup used by the action methods: the first non-null slot whose Cellpos
	/// matches and whose BuildingID is positive, or null.
	/// </summary>
	public static Building Get_UserBuilding(int a_Cellpos)
	{
		for (int i = 0; i < Common_Building_Manager.m_UserBuilding.Length; i++)
		{
			if (Common_Building_Manager.m_UserBuilding[i] != null)
			{
				if (Common_Building_Manager.m_UserBuilding[i].Cellpos == a_Cellpos && 0L < Common_Building_Manager.m_UserBuilding[i].BuildingID)
				{
					return Common_Building_Manager.m_UserBuilding[i];
				}
			}
		}
		return null;
	}

	/// <summary>
	/// True when the live building at the cell has a BuildingTime that has run out, per
	/// Plugin_Common.Is_End_Time. An empty cell gives false.
	/// </summary>
	public static bool Is_Building_End_Time(int a_nCellpos)
	{
		for (int i = 0; i < Common_Building_Manager.m_UserBuilding.Length; i++)
		{
			if (Common_Building_Manager.m_UserBuilding[i] != null)
			{
				if (Common_Building_Manager.m_UserBuilding[i].Cellpos == a_nCellpos && 0L < Common_Building_Manager.m_UserBuilding[i].BuildingID)
				{
					return Plugin_Common.Is_End_Time(Common_Building_Manager.m_UserBuilding[i].BuildingTime);
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Same test on LastCollectTime.
	/// </summary>
	public static bool Is_LastCollect_End_Time(int a_nCellpos)
	{
		for (int i = 0; i < Common_Building_Manager.m_UserBuilding.Length; i++)
		{
			if (Common_Building_Manager.m_UserBuilding[i] != null)
			{
				if (Common_Building_Manager.m_UserBuilding[i].Cellpos == a_nCellpos && 0L < Common_Building_Manager.m_UserBuilding[i].BuildingID)
				{
					return Plugin_Common.Is_End_Time(Common_Building_Manager.m_UserBuilding[i].LastCollectTime);
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Converts the stored BuildingTime back to seconds remaining with Ticks_To_LossSecond, or
	/// returns 0 for an empty cell.
	/// </summary>
	public static long Get_BuildingTime_LossSecond(int a_nCellpos)
	{
		for (int i = 0; i < Common_Building_Manager.m_UserBuilding.Length; i++)
		{
			if (Common_Building_Manager.m_UserBuilding[i] != null)
			{
				if (Common_Building_Manager.m_UserBuilding[i].Cellpos == a_nCellpos && 0L < Common_Building_Manager.m_UserBuilding[i].BuildingID)
				{
					return Plugin_Common.Ticks_To_LossSecond(Common_Building_Manager.m_UserBuilding[i].BuildingTime);
				}
			}
		}
		return 0L;
	}

	/// <summary>
	/// Same conversion for LastCollectTime.
	/// </summary>
	public static long Get_LastCollectTime_LossSecond(int a_nCellpos)
	{
		for (int i = 0; i < Common_Building_Manager.m_UserBuilding.Length; i++)
		{
			if (Common_Building_Manager.m_UserBuilding[i] != null)
			{
				if (Common_Building_Manager.m_UserBuilding[i].Cellpos == a_nCellpos && 0L < Common_Building_Manager.m_UserBuilding[i].BuildingID)
				{
					return Plugin_Common.Ticks_To_LossSecond(Common_Building_Manager.m_UserBuilding[i].LastCollectTime);
				}
			}
		}
		return 0L;
	}

	/// <summary>
	/// Status of the live building at the cell, or 0 for an empty cell, which is the same value as
	/// an idle building.
	/// </summary>
	public static byte Get_BuildingStatus(int a_nCellpos)
	{
		for (int i = 0; i < Common_Building_Manager.m_UserBuilding.Length; i++)
		{
			if (Common_Building_Manager.m_UserBuilding[i] != null)
			{
				if (Common_Building_Manager.m_UserBuilding[i].Cellpos == a_nCellpos && 0L < Common_Building_Manager.m_UserBuilding[i].BuildingID)
				{
					return Common_Building_Manager.m_UserBuilding[i].BuildingStatus;
				}
			}
		}
		return 0;
	}

	/// <summary>
	/// Sends a work cancel only while the building time is still running and the status is not 1.
	/// Once the time has run out, a fixed no-work notice is shown instead. With status 1 and time
	/// still running, nothing happens.
	/// </summary>
	public static void Work_Cancel(int a_nCellPos)
	{
		if (!Common_Building_Manager.Is_Building_End_Time(a_nCellPos))
		{
			if (Common_Building_Manager.Get_BuildingStatus(a_nCellPos) != 1)
			{
				PROTOCOL.GAME.GS_TERRITORY_WORK_CANCEL_REQ req = new PROTOCOL.GAME.GS_TERRITORY_WORK_CANCEL_REQ();
				req.i32Cellpos = a_nCellPos;
				req.i32Building_Unique = Common_Building_Manager.Get_UseBuildingUnique(a_nCellPos);
				PROTOCOL.SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_TERRITORY_WORK_CANCEL_REQ, req);
			}
		}
		else
		{
			DLG_Notify_Message_mobile notifyDlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<DLG_Notify_Message_mobile>(G_ID.NOTIFY_MESSAGE_DLG, string.Empty);
			string message = "해당건물에 진행중인 작업이 없습니다. (임시)";
			notifyDlg.Set_MessageType(eCOMMON_NOTIFY_MESSAGE_TYPE.eONLY_TEXT_MESSAGE, message);
		}
	}

	/// <summary>
	/// Cancels training for function types 3 to 7. If LastCollectTime has already run out, a fixed
	/// no-work notice is shown; otherwise the cancel request is sent. Other function types return
	/// without action.
	/// </summary>
	public static void Training_Cancel(int a_nCellPos)
	{
		Building building = Common_Building_Manager.Get_UserBuilding(a_nCellPos);
		int functionType = Territory_Total_Manager.Get_Instance().Get_FunctionType(building.Building_Unique);
		switch (functionType)
		{
		case 3:
		case 4:
		case 5:
		case 6:
		case 7:
			if (Common_Building_Manager.Is_LastCollect_End_Time(a_nCellPos))
			{
				DLG_Notify_Message_mobile notifyDlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<DLG_Notify_Message_mobile>(G_ID.NOTIFY_MESSAGE_DLG, string.Empty);
				string message = "해당건물에 진행중인 작업이 없습니다. (임시)";
				notifyDlg.Set_MessageType(eCOMMON_NOTIFY_MESSAGE_TYPE.eONLY_TEXT_MESSAGE, message);
			}
			else
			{
				PROTOCOL.GAME.GS_TERRITORY_CONSCRIPTION_CACEL_REQ req = new PROTOCOL.GAME.GS_TERRITORY_CONSCRIPTION_CACEL_REQ();
				req.i32Cellpos = a_nCellPos;
				PROTOCOL.SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_TERRITORY_CONSCRIPTION_CACEL_REQ, req);
			}
			break;
		default:
			return;
		}
	}

	/// <summary>
	/// Sends a research cancel under packet id 51214 only when the staff office has a research work
	/// object and it reports active work.
	/// </summary>
	public static void StaffOffice_Cancel(int a_nCellPos)
	{
		StaffOfficeResearchWork staffOfficeResearchWork = NrTSingleton<StaffOfficeManager>.Instance.GetStaffOfficeResearchWork();
		if (staffOfficeResearchWork == null)
		{
			return;
		}
		if (!staffOfficeResearchWork.IsWork())
		{
			return;
		}
		PROTOCOL.GAME.GS_RESEARCH_WORK_CANCEL_REQ req = new PROTOCOL.GAME.GS_RESEARCH_WORK_CANCEL_REQ();
		req.i64ResearchIDX = staffOfficeResearchWork.GetIdx();
		PROTOCOL.SendPacket.GetInstance().SendObject(51214, req);
	}

	/// <summary>
	/// A work index of -1 means no forge work. Otherwise a cancel goes out under packet id 51122
	/// with the soldier ID and work index.
	/// </summary>
	public static void BlackSmithe_Cancel(int a_nCellPos)
	{
		if (ForgeManager.GetWorkIndex() != -1)
		{
			PROTOCOL.GS_CHAR_FORGE_PIECE_CANCEL_REQ req = new PROTOCOL.GS_CHAR_FORGE_PIECE_CANCEL_REQ();
			req.GeneralID = ForgeManager.GetSoldierID();
			req.workIndex = ForgeManager.GetWorkIndex();
			PROTOCOL.SendPacket.GetInstance().SendObject(51122, req);
		}
	}

	/// <summary>
	/// Maps the cell type to a size of 1, 2 or 3. Any type not listed, including 10 and 19, gives
	/// 0.
	/// </summary>
	public static int Get_CellSize(int a_nCellPos)
	{
		int cellType = Territory_Total_Manager.Get_Instance().Get_CellType(a_nCellPos);
		switch (cellType)
		{
		case 1:
		case 6:
		case 12:
		case 13:
		case 20:
		case 21:
			return 1;
		case 2:
		case 3:
		case 4:
		case 5:
		case 7:
		case 8:
		case 14:
		case 15:
		case 16:
		case 17:
		case 18:
		case 22:
			return 2;
		case 9:
		case 11:
			return 3;
		default:
			return 0;
		}
	}

	/// <summary>
	/// Cached total from the last UpdateUserBuildingMaximumSoldierCount.
	/// </summary>
	public static int GetUserBuildingMaximumSoldierCount()
	{
		return Common_Building_Manager._nTotalMaximumSoldierCount;
	}

	/// <summary>
	/// Cached barracks sum from the last update.
	/// </summary>
	public static int GetBarracksMaximumSoldierCount()
	{
		return Common_Building_Manager._nBarracksMaximumSoldierCount;
	}

	/// <summary>
	/// Cached assembly capacity from the last update.
	/// </summary>
	public static int GetAssemblyMaximumSoldierCount()
	{
		return Common_Building_Manager._nAssemblyMaximumSoldierCount;
	}

	/// <summary>
	/// Recomputes the cached capacities: the save-max count of the first building with unique 1700,
	/// plus the save-max counts of all live buildings with unique 2000. An assembly of 500 with
	/// barracks of 300 and 200 gives a total of 1000. A missing assembly logs an error and counts
	/// as 0.
	/// </summary>
	public static void UpdateUserBuildingMaximumSoldierCount()
	{
		Building building = Common_Building_Manager.Get_UserBuilding_byUnique(1700L);
		if (building == null)
		{
			UnityEngine.Debug.LogError(" =========== this user has not assemblyplace");
		}
		Common_Building_Manager._nAssemblyMaximumSoldierCount = (building != null) ? Territory_Total_Manager.Get_Instance().Get_SaveMaxCount(1700, (int)building.Level) : 0;
		Common_Building_Manager._nBarracksMaximumSoldierCount = 0;
		for (int i = 0; i < Common_Building_Manager.m_UserBuilding.Length; i++)
		{
			if (!(Common_Building_Manager.m_UserBuilding[i] == null) && 0L != Common_Building_Manager.m_UserBuilding[i].BuildingID && Common_Building_Manager.m_UserBuilding[i].Building_Unique != 0)
			{
				if (Common_Building_Manager.m_UserBuilding[i].Building_Unique == 2000)
				{
					Common_Building_Manager._nBarracksMaximumSoldierCount += Territory_Total_Manager.Get_Instance().Get_SaveMaxCount(2000, (int)Common_Building_Manager.m_UserBuilding[i].Level);
				}
			}
		}
		Common_Building_Manager._nTotalMaximumSoldierCount = Common_Building_Manager._nAssemblyMaximumSoldierCount + Common_Building_Manager._nBarracksMaximumSoldierCount;
	}

	/// <summary>
	/// True when waiting soldiers plus soldiers at war plus nAmount fit the cached total. With 600
	/// waiting, 250 at war and a request of 100, 950 fits in 1000. If the character is not an
	/// NrCharUser, the result is false.
	/// </summary>
	public static bool IsGetSoldier(int nAmount)
	{
		NrCharUser charUser = NrTSingleton<NrCharacterManager>.Instance.GetChar() as NrCharUser;
		if (charUser != null)
		{
			int waitSolCount = (int)charUser.GetPersonInfo().m_kSoldierList.GetAllWaitSolCount();
			int warSolCount = (int)NrTSingleton<WarManager>.Instance.GetAllSolCount();
			if (waitSolCount + warSolCount + nAmount <= Common_Building_Manager._nTotalMaximumSoldierCount)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// True when the cached total minus the barracks capacity at level nLv still covers all waiting
	/// and war soldiers. A total of 1000 minus a capacity of 300 leaves 700, so 850 soldiers make
	/// it false and Building_Demolish refuses.
	/// </summary>
	public static bool IsDemolitionBarracks(int nLv)
	{
		int barracksCount = Territory_Total_Manager.Get_Instance().Get_SaveMaxCount(2000, nLv);
		int remainCount = Common_Building_Manager._nTotalMaximumSoldierCount - barracksCount;
		NrCharUser charUser = NrTSingleton<NrCharacterManager>.Instance.GetChar() as NrCharUser;
		int waitSolCount = (int)charUser.GetPersonInfo().m_kSoldierList.GetAllWaitSolCount();
		int warSolCount = (int)NrTSingleton<WarManager>.Instance.GetAllSolCount();
		int totalSolCount = waitSolCount + warSolCount;
		return remainCount >= totalSolCount;
	}
}
