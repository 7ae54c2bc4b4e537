/*
 * Defines plain data records in the Protocol.Plugin.Define namespace as public-field classes with
 * almost no behavior, so callers read and write every value directly. Text is held two ways: most
 * records carry fixed-length char buffers allocated at construction, while a few carry .NET
 * strings. The only conversions from buffer to string go through TKString.NEWString, in
 * USER_TASK_INFO.SetInfo and in the BATTLE_RECAST properties. No class here shares state with
 * another or needs calls in a set order. Fields without an initializer start at zero, false or
 * null, and a few start at -1 or true instead.
 */
namespace Protocol.Plugin.Define
{
	public class INVITEPERSON_FRIENDINFO
	{
		/// <summary>
		/// The buffer is created with the object and always has 21 slots; writing at index 21 or
		/// beyond throws IndexOutOfRangeException, and nothing here checks the length if a caller
		/// swaps in a different array.
		/// </summary>
		public char[] InviteName = new char[21];
	}

	/// <summary>
	/// Every numeric field starts at zero, so a fresh instance cannot be told apart from one filled
	/// with real zero values.
	/// </summary>
	public class RESOURCE_INFO
	{
		public int i32ResourceID;

		public int i32MapPosID;

		public long i64ItemUnique;

		public int i32ItemNum;

		public long i64GuildIDX;

		public int i32MineState;
	}

	public class RESOURCE_OCCUPATIONGUILD_MILITARY
	{
		public long i64CID;

		public int i32MilitaryLeaderKind;

		/// <summary>
		/// Held as a byte, so this value is limited to 0 through 255, unlike the int and long
		/// identifiers beside it.
		/// </summary>
		public byte i8MilitaryUnique;

		public int i32Level;

		public int i32GeneralCount;

		public char[] szName = new char[21];
	}

	public class RESOURCE_POSINFO
	{
		public int i32ResourceID;

		public int i32MapPosID;

		public byte i8MilitaryCount;

		public long i64TotalPower;

		public byte ui8ResourceState;

		public int si32LangTypeGroupName;

		public bool bGuild;

		/// <summary>
		/// Only 10 slots here, unlike the 21-slot name buffers used elsewhere in this namespace.
		/// </summary>
		public char[] c10LangIdxGroupName = new char[10];
	}

	public class OLD_ANIMAL_INFO
	{
		public long TID;

		public long ItemID;

		public int Interests;

		public int InterestsMax;

		public long Time;

		public long ReqItemUnique;

		public int ReqItemCnt;

		public int PresentReqCnt;

		public byte n8Accelerate;

		/// <summary>
		/// Built with the record, so Item is never null unless a caller assigns null to it.
		/// </summary>
		public Plugin_Item.GameItem Item = new Plugin_Item.GameItem();
	}

	public class ANIMAL_INFO
	{
		public long BuildingID;

		public long ItemID;

		public int TrainingPoint;

		public long CoolTime;

		public byte NeedItemIndex;
	}

	public class LEARN_INFO
	{
		/// <summary>
		/// Current level, experience and grade sit beside their Befor counterparts, so one instance
		/// carries both states; nothing in this class computes the difference between them.
		/// </summary>
		public long i64BaseGID;

		public int i32Level;

		public long i64Exp;

		public int i32Grade;

		public long i64GradeExp;

		public int i32BeforLevel;

		public long i64BeforExp;

		public int i32BeforGrade;

		public long i64BeforGradeExp;
	}

	public class MILITARYHUNT_MAPINFO
	{
		public int i32MapID;

		/// <summary>
		/// The dungeon value is a short and the section value a byte, matching the m_DunID and
		/// m_SecID pair in USER_RECOMMEND_INFO.
		/// </summary>
		public short i16DunID;

		public byte i8SecID;

		public char[] MapName = new char[21];
	}

	public class INJURY_SOLIDERINFO
	{
		public int i32SoliderKind;

		public int i32SoliderNum;
	}

	public class CHAT_USERINFO
	{
		public long CID;

		public int i32Level;

		public short i16WorldID;

		public char[] CharName = new char[21];
	}

	public class BATTLEMATCH_MATCHINFOLIST
	{
		public int i32FirstRatingPoint;

		public int i32SecondRatingPoint;

		public int i32MatchUnique;

		public char[] szFirstName = new char[21];

		public char[] szSecondName = new char[21];
	}

