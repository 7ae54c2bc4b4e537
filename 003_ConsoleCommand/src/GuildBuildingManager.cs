/*
 * Caches the guild's buildings by building ID, a parent-to-child ID map and six buff values, all
 * filled through SetGuildBuilding, SetParentGBID and SetBuffValue and emptied by Clear. Lookups by
 * unique scan every cached building. Family queries group uniques by hundreds through
 * GetBasicGBUnique. The CheckCondition methods test build requirements by comparing those counts
 * and levels, NewGuildManager figures and table rows against required values. GetStateCheck and
 * GetStateCheckTextureKey turn a world map unit into a status icon key, and SetFailedResult
 * unlocks input before reporting a server failure.
 */
using UnityEngine;
using System.Collections.Generic;
using Protocol.Plugin;
using Define = Protocol.Plugin.Define;
using Protocol.Plugin.Define;
using PROTOCOL;
using GAME;


public class GuildBuildingManager : NrTSingleton<GuildBuildingManager>
{
	private GuildBuildingManager()
	{

	}
	public bool Initialize() { return true; }
	/// <summary>
	/// Empties both dictionaries and zeroes every buff slot in place, so the six-element array
	/// stays allocated for later SetBuffValue copies.
	/// </summary>
	public void Clear()
	{
		m_dicGuildbuilding.Clear();
		m_dicGuildBuildingParent.Clear();
		for (int i = 0; i < m_gbBuffValue.Length; ++i)
			m_gbBuffValue[i] = 0;
	}

	private Dictionary<long, CGuildBuilding>			m_dicGuildbuilding = new Dictionary<long, CGuildBuilding>();
	/// <summary>
	/// One slot per buff type, indexed by the enum's integer value; GetBuffValue reads it directly,
	/// so only values 0 to 5 can be read without an index exception.
	/// </summary>
	private long[] m_gbBuffValue = new long[6];

	#region 부모-자식 관계 건물!!

	private Dictionary<long, List<long>> m_dicGuildBuildingParent = new Dictionary<long, List<long>>(); // <부모건물, List<자식건물>>


	/// <summary>
	/// Appends the child under the parent and creates the list on first use; a child already listed
	/// is ignored, so each list holds distinct IDs in insertion order.
	/// </summary>
	public void SetParentGBID(long i64ParentGBID, long i64ChildGBID)
	{
		if (m_dicGuildBuildingParent.ContainsKey(i64ParentGBID) == true)
		{
			List<long> childIDList = m_dicGuildBuildingParent[i64ParentGBID];
			for (int i = 0; i < childIDList.Count; ++i)
			{
				if (childIDList[i] == i64ChildGBID)
					return;
			}
			m_dicGuildBuildingParent[i64ParentGBID].Add(i64ChildGBID);
		}
		else
		{
			List<long> list = new List<long>();
			list.Add(i64ChildGBID);
			m_dicGuildBuildingParent.Add(i64ParentGBID, list);
		}
	}
	/// <summary>
	/// A parent only gets a list when its first child is added, and no method removes single
	/// children, so a present key means at least one child.
	/// </summary>
	public bool IsExistChild(long i64ParentGBID)
	{
		if (m_dicGuildBuildingParent.ContainsKey(i64ParentGBID) == true)
			return true;
		return false;
	}
	/// <summary>
	/// Returns the stored list itself, not a copy, so changes made by the caller alter the map; an
	/// unknown parent gives null.
	/// </summary>
	public List<long> GetChildGBIDList(long i64ParentGBID)
	{
		if (m_dicGuildBuildingParent.ContainsKey(i64ParentGBID) == true)
			return m_dicGuildBuildingParent[i64ParentGBID];
		return null;
	}
	#endregion

	public void SetBuffValue(long[] GBBuffValueArr)
	{
		// Copies exactly six values: a shorter source makes Array.Copy throw, and extra source
		// entries are ignored.
		System.Array.Copy(GBBuffValueArr, m_gbBuffValue, m_gbBuffValue.Length);
	}

	public long GetBuffValue(eGuildBuildingBuffType type)
	{
		return m_gbBuffValue[(int)type];
	}

