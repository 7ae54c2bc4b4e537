using Protocol.Plugin.Define;
using PROTOCOL.GAME;

namespace PROTOCOL
{
	/// <summary>
	/// The territory's answers from the game server, handed to Common_Building_Manager and the
	/// territory window: a building added, its upgrade or demolition started (the cell's button,
	/// hidden while the request was out, comes back), a work finished free or for gold, a work's
	/// end (the building at its new level, or gone), a harvest.
	/// </summary>
	internal partial class NrReceiveGame
	{
		public static void GS_TERRITORY_ADD_BUILDING_ACK(NkDeserializePacket kDeserializePacket)
		{
			GS_TERRITORY_ADD_BUILDING_ACK packet = kDeserializePacket.GetPacket<GS_TERRITORY_ADD_BUILDING_ACK>();
			if (packet == null || !TerritoryResult("GS_TERRITORY_ADD_BUILDING_ACK", packet.i32Result, packet.i32Cellpos))
			{
				return;
			}
			Common_Building_Manager.Add_UserBuilding(packet.Building);
			UserTerritroyManager.Set_TerritoryWork(packet.i32WorkPos, packet.i32Cellpos);
			RefreshTerritoryCell(packet.i32Cellpos);
		}

		public static void GS_TERRITORY_BUILDING_UPGRADE_ACK(NkDeserializePacket kDeserializePacket)
		{
			GS_TERRITORY_BUILDING_UPGRADE_ACK packet = kDeserializePacket.GetPacket<GS_TERRITORY_BUILDING_UPGRADE_ACK>();
			if (packet == null || !TerritoryResult("GS_TERRITORY_BUILDING_UPGRADE_ACK", packet.i32Result, packet.i32Cellpos))
			{
				return;
			}
			Common_Building_Manager.Set_BuildingInfo_Reset(packet.Building);
			UserTerritroyManager.Set_TerritoryWork(packet.i32WorkPos, packet.i32Cellpos);
			RefreshTerritoryCell(packet.i32Cellpos);
		}

		public static void GS_TERRITORY_BUILDING_DELETE_ACK(NkDeserializePacket kDeserializePacket)
		{
			GS_TERRITORY_BUILDING_DELETE_ACK packet = kDeserializePacket.GetPacket<GS_TERRITORY_BUILDING_DELETE_ACK>();
			if (packet == null || !TerritoryResult("GS_TERRITORY_BUILDING_DELETE_ACK", packet.i32Result, NrTSingleton<UserData>.Instance.lastSelectBuildingCellPos))
			{
				return;
			}
			ResetBuilding(packet.Building);
		}

		/// <summary> The work is finished free; the building at its end comes with GS_BUILDING_DATA_NFY. </summary>
		public static void GS_TERRITORY_FREE_COMPLETE_ACK(NkDeserializePacket kDeserializePacket)
		{
			GS_TERRITORY_FREE_COMPLETE_ACK packet = kDeserializePacket.GetPacket<GS_TERRITORY_FREE_COMPLETE_ACK>();
			if (packet != null && TerritoryResult("GS_TERRITORY_FREE_COMPLETE_ACK", packet.i32Result, packet.Building.Cellpos))
			{
				WorkFinished(packet.Building.Cellpos);
			}
		}

		/// <summary> The work is finished for gold; the building at its end comes with GS_BUILDING_DATA_NFY. </summary>
		public static void GS_TERRITORY_USE_GOLD_ACK(NkDeserializePacket kDeserializePacket)
		{
			GS_TERRITORY_USE_GOLD_ACK packet = kDeserializePacket.GetPacket<GS_TERRITORY_USE_GOLD_ACK>();
			if (packet != null && TerritoryResult("GS_TERRITORY_USE_GOLD_ACK", packet.i32Result, packet.Building.Cellpos))
			{
				WorkFinished(packet.Building.Cellpos);
			}
		}

		/// <summary>
		/// A building's work has ended: CheckBuildingData takes it by the status it left (1 built,
		/// 3 upgraded), with its effects.
		/// </summary>
		public static void GS_BUILDING_DATA_NFY(NkDeserializePacket kDeserializePacket)
		{
			GS_BUILDING_DATA_NFY packet = kDeserializePacket.GetPacket<GS_BUILDING_DATA_NFY>();
			if (packet == null || packet.i32Result != 0)
			{
				return;
			}
			int cellPos = packet.Building.Cellpos;
			FreeTerritoryWork(cellPos);
			Common_Building_Manager.CheckBuildingData(packet.ui8BeforStatus, packet.Building);
			RefreshTerritoryCell(cellPos);
		}