	public class BATTLEMATCH_TEAMINFOSUB
	{
		public int si32BodyStyle;

		public int i32RatingPoint;

		public long i64CID;

		public char[] szName = new char[21];

		/// <summary>
		/// CharKind and Level are both five long, so one index i can walk them together as entry i
		/// of each.
		/// </summary>
		public int[] CharKind = new int[5];

		public byte[] Level = new byte[5];
	}

	public class BATTLEMATCH_MATCHINFO
	{
		/// <summary>
		/// Each side of the match is carried in mirrored First and Second fields rather than in two
		/// instances of a shared side type.
		/// </summary>
		public byte i8FirstBodyStyle;

		public byte i8SecondBodyStyle;

		public long i64CID;

		public char[] szFirstName = new char[21];

		public byte[] FirstLevel = new byte[5];

		public int[] i32FirstCHARKIND = new int[5];

		public char[] szSecondName = new char[21];

		public byte[] SecondLevel = new byte[5];

		public int[] i32SecondCHARKIND = new int[5];
	}

	public class HOSPITAL_HISTORY_UNIT
	{
		public long m_i64HospitalHistoryID;

		public long m_i64HealingTime;

		public short m_i16TargetType;

		public int m_i32TargetKind;

		public int m_i32SoldierNum;

		public long m_i64SpendMoney;
	}

	public class SUBCHAR_INFO
	{
		public int[] i32SubCharKind = new int[10];
	}

	public class COMBATTRAINING_RANKINFO
	{
		public long i64CharID;

		public short i16WorldID;

		public int i32ChallengeLevel;

		public int i32StartTime;

		public int i32EndTime;

		public char[] szCharName = new char[21];
	}

	public class COMBATTRAINING_PERSONAL_RANKINFO
	{
		public long i64CharID;

		public int i32ChallengeLevel;

		public int i32StartTime;

		public int i32EndTime;
	}

	public class BATTLE_AI_AGGROINFO
	{
		public short m_i16MyBUID;

		/// <summary>
		/// Target IDs and aggro values are parallel arrays of 20, so entry i of one belongs with
		/// entry i of the other; both start as zeros.
		/// </summary>
		public short[] m_i16AggroTargetID = new short[20];

		public int[] m_i32AggroTargetVal = new int[20];
	}

	public class GS_BATTLEMATCH_CHARACTER_REPORT
	{
		public short i16rMatchMode;

		public short i16rSelectMode;

		public int i32rWin;

		public int i32rLose;

		public int i32rSuccessiveVictories;
	}

	public class BATTLEMATCH_MATCHINFODETAIL
	{
		public byte i8FirstBodyStyle;

		public byte i8SecondBodyStyle;

		public char[] szFirstName = new char[21];

		public int[] i32FirstCHARKIND = new int[5];

		public byte[] i8FirstCharState = new byte[5];

		public byte[] FirstLevel = new byte[5];

		public char[] szSecondName = new char[21];

		public int[] i32SecondCHARKIND = new int[5];

		public byte[] i8SecondCharState = new byte[5];

		public byte[] SecondLevel = new byte[5];
	}

	public class CHATMACRO
	{
		public int i32ChatMacroIndex;

		/// <summary>
		/// The macro buffer has 41 slots, the only size of its kind among these records.
		/// </summary>
		public char[] szChatMacro = new char[41];
	}

	public class GENERAL_COUNT_INFO
	{
		public int Char_kind;

		public short Sol_kind;

		public int Sol_Cnt;

		public long Gen_Exp;

		public byte GeneralPosType;

		public int i32Level;

		public int i32BattlePoint;
	}

	public class WAITSOL_COUNT_INFO
	{
		public short Sol_Kind;

		public int Sol_Cnt;
	}

	public class USER_RECOMMEND_INFO
	{
		public long i64RecommendUserCID;

		public long i64RecommendUserPoint;

		public int i32Level;

		public int i32WDID;

		public byte i8CHID;

		public short m_DunID;

		public byte m_SecID;

		public char[] szName = new char[21];
	}

	public class GS_BATTLE_SETTING_INFO
	{
		public int i32CharKind;

		public byte i8BattlePos;

		/// <summary>
		/// Three parallel arrays of five: battle value, battle level and a use flag per slot, with
		/// every flag starting false.
		/// </summary>
		public short[] i16Battle = new short[5];

