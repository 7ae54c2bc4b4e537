using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The buildings of the territory shown (TerrirotyID is its map), one Building_Condition per
/// cell, made from the territory's build data (USER.TerritoryBuild): all at once by its
/// CreateBuild, or a cell's when it is first asked for.
/// </summary>
public class BuildingManager
{
	private static BuildingManager s_kInstance;

	private Dictionary<int, Building_Condition> m_kBuildings = new Dictionary<int, Building_Condition>();
	private bool m_bMouseObjShow;
	private bool m_bPlunderEnv;

	/// <summary>
	/// The territory map the scene shows (1 the first map).
	/// </summary>
	public int TerrirotyID = 1;

	public static BuildingManager GetInstance()
	{
		if (s_kInstance == null)
			s_kInstance = new BuildingManager();
		return s_kInstance;
	}

	/// <summary>
	/// Starts the territory scene with no buildings made yet.
	/// </summary>
	public void Init()
	{
		m_kBuildings.Clear();
		m_bPlunderEnv = false;
	}

	public void AddBuilding(Building_Condition a_kBuilding)
	{
		m_kBuildings[a_kBuilding.GetCellPos()] = a_kBuilding;
	}

	public void ClearObject()
	{
		m_kBuildings.Clear();
		m_bMouseObjShow = false;
	}

	/// <summary>
	/// The building on the cell of the player's current territory, null when it has none.
	/// </summary>
	public Building_Condition GetBuilding(int a_nCellPos)
	{
		Building_Condition building;
		if (m_kBuildings.TryGetValue(a_nCellPos, out building))
			return building;
		long lTID = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.TID;
		USER.TerritoryBuild.BuildData data = USER.TerritoryBuild.GetInstance().GetData(lTID, a_nCellPos);
		if (data == null)
			return null;
		building = new Building_Condition(lTID, data.BuildCellPos, data.ObjIdx, data.Status);
		AddBuilding(building);
		return building;
	}

	public IEnumerable<Building_Condition> GetBuildings()
	{
		return m_kBuildings.Values;
	}

	/// <summary>
	/// Work whose end tick has passed is no longer shown as running.
	/// </summary>
	public void Update()
	{
		long lTick = Plugin_Common.GetTick();
		foreach (Building_Condition building in m_kBuildings.Values)
		{
			if (building.GetWorkType() != 0 && building.GetLeftTime() > 0 && building.GetLeftTime() <= lTick)
				building.ChangeCoolTime(0, building.GetCompleteTime());
		}
	}

	/// <summary>
	/// The territory looks plundered while any of its buildings is ruined.
	/// </summary>
	public void SetPlunderEnv()
	{
		m_bPlunderEnv = false;
		foreach (Building_Condition building in m_kBuildings.Values)
		{
			if (building.GetStatus() != 0)
				m_bPlunderEnv = true;
		}
	}

	public bool IsPlunderEnv()
	{
		return m_bPlunderEnv;
	}

	/// <summary>
	/// Shows or hides the mark that follows the mouse over the buildings.
	/// </summary>
	public void SetMouseObjShow(bool a_bShow)
	{
		m_bMouseObjShow = a_bShow;
	}

	public bool IsMouseObjShow()
	{
		return m_bMouseObjShow;
	}
}
