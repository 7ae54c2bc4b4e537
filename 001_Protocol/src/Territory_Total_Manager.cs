/*
 * Holds the territory tables in one lazily created shared instance: cells and building kinds keyed
 * by index, building details kept both in a list and in a kind-to-level dictionary, and expansion
 * areas in a list. Table loaders such as NrTable_Territory_Expansion push parsed rows in through
 * the Add methods, and the getters answer lookups, mostly returning 0, an empty string or null
 * when nothing matches. Cell positions are stored by their top-left corner on a mapWidth by
 * mapHeight map, and the two conversion methods turn them into offsets from the map centre and
 * back. Territory_Total_Manager_Clear empties every table.
 */
using UnityEngine;
using System.Collections.Generic;

//--------------------------------------------------------
// 테리토리내 매니져
//--------------------------------------------------------
public class Territory_Total_Manager
{
	/// <summary>
	/// Created on the first Get_Instance call. The constructor is public, so a manager built
	/// directly holds its own empty tables, separate from this one.
	/// </summary>
	private static Territory_Total_Manager m_cInstance;

	// 테리토리 셀 목록
	private SortedDictionary<int, Territory_Cell> m_sdTerritoryCell;

	// 건물의 종류
	private SortedDictionary<int, Building_Kind> m_sdBuilding_Kind;

	// 건물의 상세설정
	private List<Building_Detail> m_lsBuilding_Detail;
	/// <summary>
	/// A second index over the same details: kind index to level to detail. A later detail with the
	/// same kind and level replaces the earlier one here, while m_lsBuilding_Detail keeps both
	/// objects, so list-scanning getters and dictionary getters can return different objects for
	/// one kind and level.
	/// </summary>
	private Dictionary<int, Dictionary<int, Building_Detail>> dicBuildingDetail;

	// 확장지역
	private List<Territory_Expansion> m_lsExpansion;

	public Territory_Total_Manager()
	{
		m_sdTerritoryCell = new SortedDictionary<int, Territory_Cell>();
		m_sdBuilding_Kind = new SortedDictionary<int, Building_Kind>();
		m_lsBuilding_Detail = new List<Building_Detail>();
		m_lsExpansion = new List<Territory_Expansion>();
		dicBuildingDetail = new Dictionary<int, Dictionary<int, Building_Detail>>();
	}

	/// <summary>
	/// Map size used by both coordinate conversions. Half of each (2400 and 1350) is the map
	/// centre. These are mutable statics, so changing them moves every converted position.
	/// </summary>
	public static int mapWidth = 4800;
	public static int mapHeight = 2700;

	public static Territory_Total_Manager Get_Instance()
	{
		if (m_cInstance == null)
			m_cInstance = new Territory_Total_Manager();

		return m_cInstance;
	}

	public void Territory_Total_Manager_Clear()
	{
		// Each inner per-level dictionary is cleared before the outer dictionary is emptied.
		m_sdTerritoryCell.Clear();
		m_sdBuilding_Kind.Clear();
		m_lsBuilding_Detail.Clear();
		m_lsExpansion.Clear();

		foreach (var item in dicBuildingDetail.Values)
		{
			item.Clear();
		}

		dicBuildingDetail.Clear();
	}

	#region Cell Info
	public void Add_Territory_Cell_Value(Territory_Cell a_cValue)
	{
		// Rows with an index of 0 or below are ignored. A repeated index replaces the earlier
		// cell, so the last row read wins.
		if (0 < a_cValue.m_i32Cell_Index)
		{
			if (m_sdTerritoryCell.ContainsKey(a_cValue.m_i32Cell_Index))
				m_sdTerritoryCell[a_cValue.m_i32Cell_Index] = a_cValue;
			else
				m_sdTerritoryCell.Add(a_cValue.m_i32Cell_Index, a_cValue);
		}
	}

	public Territory_Cell Get_Territory_Cell_Value(int a_lUnique)
	{
		if (m_sdTerritoryCell.ContainsKey(a_lUnique))
			return m_sdTerritoryCell[a_lUnique];

		return null;
	}

	public int Get_Territory_Cell_Count()
	{
		return m_sdTerritoryCell.Count;
	}