		public short[] i16BattleLevel = new short[5];

		public bool[] bBattleUse = new bool[5];
	}

	public class MY_COOLTIME_INFO
	{
		public byte ui8Type;

		public long i64Unique;

		public int i32TimeLeft;
	}

	public class BATTLE_USERINFO
	{
		public byte i8WeaponType;

		public byte i8Level;

		public char[] strName = new char[21];
	}

	public class TRADE_ITEMINFO
	{
		public long i64Idx;

		public long i64Unique;

		public byte ui8PosType;

		public short i16ItemPos;

		public int i32ItemNum;
	}

	/// <summary>
	/// Holds the task key as a string, filled from the fixed-buffer form in USER_TASK_INFO_PACKET
	/// by SetInfo.
	/// </summary>
	public class USER_TASK_INFO
	{
		public int i32Type;

		public int i32Count;

		public byte IsReward;

		/// <summary>
		/// Starts as an empty string rather than null, so callers can read it before SetInfo runs.
		/// </summary>
		public string strKey = string.Empty;

		/// <summary>
		/// Copies all four values from the packet, replacing whatever this instance held; the
		/// packet itself is not kept, so later edits to it do not show up here.
		/// </summary>
		public void SetInfo(USER_TASK_INFO_PACKET kPacket)
		{
			// The 33-slot char key becomes a string through TKString.NEWString; the numeric fields
			// are copied as they stand.
			strKey = TKString.NEWString(kPacket.strKey);
			i32Type = kPacket.i32Type;
			i32Count = kPacket.i32Count;
			IsReward = kPacket.IsReward;
		}
	}

	public class USER_TASK_INFO_PACKET
	{
		public int i32Type;

		public int i32Count;

		public byte IsReward;

		/// <summary>
		/// 33 slots, the buffer form of USER_TASK_INFO.strKey.
		/// </summary>
		public char[] strKey = new char[33];
	}

	public class ENEMY_USER_INTIMACY_INFO
	{
		public long i64CID;

		public long i64IntimacyExp;

		public int i32Level;

		public int i32WorldID;

		public byte byLocation;

		public byte byUserPlayState;

		public byte byBattleMatch;

		public byte byEnemyPlatformType;

		public char[] szName = new char[21];
	}

	public class CHAT_USER_BLOCK_INFO
	{
		public long i64CharID;

		public char[] NAME = new char[21];
	}

	/// <summary>
	/// Field-for-field the same as BATTLEMATCH_MATCHINFOLIST, but with no shared base type, so
	/// moving data between the two needs a field-by-field copy.
	/// </summary>
	public class AOS_MATCHINFOLIST
	{
		public int i32FirstRatingPoint;

		public int i32SecondRatingPoint;

		public int i32MatchUnique;

		public char[] szFirstName = new char[21];

		public char[] szSecondName = new char[21];
	}

	/// <summary>
	/// Matches BATTLEMATCH_TEAMINFOSUB except that it has no i64CID field.
	/// </summary>
	public class AOS_TEAMINFOSUB
	{
		public int si32BodyStyle;

		public int i32RatingPoint;

		public char[] szName = new char[21];

		public int[] CharKind = new int[5];

		public byte[] Level = new byte[5];
	}

	/// <summary>
	/// Same layout as BATTLEMATCH_MATCHINFO, including mirrored First and Second level and kind
	/// arrays of five.
	/// </summary>
	public class AOS_MATCHINFO
	{
		public byte i8FirstBodyStyle;

		public byte i8SecondBodyStyle;

		public long i64CID;

		public char[] szFirstName = new char[21];

		public byte[] FirstLevel = new byte[5];

		public int[] i32FirstCHARKIND = new int[5];

		public char[] szSecondName = new char[21];

		public byte[] SecondLevel = new byte[5];

		public int[] i32SecondCHARKIND = new int[5];
	}

	/// <summary>
	/// Same layout as BATTLEMATCH_MATCHINFODETAIL, with the per-slot state byte arrays beside the
	/// kind and level arrays.
	/// </summary>
	public class AOS_MATCHINFODETAIL
	{
		public byte i8FirstBodyStyle;

		public byte i8SecondBodyStyle;

		public char[] szFirstName = new char[21];

		public int[] i32FirstCHARKIND = new int[5];

		public byte[] i8FirstCharState = new byte[5];

		public byte[] FirstLevel = new byte[5];