		/// <summary> A building pulled down: its demolition effect, then the cell is empty. </summary>
		public static void GS_BUILDING_DELETE_NFY(NkDeserializePacket kDeserializePacket)
		{
			GS_BUILDING_DELETE_NFY packet = kDeserializePacket.GetPacket<GS_BUILDING_DELETE_NFY>();
			if (packet == null || packet.i32Result != 0)
			{
				return;
			}
			FreeTerritoryWork(packet.i32Cellpos);
			Common_Building_Manager.Set_Building_Status(packet.i64BuildingID, 0);
			Common_Building_Manager.Set_BuildingInfo_Delete(packet.i64BuildingID);
			RefreshTerritoryCell(packet.i32Cellpos);
		}

		/// <summary> The harvest's resource came with the items; the building's next harvest time comes here. </summary>
		public static void GS_TERRITORY_HARVEST_ACK(NkDeserializePacket kDeserializePacket)
		{
			GS_TERRITORY_HARVEST_ACK packet = kDeserializePacket.GetPacket<GS_TERRITORY_HARVEST_ACK>();
			if (packet == null)
			{
				return;
			}
			Common_Building_Manager.Remove_CollectionSendList(packet.Building.Cellpos);
			if (!TerritoryResult("GS_TERRITORY_HARVEST_ACK", packet.i32Result, packet.Building.Cellpos))
			{
				return;
			}
			ResetBuilding(packet.Building);
		}

		/// <summary>
		/// An area opened: the char details that came before it have shown its forest gone, its
		/// cells now take buildings.
		/// </summary>
		public static void GS_TERRITORY_RESOURCE_EXPANSION_ACK(NkDeserializePacket kDeserializePacket)
		{
			GS_TERRITORY_RESOURCE_EXPANSION_ACK packet = kDeserializePacket.GetPacket<GS_TERRITORY_RESOURCE_EXPANSION_ACK>();
			if (packet == null || !TerritoryResult("GS_TERRITORY_RESOURCE_EXPANSION_ACK", packet.i32Result, 0))
			{
				return;
			}
			int[] cells = Territory_Total_Manager.Get_Instance().Get_Expansion_CellPos_Array(packet.i32Expansion_Index);
			for (int i = 0; cells != null && i < cells.Length; i++)
			{
				if (cells[i] > 0)
				{
					RefreshTerritoryCell(cells[i]);
				}
			}
		}

		/// <summary>
		/// The resources bought came with the items; the task they were bought for is answered on
		/// its own. The windows that show the resources read them again.
		/// </summary>
		public static void GS_TERRITORY_BUY_RESOURCE_ACK(NkDeserializePacket kDeserializePacket)
		{
			GS_TERRITORY_BUY_RESOURCE_ACK packet = kDeserializePacket.GetPacket<GS_TERRITORY_BUY_RESOURCE_ACK>();
			if (packet == null || !TerritoryResult("GS_TERRITORY_BUY_RESOURCE_ACK", packet.i32Result, packet.m_i32CellPos))
			{
				return;
			}
			DLG_Build_List buildList = UIMgr.Instance.Get<DLG_Build_List>(G_ID.BUILDLIST_DLG, string.Empty);
			if (buildList != null)
			{
				buildList.Set_MineItemNum();
			}
		}

		/// <summary> Soldiers in training at a training ground: its kind, count and time to come. </summary>
		public static void GS_TERRITORY_CONSCRIPTION_START_ACK(NkDeserializePacket kDeserializePacket)
		{
			GS_TERRITORY_CONSCRIPTION_START_ACK packet = kDeserializePacket.GetPacket<GS_TERRITORY_CONSCRIPTION_START_ACK>();
			if (packet != null && TerritoryResult("GS_TERRITORY_CONSCRIPTION_START_ACK", packet.i32Result, packet.Building.Cellpos))
			{
				ResetBuilding(packet.Building);
			}
		}

		/// <summary> The trained soldiers taken (the soldiers come with GS_SOLDIERS_NFY): the training ground is free. </summary>
		public static void GS_TERRITORY_GET_SOLDIER_ACK(NkDeserializePacket kDeserializePacket)
		{
			GS_TERRITORY_GET_SOLDIER_ACK packet = kDeserializePacket.GetPacket<GS_TERRITORY_GET_SOLDIER_ACK>();
			if (packet != null && TerritoryResult("GS_TERRITORY_GET_SOLDIER_ACK", packet.i32Result, packet.Building.Cellpos))
			{
				ResetBuilding(packet.Building);
			}
		}

		/// <summary> A research started: the staff office's work (its windows follow it each frame). </summary>
		public static void GS_RESEARCH_WORK_START_ACK(NkDeserializePacket kDeserializePacket)
		{
			GS_RESEARCH_WORK_START_ACK packet = kDeserializePacket.GetPacket<GS_RESEARCH_WORK_START_ACK>();
			if (packet == null || !TerritoryResult("GS_RESEARCH_WORK_START_ACK", packet.i32Result, 0))
			{
				return;
			}
			NrTSingleton<StaffOfficeManager>.Instance.SetStaffOfficeResearchWork(packet.i64ResearchIDX, packet.i32ResearchLevel, packet.i64CompleteTime, packet.i64GeneralID);
		}