	/// <summary>
	/// Scans the values for a matching m_i32Cell_Index instead of using the key. It returns the
	/// first match in ascending key order, or 0 when nothing matches.
	/// </summary>
	public int Get_CellType(int a_nCellIndex)
	{
		foreach (var item in m_sdTerritoryCell.Values)
		{
			if (item.m_i32Cell_Index == a_nCellIndex)
				return item.m_i16Cell_Type;
		}

		return 0;
	}

	public int Get_Cell_LimitLv(int a_nCellIndex)
	{
		foreach (var item in m_sdTerritoryCell.Values)
		{
			if (item.m_i32Cell_Index == a_nCellIndex)
				return item.m_i32Limint_LV;
		}

		return 0;
	}

	/// <summary>
	/// Returns Vector2.zero for an unknown cell. Otherwise it turns the cell's stored top-left
	/// corner and size into a centre offset through Convert_TopLeft_To_MidCenter.
	/// </summary>
	public Vector2 Get_Cell_Position(int a_cellPos)
	{
		Territory_Cell posCell = Get_Territory_Cell_Value(a_cellPos);
		if (posCell == null)
			return Vector2.zero;

		Vector2 newPos = Convert_TopLeft_To_MidCenter(new Vector2((float)posCell.m_i32Cell_X, (float)posCell.m_i32Cell_Y), new Vector2((float)posCell.m_i32Size_X, (float)posCell.m_i32Size_Y));
		return newPos;
	}

	//리소스 로드시에는 항상 topleft 기준으로 저장하기 때문에, 중심점 기준으로 변경시에 계산식을 추가했습니다.
	public Vector2 Convert_TopLeft_To_MidCenter(Vector2 _pos, Vector2 _localISze)
	{
		// Gives the element's centre measured from the map centre, with x growing right and y
		// growing up. Example with the default map: top-left (3000, 500) and size (200, 100) give
		// newX = |2400 - 3100| = 700 and, since 1350 > 500, newY = 1350 - 550 = 800, so (700,
		// 800). Top-left (1000, 2000) with the same size gives (1100 - 2400, 1350 - 2050) =
		// (-1300, -700). mapWidth / 2 is integer division, so an odd size drops the half.
		float rX = mapWidth / 2;
		float rY = mapHeight / 2;
		float rWidth = _localISze.x;
		float rHeight = _localISze.y;

		float newX = 0.0f;
		if (rX < _pos.x)
		{
			newX = rX - (_pos.x + (rWidth / 2));
			newX = Mathf.Abs(newX);
		}
		else
		{
			newX = _pos.x + (rWidth / 2) - rX;
		}

		float newY = 0.0f;
		if (rY <= _pos.y)
		{
			newY = rY - (_pos.y + rHeight / 2);
		}
		else
		{
			newY = rY - (_pos.y + rHeight / 2);
		}

		return new Vector2(newX, newY);
	}

	//리소스 로드시에는 항상 topleft 기준으로 저장하기 때문에, 중심점 기준으로 변경시에 계산식을 추가했습니다.
	public Vector2 Convert_MidCenterTo_TopLeft(Vector2 _pos, Vector2 _localISze)
	{
		// Maps a centre offset back to a top-left corner. Example: (700, 800) with size (200, 100)
		// gives x = 700 + 2400 - 100 = 3000 and, since 1350 > 800, y = 1350 - 50 - 800 = 500,
		// which returns (3000, 500) from the example above. When y is at or above 1350, the
		// absolute value of y is added instead of subtracted.
		float rX = mapWidth / 2;
		float rY = mapHeight / 2;
		float rWidth = _localISze.x;
		float rHeight = _localISze.y;

		float newX = 0.0f;
		if (rX < _pos.x)
		{
			newX = _pos.x + (rX - rWidth / 2);
			newX = Mathf.Abs(newX);
		}
		else
		{
			newX = _pos.x + (rX - rWidth / 2);
		}

		float newY = 0.0f;
		if (rY > _pos.y)
		{
			newY = rY - (rHeight / 2) - _pos.y;
		}
		else
		{
			newY = rY - (rHeight / 2) + Mathf.Abs(_pos.y);
		}

		return new Vector2(newX, newY);
	}
	#endregion