		public char[] szSecondName = new char[21];

		public int[] i32SecondCHARKIND = new int[5];

		public byte[] i8SecondCharState = new byte[5];

		public byte[] SecondLevel = new byte[5];
	}

	public class UNITREBIRTHINFO
	{
		public short m_i16BUID;

		public byte m_i8TurnNum;
	}

	public class GENERALREALINFO
	{
		public int i32CharKind;

		public int i32Good;

		public int i32Bad;

		public int i32Max;
	}

	public class SOLDIER_DEPLOY_HISTORY
	{
		public long CharID;

		public long DeployTime;

		public int CharKind;

		public int SoldierKind;

		public int SoldierNum;

		public byte SoldierType;
	}

	public class PLUNDER_LIMITTIMEINFO
	{
		public byte m_ui8LimitType;

		public long m_i64ApplyTime;

		public long m_i64LimitStartTime;

		public long m_i64LimitFinishTime;

		/// <summary>
		/// Starts false, so a new record reads as not finished until set.
		/// </summary>
		public bool m_bfinish;
	}

	public class GAME_EVENT_INFO
	{
		public int i32EventIndex;

		public short i16Icon_Unique;

		public short i16StartTime;

		public short i16EndTime;

		public short i16Attack_Rate;

		public short i16Defense_Rate;

		public short i16Exp_Rate;

		public short i16Item_Rate;

		/// <summary>
		/// 20 slots, one fewer than the 21-slot name buffers.
		/// </summary>
		public char[] event_title = new char[20];
	}

	public class EVENTNEWS_INFO
	{
		public int i32EventIndex;

		public int i32EventUnique;

		public short i16Icon_Unique;

		public byte byFunction;

		/// <summary>
		/// The text fields here are strings that start empty, not char buffers.
		/// </summary>
		public string strTitle_Type = string.Empty;

		public string strTitle_Idx = string.Empty;

		/// <summary>
		/// Six parameters, all starting at zero, with no meaning attached by this class.
		/// </summary>
		public long[] i64Param = new long[6];

		public string strImage = string.Empty;

		public string strImageMobile = string.Empty;
	}

	public class MILITARYHUNT_DUNCLEARINFO
	{
		public short m_i16DunID;

		public byte m_i8SecID;

		public int m_i32ClearCount;

		public bool m_bClear;

		public int day_battle_count;
	}

	public class GS_BATTLE_RESULT_ITEM
	{
		public int ItemID;

		public short NumItem;

		public short NumItemExtra;

		public short CreateType;
	}

	public class GS_BATTLE_RESULT_SOLDIER
	{
		public short Sol_Unique;

		public int Sol_Good;

		public int Sol_Bad;

		public int Sol_Die;
	}

	/// <summary>
	/// Adds two ints to the base soldier result, so it can be stored in a GS_BATTLE_RESULT_SOLDIER
	/// field such as GS_BATTLE_RESULT_GENERAL.Soldiers.
	/// </summary>
	public class GS_BATTLE_RESULT_SOLDIER_EXTRA : GS_BATTLE_RESULT_SOLDIER
	{
		public int Sol_MAX;

		public int Sol_Idx;
	}

	public class GS_BATTLE_RESULT_GENERAL
	{
		public int Charkind;

		public byte Status;

		public int AddExp;

		public int AddExpExtra;

		public int Level;

		/// <summary>
		/// A signed byte, so it ranges from -128 to 127, unlike the unsigned byte Status field.
		/// </summary>
		public sbyte LevelUp;

		public int BattleScore;

		/// <summary>
		/// Created with the general as a base-type instance; a caller who needs the extra fields
		/// must assign a GS_BATTLE_RESULT_SOLDIER_EXTRA here.
		/// </summary>
		public GS_BATTLE_RESULT_SOLDIER Soldiers = new GS_BATTLE_RESULT_SOLDIER();
	}

	public class MilitaryExtraInfo
	{
		public byte ui8BattleType;

		public bool bAttack;

		public int si32LeaderGenKind;

		public long si64TargetUniq;

		public char[] c_strTargetName = new char[21];

		public char[] c_strCharName = new char[21];

		public char[] c_strLeaderUserName = new char[21];

		public char[] c_strAllyname = new char[21];
	}

	public class ST_QUESTACCEPTTHING
	{
		/// <summary>
		/// Each array has three slots, and slot i across all six arrays describes the same entry.
		/// </summary>
		public long[] i64GeneralOnly = new long[3];

