using System.Collections.Generic;

namespace USER
{
	/// <summary>
	/// The buildings of the player's territories: per territory (TID), the building (its unique,
	/// which names kind and level) and its state on each cell.
	/// </summary>
	public class TerritoryBuild
	{
		public class BuildData
		{
			public int BuildCellPos;
			public short ObjIdx;
			public int Status;
		}

		private static TerritoryBuild s_kInstance;

		private Dictionary<long, Dictionary<int, BuildData>> m_kTerritory = new Dictionary<long, Dictionary<int, BuildData>>();

		public static TerritoryBuild GetInstance()
		{
			if (s_kInstance == null)
				s_kInstance = new TerritoryBuild();
			return s_kInstance;
		}

		/// <summary>
		/// A building restored (or put) on a cell of the territory, with its state.
		/// </summary>
		public void BuildingRestoration(long a_lTID, short a_nObjIdx, int a_nBuildCellPos, int a_nStatus)
		{
			Dictionary<int, BuildData> cells;
			if (!m_kTerritory.TryGetValue(a_lTID, out cells))
			{
				cells = new Dictionary<int, BuildData>();
				m_kTerritory[a_lTID] = cells;
			}
			BuildData data = new BuildData();
			data.BuildCellPos = a_nBuildCellPos;
			data.ObjIdx = a_nObjIdx;
			data.Status = a_nStatus;
			cells[a_nBuildCellPos] = data;
		}

		public void RemoveData(long a_lTID, int a_nBuildCellPos)
		{
			Dictionary<int, BuildData> cells;
			if (m_kTerritory.TryGetValue(a_lTID, out cells))
				cells.Remove(a_nBuildCellPos);
		}

		public BuildData GetData(long a_lTID, int a_nBuildCellPos)
		{
			Dictionary<int, BuildData> cells;
			BuildData data;
			if (m_kTerritory.TryGetValue(a_lTID, out cells) && cells.TryGetValue(a_nBuildCellPos, out data))
				return data;
			return null;
		}

		public IEnumerable<BuildData> GetBuildings(long a_lTID)
		{
			Dictionary<int, BuildData> cells;
			if (m_kTerritory.TryGetValue(a_lTID, out cells))
				return cells.Values;
			return new BuildData[0];
		}

		/// <summary>
		/// Makes the scene's buildings (BuildingManager) of the territory from its build data.
		/// </summary>
		public void CreateBuild(long a_lTID)
		{
			foreach (BuildData data in GetBuildings(a_lTID))
				BuildingManager.GetInstance().AddBuilding(new Building_Condition(a_lTID, data.BuildCellPos, data.ObjIdx, data.Status));
			BuildingManager.GetInstance().SetPlunderEnv();
		}

		/// <summary>
		/// The people the territory holds: the troop room of its buildings.
		/// </summary>
		public int GetMaxPeople(long a_lTID)
		{
			long lPeople = 0;
			foreach (BuildData data in GetBuildings(a_lTID))
				lPeople += NrTable_Building_Info_Manager.GetInstance().Get_TroopMax(data.ObjIdx);
			return (int)lPeople;
		}

		/// <summary>
		/// The table row of the territory's building of the group (its level), null when it has
		/// none.
		/// </summary>
		public Building_Info GetBuildLevel(long a_lTID, byte a_byGroupIdx)
		{
			foreach (BuildData data in GetBuildings(a_lTID))
			{
				Building_Info info = NrTable_Building_Info_Manager.GetInstance().GetValue(data.ObjIdx);
				if (info != null && info.GROUP_IDX == a_byGroupIdx)
					return info;
			}
			return null;
		}
	}
}