	#region Building Kind
	public void Add_Building_Kind_Value(Building_Kind a_cValue)
	{
		// Kinds with an index of 0 or below are dropped. A repeated index overwrites the earlier
		// kind.
		if (0 < a_cValue.m_i32Index)
		{
			if (m_sdBuilding_Kind.ContainsKey(a_cValue.m_i32Index))
				m_sdBuilding_Kind[a_cValue.m_i32Index] = a_cValue;
			else
				m_sdBuilding_Kind.Add(a_cValue.m_i32Index, a_cValue);
		}
	}

	public Building_Kind Get_Building_Kind_Value(int a_i32Index)
	{
		if (m_sdBuilding_Kind.ContainsKey(a_i32Index))
			return m_sdBuilding_Kind[a_i32Index];

		return null;
	}

	/// <summary>
	/// Collects every kind whose cell type matches. They come out in ascending index order because
	/// SortedDictionary enumerates by key. Returns an empty array when nothing matches.
	/// </summary>
	public int[] Get_BuildingKind_byCellType(int a_nCelltype)
	{
		List<int> kindList = new List<int>();

		foreach (var item in m_sdBuilding_Kind.Values)
		{
			if (item.m_nCell_Type == a_nCelltype)
				kindList.Add(item.m_i32Index);
		}

		return kindList.ToArray();
	}

	/// <summary>
	/// Unlike the other kind getters, this returns -1 rather than 0 when no kind has the index.
	/// </summary>
	public int Get_CellType_byBuildingKind(int a_nIndex)
	{
		foreach (var item in m_sdBuilding_Kind.Values)
		{
			if (item.m_i32Index == a_nIndex)
				return item.m_nCell_Type;
		}

		return -1;
	}

	public string Get_Building_Kind_Name(int a_i32Index)
	{
		if (m_sdBuilding_Kind.ContainsKey(a_i32Index))
			return m_sdBuilding_Kind[a_i32Index].m_strBuilding_Name;

		return string.Empty;
	}

	public int Get_FunctionType(int a_i32Index)
	{
		if (m_sdBuilding_Kind.ContainsKey(a_i32Index))
			return m_sdBuilding_Kind[a_i32Index].m_i16Func_Type;

		return 0;
	}

	public string Get_BuildingExplain(int a_i32Index)
	{
		if (m_sdBuilding_Kind.ContainsKey(a_i32Index))
			return m_sdBuilding_Kind[a_i32Index].m_strExplain_Text;

		return string.Empty;
	}

	/// <summary>
	/// Get_NeedState1 to Get_NeedState4 read need-state slots 0 to 3 and return 0 for an unknown
	/// kind. Reading slot 3 requires the array to have at least four slots.
	/// </summary>
	public int Get_NeedState1(int a_i32Index)
	{
		if (m_sdBuilding_Kind.ContainsKey(a_i32Index))
			return m_sdBuilding_Kind[a_i32Index].m_i16NeedState[0];

		return 0;
	}

	public int Get_NeedState2(int a_i32Index)
	{
		if (m_sdBuilding_Kind.ContainsKey(a_i32Index))
			return m_sdBuilding_Kind[a_i32Index].m_i16NeedState[1];

		return 0;
	}

	public int Get_NeedState3(int a_i32Index)
	{
		if (m_sdBuilding_Kind.ContainsKey(a_i32Index))
			return m_sdBuilding_Kind[a_i32Index].m_i16NeedState[2];

		return 0;
	}

	public int Get_NeedState4(int a_i32Index)
	{
		if (m_sdBuilding_Kind.ContainsKey(a_i32Index))
			return m_sdBuilding_Kind[a_i32Index].m_i16NeedState[3];

		return 0;
	}