		public int[] i32BeforeNum = new int[3];

		public int[] i32GiveItemNum = new int[3];

		public Plugin_Item.GameItem[] item = new Plugin_Item.GameItem[3];

		public byte[] byCharKindSlot = new byte[3];

		public int[] i32CharKind_sub = new int[3];

		/// <summary>
		/// Fills the three item slots and writes zero to the listed fields, so every slot is usable
		/// right after construction.
		/// </summary>
		public ST_QUESTACCEPTTHING()
		{
			// The items must be created before the loop, because a new array of a reference type
			// holds nulls and the loop dereferences item[i].
			item[0] = new Plugin_Item.GameItem();
			item[1] = new Plugin_Item.GameItem();
			item[2] = new Plugin_Item.GameItem();
			// i32BeforeNum and i32GiveItemNum are not written in the loop; they stay at the zeros
			// a new int array holds.
			for (int i = 0; i < 3; i++)
			{
				i64GeneralOnly[i] = 0L;
				item[i].m_lID = 0L;
				item[i].m_lUnique = 0L;
				item[i].m_nNum = 0;
				item[i].m_lEndTime = 0L;
				item[i].m_shRank = 0;
				item[i].m_bySealInfo = 0;
				item[i].m_byPosType = 0;
				item[i].m_shPosItem = 0;
				byCharKindSlot[i] = 0;
				i32CharKind_sub[i] = 0;
			}
		}
	}

	public class RECRUIT_SOLDIER_INFO_RESULT
	{
		public long i64SolIdx;

		public int i32SolKindBad;

		public int i32SolBad;

		public long i64GenIdx;

		public int i32SolKind;

		public int i32SolGood;

		/// <summary>
		/// The subtracted soldier count is kept apart from i32SolNum, so both values reach the
		/// reader.
		/// </summary>
		public int i32SoldierNum_Subtract;

		public int i32SolNum;
	}

	public class QUIZ_QUESTION_INFO
	{
		public short i16Index;

		public short i16TextIdx;

		public short i16Answer;
	}

	public class CHARCTERTITLE_LIST_INFO
	{
		public long m_i64CharID;

		public int m_i32TitleType;

		public long m_i64ActionCount;
	}

	public class GUILDWAR_MILITARYINFO
	{
		public long CID;

		public byte MilitaryUniq;

		public int MilitaryLeaderKind;

		public long MilitaryPower;

		public byte state;

		public int GenNum;
	}

	public class GUILDWAR_GENERALINFO
	{
		public byte ui8MilitaryUnique;

		public int i32CharKind;

		public int i32level;

		public short i16SoldierKind;

		public int i32sol_good;

		public int i32sol_bad;

		public byte ui8EnhanceRank;

		public short i16battle_pos;
	}

	public class GUILDWAR_RESULTINFO
	{
		public int Rank;

		public int UserLevel;

		public int TotalDefeatCount;

		public long TotalHitPoint;

		public char[] strName = new char[21];
	}

	public class BATTLEMATCH_RANKINFO
	{
		public short i16Rank;

		public int i32Win;

		public int i32Lose;

		public int i32RatingPoint;

		public char[] strName = new char[21];
	}

	public class stGUILD_BATTLE_TIME
	{
		public int i32ScenarioUnique;

		public long i64UseTime;

		public int i32ClearTime;

		public short i16Rank;
	}

	public class GUILDBATTLE_RANKINFO
	{
		public short i16Rank;

		/// <summary>
		/// Unsigned, so the value cannot go below zero and can reach 4294967295.
		/// </summary>
		public uint dwClearTime;

		public char[] strName = new char[21];
	}

	public class stGUILDBATTLERECORD_DATA
	{
		public long i64GuildID;

		public int i32WorldID;

		public char[] sztargetGuildName = new char[21];
	}

	public class stGUILDBATTLERECORD_P
	{
		public long i64time;

		public int i32BATTLERECORD_P_ChangeType;

		public int i32castleunique;

		public long i64ChangeGuildPonit;

		public long i64targetGuildID;

		public short target_guild_worldID;

		public char[] sztargetGuildName = new char[21];
	}

	public class EVENTGIVE_INFO
	{
		public short i16EventUnique;

		public byte ui8GiveType;

		public long iEventTime;
	}