	/// <summary>
	/// Percentage buffs scale the input: with an origin of 200 and a stored buff of 15, the result
	/// is 200 * (1 + 15 / 100.0) = 230. Dividing by 100.0 keeps small buffs such as 7 from
	/// truncating to zero. Other types return the input unchanged.
	/// </summary>
	public double GetBuffApplyValue(double originValue, eGuildBuildingBuffType type)
	{
		switch (type)
		{
		case eGuildBuildingBuffType.PROFIT_BUILDING_COMMISSION:
		case eGuildBuildingBuffType.COLLECT_RATE:
		case eGuildBuildingBuffType.TRAINING_SPEED:
		case eGuildBuildingBuffType.TRAINING_PROFIT_RATE:
			return originValue * (1.0 + GetBuffValue(type) / 100.0);

		case eGuildBuildingBuffType.WARE_DEFENCE:
		case eGuildBuildingBuffType.TROOPS_ATTPOWER:
		default:
			return originValue;
		}
	}

	public void RemoveGuildBuilding(long i64GBID)
	{
		m_dicGuildbuilding.Remove(i64GBID);
	}

	/// <summary>
	/// 101짜리 -> 100 리턴, 102 -> 100 리턴<br/>
	/// 확장된 unique 관리
	/// </summary>
	/// <param name="a_nGBUnique"></param>
	public int GetBasicGBUnique(int a_nGBUnique)
	{
		// Integer division truncates toward zero, so 357 gives 300 and 99 gives 0.
		int nBasicUnique = (a_nGBUnique / 100) * 100;

		return nBasicUnique;
	}
	/// <summary>
	/// A known ID updates the cached building in place and an unknown one adds a new wrapper, so
	/// repeated info for one ID never duplicates entries.
	/// </summary>
	public void SetGuildBuilding(Protocol.Plugin.Define.GUILDBUILDING_INFO a_GBInfo)
	{
		if (m_dicGuildbuilding.ContainsKey(a_GBInfo.i64GBID) == true)
		{
			m_dicGuildbuilding[a_GBInfo.i64GBID].SetData(a_GBInfo);
		}
		else
		{
			CGuildBuilding pData = new CGuildBuilding(a_GBInfo);
			m_dicGuildbuilding.Add(a_GBInfo.i64GBID, pData);
		}
	}

	public CGuildBuilding GetGuildBuilding(long a_nGBID)
	{
		if (m_dicGuildbuilding.ContainsKey(a_nGBID) == true)
		{
			return m_dicGuildbuilding[a_nGBID];
		}

		return null;
	}
	/// <summary>
	/// Linear scan by unique; if several buildings share a unique, whichever the dictionary
	/// enumerates first is returned, and null when none match.
	/// </summary>
	public CGuildBuilding GetGuildBuilding(int a_nGBUnique)
	{
		foreach(CGuildBuilding gb in m_dicGuildbuilding.Values)
		{
			if(gb.get_gb_unique() == a_nGBUnique)
			{
				return gb;
			}
		}
		return null;
	}