	/// <summary>
	/// Turns each need-state value into one bit, 1 &lt;&lt; value, ORs the bits together and tests
	/// bits 1 to 4. Value 1 sets statCmd, 2 sets statStr, 3 sets statInt and 4 sets statPol, while
	/// 0 sets bit 0, which is ignored. Example: states {1, 3, 0, 0} give 2 | 8 | 1 = 11, so statCmd
	/// and statInt are true. All four outputs stay false for an unknown kind.
	/// </summary>
	public void Get_NeedState(int kind, out bool statCmd, out bool statStr, out bool statInt, out bool statPol)
	{
		statCmd = statStr = statInt = statPol = false;

		if (m_sdBuilding_Kind.ContainsKey(kind))
		{
			int stateFlag = 0;
			for (int i = 0; i < m_sdBuilding_Kind[kind].m_i16NeedState.Length; ++i)
			{
				stateFlag |= 1 << m_sdBuilding_Kind[kind].m_i16NeedState[i];
			}

			if ((stateFlag & 2) != 0)
				statCmd = true;
			if ((stateFlag & 4) != 0)
				statStr = true;
			if ((stateFlag & 8) != 0)
				statInt = true;
			if ((stateFlag & 16) != 0)
				statPol = true;
		}
	}

	/// <summary>
	/// Only the first two need-state slots are read. Values 1 to 4 map to interface text keys 113
	/// to 116, and 0 or any other value adds nothing. The second text is appended after ", ".
	/// </summary>
	public string Get_NeetState_Str(int a_i32Index)
	{
		string strNeedState = string.Empty;

		switch (Get_NeedState1(a_i32Index))
		{
			case 0:
				break;
			case 1:
				strNeedState = NrTSingleton<TableText>.Instance.GetTextByInterface("113");
				break;
			case 2:
				strNeedState = NrTSingleton<TableText>.Instance.GetTextByInterface("114");
				break;
			case 3:
				strNeedState = NrTSingleton<TableText>.Instance.GetTextByInterface("115");
				break;
			case 4:
				strNeedState = NrTSingleton<TableText>.Instance.GetTextByInterface("116");
				break;
		}

		switch (Get_NeedState2(a_i32Index))
		{
			case 0:
				break;
			case 1:
				strNeedState = string.Format("{0}, {1}", strNeedState, NrTSingleton<TableText>.Instance.GetTextByInterface("113"));
				break;
			case 2:
				strNeedState = string.Format("{0}, {1}", strNeedState, NrTSingleton<TableText>.Instance.GetTextByInterface("114"));
				break;
			case 3:
				strNeedState = string.Format("{0}, {1}", strNeedState, NrTSingleton<TableText>.Instance.GetTextByInterface("115"));
				break;
			case 4:
				strNeedState = string.Format("{0}, {1}", strNeedState, NrTSingleton<TableText>.Instance.GetTextByInterface("116"));
				break;
		}

		return strNeedState;
	}

	public bool IsGeneralSet(int a_i32Index)
	{
		// True only when the flag is exactly 1. Other values and unknown kinds give false.
		if (m_sdBuilding_Kind.ContainsKey(a_i32Index) && m_sdBuilding_Kind[a_i32Index].m_i16IsGeneralSet == 1)
			return true;

		return false;
	}

	public int IsDelete(int a_i32Index)
	{
		if (m_sdBuilding_Kind.ContainsKey(a_i32Index))
			return m_sdBuilding_Kind[a_i32Index].m_i16IsDelete;

		return 0;
	}
	#endregion

	#region Building Detail
	/// <summary>
	/// Each detail is recorded twice. It is appended to the list unless Contains already finds it,
	/// and it is stored under its kind and level in dicBuildingDetail, which creates the per-kind
	/// dictionary on first use. A repeated kind and level overwrites the dictionary entry.
	/// </summary>
	public void Add_Building_Detail_Value(Building_Detail a_cValue)
	{
		if (!m_lsBuilding_Detail.Contains(a_cValue))
			m_lsBuilding_Detail.Add(a_cValue);

		if (!dicBuildingDetail.ContainsKey(a_cValue.m_i32BDIndex))
			dicBuildingDetail.Add(a_cValue.m_i32BDIndex, new Dictionary<int, Building_Detail>());

		if (!dicBuildingDetail[a_cValue.m_i32BDIndex].ContainsKey(a_cValue.m_nLevel))
			dicBuildingDetail[a_cValue.m_i32BDIndex].Add(a_cValue.m_nLevel, a_cValue);
		else
			dicBuildingDetail[a_cValue.m_i32BDIndex][a_cValue.m_nLevel] = a_cValue;
	}