	public class MINIGAME_LIST_INFO
	{
		public short i16Index;

		public short i16GameType;

		public short i16Stage;

		public char[] szTitle = new char[21];

		public char[] szBundleName = new char[50];
	}

	public class SMASH_STAGE_INFO
	{
		public short i16Index;

		public short i16Stage;

		public short i16Level;

		public short i16Point;

		public float fAppearTime;

		public float fDisappearTime;

		public short i16SmallPoint;

		public short i16LargePoint;

		public short i16MyTurnCount;

		public short i16EnemyTurnCount;
	}

	public class SMASH_RANK_INFO
	{
		public short i16Rank;

		public long i64PlayDate;

		public short i16PlayParam;
	}

	public class ATTACKER_TERRITORY_INFO
	{
		public long cid;

		public long territoryid;

		public int castleuniq;
	}

	public class GUILDWAR_JOIN_USER_INFO
	{
		public long i64CharID;

		public int i32BodyStyle;

		public int i32level;

		public int i32MilitaryNum;

		public char[] szname = new char[21];
	}

	public class RECOMMEND_FRIEND
	{
		public byte m_i8IsRECOMMEND;

		/// <summary>
		/// 129 slots, the largest char buffer in this namespace.
		/// </summary>
		public char[] m_SHA_CODE = new char[129];
	}

	public class SELECTSTARTPOS
	{
		public short m_i16Pos;

		public short m_i16LookAngle;

		public char[] m_strEffectCode = new char[51];
	}

	public class LOCUST_STAGE_INFO
	{
		public short i16Index;

		public byte ui8Stage;

		public short i16Level;

		public float fLevelTime;

		public float fDisappearTime;

		public short i16Amount;
	}

	public class GENERAL_RECRUIT_INFO
	{
		public int CharKind;

		public int i32ReqRecruitCnt;

		public int i32GoodFeeling;

		public int i32GoodFeelingMax;

		public long i64RecruitTime;

		public long i64ReqItemUnique;

		public int i32ReqItemNum;

		public short i16ReqItemRank;
	}

	public class CONTENTS_DISABLE
	{
		public int m_nWorldID;

		public int m_nType;
	}

	public class GAME_EVENT_INFO_NEW
	{
		public int event_index;

		public short icon_unique;

		public short start_time;

		public short end_time;

		public byte EventState;

		public byte Function;

		/// <summary>
		/// Unlike EVENTNEWS_INFO, which holds its text as strings, this record keeps its title and
		/// image paths as fixed char buffers of 20 and 30 slots.
		/// </summary>
		public char[] event_title = new char[20];

		/// <summary>
		/// Six parameters, the same count as EVENTNEWS_INFO.i64Param.
		/// </summary>
		public long[] Param = new long[6];

		public char[] ImagePath = new char[30];

		public char[] ImagePath_mobile = new char[30];
	}

	public class BATTLE_CHANGECELLATBINFO
	{
		public int i32CellATB;

		/// <summary>
		/// Starts at -1 instead of zero, so zero stays free as a real index.
		/// </summary>
		public short i16CellIndex = -1;
	}

	public class FORCETARGET_INFO
	{
		/// <summary>
		/// Starts at -1 rather than zero, the same choice as BATTLE_CHANGECELLATBINFO.i16CellIndex.
		/// </summary>
		public short i16BUID = -1;
	}

	public class ATTENDANCE_CHECK_INFO
	{
		public short i16Day;

		public long i64ItemUnique;

		public int i32ItemNum;
	}

	public class BATTLE_RECAST
	{
		public long BroadcastID;

		public long BattleDate;

		public int BattleZoneUnique;

		public byte Win_Ally;

		public char[] BattleZoneUserName = new char[21];

		public char[] GuildName_Attack = new char[21];

		public char[] GuildName_Defense = new char[21];

		/// <summary>
		/// Each read calls TKString.NEWString again, so the string reflects the buffer's contents
		/// at that moment and is never cached.
		/// </summary>
		public string BattleZoneUserName_String => TKString.NEWString(BattleZoneUserName);

		/// <summary>
		/// Like the property above, this builds a new string from GuildName_Attack on every read.
		/// </summary>
		public string GuildName_Attack_String => TKString.NEWString(GuildName_Attack);

