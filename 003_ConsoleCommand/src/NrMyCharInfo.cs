/*
 * Keeps the local player's character state in one mutable object and derives a few values from it,
 * pulling table data and other state from singleton managers. Most members are plain accessors.
 * The logic sits in a few places: the bounds-checked detail array, where each write stamps a tick
 * and may refresh the gacha dialog; task dictionary upserts; lord skill prerequisite checks over a
 * real skill map and an editable copy of it; the action power formulas; and the territory
 * protection checks. The constructor must build the friend, map and chat macro objects before
 * calling Init, because Init calls Init on each of them. Init then resets only a subset of the
 * fields and replaces the challenge, story, MGMG and gold reward objects. Event popups flow from
 * SetEventGiveInfo, which clears the shown flag, to UpdateEventGiveItem, which displays pending
 * entries once and then sets the flag again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityForms;
using GAME;

public class NrMyCharInfo
{
	/// <summary>
	/// Name given to the helper GameObject that only mirrors the character's position; used both in
	/// the constructor and when that helper is recreated.
	/// </summary>
	public static string		STR_ONLYFORPOSITION				= "DummyOnlyForPosition";
	public long		m_CID;
	/// <summary>
	/// Read by GetGeneralCharKind to pick a default kind when none is stored; Init resets it to 0.
	/// </summary>
	private Protocol.Plugin.Define.eCOUNTRY m_Country = 0;
	public Protocol.Plugin.Define.eCOUNTRY COUNTRY
	{
		get { return m_Country; }
		set { m_Country = value; }
	}

	private long m_TID = 0;
	public long TID
	{ 
		get { return m_TID; } 
		set { m_TID = value; }
	}

	private bool m_bIsOtehrTerritory = false;
	public bool IsOtherTerritory
	{ 
		get { return m_bIsOtehrTerritory; } 
		set { m_bIsOtehrTerritory = value; }
	}

	public int		m_OtherBackgroundID { get; set; }
	public long		m_OtherCID { get; set; }
	public int		m_OtherCastleID { get; set; }
	public int		m_OtherLevel { get; set; }
	public string	m_OtherCharName { get; set; }
	public int		m_OtherBodyStyle { get; set; }
	public int		m_OtherCultivation { get; set; }
	public string m_szServerName { get; set; }
	public string m_szChannel { get; set; }
	public long m_i64NewGuildLeaveTime;
	public long m_i64CastleMoveTime;
	
	/// <summary>
	/// The character's scene object. Update_OnlyForPosition copies its position, and Init clears it
	/// to null, so position updates stop until SetMyCharObject is called again.
	/// </summary>
	private GameObject					m_pkMyCharObject;
	public bool m_bBackupPerson;
	/// <summary>
	/// Filled by BackupPersonInfo, which allocates it on the first backup and reuses it afterwards;
	/// Init sets it back to null.
	/// </summary>
	public NrPersonInfoUser m_kBackupPersonInfo;
	public bool					m_bChangePortrait;
	public bool					m_bRefreshPortrait = false;
	private Texture2D					m_GoonzuPortrait;
	public Texture2D GoonzuPortrait
	{
		get { return m_GoonzuPortrait; }
		set { m_GoonzuPortrait = value; }
	}
	/// <summary>
	/// Public, so callers may read or replace it directly; the occupied-guild helpers below read
	/// and write through whatever object it holds at the time of the call.
	/// </summary>
	public	NrCharMapInfo	m_kCharMapInfo;
	private int						m_i32GeneralCharKind	= 0;
	
	private long					m_i64InitCoolTime		= 0;
	private short					m_i16WorldID			= 0;

	/// <summary>
	/// Stores both values on m_kCharMapInfo; the two getters below read them back from there.
	/// </summary>
	public void set_occupied_guild_id(long _guild_id, string _guild_name)	{	m_kCharMapInfo.m_occupied_guild_id = _guild_id; m_kCharMapInfo.m_occupied_guild_name = _guild_name;}
	public long get_occupied_guild_id()									{	return m_kCharMapInfo.m_occupied_guild_id;}

	public string get_occupied_guild_name()								{	return m_kCharMapInfo.m_occupied_guild_name;}
	public short get_current_mapindex()									{	return m_kCharMapInfo.m_siMapIndex;}

	private long					m_lMoney;
	public long DepolyCombatPower;
	public long	m_Money
	{
		get{ return m_lMoney; }
		set{ m_lMoney = value; }
	}
	private int						m_People;
	public int MaxPeople	= 0;
	public	NrFriendInfo	m_kFriendInfo;	//친구정보
	public NrChatMacroInfo m_ChatMacroInfo;	// 매크로 기능

	public NrCharEnemyIntimacyInfo	m_CharEnemyIntimacyinfo;	//원수수 정보

	public long					m_lGenHospitalTime;
	public long					m_lSolHospitalTime;
	/// <summary>
	/// Setting it also pushes the value to TerritoryInfoManager keyed by the current m_TID, so a
	/// write made before TID is assigned goes to whichever territory id m_TID holds, such as 0
	/// right after Init.
	/// </summary>
	public int					People
	{
		get { return m_People; } 
		set
		{ 
			m_People = value; 
			TerritoryInfoManager.GetInstance().SetPeople( m_TID, value );
		}
	}

	public bool m_bGameConnected = false;
	/// <summary>
	/// Created in the constructor after Init runs and recreated lazily by
	/// GetGameObjectToOnlyForPosition; Init never touches it.
	/// </summary>
	private GameObject				m_gobOnlyForPosition = null;

	private bool m_bPreFlagTerritory = false;
	public bool m_IsFirstLogin;
	public long m_i64CreateDate;
	public long m_i64TotalPlayTime;
	private E_BF_AUTO_TYPE			m_eAutoType = E_BF_AUTO_TYPE.AUTO_TYPE_NONE; //자동 사냥 구분용(도로 자동 이동을 위한 부분)

	private int						m_i32NormalAutoBattleCount = 0;
	private int						m_i32CashAutoBattleCount = 0;

	/// <summary>
	/// Timer polled by Update_ForCollectReserved; SetCollectReserve starts it only for a nonzero
	/// unique.
	/// </summary>
	private CTimeAnimate			m_cTimeCollectReserve;

	/// <summary>
	/// Zero means no reservation is pending.
	/// </summary>
	private short					m_i16ReserveCharUnique;

	private eAUTOREBIRTHTYPE		m_eAutoRebirthType		= eAUTOREBIRTHTYPE.eAUTOREBIRTHTYPE_NONE;

	public int c_nMakingLevel{ get;set; }
	public long c_lMakingExp{ get;set; }
	public long m_lActionPower{ get;set; }
	public int m_nMaxActionPower{ get;set; }
	public long m_lTickCountActionPower{ get;set; }

	public int m_nActionPowerTick{ get;set; }
	public long m_lKeepAliveTime	= Plugin_Common.GetTick();
	public long m_i64LastLoginTime	= -1;

	private int m_i32DoPlunderCount_Offer = 0;

	public long m_StartTick = Plugin_Common.GetTick();	
	public System.Collections.Hashtable m_MyUserEventTriggerFlag = new System.Collections.Hashtable();  
	public byte m_byUserPlayState = 1;
	public Vector3 m_vLastWorldPos = Vector3.zero;
	public string m_StrIntroMsg = string.Empty;
	private bool m_bCheckOccTerritory = false;
	public bool CheckOccTerritory
	{
		get { return m_bCheckOccTerritory; }
		set { m_bCheckOccTerritory = value; }
	}

	/// <summary>
	/// False means pending event popups may be displayed by the next UpdateEventGiveItem call.
	/// </summary>
	private bool m_bShowEventItem = false;

	private int m_Connect_StoredLevel = 0;
	public int Connect_StoredLevel
	{
		get { return m_Connect_StoredLevel; }
		set { m_Connect_StoredLevel = value; }
	}
	private bool m_bIsOxQuizDungeon = false;
	public bool IsOxQuizDungeon
	{
		get { return m_bIsOxQuizDungeon; }
		set { m_bIsOxQuizDungeon = value; }
	}

	/// <summary>
	/// Parallel arrays indexed by eCHAR_DETAIL_INFO. The first holds each detail value and the
	/// second the tick of its last SetCharDetail call; both stay zero for details never set, and
	/// Init does not clear them.
	/// </summary>
	private long[] m_i64CharDetail			= new long[(int)eCHAR_DETAIL_INFO.MAX];
	private long[] m_i64CharDetail_time		= new long[(int)eCHAR_DETAIL_INFO.MAX];
	/// <summary>
	/// -1 is both the initial value and the value Init restores.
	/// </summary>
	private int m_iIsGetItem				= -1;	

	//약탈
	private long m_plunder_money = 0;
	private string m_szPlunderCharName = string.Empty;
	public long m_nFollowCharCID = 0;
	public string m_FollowCharName = string.Empty;
	public bool m_bFollowChannel = false;
	public bool m_bRequestFollowCharPos = false;
	private int m_nPlunderCharLevel = 0;

	public long PlunderMoney
	{
		get { return m_plunder_money; }
		set { m_plunder_money = value; }
	}
	public string PlunderCharName
	{
		get { return m_szPlunderCharName; }
		set { m_szPlunderCharName = value; }
	}
	public int PlunderCharLevel
	{
		get { return m_nPlunderCharLevel; }
		set { m_nPlunderCharLevel = value; }
	}

	private int						m_i32Level				= 1;
	private long					m_i64Exp				= 0;

	private int						m_i32SkillPoint			= 0;
	private int						m_i32SkillPointTemp		= 0;
	/// <summary>
	/// Real skill levels keyed by skill kind. The Temp map below is an editing copy rebuilt by
	/// SetGoonzuSkillTemp(int) and read by the Temp prerequisite checks.
	/// </summary>
	private Dictionary<int, GoonzuSkill> m_listGoonzuSkill			= new Dictionary<int, GoonzuSkill>();
	private Dictionary<int, GoonzuSkill> m_listGoonzuSkillTemp		= new Dictionary<int, GoonzuSkill>();
	private bool					m_isGoonzuSkillModifed  = false;

	private long					m_i64NewActionPow		= 0;
	private long					m_i64NewActionPowTime	= 0;

	private int						m_i32SkillPointFSP		= 0;
	private string					m_strGoonzuComment		= string.Empty;

	private long m_killpoint		= 0;
	private long m_MilitaryPoint = 0;
	public long MILITARYPOINT
	{
		get{ return m_MilitaryPoint; }
		set{ m_MilitaryPoint = value; }
	}

	/// <summary>
	/// Created once here and only re-initialised by Init, unlike the challenge, story, MGMG and
	/// gold reward objects, which Init replaces with new instances.
	/// </summary>
	private	NrTimeShopInfo			m_kTimeShopInfo			= new NrTimeShopInfo();

	private long m_LordBuffCoolTime			= 0;
	private long m_StartCoolTime			= 0;
	private short m_LordBuffLevel			= 1;

	private byte m_byDifficulty;

	private bool m_isPredownloadPause		= false;
	private bool m_isPredownloadComplete	= false;
	private bool m_isPredownloadStarted		= false;

	private bool m_isShowDoor				= false;

	private int m_i32TryNum					= 0;
	private UserChallengeInfo m_kUserChallengeInfo;
	private UserStoryModeInfo m_kStoryModeInfo;
	private UserMGMGInfo m_kMGMGInfo;
	private GoldRewardInfo m_GoldRewardInfo;

	/// <summary>
	/// Keyed by event unique; ShowEventGiveInfo turns each key into a string to look up the event
	/// give table.
	/// </summary>
	private Dictionary<int, EventGiveInfo> m_EventGiveInfo = new Dictionary<int, EventGiveInfo>();
	/// <summary>
	/// One slot per eLIMITTIME value, filled by SetLimitTime; the protect-state checks skip the
	/// system window while the SYSTEM_PROTECT slot is null.
	/// </summary>
	private Protocol.Plugin.Define.PLUNDER_LIMITTIMEINFO[] m_Plunder_LimitTime = new Protocol.Plugin.Define.PLUNDER_LIMITTIMEINFO[(byte)eLIMITTIME.MAX];

	public enum eTERRITORY_PROTECT_STATE		{NONE=0, AFTER_ATTACK=1, SYSTEM=2};
	public static class _DETAILINFO	{ public const int WARWORLD_SITUDE = 10; }	// the war world event step, a detail key of the unnamed 10 to 15

	private int m_iFMBState		= 1;

	/// <summary>
	/// Task entries keyed by their strKey. AddUserTaskInfo ignores duplicate keys, while
	/// SetTaskInfo and SetTaskClear update existing entries in place.
	/// </summary>
	private Dictionary<string, Protocol.Plugin.Define.USER_TASK_INFO> m_TaskInfoDic = new Dictionary<string, Protocol.Plugin.Define.USER_TASK_INFO>();

	//약탈 타겟 리스트
	private Plunder_Target_List m_plunder_target_list = new Plunder_Target_List();

	/// <summary>
	/// The friend, map and chat macro objects must exist before Init runs, because Init calls Init
	/// on them and would otherwise throw NullReferenceException. The time shop info is already
	/// built by its field initializer. The position helper and the collect timer are created after
	/// Init, since Init does not reset them.
	/// </summary>
	public NrMyCharInfo()
	{
		m_kFriendInfo		= new NrFriendInfo();
		m_kCharMapInfo		= new NrCharMapInfo();
		m_CharEnemyIntimacyinfo		= new NrCharEnemyIntimacyInfo();

		m_vLastWorldPos		= new Vector3( 0.0f, 0.0f, 0.0f );
		m_ChatMacroInfo		= new NrChatMacroInfo();

		Init();

		m_gobOnlyForPosition = new GameObject( STR_ONLYFORPOSITION );
		m_cTimeCollectReserve = new CTimeAnimate( 0.1f );
	}

	public void InitPlunderMoney()
	{
		PlunderMoney = 0;
		PlunderCharName = string.Empty;
		PlunderCharLevel = 0;
	}

	/// <summary>
	/// Out-of-range types are dropped silently. A valid write stores the value and the current
	/// tick, then, for the two gacha discount types, refreshes the gacha dialog if the form manager
	/// returns one. For example, SetCharDetail(GACHA_DISCOUNT_TIME, t) makes is_gacha_discount_time
	/// read t and calls set_show_discount on an open dialog.
	/// </summary>
	public	void		SetCharDetail( int _type, long _value )
	{
		if(_type < (int)eCHAR_DETAIL_INFO.MIN || _type >= (int)eCHAR_DETAIL_INFO.MAX)
			return;

		m_i64CharDetail[_type] = _value;
		m_i64CharDetail_time[_type] = Plugin_Common.GetTick();

		switch((eCHAR_DETAIL_INFO)_type)
		{
		case eCHAR_DETAIL_INFO.GACHA_CHANGE_DISCOUNT_TIME:
			{
				DLG_Gacha_Main dlg = NrTSingleton<FormsManager>.Instance.GetForm( G_ID.GACHA_DLG ) as DLG_Gacha_Main;
				if( dlg != null )
				{
					dlg.SetInfo();
				}
			}
			break;
		case eCHAR_DETAIL_INFO.GACHA_DISCOUNT_TIME:
			{
				DLG_Gacha_Main dlg = NrTSingleton<FormsManager>.Instance.GetForm( G_ID.GACHA_DLG ) as DLG_Gacha_Main;
				if( dlg != null )
				{
					dlg.set_show_discount();
				}
			}
			break;
		default:
			break;
		}

	}

	/// <summary>
	/// Returns 0 for an out-of-range type, the same as for a detail that was never set, so callers
	/// cannot tell the two cases apart.
	/// </summary>
	public	long		GetCharDetail( int _type )
	{
		if(_type < (int)eCHAR_DETAIL_INFO.MIN || _type >= (int)eCHAR_DETAIL_INFO.MAX)
			return 0;

		return m_i64CharDetail[_type];
	}

	/// <summary>
	/// Tick of the last write for that detail, or 0 when it was never written or the type is out of
	/// range.
	/// </summary>
	public	long		GetCharDetail_time( int _type )
	{
		if(_type < (int)eCHAR_DETAIL_INFO.MIN || _type >= (int)eCHAR_DETAIL_INFO.MAX)
			return 0;

		return m_i64CharDetail_time[_type];
	}

	public int GetDoPlunderCount_Offer()
	{
		return m_i32DoPlunderCount_Offer;
	}

	public void SetDoPlunderCount( int i32Count )
	{
		m_i32DoPlunderCount_Offer = i32Count;
	}

	/// <summary>
	/// Sum of the normal and cash counts; both come only from Set_autobattleCount and are zeroed by
	/// Init.
	/// </summary>
	public int Get_autobattleTotalCount()
	{
		return Get_autobattleNormalCount() + Get_autoBattleCashCount();
	}

	public int Get_autobattleNormalCount()
	{
		return m_i32NormalAutoBattleCount;
	}

	public int Get_autoBattleCashCount()
	{
		return m_i32CashAutoBattleCount;
	}

	public void Set_autobattleCount( int i32BattleCount, int i32CashCount )
	{
		m_i32NormalAutoBattleCount = i32BattleCount;
		m_i32CashAutoBattleCount = i32CashCount;
	}

	public void SetAutoBattle(E_BF_AUTO_TYPE eType)
	{
		m_eAutoType = eType;
	}

	public E_BF_AUTO_TYPE GetAutoBattle()
	{
		return m_eAutoType;
	}

	public short GetLordBuffLevel()
	{
		return m_LordBuffLevel;
	}

	public long GetLordBuffCoolTime()
	{
		return m_LordBuffCoolTime;
	}

	public long GetLordBuffStartTime()
	{
		return m_StartCoolTime;
	}

	public void SetLordBuffCoolTime( long time )
	{
		m_LordBuffCoolTime = time;
	}

	public void SetAutoRebirthType( eAUTOREBIRTHTYPE eAutoRebirthType )
	{
		m_eAutoRebirthType = eAutoRebirthType;
	}

	public eAUTOREBIRTHTYPE GetAutoRebirthType()
	{
		return m_eAutoRebirthType;
	}

	/// <summary>
	/// The type indexes the array directly with no range check, so a value at or above
	/// eLIMITTIME.MAX throws IndexOutOfRangeException; GetLimitTime behaves the same.
	/// </summary>
	public void SetLimitTime( byte type, Protocol.Plugin.Define.PLUNDER_LIMITTIMEINFO info )
	{
		m_Plunder_LimitTime[type] = info;
	}

	public Protocol.Plugin.Define.PLUNDER_LIMITTIMEINFO GetLimitTime( byte type )
	{
		return m_Plunder_LimitTime[type];
	}

	/// <summary>
	/// Checks only the player's own territory (TID). The system window applies when start &lt;=
	/// hour &lt; finish: with start 2 and finish 6, hours 2 to 5 give SYSTEM and hour 6 does not.
	/// Otherwise the territory's protect end time is compared with the absolute value of
	/// GetDueDateTick(0); a positive remainder gives AFTER_ATTACK, else NONE. SYSTEM wins when both
	/// apply.
	/// </summary>
	public eTERRITORY_PROTECT_STATE get_current_territory_protect_state()
	{
		DateTime tCurrent_time = Plugin_Common.GetNowTime();

		Protocol.Plugin.Define.PLUNDER_LIMITTIMEINFO pkLimitTimeInfo = GetLimitTime( (byte)eLIMITTIME.SYSTEM_PROTECT );
		if(pkLimitTimeInfo != null)			{
			if( tCurrent_time.Hour >= pkLimitTimeInfo.m_i64LimitStartTime && tCurrent_time.Hour < pkLimitTimeInfo.m_i64LimitFinishTime )
				return eTERRITORY_PROTECT_STATE.SYSTEM;
		}
		
		long protect_endTime = TerritoryInfoManager.instance.GetProtectTime(TID);
		long distance = protect_endTime - System.Math.Abs(Plugin_Common.GetDueDateTick(0));
		if(distance > 0)
			return eTERRITORY_PROTECT_STATE.AFTER_ATTACK;

		return eTERRITORY_PROTECT_STATE.NONE;
	}

	/// <summary>
	/// Uses the same system-window test, but the after-attack test runs over every territory in
	/// TerritoryInfoManager's list and returns AFTER_ATTACK as soon as any one still has protect
	/// time left; an empty list yields NONE.
	/// </summary>
	public eTERRITORY_PROTECT_STATE get_territory_protect_state()
	{
		DateTime tCurrent_time = Plugin_Common.GetNowTime();

		Protocol.Plugin.Define.PLUNDER_LIMITTIMEINFO pkLimitTimeInfo = GetLimitTime( (byte)eLIMITTIME.SYSTEM_PROTECT );
		if(pkLimitTimeInfo != null)			{
			if( tCurrent_time.Hour >= pkLimitTimeInfo.m_i64LimitStartTime && tCurrent_time.Hour < pkLimitTimeInfo.m_i64LimitFinishTime )
				return eTERRITORY_PROTECT_STATE.SYSTEM;
		}

		Dictionary<long, Protocol.Plugin.Define.TERRITORY_INFO> ter_list = TerritoryInfoManager.instance.GetList();
		foreach(long ter_id in ter_list.Keys)
		{
			long protect_endTime = TerritoryInfoManager.instance.GetProtectTime(ter_id);
			long distance = protect_endTime - System.Math.Abs(Plugin_Common.GetDueDateTick(0));
			if(distance > 0)
				return eTERRITORY_PROTECT_STATE.AFTER_ATTACK;
		}

		return eTERRITORY_PROTECT_STATE.NONE;
	}

	/// <summary>
	/// Resets identity, money, action power, auto-battle counts, difficulty, country and the listed
	/// sub-objects. It leaves level, experience, skills, tasks, event give info, plunder fields and
	/// the detail arrays unchanged. References obtained earlier from GetUserChallengeInfo,
	/// GetUserStoryModeInfo, GetUserMGMGInfo or GetUserGoldReward point to the discarded objects
	/// afterwards.
	/// </summary>
	public void			Init()
	{
		m_CID = 0;		m_TID = 0;
		
		m_OtherCID			= 0;
		m_OtherCastleID		= 0;
		m_OtherLevel		= 0;
		m_OtherCharName		= string.Empty;
		m_pkMyCharObject = null;
		m_bBackupPerson = false;
		m_kBackupPersonInfo = null;
		m_kFriendInfo.Init();
		m_kCharMapInfo.Init();
		m_ChatMacroInfo.Init();
		m_kTimeShopInfo.Init();
		
		m_kUserChallengeInfo = new UserChallengeInfo();
		m_kUserChallengeInfo.Init();

		m_kStoryModeInfo = new UserStoryModeInfo();
		m_kStoryModeInfo.Init();

		m_kMGMGInfo = new UserMGMGInfo();
		m_kMGMGInfo.Init();

		m_GoldRewardInfo = new GoldRewardInfo();
		m_GoldRewardInfo.Init();

		m_vLastWorldPos = Vector3.zero;
 
		m_Money				= 0;
		// Goes through the People setter, so it also calls TerritoryInfoManager.SetPeople with the
		// TID of 0 cleared at the top of Init.
		People				= 0;
		MaxPeople			= 0;
		m_lGenHospitalTime	= 0;

		m_lActionPower = 0;
		m_nMaxActionPower = 0;
		m_lTickCountActionPower = 0;

		// While m_bFollowChannel is true, the follow target survives Init; the flag itself is
		// never reset here.
		if( !m_bFollowChannel )
		{
			m_nFollowCharCID = 0;
			m_FollowCharName = string.Empty;
		}
		m_bRequestFollowCharPos = false;
		
		DepolyCombatPower = 0;

		m_LordBuffCoolTime = 0;
		m_StartCoolTime = 0;

		m_byDifficulty = 0;
		
		m_i32NormalAutoBattleCount = 0;
		m_i32CashAutoBattleCount = 0;

		m_iIsGetItem = -1;	

		m_Country = 0;
	}

	public void			SetMyCharObject( GameObject objUser )
	{
		m_pkMyCharObject = objUser;
	}

	public	GameObject	GetMyCharObject()
	{
		return	m_pkMyCharObject;
	}

	/// <summary>
	/// Allocates the backup object on the first call and reuses it on later calls, copying the
	/// given info into it with SetPersonInfo before raising the flag.
	/// </summary>
	public void BackupPersonInfo( NrPersonInfoUser pkPersonInfo )
	{
		if(m_kBackupPersonInfo == null)
		{
			m_kBackupPersonInfo = new NrPersonInfoUser();
		}

		m_kBackupPersonInfo.SetPersonInfo( pkPersonInfo );

		m_bBackupPerson = true;
	}

	public void SetBackupPersonInfo(bool BackupPerson)
	{
		m_bBackupPerson = BackupPerson;
	}

	/// <summary>
	/// Requires both an allocated backup object and the flag, so SetBackupPersonInfo(true) before
	/// any BackupPersonInfo call still reports false.
	/// </summary>
	public bool IsBackupPersonInfo()
	{
		if(m_kBackupPersonInfo == null)
			return false;
		return m_bBackupPerson;
	}

	public void			SetLastWorldPos( float fx, float fy, float fz )
	{
		m_vLastWorldPos.x = fx;
		m_vLastWorldPos.y = fy;
		m_vLastWorldPos.z = fz;
	}

	/// <summary>
	/// Looks up character 1 in the character manager and returns 1 when that character is missing
	/// or is not an NrCharUser.
	/// </summary>
	public	byte	GetWeaponType()
	{
		NrCharUser pkCharUser = NrTSingleton<NrCharacterManager>.Instance.GetChar( 1 ) as NrCharUser;
		if( pkCharUser == null )
		{
			return 1;
		}

		return	pkCharUser.GetWeaponType();
	}

	/// <summary>
	/// Always sets 30, whatever the current state.
	/// </summary>
	public void MaxActionPowerCalculation()
	{
		m_nMaxActionPower = 30;
	}

	public void SetDifficulty(byte byDifficulty)
	{
		m_byDifficulty = byDifficulty;
	}

	public byte GetDifficulty()
	{
		return m_byDifficulty;
	}

	public void SetPreFlagTerritory()
	{
		m_bPreFlagTerritory = true;
	}

	public bool GetPreFlagTerritory()
	{
		return m_bPreFlagTerritory;
	}

	/// <summary>
	/// The stored detail is cast to byte, which keeps only its low 8 bits, then clamped so that 0
	/// becomes 1 and anything above 5 becomes 5. So 3 stays 3, 9 gives 5, and 256 truncates to 0
	/// and gives 1.
	/// </summary>
	public byte GetTaskGrade()
	{
		byte grade = (byte)GetCharDetail(((int)eCHAR_DETAIL_INFO.TASK_GRADE));
		if( grade == 0 ) 
			grade = 1;
		else if( grade > 5 ) 
			grade = 5;
		
		return grade;
	}

	public Dictionary<string, Protocol.Plugin.Define.USER_TASK_INFO> TaskInfoDic
	{
		get { return m_TaskInfoDic; }
	}

	public Protocol.Plugin.Define.USER_TASK_INFO GetUserTask( string strKey )
	{
		if( m_TaskInfoDic.ContainsKey(strKey) )
			return m_TaskInfoDic[strKey];

		return null;
	}

	public int GetTaskCount()
	{
		return m_TaskInfoDic.Count;
	}

	/// <summary>
	/// The first entry for a key wins; a later info with the same strKey is dropped, unlike
	/// SetTaskInfo, which overwrites the count.
	/// </summary>
	public void AddUserTaskInfo( Protocol.Plugin.Define.USER_TASK_INFO info )
	{
		if( !m_TaskInfoDic.ContainsKey( info.strKey ) )
			m_TaskInfoDic.Add( info.strKey, info );
	}

	public void ClearTaskIno()
	{
		m_TaskInfoDic.Clear();
	}

	public Dictionary<string, Protocol.Plugin.Define.USER_TASK_INFO> GetUserTaskDic()
	{
		return m_TaskInfoDic;
	}

	/// <summary>
	/// A new key gets the count, the type and IsReward 0. An existing key gets the new count and
	/// IsReward reset to 0 but keeps its original type; a null stored value is left as it is.
	/// </summary>
	public void SetTaskInfo( string strKey, int i32Count, int i32Type )
	{
		if( !m_TaskInfoDic.ContainsKey( strKey ) )
		{
			Protocol.Plugin.Define.USER_TASK_INFO pkInfo = new Protocol.Plugin.Define.USER_TASK_INFO();
			pkInfo.strKey = strKey;
			pkInfo.i32Count = i32Count;
			pkInfo.IsReward = 0;
			pkInfo.i32Type = i32Type;
			m_TaskInfoDic.Add( pkInfo.strKey, pkInfo );
		}
		else
		{
			Protocol.Plugin.Define.USER_TASK_INFO pkInfo = m_TaskInfoDic[strKey];
			if( pkInfo != null )
			{
				pkInfo.IsReward = 0;
				pkInfo.i32Count = i32Count;
			}
			
		}
	}

	/// <summary>
	/// Sets IsReward to 1. For an unknown key it creates an entry carrying only the key and the
	/// reward flag, with count and type at their defaults.
	/// </summary>
	public void SetTaskClear( string strKey )
	{
		if( !m_TaskInfoDic.ContainsKey( strKey ) )
		{
			Protocol.Plugin.Define.USER_TASK_INFO pkInfo = new Protocol.Plugin.Define.USER_TASK_INFO();
			pkInfo.strKey = strKey;
			pkInfo.IsReward = 1;
			m_TaskInfoDic.Add( pkInfo.strKey, pkInfo );
		}
		else
		{
			Protocol.Plugin.Define.USER_TASK_INFO pkInfo = m_TaskInfoDic[strKey];
			if( pkInfo != null )
			{
				pkInfo.IsReward = 1;
			}
		}
	}

	/// <summary>
	/// Besides clearing the tasks, it writes grade 1 through SetCharDetail, which also stamps that
	/// detail's tick.
	/// </summary>
	public void InitUserTaskInfo()
	{
		m_TaskInfoDic.Clear();
		SetCharDetail(((int)eCHAR_DETAIL_INFO.TASK_GRADE), 1);
	}


	/// <summary>
	/// Unity's null comparison also treats a destroyed object as null, so a destroyed helper is
	/// replaced by a fresh one under the same name.
	/// </summary>
	public GameObject GetGameObjectToOnlyForPosition()
	{
		if( null == m_gobOnlyForPosition )
			m_gobOnlyForPosition = new GameObject( STR_ONLYFORPOSITION );
		
		return	m_gobOnlyForPosition;
	}
	//------------------------------------------------------------------------------
	//  	Update_OnlyForPosition()
	public void	Update_OnlyForPosition()
	{
		if( null == m_pkMyCharObject )
			return;
		
		if( null == m_gobOnlyForPosition )
			return;
		
		m_gobOnlyForPosition.transform.position = m_pkMyCharObject.transform.position;
	}
	//------------------------------------------------------------------------------
	//  	SetCollectReserve
	public void SetCollectReserve( short _i16ReserveCharUnique )
	{
		m_i16ReserveCharUnique = _i16ReserveCharUnique;
		if( 0 != m_i16ReserveCharUnique )
			m_cTimeCollectReserve.SetAnimateStart( true );
		
	}
	//------------------------------------------------------------------------------
	//  	Update_ForCollectReserved()
	public void Update_ForCollectReserved()
	{
		if( m_cTimeCollectReserve.AnimateUpdate() )
		{	
			if( 0 != m_i16ReserveCharUnique )
			{
				NrCharBase kOtherChar = NrTSingleton<NrCharacterManager>.Instance.GetCharByCharUnique( m_i16ReserveCharUnique );
				if( null != kOtherChar && null != kOtherChar.GetCharObject() )
				{

				}
			}
			m_cTimeCollectReserve.SetAnimateStart( false );
		}
	}

	public void SetTalk(int locX, int locY, string strText)
	{
	}

	public void SetPredownloadPause(bool _isPredownloadPause)
	{
		m_isPredownloadPause = _isPredownloadPause;
	}
	public bool GetPredownloadPause()
	{
		return m_isPredownloadPause;
	}
	public void SetPredownloadComplete(bool _isPredownloadComplete)
	{
		m_isPredownloadComplete = _isPredownloadComplete;
	}
	public bool GetPredownloadComplete()
	{
		return m_isPredownloadComplete;
	}
	/// <summary>
	/// Works as a test-and-set: it returns the previous value and marks the flag as started, so the
	/// first call returns false and every later call returns true.
	/// </summary>
	public bool GetPredownloadStarted()
	{
		bool buff = false;

		buff = m_isPredownloadStarted;
		m_isPredownloadStarted = true;

		return buff;
	}
	public bool GetDoorShowState()
	{
		return m_isShowDoor;
	}
	public void SetDoorShowState(bool isShow)
	{
		m_isShowDoor = isShow;
	}

	public void SetIsGetItem( int iIsGetItem )
	{
		m_iIsGetItem = iIsGetItem;
	}

	public int GetIsGetItem()
	{
		return m_iIsGetItem;
	}

	public void SetShowEventItem( bool bEventItem )
	{
		m_bShowEventItem = bEventItem;

	}

	public bool GetShowEventItem()
	{
		return m_bShowEventItem;
	}

	/// <summary>
	/// Upserts the entry for the event. A shown entry clears m_bShowEventItem, so the next
	/// UpdateEventGiveItem call displays all shown entries again.
	/// </summary>
	public void SetEventGiveInfo( int iEventUnique, byte ui8GiveType, bool bShow )
	{
		if( m_EventGiveInfo.ContainsKey( iEventUnique ) )
		{
			m_EventGiveInfo[ iEventUnique ].m_ui8GiveType = ui8GiveType;
			m_EventGiveInfo[ iEventUnique ].m_bShow = bShow;
		}
		else
		{
			EventGiveInfo info = new EventGiveInfo();
			info.m_ui8GiveType = ui8GiveType;
			info.m_bShow = bShow;

			m_EventGiveInfo.Add( iEventUnique, info );
		}


		if( bShow )
		{
			SetShowEventItem( false );
		}
	}

	/// <summary>
	/// For each entry marked shown whose key resolves in the event table, chooses a dialog. Only
	/// step 1 entries consult the give type: NONE and DLG_EVENT_NOTI go to the notify dialog, while
	/// DLG_EVENT and any other value go to the full event dialog. Entries of any other step always
	/// use the full dialog. Entries are not removed or unmarked here, so a repeat call shows them
	/// again.
	/// </summary>
	public void ShowEventGiveInfo()
	{
		foreach ( KeyValuePair<int, EventGiveInfo> kvp in m_EventGiveInfo ) 
		{
			if( kvp.Value.m_bShow )
			{
				EVENTGIVEITEM evtGiveItem = NrTSingleton<NrBaseTableManager>.Instance.GetEventGiveItem( kvp.Key.ToString() );
				if( evtGiveItem != null )
				{
					bool bEx = true;
					if( evtGiveItem.iStep == 1 )
					{
						switch( kvp.Value.m_ui8GiveType )
						{
						case ( byte )Protocol.Plugin.Define.eEVENTGIVETYPE._EGT_NONE:
							bEx = false;
							break;
						case ( byte )Protocol.Plugin.Define.eEVENTGIVETYPE._EGT_DLG_EVENT:
							bEx = true;
							break;
						case ( byte )Protocol.Plugin.Define.eEVENTGIVETYPE._EGT_DLG_EVENT_NOTI:
							bEx = false;
							break;
						}
					}

					if( bEx )
					{
						DLG_EventItem evt_Dlg = NrTSingleton<FormsManager>.Instance.LoadFormOnce(G_ID.EV_ITEM) as DLG_EventItem;
						if( evt_Dlg != null )
						{
							evt_Dlg.SetEventGiveInfo( evtGiveItem, kvp.Value.m_ui8GiveType );
						}	
					}
					else
					{
						DLG_EventItemNotify evt_notify_Dlg = NrTSingleton<FormsManager>.Instance.LoadFormOnce(G_ID.EV_ITEM_NOTIFY) as DLG_EventItemNotify;
						if( evt_notify_Dlg != null )
						{
							evt_notify_Dlg.SetEventGiveInfo( evtGiveItem, kvp.Value.m_ui8GiveType );
						}	
					}

				}
			}
		}
	}

	/// <summary>
	/// Runs ShowEventGiveInfo only while the show flag is false and the compose dialog is hidden,
	/// then sets the flag, so later calls do nothing until SetEventGiveInfo clears it. The flag is
	/// read through the character manager's MyCharInfo but written on this object.
	/// </summary>
	public void UpdateEventGiveItem()
	{
		if( !NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.GetShowEventItem() && 
			!NrTSingleton<FormsManager>.Instance.IsShow(G_ID.COMPOSE_DLG) )
		{
			ShowEventGiveInfo();
			SetShowEventItem( true );
		}
	}

	public	NrCharMapInfo	GetCharMapInfo()
	{
		return m_kCharMapInfo;
	}

	public void SetFMB( int iState )
	{
		m_iFMBState = iState;
	}

	public int GetFMB()
	{
		return m_iFMBState;
	}
	public int I32TryNum
	{
		get { return m_i32TryNum; }
		set { m_i32TryNum = value; }
	}

	//---------------------------------------------------------------
	//약탈 타겟리스트
	public Plunder_Target_List plunder_targeT_list { get{return m_plunder_target_list;}}

	/// <summary>
	/// Reads the discount detail through the character manager's MyCharInfo rather than this
	/// object, and reports false once Plugin_Common.Is_End_Time says that time has passed.
	/// </summary>
	public bool is_gacha_discount_time()
	{
		//남은 시간 얻어옴.
		long lDiscountTime = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.GetCharDetail( ( int )eCHAR_DETAIL_INFO.GACHA_DISCOUNT_TIME );
		if( Plugin_Common.Is_End_Time( lDiscountTime ) )
			return false;
		
		return true;
	}

	/// <summary>
	/// Returns 0 once the discount has ended; otherwise returns the seconds that
	/// Ticks_To_LossSecond derives from the stored value.
	/// </summary>
	public long gacha_discount_leftsec()
	{
		//남은 시간 얻어옴.
		long lDiscountTime = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.GetCharDetail( ( int )eCHAR_DETAIL_INFO.GACHA_DISCOUNT_TIME );
		if( Plugin_Common.Is_End_Time( lDiscountTime ) )
			return 0;
		
		return Plugin_Common.Ticks_To_LossSecond(lDiscountTime);
	}

	// 군주레벨
	public void SetLevel( int i32Level )
	{
		m_i32Level = i32Level;
	}
	public int GetLevel()
	{
		return m_i32Level;
	}

	// 경험치
	public void SetExp( long i64Exp )
	{
		m_i64Exp = i64Exp;
	}
	public long GetExp()
	{
		return m_i64Exp;
	}

	// 군주스킬
	public void SetSkillPoint( int i32SkillPoint )
	{
		m_i32SkillPoint = i32SkillPoint;
	}
	public int GetSkillPoint()
	{
		return m_i32SkillPoint;
	}
	/// <summary>
	/// A non-positive kind or level is ignored, so this cannot lower a skill to level 0, and an
	/// existing entry only has its level changed. Because kind 0 is never stored, lookups of empty
	/// condition slots return null.
	/// </summary>
	public void SetGoonzuSkill( int i32SkillKind, int i32SkillLevel )
	{
		if( 0 >= i32SkillKind || 0 >= i32SkillLevel )
			return;
		// 정보가 없으면 새로 생성
		if( !m_listGoonzuSkill.ContainsKey( i32SkillKind ) )
		{
			GoonzuSkill pkGoonzuSkill = new GoonzuSkill();
			if( pkGoonzuSkill != null )
			{
				pkGoonzuSkill.Set( i32SkillKind, i32SkillLevel );
				m_listGoonzuSkill.Add( i32SkillKind, pkGoonzuSkill );
			}
		}
		else
		{
			m_listGoonzuSkill[i32SkillKind].SetLevel( i32SkillLevel );	
		}
	}
	public GoonzuSkill GetGoonzuSkill( int i32SkillKind )
	{
		if( m_listGoonzuSkill.ContainsKey( i32SkillKind ) ) 
		{
			return m_listGoonzuSkill[i32SkillKind];
		}
		return null;
	}
	public void InitGoonzuSkill()
	{
		m_listGoonzuSkill.Clear();
	}
	// 기량= 보유 액티브 스킬 수
	public int GetGoonzuActiveSkillCount()
	{
		int i32ActiveSkill	= 0;
		// 액티브 스킬 수 확인
		GOONZU_SKILL_KIND pkSkill = null;
		foreach( int i in m_listGoonzuSkill.Keys )
		{
			pkSkill = NrTSingleton<NrGoonzuSkillManager>.Instance.Get( i );
			if( pkSkill != null && pkSkill.SKILL_ACTIVE == 1 )
				i32ActiveSkill += 1;
		}
		return i32ActiveSkill;
	}

	// 군주스킬 (임시 = 수정창용)
	public void SetSkillPointTemp( int i32SkillPoint )
	{
		m_i32SkillPointTemp = i32SkillPoint;
	}
	public int GetSkillPointTemp()
	{
		return m_i32SkillPointTemp;
	}
	/// <summary>
	/// Adds an entry only when the kind is absent, so an existing temp entry keeps its level;
	/// rebuilding therefore needs InitGoonzuSkillTemp first, as SetGoonzuSkillTemp(int) does.
	/// Unlike SetGoonzuSkill, it accepts level 0.
	/// </summary>
	public void SetGoonzuSkillTemp( int i32SkillKind, int i32SkillLevel )
	{
		// 정보가 없으면 새로 생성
		if( !m_listGoonzuSkillTemp.ContainsKey( i32SkillKind ) )
		{
			GoonzuSkill pkGoonzuSkill = new GoonzuSkill();
			if( pkGoonzuSkill != null )
			{
				pkGoonzuSkill.Set( i32SkillKind, i32SkillLevel );
				m_listGoonzuSkillTemp.Add( i32SkillKind, pkGoonzuSkill );
			}
		}
	}
	public GoonzuSkill GetGoonzuSkillTemp( int i32SkillKind )
	{
		if( m_listGoonzuSkillTemp.ContainsKey( i32SkillKind ) )
		{
			return m_listGoonzuSkillTemp[i32SkillKind];
		}
		return null;
	}
	public void InitGoonzuSkillTemp()
	{
		m_listGoonzuSkillTemp.Clear();
	}
	/// <summary>
	/// Rebuilds the editing copy. Temp points are set equal to the real points, and every kind in
	/// the skill manager's list gets a temp entry holding its owned level, or 0 if it is not owned.
	/// Real skills for kinds missing from that list are not copied.
	/// </summary>
	public void SetGoonzuSkillTemp( int i32TabIndex )
	{
		SetSkillPointTemp( 0 );
		InitGoonzuSkillTemp();
		SetSkillPointTemp( m_i32SkillPoint );

		Dictionary<int, GOONZU_SKILL_KIND>.ValueCollection dic = NrTSingleton<NrGoonzuSkillManager>.Instance.GetList();
		foreach( GOONZU_SKILL_KIND skill in dic )
		{
			// 해당하는 스킬 정보가 있는지 확인
			GoonzuSkill pkGoonzuSkill = GetGoonzuSkill( skill.SKILL_KIND );
			if( pkGoonzuSkill != null )
			{
				SetGoonzuSkillTemp( skill.SKILL_KIND, pkGoonzuSkill.GetLevel() );
			}
			else
			{
				SetGoonzuSkillTemp( skill.SKILL_KIND, 0 );
			}
		}
	}
	/// <summary>
	/// Reads SKILL_CONDITION[0] to [2] directly, so the condition array must hold at least three
	/// entries. When all three are 0 or less, the skill is learnable; otherwise it becomes
	/// learnable once any one condition skill is owned at max level. For example, conditions {12,
	/// 0, 0} need skill 12 maxed, and the 0 slots look up kind 0 and contribute nothing.
	/// </summary>
	public bool IsGoonzuSkillLevelup( int i32SkillKind )
	{
		GOONZU_SKILL_KIND pkSkill = NrTSingleton<NrGoonzuSkillManager>.Instance.Get( i32SkillKind );
		if( pkSkill == null )
			return false;

		// 습득 조건이 0이면 습득가능
		if( 0 >= pkSkill.SKILL_CONDITION[0] && 0 >= pkSkill.SKILL_CONDITION[1] && 0 >= pkSkill.SKILL_CONDITION[2] )
			return true;

		// 각각의 습득조건에 대한 최고레벨에 있는지 확인
		bool bLevelup	= false;
		GoonzuSkill pkGoonzuSkill = null;
		for( int i = 0; i < pkSkill.SKILL_CONDITION.Length; i++ )
		{
			pkGoonzuSkill = GetGoonzuSkill( pkSkill.SKILL_CONDITION[i] );
			if( pkGoonzuSkill != null && pkGoonzuSkill.IsMaxLevel() )
			{
				bLevelup = true;
				break;
			}
		}

		return bLevelup;
	}
	/// <summary>
	/// Applies the same rule as IsGoonzuSkillLevelup but judges it against the editing copy, so
	/// pending edits count.
	/// </summary>
	public bool IsGoonzuSkillLevelupTemp( int i32SkillKind )
	{
		GOONZU_SKILL_KIND pkSkill = NrTSingleton<NrGoonzuSkillManager>.Instance.Get( i32SkillKind );
		if( pkSkill == null )
			return false;
		
		// 습득 조건이 0이면 습득가능
		if( 0 >= pkSkill.SKILL_CONDITION[0] && 0 >= pkSkill.SKILL_CONDITION[1] && 0 >= pkSkill.SKILL_CONDITION[2] )
			return true;
		
		// 각각의 습득조건에 대한 최고레벨에 있는지 확인
		bool bLevelup	= false;
		GoonzuSkill pkGoonzuSkill = null;
		for( int i = 0; i < pkSkill.SKILL_CONDITION.Length; i++ )
		{
			pkGoonzuSkill = GetGoonzuSkillTemp( pkSkill.SKILL_CONDITION[i] );
			if( pkGoonzuSkill != null && pkGoonzuSkill.IsMaxLevel() )
			{
				bLevelup = true;
				break;
			}
		}
		
		return bLevelup;
	}
	/// <summary>
	/// Gives the same result as IsGoonzuSkillLevelupTemp; it simply visits every condition instead
	/// of stopping at the first match.
	/// </summary>
	public bool CheckGoonzuSkillTemp( int i32SkillKind )
	{
		GOONZU_SKILL_KIND pkSkill = NrTSingleton<NrGoonzuSkillManager>.Instance.Get( i32SkillKind );
		if( pkSkill == null )
			return false;

		// 습득 조건이 0이면 습득가능
		if( 0 >= pkSkill.SKILL_CONDITION[0] && 0 >= pkSkill.SKILL_CONDITION[1] && 0 >= pkSkill.SKILL_CONDITION[2] )
			return true;

		// 각각의 습득조건에 대한 최고레벨에 있는지 확인
		bool bLevelup	= false;
		GoonzuSkill pkGoonzuSkill = null;
		for( int i = 0; i < pkSkill.SKILL_CONDITION.Length; i++ )
		{
			pkGoonzuSkill = GetGoonzuSkillTemp( pkSkill.SKILL_CONDITION[i] );
			if( pkGoonzuSkill != null && pkGoonzuSkill.IsMaxLevel() )
			{
				bLevelup = true;
			}
		}

		return bLevelup;
	}
	public void SetGoonzuSkillModified( bool isModified )
	{
		m_isGoonzuSkillModifed = isModified;
	}
	public bool IsGoonzuSkillModified()
	{
		return m_isGoonzuSkillModifed;
	}
	// 새 액팅파워
	public void SetNewActionPow( long i64ActionPow )
	{
		m_i64NewActionPow = i64ActionPow;
	}
	public long GetNewActionPow()
	{
		return m_i64NewActionPow;
	}
	// 새 액팅파워 시간
	public void SetNewActionPowTime( long i64Time )
	{
		m_i64NewActionPowTime = i64Time;
	}
	public long GetNewActionPowTime()
	{
		return m_i64NewActionPowTime;
	}
	// 새 액팅파워 최대치
	public long GetNewMaxActionPow()
	{
		long i64MaxActtionPower = 0;
		if( Common_Building_Manager.Get_UserBuilding( ( byte )eBUILDING_KIND.ACTIONPOWER ) == null )
		{
			return COMMON_CONSTANT_Manager.GetInstance().GetValue( eCOMMON_CONSTANT.ACTION_MAX );
		}

		int iResLevel = Common_Building_Manager.Get_UserBuilding( ( byte )eBUILDING_KIND.ACTIONPOWER ).Level;		
		int iMaxAp = NrTSingleton< ActionPowerManager >.Instance.GetMaxActionPower( iResLevel );

		if( iMaxAp > 0 )
		{
			i64MaxActtionPower = iMaxAp;
		}
		else
		{
			i64MaxActtionPower = COMMON_CONSTANT_Manager.GetInstance().GetValue( eCOMMON_CONSTANT.ACTION_MAX );
		}
		return i64MaxActtionPower;	
	}
	// 새 액팅파워 1분당 회복량
	public long GetNewActionPowRecovery()
	{
		long i64ActionPowRecovery = COMMON_CONSTANT_Manager.GetInstance().GetValue( eCOMMON_CONSTANT.ACTION_PER_MINUTE );

		long lActionPowerAdd = i64ActionPowRecovery;

		// 버프에 따른 값 추가
		lActionPowerAdd += (long)( i64ActionPowRecovery * NrTSingleton<CharBuffManager>.Instance.GetBuffValueSum( 0, (byte)eBUFF_TYPE.ACTIONPOWER_INTERVAL_PER ) * 0.0001f );				// 주기감소 (횟수비례)
		lActionPowerAdd += (long)NrTSingleton<CharBuffManager>.Instance.GetBuffValueSum( 0, (byte)eBUFF_TYPE.ACTIONPOWER );												// 정액증가
		lActionPowerAdd -= (long)NrTSingleton<CharBuffManager>.Instance.GetBuffValueSum( 0, (byte)eBUFF_TYPE.DECREASE_ACTIONPOWER );											// 정액감소

		// 0 이하로 떨어지지 않게
		lActionPowerAdd = Math.Max( 0, lActionPowerAdd );

		return lActionPowerAdd;
	}

	// [기량]
	public int GetSkillPointFSP()
	{
		return m_i32SkillPointFSP;
	}
	public void SetSkillPointFSP( int i32SkillPointFSP )
	{
		m_i32SkillPointFSP = i32SkillPointFSP;
	}
	// 군주평
	public string GetGoonzuComment()
	{
		return m_strGoonzuComment;
	}
	public void SetGoonzuComment( string strGoonzuComment )
	{
		m_strGoonzuComment = strGoonzuComment;
	}

	public void SetKillPoint( long _point )	{	m_killpoint = _point;}
	public long GetKillPoint()				{	return m_killpoint;	}

	public void SetGeneralCharKind( int i32GeneralCharKind )
	{
		m_i32GeneralCharKind = i32GeneralCharKind;
	}
	/// <summary>
	/// When the stored kind is 0 or less, a fixed kind is chosen from m_Country for three countries
	/// and cached in the field, so later calls skip the switch. Other countries return the unset
	/// value. A positive value from SetGeneralCharKind bypasses this.
	/// </summary>
	public int GetGeneralCharKind()
	{
		// 위장명 임시 예외처리
		if( 0 >= m_i32GeneralCharKind )
		{
			switch( m_Country )
			{
			case Protocol.Plugin.Define.eCOUNTRY.LEON:
				m_i32GeneralCharKind = 138;
				break;
			case Protocol.Plugin.Define.eCOUNTRY.LUPIN:
				m_i32GeneralCharKind = 97;
				break;
			case Protocol.Plugin.Define.eCOUNTRY.TITAN:
				m_i32GeneralCharKind = 65;
				break;
			}
		}
		return	m_i32GeneralCharKind;
	}

	public void SetInitCoolTime( long i64InitCoolTime )
	{
		m_i64InitCoolTime = i64InitCoolTime;
	}
	public long GetInitCoolTime()
	{
		return m_i64InitCoolTime;
	}

	public void SetWorldID( short i16WorldID )
	{
		m_i16WorldID = i16WorldID;
	}
	public short GetWorldID()
	{
		return m_i16WorldID;
	}

	/// <summary>
	/// The time-shop members forward to m_kTimeShopInfo, which is the same object for this
	/// instance's whole lifetime.
	/// </summary>
	public void Add_UserTimeShopItemList( Protocol.Plugin.Define.TIMESHOP_INFODATA _pItemInfo )
	{
		m_kTimeShopInfo.Add_UserTimeShopItemList( _pItemInfo );
	}

	public void Clear_UserTimeShopItemList()
	{
		m_kTimeShopInfo.Clear_UserTimeShopItemList();
	}

	public List< TIMESHOP_USER_ITEMINFO > Get_UserTimeShopItemList()
	{
		return m_kTimeShopInfo.Get_UserTimeShopItemList();
	}

	public int Get_UserTimeShopItemListCount()
	{
		return m_kTimeShopInfo.Get_UserTimeShopItemListCount();
	}

	public void Set_UserTimeShopInfo( short _i16RefreshCount, long _i64RefreshTime, bool _bDoNotRefresh )
	{
		m_kTimeShopInfo.Set_UserTimeShopInfo( _i16RefreshCount, _i64RefreshTime, _bDoNotRefresh );
	}

	public bool	IsBuy_TimeShopItemByIDX( long _i64IDX )
	{
		return m_kTimeShopInfo.Get_UserTimeShopItmeIsBuy( _i64IDX );
	}
	
	public long	NextRefreshTime
	{
		get { return m_kTimeShopInfo.RefreshTime; }
	}

	public short RefreshCount
	{
		get { return m_kTimeShopInfo.RefreshCount; }
	}

	public bool bDoNotRefresh
	{
		get { return m_kTimeShopInfo.DoNotRefresh; }
	}

	public void Set_UserTimeShopItemBuy( long _i64IDX, sbyte _i8IsBuy )
	{
		m_kTimeShopInfo.Set_UserTimeShopItemBuy( _i64IDX, _i8IsBuy );
	}

	public bool Is_Buy_TimeShopAllItem()
	{
		return m_kTimeShopInfo.Get_UserTimeShopAllItemIsBuy();
	}

	public UserChallengeInfo GetUserChallengeInfo()
	{
		return m_kUserChallengeInfo;
	}
	public UserStoryModeInfo GetUserStoryModeInfo()
	{
		return m_kStoryModeInfo;
	}
	public UserMGMGInfo GetUserMGMGInfo()
	{
		return m_kMGMGInfo;
	}
	public GoldRewardInfo GetUserGoldReward()
	{
		return m_GoldRewardInfo;
	}

	/// <summary>
	/// Replaces the object that GetUserGoldReward returns and that SetGoldRewardNum writes into;
	/// Init replaces it again with a fresh one.
	/// </summary>
	public void SetGoldRewardInfo(GoldRewardInfo info)
	{
		m_GoldRewardInfo = info;
	}
	
	public void SetGoldRewardNum(int rewardNum)
	{
		m_GoldRewardInfo.m_GoldRewardNum = rewardNum;	
	}

}