	/// <summary>
	/// Searches the list and returns the first detail added for that kind and level.
	/// GetBuildingDetail uses the dictionary instead and returns the latest one.
	/// </summary>
	public Building_Detail Get_Building_Detail_Value(int a_i32BDIndex, int a_nLevel)
	{
		foreach (var item in m_lsBuilding_Detail)
		{
			if (item.m_i32BDIndex == a_i32BDIndex && item.m_nLevel == a_nLevel)
				return item;
		}

		return null;
	}

	/// <summary>
	/// A two-step lookup that returns null when either the kind or the level is missing. The
	/// getters below build on it and turn null into an empty string or 0.
	/// </summary>
	public Building_Detail GetBuildingDetail(int Kind, int level)
	{
		if (!dicBuildingDetail.ContainsKey(Kind))
			return null;

		if (!dicBuildingDetail[Kind].ContainsKey(level))
			return null;

		return dicBuildingDetail[Kind][level];
	}

	public string Get_Building_ImagePath(int kind, int level)
	{
		Building_Detail detail = GetBuildingDetail(kind, level);
		if (detail == null)
			return string.Empty;

		return detail.m_strImage_Path;
	}

	public string Get_Building_WorkImagePath(int kind, int level)
	{
		Building_Detail detail = GetBuildingDetail(kind, level);
		if (detail == null)
			return string.Empty;

		return detail.m_strWorkImage_Path;
	}

	public string Get_Building_128ImagePath(int kind, int level)
	{
		Building_Detail detail = GetBuildingDetail(kind, level);
		if (detail == null)
			return string.Empty;

		return detail.m_str128Image_Path;
	}

	public string Get_Building_512ImagePath(int kind, int level)
	{
		Building_Detail detail = GetBuildingDetail(kind, level);
		if (detail == null)
			return string.Empty;

		return detail.m_str512Image_Path;
	}

	public long Get_Building_Time(int kind, int level)
	{
		Building_Detail detail = GetBuildingDetail(kind, level);
		if (detail == null)
			return 0;

		return detail.m_lBuild_Time;
	}

	/// <summary>
	/// The sequence picks one of the four need-item slots, 0 to 3. An int third argument selects
	/// this overload, and a long one selects the item-lookup overload further down.
	/// </summary>
	public int Get_Need_ItemCNT(int a_i32Index, int a_nLevel, int a_nSequence)
	{
		foreach (var item in m_lsBuilding_Detail)
		{
			if (item.m_nNeed_ItemCNT.Length < a_nSequence)
				return 0;

			if (item.m_i32BDIndex == a_i32Index && item.m_nLevel == a_nLevel)
				return item.m_nNeed_ItemCNT[a_nSequence];
		}

		return 0;
	}

	public long Get_Need_ItemUnique(int a_i32Index, int a_nLevel, int a_nSequence)
	{
		foreach (var item in m_lsBuilding_Detail)
		{
			if (item.m_nNeed_ItemCNT.Length < a_nSequence)
				return 0;

			if (item.m_i32BDIndex == a_i32Index && item.m_nLevel == a_nLevel)
				return item.m_lNeed_ItemUnique[a_nSequence];
		}

		return 0;
	}

	/// <summary>
	/// Goes through the dictionary and returns the count paired with the first slot whose item
	/// unique equals itemKind. Returns 0 when the detail or the item is missing.
	/// </summary>
	public int Get_Need_ItemCNT(int kind, int level, long itemKind)
	{
		Building_Detail detail = GetBuildingDetail(kind, level);
		if (detail == null)
			return 0;

		for (int i = 0; i < detail.m_nNeed_ItemCNT.Length; ++i)
		{
			if (detail.m_lNeed_ItemUnique[i] == itemKind)
				return detail.m_nNeed_ItemCNT[i];
		}

		return 0;
	}