		/// <summary>
		/// Like the property above, this builds a new string from GuildName_Defense on every read.
		/// </summary>
		public string GuildName_Defense_String => TKString.NEWString(GuildName_Defense);
	}

	public class GENERAL_LOCK
	{
		public long GeneralID;

		public byte LockState;
	}

	public class PLUNDER_TARGET_TERRITORY_INFO
	{
		public int try_num;

		public long tid;

		public int castle_unique;

		public long owner_cid;

		public int owner_level;

		public short owner_world_id;

		/// <summary>
		/// A byte rather than a bool, so values other than 0 and 1 can be stored.
		/// </summary>
		public byte is_already_attack;

		public char[] owner_name = new char[21];
	}

	public class BABELTOWER_OPENROOMLIST
	{
		public int i32RoomIndex;

		public long i64LeaderPersonID;

		public short i16LeaderLevel;

		public short i16Floor;

		public short i16SubFloor;

		/// <summary>
		/// The maximum and current user counts are bytes, so each is capped at 255; nothing here
		/// keeps the current count at or below the maximum.
		/// </summary>
		public byte byMaxUserNum;

		public byte byCurUserNum;

		public short MinLevel;

		public short MaxLevel;

		public char[] szLeaderName = new char[21];
	}

	public class SIMPLE_ITEM
	{
		public long i64ItemID;

		public long i64ItemUnique;

		public int i32ItemNum;

		public int i32ItemLv;

		public long i64RemainTime;
	}

	public class CChatMsg
	{
		public byte ChatType;

		public long RoomUnique;

		public long SenderCID;

		public long SenderGuildID;

		public short Color;

		public short m_jobID;

		public char[] SenderName = new char[21];

		/// <summary>
		/// The message buffer has 101 slots, while the sender name keeps the usual 21.
		/// </summary>
		public char[] Msg = new char[101];

		/// <summary>
		/// Starts true, unlike every other bool in these records, which start false.
		/// </summary>
		public bool m_bMyNotSendChatMsgType = true;

		/// <summary>
		/// Built with the message, so it is present even when no item is linked.
		/// </summary>
		public Plugin_Item.GameItem LinkItem = new Plugin_Item.GameItem();
	}

	public class EVENT_DATA
	{
		public int IDX;

		public byte isActive;

		public int limited_Type;

		public int active_Type;

		public long startTime;

		public long endTime;

		public int active_week;

		public int active_hour;

		public int duration_hour;

		public byte isDoing;

		public int buttonVisibleState;

		/// <summary>
		/// Event code and URL buffers have 50 and 128 slots.
		/// </summary>
		public char[] event_Code = new char[50];

		public char[] event_url = new char[128];
	}

	public class COLOSSEUM_GENERAL_SLOT_INFO
	{
		public byte ui8GemeralSlot;

		public long i64GeneralID;
	}

	public class COLOSSEUM_ENEMY_INFO
	{
		public long i64CID;

		public int i32Ranking;

		public int i32PortraitKind;

		public int i32GeneralBP;

		public long i64GuildID;

		public int i32Contribute;

		public char[] szCharName = new char[21];
	}

	public class COLOSSEUM_ENEMY_DETAIL_INFO
	{
		public long i64CID;

		public int i32Ranking;

		public int i32PortraitKind;

		public char[] szCharName = new char[21];
	}

	public class COLOSSEUM_GENERAL_DETAIL_INFO
	{
		public int i32GeneralKind;

		public int i32GeneralGrade;

		public int i32GeneralLevel;

		public int i32GeneralBP;

		public long i64GeneralID;
	}

	public class COLOSSEUM_RANKING_ENEMY_DETAIL_INFO
	{
		public long i64CID;

		public int i32CharLevel;

		public int i32Ranking;

		public long i64GuildID;

		public int i32StaticBattleCnt;

		public int i32WinCnt;

		public char[] szCharName = new char[21];

		/// <summary>
		/// The short guild name has 4 slots and the full name 11, the same sizes as in
		/// NEWGUILD_INFO.
		/// </summary>
		public char[] strGuildSubName = new char[4];

		public char[] szGuildName = new char[11];
	}

	public class COLOSSEUM_BATTLE_REWARD_INFO
	{
		public int i32ItemIndex;

		public long i64ItemUnique;

		public int i32ItemNum;
	}

