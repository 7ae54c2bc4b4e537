/*
 * Keeps the client's territory records in a dictionary keyed by TID, along with a second
 * dictionary of per-territory protection times. GetInstance provides a single shared instance.
 * Records enter through SetInfo, either directly or built from a creation notification. Lookups,
 * counts, enumeration and GetBuildLevel all read that one dictionary. CalculateAddItemNum derives
 * a bonus item count from combat power by taking a cube root.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using USER;
using Protocol.Plugin.Define;
using UnityEngine;

/// <summary>
/// Per-territory data kept apart from the TERRITORY_INFO records. The constructor ignores tid, and
/// ProtectTime starts at 0.
/// </summary>
public class TERRITORY_INFO_EXTRA
{
	private long m_protecttime;
	
	public TERRITORY_INFO_EXTRA (long tid)
	{
	}
	
	public long ProtectTime {
		get {
			return m_protecttime;
		}
		set {
			m_protecttime = value;
		}
	}
}

public class TerritoryInfoManager
{
	public bool m_RenameTerritory = false;
	private Dictionary<long,Protocol.Plugin.Define.TERRITORY_INFO> m_TerritoryInfo = new Dictionary<long, Protocol.Plugin.Define.TERRITORY_INFO> ();
	private Dictionary<long,TERRITORY_INFO_EXTRA> m_TerritoryInfoExtra = new Dictionary<long, TERRITORY_INFO_EXTRA> ();
	float m_AddRetMinRate = 0.0096f;
	float m_AddRetItemRate = 0.00002f;
	
	public TerritoryInfoManager ()
	{
	}
	
	#region SingleTon
	public static TerritoryInfoManager instance = null;
	[MethodImpl(MethodImplOptions.Synchronized)]
	public static TerritoryInfoManager GetInstance ()
	{
		if (instance == null) {
			instance = new TerritoryInfoManager ();
		}
		return instance;
	}
	#endregion
	
	#region property
	public float ADD_RET_MIN_RATE {
		get {
			return m_AddRetMinRate;
		}
		set {
			m_AddRetMinRate = value;
		}
	}
	
	public float ADD_RET_ITEM_RATE {
		get {
			return m_AddRetItemRate;
		}
		set {
			m_AddRetItemRate = value;
		}
	}
	#endregion
	
	#region Info
	public void SetInfo (Protocol.Plugin.Define.TERRITORY_INFO _Info)
	{
		// Dictionary.Add throws ArgumentException if a record with the same TID is already stored,
		// so this path cannot replace a record.
		m_TerritoryInfo.Add (_Info.TID, _Info);
	}
	
	
	// 성생성시 TerritoryInfo 정보를 만들어 준다.
	public void SetInfo (PROTOCOL.GAME.GS_CREATE_TERRITORY_NFY ACK)
	{
		// Only TID is filled in; every other field of the record keeps its default value.
		Protocol.Plugin.Define.TERRITORY_INFO _Info = new Protocol.Plugin.Define.TERRITORY_INFO ();
		_Info.TID = ACK.TID;
		
		SetInfo (_Info);
	}
	
	public bool Contain (long _TID)
	{
		return m_TerritoryInfo.ContainsKey (_TID);
	}
	
	public Protocol.Plugin.Define.TERRITORY_INFO GetInfo (long _TID)
	{
		// Scans every record and matches on its TID field, returning the first match, or null when
		// no record has that TID.
		foreach (long _KEY in m_TerritoryInfo.Keys) {
			if (m_TerritoryInfo [_KEY].TID == _TID)
				return m_TerritoryInfo [_KEY];
		}
		return null;
	}
	
	public bool IsMyTerritory (long _TID)
	{
		// Uses the same scan as GetInfo but returns only whether a match was found.
		foreach (long _KEY in m_TerritoryInfo.Keys) {
			if (m_TerritoryInfo [_KEY].TID == _TID)
				return true;
		}
		return false;
	}
	#endregion
	
	#region CastleInfo
	public Protocol.Plugin.Define.TERRITORY_INFO GetInfoFromCastleID (short CastleID)
	{
		return null;
	}
	#endregion
	public Dictionary<long,Protocol.Plugin.Define.TERRITORY_INFO> GetList ()
	{
		// Returns the live dictionary, so any change a caller makes alters the manager's own data.
		return m_TerritoryInfo;
	}
	
	public IEnumerable Get_IEnumerable_Value ()
	{
		// The values are produced lazily; changing the dictionary while a caller is still
		// enumerating throws InvalidOperationException.
		foreach (KeyValuePair<long, Protocol.Plugin.Define.TERRITORY_INFO> TER_Pair in m_TerritoryInfo) {
			yield return TER_Pair.Value;
		}
	}
	
	public int Get_Territory_Count ()
	{
		return m_TerritoryInfo.Count;
	}
	
	public int Get_Territory_Count (sbyte sBackGroudID)
	{
		int userCnt = 0;
		return userCnt;
	}
	
	public int GetMyTerritoryCount (sbyte sBackGroundID)
	{
		int cnt = 0;
		
		return cnt;
	}
	
	public void SetPeople (long TID, int People)
	{
	}
	
	public int GetPeople (long _TID)
	{
		return 0;
	}
	
	public void AddPeople (long _TID, int _Add)
	{
	}
	
	public byte GetBuildCount (byte bBuildGroupIdx, int bBasic)
	{
		byte bCount = 0;
		return bCount;
	}
	
	public bool IsBuildTopLevel (byte bBuildGroupIdx, int nGoalLevel, int i32Basic)
	{
		
		return false;
	}
	
	public Building_Info GetBuildTopLevel (byte bBuildGroupIdx
	                                       , int nGoalLevel
	                                       , int i32Basic)
	{
		Building_Info pInfo = null;
		return pInfo;
	}
	
	public byte GetBuildLevel (byte _BuildGroupIdx)
	{
		Building_Info pInfo = null;
		if (m_TerritoryInfo.Count == 0) {
			return 0;
		}
		
		// The break ends the loop after the first key, so only the first territory in enumeration
		// order is queried.
		foreach (long _TID in m_TerritoryInfo.Keys) {
			if (m_TerritoryInfo.ContainsKey (_TID)) {
				Protocol.Plugin.Define.TERRITORY_INFO pTERR_INFO = m_TerritoryInfo [_TID];
				USER.TerritoryBuild _TerritoryBuild = USER.TerritoryBuild.GetInstance ();
				if (_TerritoryBuild != null) {
					pInfo = _TerritoryBuild.GetBuildLevel (pTERR_INFO.TID, _BuildGroupIdx);
				}
			}
			break;
		}
		
		// If no building info was obtained, pInfo is still null here and reading BD_LEVEL throws
		// NullReferenceException.
		return pInfo.BD_LEVEL;
	}
	
	public void RemoveAll ()
	{
		// Only the territory records are cleared; protection times stay in m_TerritoryInfoExtra.
		m_TerritoryInfo.Clear ();
	}
	
	public void TerriroryRename ()
	{
	}
	
	public long GetPeople (int i32Basic)
	{
		int lPeople = 0;
		return lPeople;
	}
	
	public void TerritoryMove (PROTOCOL.GAME.GS_TERRITORY_MOVE_ACK pPacket)
	{
	}
	
	public bool IsTerritoryMove (byte byType)
	{
		return true;
	}
	
	public long CalculateAddItemNum (long _CombatPower, int _ItemNum)
	{
		long AddItem = 0;
		
		BATTLE_CONSTANT_Manager BattleConstantManager = BATTLE_CONSTANT_Manager.GetInstance ();
		float minValue = BattleConstantManager.GetValue (10083);
		float itemValue = BattleConstantManager.GetValue (10084);
		float stdValue = BattleConstantManager.GetValue (100);
		
		// TEST
		itemValue = 0.00002f;
		minValue = 0.0096f;
		
		// The division is done in float. For example, if stdValue were 1000, a combat power of
		// 8,000,000 gives 8000, and its cube root truncates to 20.
		long FixedCombatPower = (long)(_CombatPower / stdValue);
		long MinTMP = (long)System.Math.Pow (FixedCombatPower, 1.0f / 3.0f);
		
		// Continuing that example with 100 items: 20*0.0096 + 100*20*0.00002 = 0.232, which
		// truncates to 0. The check below then raises any result of 0 or less to 1.
		AddItem = (long)(MinTMP * minValue + _ItemNum * MinTMP * itemValue);
		
		if (AddItem <= 0)
			AddItem = 1;
		
		return AddItem;
	}
	
	public long GetFirstTid ()
	{
		return 0;
	}
	
	public void SetProtectTime (long tid, long _protecttime)
	{
		// The extra record is created the first time a time is set; after that it is updated in
		// place.
		if (!m_TerritoryInfoExtra.ContainsKey (tid)) {
			TERRITORY_INFO_EXTRA info = new TERRITORY_INFO_EXTRA (tid);
			info.ProtectTime = _protecttime;
			m_TerritoryInfoExtra.Add (tid, info);
		} else {
			m_TerritoryInfoExtra [tid].ProtectTime = _protecttime;
		}
	}
	
	public long GetProtectTime (long tid)
	{
		// Returns 0 when no protection time has been recorded for tid.
		long protectTime = 0;
		if (m_TerritoryInfoExtra.ContainsKey (tid))
			protectTime = m_TerritoryInfoExtra [tid].ProtectTime;
		
		return protectTime;
	}
}