	/// <summary>
	/// Returns the detail's own array, not a copy, so writes by the caller change the stored
	/// detail. Returns null when the kind and level are missing.
	/// </summary>
	public long[] Get_Need_ItemUnique(int kind, int level)
	{
		Building_Detail detail = GetBuildingDetail(kind, level);
		if (detail == null)
			return null;

		return detail.m_lNeed_ItemUnique;
	}

	public int Get_MakeType(int kind, int level)
	{
		Building_Detail detail = GetBuildingDetail(kind, level);
		if (detail == null)
			return 0;

		return detail.m_nMake_Type;
	}

	public long Get_MakeIndex(int kind, int level)
	{
		Building_Detail detail = GetBuildingDetail(kind, level);
		if (detail == null)
			return 0;

		return detail.m_lMake_Index;
	}

	public int Get_MakeCount(int kind, int level)
	{
		Building_Detail detail = GetBuildingDetail(kind, level);
		if (detail == null)
			return 0;

		return detail.m_nMake_Count;
	}

	public int Get_SaveMaxCount(int kind, int level)
	{
		Building_Detail detail = GetBuildingDetail(kind, level);
		if (detail == null)
			return 0;

		return detail.m_nMake_MAXCount;
	}

	public int Get_NextBuilding_IDX(int kind, int level)
	{
		// Looks up level + 1 of the same kind. A found detail was stored under its own
		// m_i32BDIndex, so a nonzero result means a next level exists and 0 means none does. For
		// example, kind 7 at level 3 returns 7 only if level 4 is loaded.
		Building_Detail detail = GetBuildingDetail(kind, level + 1);
		if (detail == null)
			return 0;

		return detail.m_i32BDIndex;
	}

	/// <summary>
	/// The condition index picks one of the four condition slots, 0 to 3, and pairs with
	/// Get_Upgrade_Conditon_Level for the same slot. Returns 0 when no detail matches.
	/// </summary>
	public int Get_Upgrade_Conditon_IDX(int a_i32Index, int a_nLevel, int a_nCondition_Index)
	{
		foreach (var item in m_lsBuilding_Detail)
		{
			if (item.m_i32Build_Condition_BDIndex.Length < a_nCondition_Index)
				return 0;

			if (item.m_i32BDIndex == a_i32Index && item.m_nLevel == a_nLevel)
				return item.m_i32Build_Condition_BDIndex[a_nCondition_Index];
		}

		return 0;
	}

	public int Get_Upgrade_Conditon_Level(int a_i32Index, int a_nLevel, int a_nCondition_Index)
	{
		foreach (var item in m_lsBuilding_Detail)
		{
			if (item.m_i32Build_Condition_BDLevel.Length < a_nCondition_Index)
				return 0;

			if (item.m_i32BDIndex == a_i32Index && item.m_nLevel == a_nLevel)
				return item.m_i32Build_Condition_BDLevel[a_nCondition_Index];
		}

		return 0;
	}

	/// <summary>
	/// Adds up battle points over every loaded level of the kind up to and including a_nLevel, so
	/// the result is cumulative. For example, levels 1, 2 and 3 worth 10, 20 and 30 give 30 for
	/// level 2.
	/// </summary>
	public long Get_BuildingBattlePoint(int a_i32Index, int a_nLevel)
	{
		long lBattlePoint = 0;

		foreach (var item in m_lsBuilding_Detail)
		{
			if (item.m_i32BDIndex == a_i32Index && item.m_nLevel <= a_nLevel)
				lBattlePoint += item.m_BattlePoint;
		}

		return lBattlePoint;
	}

	public string Get_BuildingDetail_Explain_TextKey(int a_i32Index, int a_nLevel)
	{
		string strTextKey = string.Empty;

		// The loop does not stop at a match, so the last matching list entry supplies the key.
		// Returns an empty string when nothing matches.
		foreach (var item in m_lsBuilding_Detail)
		{
			if (item.m_i32BDIndex == a_i32Index && item.m_nLevel == a_nLevel)
				strTextKey = item.m_Detail_Explain_TextKey;
		}

		return strTextKey;
	}
	#endregion