	public class COLOSSEUM_BATTLE_INFO
	{
		/// <summary>
		/// Twelve parallel arrays of ten: slot i in each describes the same general, and
		/// bGeneralSet[i] starts false for every slot.
		/// </summary>
		public bool[] bGeneralSet = new bool[10];

		public int[] i32GeneralKind = new int[10];

		public int[] i32General_CMD = new int[10];

		public int[] i32General_STR = new int[10];

		public int[] i32General_INT = new int[10];

		public int[] i32General_POW = new int[10];

		public int[] i32General_MagicLevel = new int[10];

		public int[] i32General_PassiveLevel = new int[10];

		/// <summary>
		/// The four rate and damage arrays are floats, while the stat arrays above are ints.
		/// </summary>
		public float[] fMagicRateBonus = new float[10];

		public float[] fAvoidSilenceRate = new float[10];

		public float[] fDecreseAttackDamage = new float[10];

		public float[] fDecreseMagicDamage = new float[10];
	}

	public class COLOSSEUM_BATTLE_RESULT_INFO
	{
		public short battleResult;

		public short winSide;

		public short clearTime;

		public short attackCount;

		/// <summary>
		/// hp, ap and statusBonus are parallel arrays of ten, with ap held as floats.
		/// </summary>
		public int[] hp = new int[10];

		public float[] ap = new float[10];

		public int[] statusBonus = new int[10];
	}

	public class COLOSSUM_HISTORY_INFO
	{
		public long i64CID;

		public long i64TargetCID;

		public int i32BeforeRanking;

		public int i32AfterRanking;

		/// <summary>
		/// A byte, not a bool, so it can hold values other than 0 and 1.
		/// </summary>
		public byte ui8Iswin;

		public long i64BattleTime;

		public int i32PortraitKind;

		public int i32TargetPortraitKind;

		public char[] szCharName = new char[21];

		public char[] szTargetCharName = new char[21];
	}

	public class COLOSSEUM_WORSHIP_USER
	{
		public long i64CID;
	}

	public class GUILDBUILDING_INFO
	{
		public long i64GBID;

		public byte byUnitType;

		public int i32Pos_X;

		public int i32Pos_Y;

		public long i64GuildID;

		public int i32GBUnique;

		public int i32GBLevel;

		public int i32HP_Cur;

		public byte byGBState;

		public long i64BuildUpdateTime;

		public long i64BP_Cur;

		public int i32SoldierNum_Max;

		public long i64ParentGBID;
	}

	public class GUILDBUILDING_WAREHOUSE_INFO
	{
		public long i64GBID;

		public long i64CID;

		public int i32SaveRiceNum;

		public int i32SaveWoodNum;

		public int i32SaveCopperNum;

		public int i32SaveIronNum;

		public long i64SaveTime;
	}

	public class NEWGUILD_INFO
	{
		public short i16WorldID;

		public long i64GuildID;

		public long i64CreateDate;

		public byte ui8SetImage;

		public int i32Rank;

		public long i64Fund;

		public byte ui8NationCode;

		public byte ui8IsAutoJoin;

		public int i32JoinLimitLevel;

		/// <summary>
		/// Held as a 64-bit long like i64MilitaryPoint, despite its i32 prefix.
		/// </summary>
		public long i32JoinLimitMilitaryPoint;

		public long i64MilitaryPoint;

		/// <summary>
		/// 4, 11 and 51 slots for the short name, the full name and the message.
		/// </summary>
		public char[] strShortGuildName = new char[4];

		public char[] strGuildName = new char[11];

		public char[] strGuildMessage = new char[51];
	}

	public class NEWGUILDMEMBER_INFO
	{
		public long i64PersonID;

		public long i64GuildID;

		public int i32Level;

		public byte ui8Rank;

		public long i64JoinDate;

		public long i64LoginDate;

		public short i16ChannelID;

		public short i16ConnectedWorldID;

		public int i32FaceCharKind;

		public int i32Contribute;

		public long i64LogoffTime;

		public byte byCountry;

		public long i64UserMilitaryPoint;

		/// <summary>
		/// A byte used as a connection flag, so it can hold values other than 0 and 1.
		/// </summary>
		public byte byIsConnected;

		public int i32DailyContribute;

		public int i32WeeklyContribute;

		public int i32StaticContribute;

		public char[] strCharName = new char[21];

		/// <summary>
		/// Starts at -1, not zero like every other numeric field in this class.
		/// </summary>
		public short i16JobID = -1;
	}
}