		public static void GS_RESEARCH_WORK_COMPLETE_ACK(NkDeserializePacket kDeserializePacket)
		{
			GS_RESEARCH_WORK_COMPLETE_ACK packet = kDeserializePacket.GetPacket<GS_RESEARCH_WORK_COMPLETE_ACK>();
			if (packet != null && TerritoryResult("GS_RESEARCH_WORK_COMPLETE_ACK", packet.i32Result, 0))
			{
				ResearchDone(packet.i64ResearchIDX, packet.i32ResearchLevel);
			}
		}

		public static void GS_IMMEDIATE_RESEARCH_WORK_COMPLETE_ACK(NkDeserializePacket kDeserializePacket)
		{
			GS_IMMEDIATE_RESEARCH_WORK_COMPLETE_ACK packet = kDeserializePacket.GetPacket<GS_IMMEDIATE_RESEARCH_WORK_COMPLETE_ACK>();
			if (packet != null && TerritoryResult("GS_IMMEDIATE_RESEARCH_WORK_COMPLETE_ACK", packet.i32Result, 0))
			{
				ResearchDone(packet.i64ResearchIDX, packet.i32ResearchLevel);
			}
		}

		/// <summary> The research at work is done: its level is kept, the office is free and the open research detail shows it. </summary>
		static void ResearchDone(long researchIdx, int level)
		{
			StaffOfficeManager staffOffice = NrTSingleton<StaffOfficeManager>.Instance;
			staffOffice.SetStaffOfficeResearch(researchIdx, level);
			staffOffice.ReleaseStaffOfficeResearchWork();
			DlgStaffOfficeDetail detail = UIMgr.Instance.Get<DlgStaffOfficeDetail>(G_ID.DLG_STAFF_OFFICE_DETAIL, string.Empty);
			if (detail != null)
			{
				detail.UpdateData();
			}
		}

		/// <summary> A work slot of the territory taken by the work of a cell (i32WorkType the slot, i32WorkCell the cell). </summary>
		public static void GS_TERRITORY_WORKCELL_DATA_NFY(NkDeserializePacket kDeserializePacket)
		{
			GS_TERRITORY_WORKCELL_DATA_NFY packet = kDeserializePacket.GetPacket<GS_TERRITORY_WORKCELL_DATA_NFY>();
			if (packet != null)
			{
				UserTerritroyManager.Set_TerritoryWork(packet.i32WorkType, packet.i32WorkCell);
			}
		}

		/// <summary> The cell's work finished free or for gold, on the territory window. </summary>
		static void WorkFinished(int cellPos)
		{
			DLG_TerritoryMain territoryMain = UIMgr.Instance.Get<DLG_TerritoryMain>(G_ID.TERRITORY_MAIN_DLG, string.Empty);
			if (territoryMain != null)
			{
				territoryMain.Set_FreeComplete(cellPos);
			}
		}

		/// <summary> The building as the answer has it, and its cell shown again. </summary>
		static void ResetBuilding(Building building)
		{
			Common_Building_Manager.Set_BuildingInfo_Reset(building);
			RefreshTerritoryCell(building.Cellpos);
		}

		/// <summary> The cell's work has ended: the work slot it took is free again. </summary>
		static void FreeTerritoryWork(int cellPos)
		{
			int workPos = UserTerritroyManager.Get_TerritoryIndex(cellPos);
			if (UserTerritroyManager.Get_TerritoryWork(workPos) == cellPos)
			{
				UserTerritroyManager.Set_TerritoryWork(workPos, 0);
			}
		}

		/// <summary> True for a done answer; a refused one is logged and its cell's button comes back. </summary>
		static bool TerritoryResult(string name, int result, int cellPos)
		{
			if (result == 0)
			{
				return true;
			}
			TsLog.LogWarning("{0}: result {1}", name, result);
			RefreshTerritoryCell(cellPos);
			return false;
		}

		/// <summary> The cell shows its building (or its empty lot) again, with its button. </summary>
		static void RefreshTerritoryCell(int cellPos)
		{
			Common_Building_Manager.UpdateUserBuildingMaximumSoldierCount();
			DLG_TerritoryMain territoryMain = UIMgr.Instance.Get<DLG_TerritoryMain>(G_ID.TERRITORY_MAIN_DLG, string.Empty);
			if (territoryMain == null || !territoryMain.IsValidCellData(cellPos))
			{
				return;
			}
			territoryMain.Set_ButtonFunc(cellPos);
			if (Common_Building_Manager.Get_UserBuilding(cellPos) != null)
			{
				territoryMain.Building_Button_Visible(cellPos, true);
			}
		}
	}
}