	#region Expansion
	public void Add_Territory_Expansion_Value(Territory_Expansion a_cValue)
	{
		// Only positive indexes are kept, and Contains stops the same entry from being added
		// twice. Nothing replaces an entry by index, so the index getters below return the first
		// area added with that index.
		if (0 < a_cValue.m_i32Index)
		{
			if (!m_lsExpansion.Contains(a_cValue))
				m_lsExpansion.Add(a_cValue);
		}
	}

	public int Get_Territory_Expansion_Count()
	{
		return m_lsExpansion.Count;
	}

	public int Get_Expansion_Area_PosX(int a_nIndex)
	{
		for (int i = 0; i < m_lsExpansion.Count; ++i)
		{
			if (m_lsExpansion[i].m_i32Index == a_nIndex)
				return m_lsExpansion[i].m_i32Bundle_X;
		}

		return 0;
	}

	public int Get_Expansion_Area_PosY(int a_nIndex)
	{
		for (int i = 0; i < m_lsExpansion.Count; ++i)
		{
			if (m_lsExpansion[i].m_i32Index == a_nIndex)
				return m_lsExpansion[i].m_i32Bundle_Y;
		}

		return 0;
	}

	public int Get_Expansion_Area_Width(int a_nIndex)
	{
		for (int i = 0; i < m_lsExpansion.Count; ++i)
		{
			if (m_lsExpansion[i].m_i32Index == a_nIndex)
				return m_lsExpansion[i].m_i32Bundle_Width;
		}

		return 0;
	}

	public int Get_Expansion_Area_Height(int a_nIndex)
	{
		for (int i = 0; i < m_lsExpansion.Count; ++i)
		{
			if (m_lsExpansion[i].m_i32Index == a_nIndex)
				return m_lsExpansion[i].m_i32Bundle_Height;
		}

		return 0;
	}

	public string Get_Expansion_BundlePath(int a_nIndex)
	{
		for (int i = 0; i < m_lsExpansion.Count; ++i)
		{
			if (m_lsExpansion[i].m_i32Index == a_nIndex)
				return m_lsExpansion[i].m_strBundlePath;
		}

		return string.Empty;
	}

	public int Get_Expansion_LimitLV(int a_nIndex)
	{
		for (int i = 0; i < m_lsExpansion.Count; ++i)
		{
			if (m_lsExpansion[i].m_i32Index == a_nIndex)
				return m_lsExpansion[i].m_i32LimitLV;
		}

		return 0;
	}

	public int Get_Expansion_Index_byCellPos(int a_nCellpos)
	{
		// Checks all five cell slots of each area in list order. Returns the index of the first
		// area that holds the cell, or 0.
		for (int i = 0; i < m_lsExpansion.Count; ++i)
		{
			for (int j = 0; j < m_lsExpansion[i].m_anCellIndex.Length; ++j)
			{
				if (m_lsExpansion[i].m_anCellIndex[j] == a_nCellpos)
					return m_lsExpansion[i].m_i32Index;
			}
		}

		return 0;
	}

	/// <summary>
	/// Returns the stored array itself rather than a copy, as do the two need-item getters below.
	/// Returns null for an unknown index.
	/// </summary>
	public int[] Get_Expansion_CellPos_Array(int a_nIndex)
	{
		for (int i = 0; i < m_lsExpansion.Count; ++i)
		{
			if (m_lsExpansion[i].m_i32Index == a_nIndex)
				return m_lsExpansion[i].m_anCellIndex;
		}

		return null;
	}

	public long[] Get_Expansion_NeedItem_Unique(int a_nIndex)
	{
		for (int i = 0; i < m_lsExpansion.Count; ++i)
		{
			if (m_lsExpansion[i].m_i32Index == a_nIndex)
				return m_lsExpansion[i].m_alNeedItemUnique;
		}

		return null;
	}

	public int[] Get_Expansion_NeedItem_Num(int a_nIndex)
	{
		for (int i = 0; i < m_lsExpansion.Count; ++i)
		{
			if (m_lsExpansion[i].m_i32Index == a_nIndex)
				return m_lsExpansion[i].m_anNeedItemNum;
		}

		return null;
	}
	#endregion
}