	public bool IsExistBuilding(int a_nGBUnique)
	{
		foreach(CGuildBuilding gb in m_dicGuildbuilding.Values)
		{
			if(gb.get_gb_unique() == a_nGBUnique)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Same as IsExistBuilding, except a match counts only when that building's state is complete.
	/// </summary>
	public bool IsExistCompleteBuilding(int a_nGBUnique)
	{
		foreach (CGuildBuilding gb in m_dicGuildbuilding.Values)
		{
			if (gb.get_gb_unique() == a_nGBUnique && gb.get_gb_state() == (int)Define.eGBuildingState.GBUILD_STATE_COMPLETE)
			{
				return true;
			}
		}
		return false;
	}

	public string GetBuildingName(long a_nGBID)
	{
		if (m_dicGuildbuilding.ContainsKey(a_nGBID) == true)
		{
			return m_dicGuildbuilding[a_nGBID].GetBuildingName();
		}

		return string.Empty;
	}
	public string GetBuildingName(int a_nUnique)
	{
		foreach(CGuildBuilding gb in m_dicGuildbuilding.Values)
		{
			if(gb.get_gb_unique() == a_nUnique)
			{
				return gb.GetBuildingName();
			}
		}

		return string.Empty;
	}

	/// <summary>
	/// Falls back to level 1 when no building has the unique, whereas GetGuildBuildingBestLevel
	/// gives 0 for an empty family.
	/// </summary>
	public int GetGuildBuildingLevel(int a_nGBUnique)
	{
		foreach(CGuildBuilding gb in m_dicGuildbuilding.Values)
		{
			if(gb.get_gb_unique() == a_nGBUnique)
			{
				return gb.get_gb_level();
			}
		}

		return 1;
	}


	/// <summary>
	/// Counts buildings whose unique falls in the given family; uniques 301 and 302 both count
	/// toward 300.
	/// </summary>
	public int GetBasicGuildBuildingCount(int a_nBasicGBUnique)
	{
		int nCount = 0;
		foreach(CGuildBuilding gb in m_dicGuildbuilding.Values)
		{
			int nBasicGB = GetBasicGBUnique(gb.get_gb_unique());
			if(nBasicGB == a_nBasicGBUnique)
			{
				++nCount;
			}
		}
		return nCount;
	}

	/// <summary>
	/// Looks only at the 300 family. For each such building it fetches the table row for that
	/// building's unique and current level, skips buildings whose row is missing, and reports
	/// whether any row carries the given building number.
	/// </summary>
	public bool IsExistGuildResourceNum(int a_nBDNum)
	{
		foreach(CGuildBuilding gb in m_dicGuildbuilding.Values)
		{
			int nBasicGB = GetBasicGBUnique(gb.get_gb_unique());
			if(nBasicGB == 300)
			{
				NrDataGuildBuildingBuildInfo pData = NrTSingleton<NrTableGuildBuildingBuildInfo>.Instance.Get(gb.get_gb_unique(), gb.get_gb_level());
				if (pData == null)
					continue;

				if(pData.m_nBDNumber == a_nBDNum)
				{
					return true;
				}
			}
		}
		return false;
	}
	/// <summary>
	/// Highest level among the family's buildings, 0 if none exist.
	/// </summary>
	public int GetGuildBuildingBestLevel(int a_nBasicGBUnique)
	{
		int nLevel = 0;
		foreach(CGuildBuilding gb in m_dicGuildbuilding.Values)
		{
			int nBasicGB = GetBasicGBUnique(gb.get_gb_unique());
			if(nBasicGB == a_nBasicGBUnique)
			{
				if(gb.get_gb_level() > nLevel)
				{
					nLevel = gb.get_gb_level();
				}
			}
		}

		return nLevel;
	}

	public long GetGuildBuildingRemainTime(CGuildBuilding data)
	{
		return 0;
	}

	public int GetGuildBuildingCurHP(CGuildBuilding data)
	{
		return 0;
	}

	// 필요인원 확인
	public bool CheckCondition_NeedPerson(int a_nGuildPersonNum)
	{
		// Each CheckCondition method passes when the current figure is at least the requirement,
		// so an equal value passes.
		bool bResult = NewGuildManager.Instance.GetMemberCount() >= a_nGuildPersonNum ? true : false;
		return bResult;
	}
	// 길드 포인트 확인
	public bool CheckCondition_GuildPoint(long a_nGuildPoint)
	{
		bool bResult = NewGuildManager.Instance.GetGuildFund() >= a_nGuildPoint ? true : false;
		return bResult;
	}
	// 길드스킬 연구도 확인
	public bool CheckCondition_SkillGrade(int a_nGuildGrade)
	{
		bool bResult = NewGuildManager.Instance.GetCompleteSkillGrade() >= a_nGuildGrade ? true : false;
		return bResult;
	}

	// 기본 건물 종류 체크
	public bool CheckCondition_BasicNumCheck(int a_nBasic_GBUnique, int a_nGBNum)
	{
		bool bResult = GetBasicGuildBuildingCount(a_nBasic_GBUnique) >= a_nGBNum ? true : false;

		return bResult;
	}

	// 기본 건물 레벨 체크
	public bool CheckCondition_LevelCheck(int a_nBasic_GBUnique, int a_nGBLevel)
	{
		bool bResult = GetGuildBuildingBestLevel(a_nBasic_GBUnique) >= a_nGBLevel ? true : false;
		return bResult;
	}
	// 자원건물
	public bool CheckCondition_ResourceBuilding_Count(int a_nGBUnique, int a_nGBLevel)
	{
		// Uniques outside the 300 family pass at once; only that family is limited here.
		int nBasicGB = GetBasicGBUnique(a_nGBUnique);
		if(nBasicGB != 300)
		{
			return true;
		}

		// A requirement with no table row fails. Otherwise it passes only when no existing
		// 300-family building already carries the same building number, so each number can be
		// built once.
		NrDataGuildBuildingBuildInfo pData = NrTSingleton<NrTableGuildBuildingBuildInfo>.Instance.Get(a_nGBUnique, a_nGBLevel);
		if (pData == null)
			return false;

		if(false == IsExistGuildResourceNum(pData.m_nBDNumber))
		{
			return true;
		}
		return false;
	}
	public bool IsBuildArea(int i32ParentCastleUnique, int i32BuildPosX, int i32BuildPosY, int i32BuildSize)
	{
		// The parent castle is found by unique, and it must exist, be complete and be of castle
		// type before any position is compared.
		CGuildBuilding	pCastle	= GetGuildBuilding(i32ParentCastleUnique);
		
		if (pCastle == null)
			return false;

		if (pCastle.get_gb_state() != (int)Define.eGBuildingState.GBUILD_STATE_COMPLETE)
			return false;

		if (pCastle.get_gb_unittype() != (int)Define.eGUILD_BUILDING_TYPE.eGT_CASTLE)
			return false;

		int iGBasicGBUnique = GetBasicGBUnique(pCastle.get_gb_unique());
		NrDataGuildBuildingKind	pGBKind	= NrTSingleton<NrTableGuildBuildingKind>.Instance.Get(iGBasicGBUnique);

		if (pGBKind == null)
			return false;

		// The allowed window comes from the castle kind's cell sizes. With a function size of 10,
		// a building size of 4 and a build size of 2, the min offset is (10-4)/2 = 3 and the max
		// offset is 3+4-2 = 5. A build at (100,100) then needs the castle within 95..103 on both
		// axes, so a castle at (98,101) passes.
		int	i32GBuildMinOffset = ((pGBKind.m_nFunction_Cell_Size - pGBKind.m_nBD_Cell_Size) / 2);
		int	i32GBuildMaxOffset = i32GBuildMinOffset + pGBKind.m_nBD_Cell_Size - i32BuildSize;

		// Window edges are clamped to 0..1200, and the castle position is then compared
		// inclusively on both axes.
		int	i32GJuildMinX	= Mathf.Max(0, i32BuildPosX - i32GBuildMaxOffset);
		int	i32GJuildMaxX	= Mathf.Min(1200, i32BuildPosX + i32GBuildMinOffset);

		int	i32GJuildMinY	= Mathf.Max(0, i32BuildPosY - i32GBuildMaxOffset);
		int	i32GJuildMaxY	= Mathf.Min(1200, i32BuildPosY + i32GBuildMinOffset);

		if (i32GJuildMinX <= pCastle.get_pos_x() && pCastle.get_pos_x() <= i32GJuildMaxX &&
			i32GJuildMinY <= pCastle.get_pos_y() && pCastle.get_pos_y() <= i32GJuildMaxY)
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// Refreshes the building dialog if it is open, and switches off the guild building menu on the
	/// world dialog if that dialog exists; either may be absent.
	/// </summary>
	public void Update_UI()
	{
		NewGuild_Building_Main_DLG pMainDLG = NrTSingleton<UnityForms.FormsManager>.Instance.GetForm(G_ID.NEWGUILD_BUILDING_MAIN_DLG) as NewGuild_Building_Main_DLG;
		if (pMainDLG != null)
			pMainDLG.Update_UI();

		World_Main_Dlg dlgWorld_Main = MonoBehaviour_Singleton<UIMgr>.Instance.Get<World_Main_Dlg>(G_ID.WORLD_MAIN_DLG);
		if (dlgWorld_Main != null)
		{
			dlgWorld_Main.UseOff_GuildBuildingMenu();
		}
	}

	public void SetFailedResult(int a_nResult)
	{
		// Button locks and the loading spinner are released before anything else, so the UI
		// becomes usable again whatever message follows.
		NrTSingleton<ButtonClickManager>.Instance.Release_AllButtonCheck();

		LoadingSpin_Dlg.Show_LoadingSpin(false);

		string strMessage = string.Empty;
		// Codes without their own case get a generic text holding the enum name; if the table text
		// for a handled code is empty, no message is shown.
		switch ((eRESULT)a_nResult)
		{
		case eRESULT.GP_IS_SHORTAGE: strMessage = NrTSingleton<TableText>.Instance.GetTextByNotify("331"); break;
		
		default:
			strMessage = string.Format("Result Failed : {0}", (eRESULT)a_nResult);
			break;
		}

		if (string.IsNullOrEmpty(strMessage) == false)
		{
			Main_UI_SystemMessage.ADDMessage(strMessage, SYSTEM_MESSAGE_TYPE.EVENT_MESSAGE);
		}
	}

	#region 건물별 메시지
	public enum E_GUILDBUILDING_STATE_CHECK : int
	{
		E_GB_NONE = 0,
		E_GB_BUILD_OR_UPGRADE, // 건설중
		E_GB_REPAIR_HALF, // 정비필요 ( 체력 50% 이하)
		E_GB_REPAIR_QUATER, // 정비필요 ( 체력 75% 이하)
		E_GB_RESOURCE_COLLECT, // 자원채굴

		E_GB_RESOURCE_LECK_RICE, // 쌀 부족
		E_GB_RESOURCE_LECK_WOOD, // 목재 부족
		E_GB_RESOURCE_LECK_COPPER, // 동 부족
		E_GB_RESOURCE_LECK_IRON, // 철부족
		E_GB_WAREHOUSE_NOT_WITHDRAW, // 미수령물자
	};


	/// <summary>
	/// Resolves one state per unit. Build or upgrade in progress comes first. A complete castle
	/// reports HP below half, then below three quarters. A complete resource building reports an
	/// exhausted resource of a known type, then pending collection. Anything else gives E_GB_NONE.
	/// </summary>
	public int GetStateCheck(Protocol.Plugin.Define.WORLDMAP_UNIT_INFO unit_info)
	{
		CGuildBuilding pGuildBuilding = GetGuildBuilding(unit_info.unit_id);
		if (pGuildBuilding == null)
			return (int)E_GUILDBUILDING_STATE_CHECK.E_GB_NONE;

		if (pGuildBuilding.get_gb_state() == (int)Define.eGBuildingState.GBUILD_STATE_COMPLETE) // 정상완료
		{
			if (pGuildBuilding.get_gb_unittype() == (int)Define.eGUILD_BUILDING_TYPE.eGT_CASTLE)
			{
				int curHP = pGuildBuilding.CalCurHP();
				// The ratio is computed in double before narrowing: 30 of 100 HP gives 0.3 and
				// REPAIR_HALF, 60 gives REPAIR_QUATER, and 75 or more gives no repair state.
				float fRate = (float)((double)curHP / (double)pGuildBuilding.get_hp_max());
				if (fRate < 0.5f)
					return (int)E_GUILDBUILDING_STATE_CHECK.E_GB_REPAIR_HALF;
				if (fRate >= 0.5f && fRate < 0.75f)
					return (int)E_GUILDBUILDING_STATE_CHECK.E_GB_REPAIR_QUATER;
			}
			else if (pGuildBuilding.get_gb_unittype() == (int)Define.eGUILD_BUILDING_TYPE.eGT_RESOURCE_BUILDING)
			{
				// A resource type with no stock that matches none of the four types falls through
				// to the collection check below.
				if (unit_info.resource_info.itemnum <= 0) // 재화없을때 최우선으로 표시해야한다.
				{
					if (unit_info.resource_info.resource_type == (int)Define.eGUILD_RESOURCE_BUILDING_RESOURCE_TYPE.RESOURCE_TYPE_RICE)
						return (int)E_GUILDBUILDING_STATE_CHECK.E_GB_RESOURCE_LECK_RICE;
					if (unit_info.resource_info.resource_type == (int)Define.eGUILD_RESOURCE_BUILDING_RESOURCE_TYPE.RESOURCE_TYPE_WOOD)
						return (int)E_GUILDBUILDING_STATE_CHECK.E_GB_RESOURCE_LECK_WOOD;
					if (unit_info.resource_info.resource_type == (int)Define.eGUILD_RESOURCE_BUILDING_RESOURCE_TYPE.RESOURCE_TYPE_COPPER)
						return (int)E_GUILDBUILDING_STATE_CHECK.E_GB_RESOURCE_LECK_COPPER;
					if (unit_info.resource_info.resource_type == (int)Define.eGUILD_RESOURCE_BUILDING_RESOURCE_TYPE.RESOURCE_TYPE_IRON)
						return (int)E_GUILDBUILDING_STATE_CHECK.E_GB_RESOURCE_LECK_IRON;
				}

				if (unit_info.resource_info.portrait_charkind > 0) // 수령물자
					return (int)E_GUILDBUILDING_STATE_CHECK.E_GB_RESOURCE_COLLECT;
			}
		}
		else if (pGuildBuilding.get_gb_state() == (int)Define.eGBuildingState.GBUILD_STATE_BUILD ||
			pGuildBuilding.get_gb_state() == (int)Define.eGBuildingState.GBUILD_STATE_UPGRADE) // 건설중
		{
			return (int)E_GUILDBUILDING_STATE_CHECK.E_GB_BUILD_OR_UPGRADE;
		}

		return (int)E_GUILDBUILDING_STATE_CHECK.E_GB_NONE;
	}

	/// <summary>
	/// Maps each state to an icon key; E_GB_NONE and unknown values yield an empty string.
	/// </summary>
	public string GetStateCheckTextureKey(int a_eState)
	{
		string strResult = string.Empty;
		switch (a_eState)
		{
		case (int)E_GUILDBUILDING_STATE_CHECK.E_GB_BUILD_OR_UPGRADE:
			strResult = "I_BuildOn";
			break;
		case (int)E_GUILDBUILDING_STATE_CHECK.E_GB_REPAIR_HALF:
			strResult = "I_Fix1On";
			break;
		case (int)E_GUILDBUILDING_STATE_CHECK.E_GB_REPAIR_QUATER:
			strResult = "I_Fix2On";
			break;
		case (int)E_GUILDBUILDING_STATE_CHECK.E_GB_RESOURCE_COLLECT:
			strResult = "I_GatherOn";
			break;
		case (int)E_GUILDBUILDING_STATE_CHECK.E_GB_RESOURCE_LECK_RICE:
			strResult = "I_NoRiceOn";
			break;
		case (int)E_GUILDBUILDING_STATE_CHECK.E_GB_RESOURCE_LECK_WOOD:
			strResult = "I_NoWoodOn";
			break;
		case (int)E_GUILDBUILDING_STATE_CHECK.E_GB_RESOURCE_LECK_COPPER:
			strResult = "I_NoCopperOn";
			break;
		case (int)E_GUILDBUILDING_STATE_CHECK.E_GB_RESOURCE_LECK_IRON:
			strResult = "I_NoIronOn";
			break;
		case (int)E_GUILDBUILDING_STATE_CHECK.E_GB_WAREHOUSE_NOT_WITHDRAW:
			strResult = "I_LockOn";
			break;
		default:break;
		}

		return strResult;
	}

	public long GetWarehouseRemainTime(long i64SaveTime)
	{
		long Term = COMMON_CONSTANT_Manager.GetInstance().GetValue(eCOMMON_CONSTANT.GUILD_RESOURCE_SAVE_TIME);// 창고 보관 시간(시간 단위)
		// The hour term is turned into seconds: with a save time of 1000 and a term of 24, expiry
		// is 1000 + 86400, and the result goes negative once the current time passes that point.
		long remainTime = i64SaveTime + Term * 3600 - Plugin_Common.GetCurTime();
		return remainTime;
	}
	#endregion

	public void Send_GS_GUILDBUILDING_INFO_GET_REQ()
	{
		// Builds the info request with no fields set and sends it under its own packet ID.
		PROTOCOL.GAME.GS_GUILDBUILDING_INFO_GET_REQ Packet = new PROTOCOL.GAME.GS_GUILDBUILDING_INFO_GET_REQ();
		PROTOCOL.SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_GUILDBUILDING_INFO_GET_REQ, Packet);
	}

}
