/*
 * Shows a ranking dialog with tabs for guild power, guild kill points, player power, player kill
 * points, castle level, character level and a colosseum list, each drawn in its own scroll view. A
 * tab click sends a server request and clears all lists. It also switches the visible layer and
 * throttles repeat clicks with a time lock. Callers then feed rows through AddNlbList and call
 * SetNlbList, which sorts them by rank and routes each row to its scroll view by rankType. Each
 * scroll view calls SetNlbItem through OnChange to fill a row, and buttons inside rows send guild
 * or colosseum detail requests.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Teldetec.Memory;
using PROTOCOL.GAME;
using PROTOCOL.GAME.ID;
using Protocol.Plugin.Define;

/// <summary>
/// A Form subclass: OnInitData wires controls once, OnShow re-syncs depths, and the remaining
/// lifecycle overrides do nothing.
/// </summary>
public class DLG_Ranking : Form
{

	//-- Object --

	UITextButton			BT_Close;
	
	UITextButton			Toggle1_Guild_Power_Rank;			// 본부 권력순위
	UITextButton			Toggle2_Guild_PvP_Rank;				// 본부 승리포인트 순위
	UITextButton			Toggle3_Player_Power_Rank;			// 플레이어 권력순위	
	UITextButton			Toggle4_Player_PvP_Rank;			// 플레이어 승리포인트 순위	
	UITextButton			Toggle5_Player_CastleLv_Rank;		// 플레이어 성채 순위
	UITextButton			Toggle6_Player_Lv_Rank;				// 플레이어 레벨 순위	
	UITextButton			Toggle7_Colosseum_Rank;				// 원정 랭킹	
	/// <summary>
	/// Holds the six tab buttons in the order they are added in OnInitData; SetToggle treats a
	/// tab's position here as the index to compare against.
	/// </summary>
	List<UITextButton>		Toggle_List = new List<UITextButton >();


	BindScrollView			NLB1_Guild_Power_Rank;				// 본부 권력 명성 리스트
	BindScrollView			NLB2_Guild_PvP_Rank;				// 본부 승리포인트 랭킹 리스트	
	BindScrollView			NLB3_Player_Power_Rank;				// 플레이어 권력 리스트
	BindScrollView			NLB4_Player_PvP_Rank;				// 플레이어 승리포인틀
	BindScrollView			NLB5_Player_CastleLv_Rank;			// 플레이어 성채랭킹
	BindScrollView			NLB6_Player_Lv_Rank;				// 플레이런 레벨랭킹	
	BindScrollView			NLB7_Colosseum_Rank;				// 원정 랭킹

	UILabel					Label_MyRank02;
	UILabel					Label_Colosseum_Info;

	/// <summary>
	/// Read only by SelectToggle to pick which tab to open; written by SetToggleType.
	/// </summary>
	Protocol.Plugin.Define.eRankingType m_eToggleState		= eRankingType.RT_POWER_GUILD;


	//-- Value --
	public float SendLockTimeOut = 3.0f;
	/// <summary>
	/// Payload stored in a colosseum row button's data so OnClickEnemyInfo can send the target
	/// character ID and ranking.
	/// </summary>
	public class cColossumInfoBtnData
	{
		public long i64TargetCID;
		public int  i32Ranking;
	}
	/// <summary>
	/// Child object names looked up in each row through LoopBaseItem.Get. SetNlbItem mixes keys
	/// from several of these classes, which gives the same lookup wherever the key string is
	/// identical across them.
	/// </summary>
	private class Nlb1
	{
		public static string DT_EpListBG					= "DT_EpListBG";
		public static string BT_EpBT						= "BT_EpBT"				;	
		public static string DT_Rank						= "DT_Rank"				;	
		public static string DT_Rank1						= "DT_Rank1"			;	
		public static string La_Rank						= "La_Rank"				;	
		public static string DT_Portrait					= "DT_Portrait"			;	

		public static string La_GuildName					= "La_GuildName"		;	
		public static string La_GuildMasterName				= "La_GuildMasterName";	
		public static string La_GuildMasterName_MG 			= "La_GuildMasterName_MG";	

		public static string La_Guild_Power					= "La_Guild_Power"		;	

		public static string DT_Icon						= "DT_Icon"				;		
		public static string DT_MG							= "DT_MG"				;		

		public static string BT_GuildInfo					= "BT_GuildInfo"		;	
	}
	private class Nlb2
	{
		public static string DT_EpListBG					= "DT_EpListBG";
		public static string BT_EpBT						= "BT_EpBT"				;	
		public static string DT_Rank						= "DT_Rank"				;	
		public static string DT_Rank1						= "DT_Rank1"			;	
		public static string La_Rank						= "La_Rank"				;	
		public static string DT_Portrait					= "DT_Portrait"			;	

		public static string La_GuildName					= "La_GuildName"		;	
		public static string La_GuildMasterName				= "La_GuildMasterName";	
		public static string La_GuildMasterName_MG 			= "La_GuildMasterName_MG";	

		public static string La_Guild_PvPPoint				= "La_Guild_PvPPoint"	;	

		public static string DT_Icon						= "DT_Icon"				;		
		public static string DT_MG							= "DT_MG"				;		

		public static string BT_GuildInfo					= "BT_GuildInfo"		;	
	}
	private class Nlb3
	{
		public static string DT_EpListBG					= "DT_EpListBG";
		public static string BT_EpBT						= "BT_EpBT"				;	
		public static string DT_Rank						= "DT_Rank"				;	
		public static string DT_Rank1						= "DT_Rank1"			;	
		public static string La_Rank						= "La_Rank"				;	
		public static string DT_Portrait					= "DT_Portrait"			;	

		public static string La_PlayerName					= "La_PlayerName"		;	
		public static string La_PlayerName_MG				= "La_PlayerName_MG"	;	
		public static string La_GuildName					= "La_GuildName"		;	
		
		public static string La_Player_Power				= "La_Player_Power"		;	
		
		public static string DT_Icon						= "DT_Icon"				;		
		public static string DT_MG							= "DT_MG"				;		
	}
	private class Nlb4
	{
		public static string DT_EpListBG					= "DT_EpListBG";
		public static string BT_EpBT						= "BT_EpBT"				;	
		public static string DT_Rank						= "DT_Rank"				;	
		public static string DT_Rank1						= "DT_Rank1"			;	
		public static string La_Rank						= "La_Rank"				;	
		public static string DT_Portrait					= "DT_Portrait"			;	

		public static string La_PlayerName					= "La_PlayerName"		;	
		public static string La_PlayerName_MG				= "La_PlayerName_MG"	;	
		public static string La_GuildName					= "La_GuildName"		;	

		public static string La_Player_PvPPoint				= "La_Player_PvPPoint"	;	

		public static string DT_Icon						= "DT_Icon"				;		
		public static string DT_MG							= "DT_MG"				;		
	}
	private class Nlb5
	{
		public static string DT_EpListBG					= "DT_EpListBG";
		public static string BT_EpBT						= "BT_EpBT"				;	
		public static string DT_Rank						= "DT_Rank"				;	
		public static string DT_Rank1						= "DT_Rank1"			;	
		public static string La_Rank						= "La_Rank"				;	
		public static string DT_Portrait					= "DT_Portrait"			;	

		public static string La_PlayerName					= "La_PlayerName"		;	
		public static string La_PlayerName_MG				= "La_PlayerName_MG"	;	
		public static string La_GuildName					= "La_GuildName"		;	
		
		public static string La_Player_CastleLv				= "La_Player_CastleLv"	;	
		public static string La_Player_CastleDate			= "La_Player_CastleDate";	
		
		public static string DT_Icon						= "DT_Icon"				;		
		public static string DT_MG							= "DT_MG"				;		
	}
	private class Nlb6
	{
		public static string DT_EpListBG					= "DT_EpListBG";
		public static string BT_EpBT						= "BT_EpBT"				;	
		public static string DT_Rank						= "DT_Rank"				;	
		public static string DT_Rank1						= "DT_Rank1"			;	
		public static string La_Rank						= "La_Rank"				;	
		public static string DT_Portrait					= "DT_Portrait"			;	

		public static string La_PlayerName					= "La_PlayerName"		;	
		public static string La_PlayerName_MG				= "La_PlayerName_MG"	;	
		public static string La_GuildName					= "La_GuildName"		;	

		public static string La_Player_Lv					= "La_Player_Lv"		;	
		public static string La_Player_Exp					= "La_Player_Exp"		;	
		
		public static string DT_Icon						= "DT_Icon"				;		
		public static string DT_MG							= "DT_MG"				;		
	}
	/// <summary>
	/// For the colosseum row, DT_Portrait maps to "DT_GuildMark", La_Player_PvPPoint maps to
	/// "La_General_Power" and BT_GuildInfo maps to "BT_Guild".
	/// </summary>
	private class Nlb7
	{
		public static string DT_EpListBG					= "DT_EpListBG";
		public static string BT_EpBT						= "BT_EpBT"				;	
		public static string DT_Rank						= "DT_Rank"				;	
		public static string DT_Rank1						= "DT_Rank1"			;
		public static string La_Rank						= "La_Rank"				;
		public static string DT_Portrait					= "DT_GuildMark"		;
		public static string La_PlayerName					= "La_PlayerName"		;	
		public static string La_PlayerName_MG				= "La_PlayerName_MG"	;	
		public static string La_GuildName					= "La_GuildName"		;
		public static string La_Player_PvPPoint				= "La_General_Power"	;	
		public static string DT_Icon						= "DT_Icon"				;		
		public static string DT_MG							= "DT_MG"				;
		public static string DT_PvPMark						= "DT_PvPMark"			;
		public static string BT_GuildInfo					= "BT_Guild"			;	
	}
	/// <summary>
	/// One row of ranking data built from a server packet. Each constructor fixes rankType, and
	/// SetNlbList and SetNlbItem branch on that field to choose the list and the row layout.
	/// </summary>
	public class RankData
	{
		public Protocol.Plugin.Define.eRankingType rankType;
		public int						rank;
		public long						charID;
		public long						userPortrait;
		public long						guildID;
		public long						guildPortrait;
		public string					nick;
		public string					guildName;
		public string					guildsubName							= string.Empty;
		public string					guildMaster;
		public long						guildMasterCID;
		public long						militaryPoint;
		public long						killPoint;
		public int						castleLv;
		public long						buildTime;
		public int						charLv;
		public long						charExp;
		public short					jobID;
		/// <summary>
		/// Starts as an empty GUILD_FLAG_INFO; only the guild and colosseum constructors overwrite
		/// it with packet data.
		/// </summary>
		public GUILD_FLAG_INFO					flag_info								= new GUILD_FLAG_INFO();

		public byte						masterCountry;
		public int						enthroneBuildingKind;

		/// <summary>
		/// Power-player constructor, which copies rank, identity and militaryPoint.
		/// </summary>
		public RankData(RANK_USER_MILITARY data)
		{
			this.rankType		= Protocol.Plugin.Define.eRankingType.RT_POWER_PLAYER;
			this.rank			= data.rank;
			this.charID			= data.charID;
			this.guildID		= data.guildID;
			this.userPortrait	= data.userPortrait;
			this.nick			= TKString.NEWString(data.nick);
			this.jobID			= (short)data.jobID;

			// When MGMGManager reports a job for this character, nick is replaced by the colored
			// job-and-name string built from the plain nick; SetPlayerMG later reads the same
			// HasJob check to pick which label shows it.
			if (NrTSingleton<MGMGManager>.Instance.HasJob((short)this.jobID, this.charID) == true)
			{
				this.nick		= NrTSingleton<MGMGManager>.Instance.GetJobAndCharNameWithColor(this.charID, this.nick, (short)data.jobID);
			}

			// Guild text is read from the packet only when guildID is positive; otherwise
			// guildName is a single space and guildsubName stays empty.
			if (this.guildID > 0)
			{
				this.guildsubName	= TKString.NEWString(data.guildSubName);
				this.guildName		= TKString.NEWString(data.guildName);
			}
			else
			{
				this.guildName		= " ";
			}
			this.militaryPoint	= data.militaryPoint;
			this.enthroneBuildingKind = data.enthroneBuildingKind;
		}

		/// <summary>
		/// Kill-point player constructor: same identity and guild handling as the power
		/// constructor, storing killPoint instead of militaryPoint.
		/// </summary>
		public RankData(RANK_USER_KILLPOINT data)
		{
			this.rankType		= Protocol.Plugin.Define.eRankingType.RT_KILL_PLAYER;
			this.rank			= data.rank;
			this.charID			= data.charID;
			this.guildID		= data.guildID;
			this.userPortrait	= data.userPortrait;
			this.nick			= TKString.NEWString(data.nick);
			this.jobID			= (short)data.jobID;

			if (NrTSingleton<MGMGManager>.Instance.HasJob(this.jobID, this.charID))
			{
				this.nick		= NrTSingleton<MGMGManager>.Instance.GetJobAndCharNameWithColor(this.charID, this.nick, (short)data.jobID);
			}

			if (this.guildID > 0)
			{
				this.guildsubName	= TKString.NEWString(data.guildSubName);
				this.guildName		= TKString.NEWString(data.guildName);
			}
			else
			{
				this.guildName		= " ";
			}
			this.killPoint		= data.killPoint;
			this.enthroneBuildingKind = data.enthroneBuildingKind;

		}

		/// <summary>
		/// Castle-level constructor; buildTime is kept raw and turned into a date only when a row
		/// is drawn with a positive value.
		/// </summary>
		public RankData(RANK_USER_CASTLE_LV data)
		{
			this.rankType		= Protocol.Plugin.Define.eRankingType.RT_CASTLE_PLAYER;
			this.rank			= data.rank;
			this.charID			= data.charID;
			this.guildID		= data.guildID;
			this.userPortrait	= data.userPortrait;
			this.nick			= TKString.NEWString(data.nick);
			this.jobID			= (short)data.jobID;

			if (NrTSingleton<MGMGManager>.Instance.HasJob(this.jobID, this.charID))
			{
				this.nick		= NrTSingleton<MGMGManager>.Instance.GetJobAndCharNameWithColor(this.charID, this.nick, (short)data.jobID);
			}

			if (this.guildID > 0)
			{
				this.guildsubName	= TKString.NEWString(data.guildSubName);
				this.guildName		= TKString.NEWString(data.guildName);
			}
			else
			{
				this.guildName		= " ";
			}
			this.castleLv		= data.castleLv;
			this.buildTime		= data.buildTime;
			this.enthroneBuildingKind = data.enthroneBuildingKind;


		}

		/// <summary>
		/// Level constructor; charExp is stored relative to the previous level's experience value
		/// rather than as the raw packet total.
		/// </summary>
		public RankData(RANK_USER_CHAR_LV data)
		{
			this.rankType		= Protocol.Plugin.Define.eRankingType.RT_LEVEL_PLAYER;
			this.rank			= data.rank;
			this.charID			= data.charID;
			this.guildID		= data.guildID;
			this.userPortrait	= data.userPortrait;
			this.nick			= TKString.NEWString(data.nick);
			this.jobID			= (short)data.jobID;

			if (NrTSingleton<MGMGManager>.Instance.HasJob(this.jobID, this.charID))
			{
				this.nick		= NrTSingleton<MGMGManager>.Instance.GetJobAndCharNameWithColor(this.charID, this.nick, (short)data.jobID);
			}

			if (this.guildID > 0)
			{
				this.guildsubName	= TKString.NEWString(data.guildSubName);
				this.guildName		= TKString.NEWString(data.guildName);
			}
			else
			{
				this.guildName		= " ";
			}
			this.charLv			= data.charLv;

			// The content limit is passed to GetMaxLevel to get the cap that GetExpByLevel is
			// called with.
			int goonzuLevelLimit	= (int)NrTSingleton<ContentLimitManager>.Instance.Get_Goonzu_Level_Limit(); 
			int goonzuMaxLevel		= NrTSingleton<NrGoonzuExpMgr>.Instance.GetMaxLevel(goonzuLevelLimit);
			// Subtracts GetExpByLevel for level charLv-1 from the packet's charExp. For example, a
			// packet value of 1250 with a previous-level value of 1000 stores 250.
			this.charExp		= data.charExp - NrTSingleton<NrGoonzuExpMgr>.Instance.GetExpByLevel(data.charLv-1, goonzuMaxLevel);
			this.enthroneBuildingKind = data.enthroneBuildingKind;

		}

		/// <summary>
		/// Guild power constructor; charID is not set here, and the master's ID and job go into
		/// guildMasterCID and jobID.
		/// </summary>
		public RankData(RANK_GUILD_MILITARY data)
		{
			this.rankType				= Protocol.Plugin.Define.eRankingType.RT_POWER_GUILD;
			this.rank					= data.rank;
			this.guildID				= data.guildID;
			this.guildPortrait			= data.guildPortrait;
			this.guildName				= TKString.NEWString(data.guildName);
			this.guildsubName			= TKString.NEWString(data.guildSubName);
			this.guildMaster			= TKString.NEWString(data.guildMaster);
			this.guildMasterCID			= data.masterCharID;
			this.jobID					= (short)data.masterJobID;

			// Applies the job coloring to the guild master's name, keyed by the master's character
			// ID rather than a player ID.
			if (NrTSingleton<MGMGManager>.Instance.HasJob(this.jobID, this.guildMasterCID))
			{
				this.guildMaster		= NrTSingleton<MGMGManager>.Instance.GetJobAndCharNameWithColor(data.masterCharID, this.guildMaster, (short)data.masterJobID);
			}


			this.militaryPoint			= data.militaryPoint;
			this.flag_info				= data.flag_info;
		}

		/// <summary>
		/// Guild kill-point constructor, mirroring the guild power one with killPoint in place of
		/// militaryPoint.
		/// </summary>
		public RankData(RANK_GUILD_KILLPOINT data)
		{
			this.rankType				= Protocol.Plugin.Define.eRankingType.RT_KILL_GUILD;
			this.rank					= data.rank;
			this.guildID				= data.guildID;
			this.guildPortrait			= data.guildPortrait;
			this.guildName				= TKString.NEWString(data.guildName);
			this.guildsubName			= TKString.NEWString(data.guildSubName);
			this.guildMaster			= TKString.NEWString(data.guildMaster);
			this.guildMasterCID			= data.masterCharID;
			this.jobID					= (short)data.masterJobID;

			if (NrTSingleton<MGMGManager>.Instance.HasJob(this.jobID, this.guildMasterCID))
			{
				this.guildMaster		= NrTSingleton<MGMGManager>.Instance.GetJobAndCharNameWithColor(data.masterCharID, this.guildMaster, (short)data.masterJobID);
			}

			this.killPoint				= data.killPoint;
			this.flag_info				= data.flag_info;
		}

		/// <summary>
		/// Colosseum constructor; the packet's portrait kind, general BP and guild fields are
		/// mapped onto the shared fields.
		/// </summary>
		public RankData(RANK_USER_COLOSSEUM data)
		{
			this.rankType		= Protocol.Plugin.Define.eRankingType.RT_PVP_RANK;
			this.rank			= data.i32Rank;
			this.charID			= data.i64CID;
			this.userPortrait	= data.i32PortraitKind;
			this.nick			= TKString.NEWString(data.szCharName);
			this.jobID			= (short)data.jobID;


			if (NrTSingleton<MGMGManager>.Instance.HasJob(this.jobID, this.charID) == true)
			{
				this.nick = NrTSingleton<MGMGManager>.Instance.GetJobAndCharNameWithColor(this.charID, this.nick, (short)data.jobID);
			}

			// guildID is assigned after the nick coloring here, but before the positive-ID check
			// that decides whether guild strings are copied.
			this.guildID		= data.i64GuildID;
			if (this.guildID > 0)
			{
				this.guildsubName	= TKString.NEWString(data.guildSubName);
				this.guildName		= TKString.NEWString(data.szGuildName);
			}
			else
			{
				this.guildName		= " ";
			}

			// The general BP value is stored in killPoint, which is the field SetNlbItem prints
			// for colosseum rows.
			this.killPoint		= data.i32GeneralBP;
			this.flag_info		= data.flag_info;
		}
	}

	//-- Delegate, Property --
	public class RankCellData
	{
		/// <summary>
		/// Wraps a RankData as the object handed to BindScrollView.AddItem and received back in
		/// SetNlbItem.
		/// </summary>
		public RankData		rankData;
		/// <summary>
		/// Guild rows get their post-sort list index as a boxed int, colosseum rows get a boxed
		/// stNlbColosseumData, and other rows leave it null.
		/// </summary>
		public object		extraData;	// 랭킹, 개인 원정 정보 등
	}
	
	/// <summary>
	/// Per-row colosseum values computed in SetNlbList: the row's sorted index, its rank, and the
	/// grade SetNlbItem uses to pick the promotion mark bundle.
	/// </summary>
	public struct stNlbColosseumData
	{
		public int i32Index;
		public int i32Rank;
		public int i32RankGrade; 
	}
		
	//-- Override --

	public override void OnInitComponent()
	{
		// Only the background texture is set up here; controls are fetched in OnInitData.
		SetBackGround();
	}
	/// <summary>
	/// Looks up every control by name and attaches handlers. Each tab's data holds the integer that
	/// OnClickRankingGet uses both as a toggle index and as the request's rank type.
	/// </summary>
	public override void OnInitData()
	{
		BT_Close							= GetControl<UITextButton>("BT_Close");
		BT_Close.Click						= OnClickClose;

		// 본부 권력 순위
		Toggle1_Guild_Power_Rank			= GetControl<UITextButton>("Toggle1_Guild_Power_Rank");
		Toggle1_Guild_Power_Rank.Click		= OnClickRankingGet;
		// This tab stores a literal 0 instead of an enum cast like the other tabs.
		Toggle1_Guild_Power_Rank.data		= (int)0;

		// 본부 승리포인트 순위
		Toggle2_Guild_PvP_Rank				= GetControl<UITextButton>("Toggle2_Guild_PvP_Rank");
		Toggle2_Guild_PvP_Rank.Click		= OnClickRankingGet;
		Toggle2_Guild_PvP_Rank.data			= (int)eRankingType.RT_KILL_GUILD;

		// 플레이어 권력 순위
		Toggle3_Player_Power_Rank			= GetControl<UITextButton>("Toggle3_Player_Power_Rank");
		Toggle3_Player_Power_Rank.Click		= OnClickRankingGet;
		Toggle3_Player_Power_Rank.data		= (int)eRankingType.RT_POWER_PLAYER;

		// 플레이어 승리포인트 순위
		Toggle4_Player_PvP_Rank				= GetControl<UITextButton>("Toggle4_Player_PvP_Rank");
		Toggle4_Player_PvP_Rank.Click		= OnClickRankingGet;
		Toggle4_Player_PvP_Rank.data		= (int)eRankingType.RT_KILL_PLAYER;

		// 플에이어 성 순위
		Toggle5_Player_CastleLv_Rank		= GetControl<UITextButton>("Toggle5_Player_CastleLv_Rank");
		Toggle5_Player_CastleLv_Rank.Click	= OnClickRankingGet;
		Toggle5_Player_CastleLv_Rank.data	= (int)eRankingType.RT_CASTLE_PLAYER;

		// 플레이어 레벨 순위
		Toggle6_Player_Lv_Rank				= GetControl<UITextButton>("Toggle6_Player_Lv_Rank");
		Toggle6_Player_Lv_Rank.Click		= OnClickRankingGet;
		Toggle6_Player_Lv_Rank.data			= (int)eRankingType.RT_LEVEL_PLAYER;

		NLB1_Guild_Power_Rank				= GetControl<BindScrollView>("NLB1_Guild_Power_Rank");
		// Each scroll view is initialised at the dialog container's depth on the GUI layer, and
		// its OnChange is pointed at SetNlbItem so every visible row is filled by that one method.
		NLB1_Guild_Power_Rank.Init(this.container.depth	, (int)UnityDefine.TsLayer.GUI);
		NLB1_Guild_Power_Rank.OnChange		+= new System.Action<LoopBaseItem, object>(SetNlbItem);

		NLB2_Guild_PvP_Rank					= GetControl<BindScrollView>("NLB2_Guild_PvP_Rank");
		NLB2_Guild_PvP_Rank.Init(this.container.depth	, (int)UnityDefine.TsLayer.GUI);
		NLB2_Guild_PvP_Rank.OnChange		+= new System.Action<LoopBaseItem, object>(SetNlbItem);

		NLB3_Player_Power_Rank				= GetControl<BindScrollView>("NLB3_Player_Power_Rank");
		NLB3_Player_Power_Rank.Init(this.container.depth, (int)UnityDefine.TsLayer.GUI);
		NLB3_Player_Power_Rank.OnChange		+= new System.Action<LoopBaseItem, object>(SetNlbItem);

		NLB4_Player_PvP_Rank				= GetControl<BindScrollView>("NLB4_Player_PvP_Rank");
		NLB4_Player_PvP_Rank.Init(this.container.depth	, (int)UnityDefine.TsLayer.GUI);
		NLB4_Player_PvP_Rank.OnChange		+= new System.Action<LoopBaseItem, object>(SetNlbItem);

		NLB5_Player_CastleLv_Rank			= GetControl<BindScrollView>("NLB5_Player_CastleLv_Rank");
		NLB5_Player_CastleLv_Rank.Init(this.container.depth	, (int)UnityDefine.TsLayer.GUI);
		NLB5_Player_CastleLv_Rank.OnChange	+= new System.Action<LoopBaseItem, object>(SetNlbItem);

		NLB6_Player_Lv_Rank					= GetControl<BindScrollView>("NLB6_Player_Lv_Rank");
		NLB6_Player_Lv_Rank.Init(this.container.depth	, (int)UnityDefine.TsLayer.GUI);
		NLB6_Player_Lv_Rank.OnChange		+= new System.Action<LoopBaseItem, object>(SetNlbItem);
		
		// The colosseum scroll view is found under the name "NLB7_PvP_Rank".
		NLB7_Colosseum_Rank					= GetControl<BindScrollView>("NLB7_PvP_Rank");
		NLB7_Colosseum_Rank.Init(this.container.depth	, (int)UnityDefine.TsLayer.GUI);
		NLB7_Colosseum_Rank.OnChange		+= new System.Action<LoopBaseItem, object>(SetNlbItem);
		
		Label_MyRank02						= GetControl<UILabel>("Label_MyRank02");
		Label_MyRank02.text					= string.Empty;
		
		Label_Colosseum_Info				= GetControl<UILabel>("Label_Colosseum_Info");
		
		// Clearing first keeps the list at exactly six tabs if OnInitData runs again, so indices
		// in SetToggle stay aligned with the add order below.
		Toggle_List.Clear();

		Toggle_List.Add(Toggle1_Guild_Power_Rank);
		Toggle_List.Add(Toggle2_Guild_PvP_Rank);
		Toggle_List.Add(Toggle3_Player_Power_Rank);
		Toggle_List.Add(Toggle4_Player_PvP_Rank);
		Toggle_List.Add(Toggle5_Player_CastleLv_Rank);
		Toggle_List.Add(Toggle6_Player_Lv_Rank);
	}
	/// <summary>
	/// Copies the container's current depth onto all seven scroll views so the lists draw at the
	/// same depth as the dialog.
	/// </summary>
	public override void OnShow()
	{
		NLB1_Guild_Power_Rank.depth		= this.container.depth;
		NLB2_Guild_PvP_Rank.depth		= this.container.depth;
		NLB3_Player_Power_Rank.depth	= this.container.depth;
		NLB4_Player_PvP_Rank.depth		= this.container.depth;
		NLB5_Player_CastleLv_Rank.depth	= this.container.depth;
		NLB6_Player_Lv_Rank.depth		= this.container.depth;
		NLB7_Colosseum_Rank.depth		= this.container.depth;
	}
	public override void OnHide()
	{
	}
	public override void OnEnter()
	{
	}
	public override void OnClose()
	{
	}

	public override void OnRefresh()
	{

	}


	//-- Local Function --

	void SetToggle(int _selectIdx)
	{
		// Disables the button at _selectIdx and enables every other tab, so the active tab cannot
		// be clicked again. An index of 6 or more matches no tab and enables all six.
		for(int i = 0; i < Toggle_List.Count; ++ i)
		{		
			UITextButton thisBtn = Toggle_List[i];
			if(_selectIdx == i)
			{
				thisBtn.isEnabled = false;
			}
			else
			{
				thisBtn.isEnabled = true;
			}
		}		
	}

	/// <summary>
	/// Loads the territory background from Resources into DT_MainBG; if loading returns null, only
	/// a warning is logged and the texture is left unchanged.
	/// </summary>
	void SetBackGround()
	{		
		string		path	= "Texture/Territory/";		
		
		Texture2D texture = ResourceCache.LoadFromResources(path + "bg01") as Texture2D;
		UITexture	bg		= GetControl<UITexture>("DT_MainBG");
		
		if(texture != null) 
			bg.mainTexture	= texture;
		else
			Debug.LogWarning("Texture/Territory/bg01.png load fail~~!!!");
	}

	void OnClickClose(UITextButton obj)
	{
		// Close on the base Form handles the dialog teardown; OnClose here is empty.
		Close();		
	}

	/// <summary>
	/// Time.time value before which new ranking requests are refused; it is set to the current time
	/// plus SendLockTimeOut each time a request goes out.
	/// </summary>
	public float SendLockTime = 0;
	/// <summary>
	/// The tab whose request was last sent, re-enabled when a click lands inside the lock window.
	/// </summary>
	UITextButton lastSelObj = null;

	/// <summary>
	/// Tab click handler: updates the toggles, enforces the send lock, and then switches the
	/// visible list and sends either the colosseum request or a generic ranking request.
	/// </summary>
	void OnClickRankingGet(UITextButton obj)
	{
		int rankData = (int)obj.data;
		SetToggle(rankData);

		// Inside the lock window no packet is sent and the visible layer is not switched. For
		// example, with the default 3 s lock, a click at 1.5 s after a send disables the clicked
		// tab and re-enables lastSelObj, then returns.
		if (SendLockTime > Time.time)
		{
			obj.isEnabled = false;
			if (lastSelObj != null)
			{
				lastSelObj.isEnabled = true;
			}
			return;
		}

		// The lock starts before the packet is sent, so repeated taps within SendLockTimeOut
		// seconds produce a single request.
		SendLockTime	= Time.time + SendLockTimeOut;
		lastSelObj		= obj;

        NrSound.ImmedatePlay("UI_SFX", "ETC", "MENU_TAB");

		TsLog.Log("SendRankingGet " + rankData);
        SetShowNLB(rankData);
		// Value 6 selects the colosseum request, which has its own packet with no rank type; every
		// other value is sent as GS_RANKING_GET_REQ.rankType. Label_Colosseum_Info is shown only
		// for the colosseum request.
		if(rankData == 6)
		{
			Label_Colosseum_Info.gameObject.SetActive(true);
			PROTOCOL.GS_COLOSSEUM_RANKING_GET_REQ packet = new PROTOCOL.GS_COLOSSEUM_RANKING_GET_REQ();	// 원정 랭킹
			PROTOCOL.SendPacket.GetInstance().SendObject( ePACKET_ID.GS_COLOSSEUM_RANKING_GET_REQ, packet );
		}
		else
		{
			Label_Colosseum_Info.gameObject.SetActive(false);
			GS_RANKING_GET_REQ packet = new GS_RANKING_GET_REQ();			
			packet.rankType = rankData;
			PROTOCOL.SendPacket.GetInstance().SendObject( ePACKET_ID.GS_RANKING_GET_REQ, packet );
		}
	}	
	
	/// <summary>
	/// Clears every list, then turns on exactly one layer: the tab index plus one.
	/// </summary>
	public void SetShowNLB(int idx)
	{
		InitNlbList();

		// Layers are numbered from 1, so tab index 0 turns on layer 1 and colosseum value 6 turns
		// on layer 7.
		++ idx;
        // With six toggles this visits layers 1 through 7, one more than the tab count, so the
        // colosseum layer is also switched.
        for (int i = 1; i <= Toggle_List.Count + 1; ++i)
		{
			SetShowLayer(i, idx == i);	// 탭 별 컨텐츠 활성화			
		}
	}

	/// <summary>
	/// Rows only accumulate here; nothing is drawn until SetNlbList runs, and InitNlbList empties
	/// the buffer.
	/// </summary>
	public void AddNlbList(RankData data)
	{
		rankList.Add(data);
	}

	/// <summary>
	/// Fills Label_MyRank02 with one of three table texts: the no-guild text for guild rankings
	/// when guildID is not positive, the unranked text when rank is zero or negative, or the ranked
	/// text with "count" set to the rank.
	/// </summary>
	public void SetMyRank(RankData data)
	{
		// The guild check runs before the rank check, so a guild ranking with no guild shows the
		// no-guild text even when rank is positive.
		if (data.rankType == eRankingType.RT_POWER_GUILD || data.rankType == eRankingType.RT_KILL_GUILD)
		{
			// rankType이 : eRankingType.RT_POWER_GUILD, eRankingType.RT_KILL_GUILD 인 경우 본부에 가입 되지 않았을 경우는 순위 정보 미노출. 본부에 가입되지 않았습니다'
			if (data.guildID <= 0)
			{
				string			MyRankInfo096_2	= NrTSingleton<TableText>.Instance.GetTextByInterface("1478");
				Label_MyRank02.text	= MyRankInfo096_2;
				return;
			}
		}

		// For example, rank 0 shows text 1479, while rank 12 falls through to text 1133 with count
		// 12.
		if (data.rank<=0)
		{
			string		MyRankInfo096_3 = NrTSingleton<TableText>.Instance.GetTextByInterface("1479");
			Label_MyRank02.text = MyRankInfo096_3;
			return;
		}

		string		MyRankInfo096_1 = NrTSingleton<TableText>.Instance.GetTextByInterface("1133");
		NrTSingleton<CTextParser>.Instance.ReplaceParam(ref MyRankInfo096_1, new object[]{MyRankInfo096_1, "count", data.rank});
		Label_MyRank02.text = MyRankInfo096_1;
	}

	/// <summary>
	/// Colosseum variant: any rank outside 1..1000 shows the unranked text. For example, 1001 and 0
	/// both show text 1479, while 1000 shows text 1133 with count 1000.
	/// </summary>
	public void SetMyColosseumRank(int rank)
	{
		if(rank <= 0 || rank > 1000 )
		{
			string MyRankInfo096_3 = NrTSingleton<TableText>.Instance.GetTextByInterface("1479");
			Label_MyRank02.text = MyRankInfo096_3;
			return;
		}
		string MyRankInfo096_1 = NrTSingleton<TableText>.Instance.GetTextByInterface("1133");
		NrTSingleton<CTextParser>.Instance.ReplaceParam(ref MyRankInfo096_1, new object[]{MyRankInfo096_1, "count", rank});
		Label_MyRank02.text = MyRankInfo096_1;
	}

	/// <summary>
	/// Empties all seven scroll views and the pending row buffer, so a new request never mixes rows
	/// from the previous tab.
	/// </summary>
	public void InitNlbList()
	{
		NLB1_Guild_Power_Rank.Clear();
		NLB2_Guild_PvP_Rank.Clear();
		NLB3_Player_Power_Rank.Clear();
		NLB4_Player_PvP_Rank.Clear();
		NLB5_Player_CastleLv_Rank.Clear();
		NLB6_Player_Lv_Rank.Clear();
		NLB7_Colosseum_Rank.Clear();

		rankList.Clear();
	}

	/// <summary>
	/// Shared buffer between AddNlbList, SetNlbList and InitNlbList; rows of any rank type can sit
	/// here together until SetNlbList routes them.
	/// </summary>
	List<RankData> rankList = new List<RankData>();
	/// <summary>
	/// Sorts the buffered rows by rank and adds each one to the scroll view that matches its
	/// rankType, then repositions every view. With an empty buffer it returns before touching the
	/// views.
	/// </summary>
	public void SetNlbList()
	{
		if (rankList.Count <= 0)
			return;

		// Ascending by rank: ranks 3, 1, 2 become 1, 2, 3. List.Sort is not stable, so rows with
		// equal ranks may come out in any order.
		rankList.Sort((itemA, itemB) =>
		              {
			int rankA = itemA.rank;
			int rankB = itemB.rank;
			return (rankA > rankB) ? 1 : ((rankA < rankB) ? -1 : 0);
		});


		// Rows stay in rankList after this loop, so calling SetNlbList again without InitNlbList
		// adds them to the views a second time.
		for (int i = 0; i < rankList.Count; ++i)
		{
			RankData		data			= rankList[i];
			
			if(null == data)
				continue;			

			RankCellData	cellData		= new RankCellData();
			cellData.rankData	= data;

			if (data.rankType == eRankingType.RT_POWER_PLAYER)
			{
				NLB3_Player_Power_Rank.AddItem(cellData);
			}
			else if (data.rankType == eRankingType.RT_KILL_PLAYER)
			{
				NLB4_Player_PvP_Rank.AddItem(cellData);
			}
			else if (data.rankType == eRankingType.RT_CASTLE_PLAYER)
			{
				NLB5_Player_CastleLv_Rank.AddItem(cellData);
			}
			else if (data.rankType == eRankingType.RT_LEVEL_PLAYER)
			{
				NLB6_Player_Lv_Rank.AddItem(cellData);
			}
			else if (data.rankType == eRankingType.RT_POWER_GUILD)// 정렬일 떄만 인덱스로 확인 ㅠ
			{
				// The stored index is the row's position after sorting, not its rank.
				cellData.extraData = i;
				NLB1_Guild_Power_Rank.AddItem(cellData);
			}
			else if (data.rankType == eRankingType.RT_KILL_GUILD)
			{
				cellData.extraData = i;
				NLB2_Guild_PvP_Rank.AddItem(cellData);
			}
			else if (data.rankType	== Protocol.Plugin.Define.eRankingType.RT_PVP_RANK)
			{
				// Colosseum rows carry a precomputed grade so SetNlbItem can pick the promotion
				// mark without calling back into the ranking tables.
				stNlbColosseumData writeData = new stNlbColosseumData();
				writeData.i32Index = i;
				writeData.i32Rank = data.rank;
				// The grade depends on both the row's rank and ColosseumManager's total ranking
				// count.
				writeData.i32RankGrade = NrTSingleton<NrTablePvpRanking>.Instance.GetRankGrade( data.rank, NrTSingleton<ColosseumManager>.Instance.GetTotalRanking());
				cellData.extraData = writeData;
				
				
				NLB7_Colosseum_Rank.AddItem(cellData);
			}
		}
		
		// Every view is repositioned, including ones that received no rows this time.
		NLB1_Guild_Power_Rank.Repostiion();	
		NLB2_Guild_PvP_Rank.Repostiion();	
		NLB3_Player_Power_Rank.Repostiion();	
		NLB4_Player_PvP_Rank.Repostiion();	
		NLB5_Player_CastleLv_Rank.Repostiion();	
		NLB6_Player_Lv_Rank.Repostiion();
		NLB7_Colosseum_Rank.Repostiion();
	}

	/// <summary>
	/// Shows bgTexture with the guild's flag when both FlagIDX and PatternIDX are positive.
	/// Otherwise it shows the basic texture, or hides the texture when ShowDefault is false and
	/// there is no guild.
	/// </summary>
	private void SetFlagInfo(GUILD_FLAG_INFO flag_info, UITexture bgTexture, bool ShowDefault)
	{
		bgTexture.gameObject.SetActive(true);

		TsLog.LogError("Flag IDX:{0}, pattern:{1}, GuildID:{2}", flag_info.FlagIDX, flag_info.PatternIDX, flag_info.GuildID);
		// Both indices must be positive: a flag with PatternIDX 0 falls through to the default
		// branch.
		if(flag_info.FlagIDX>0 && flag_info.PatternIDX >0)
			NrTSingleton<GuildFlagManager>.Instance.SetGuildFlag(flag_info, bgTexture);
		else
		{
			// DEFAULT LOGO
			if(ShowDefault == false && flag_info.GuildID <= 0L)
			{			
				// This hide path is reachable only when ShowDefault is false; the one call in this
				// class passes true.
				bgTexture.gameObject.SetActive(false);
				return;
			}
			
			NrTSingleton<GuildFlagManager>.Instance.GetbasicTexture(bgTexture);
		}
	}

	/// <summary>
	/// Row fill callback for all seven scroll views. The rank badge is set first, then the common
	/// child controls are fetched, and rankType decides which of them get values.
	/// </summary>
	void SetNlbItem(LoopBaseItem _item, object _data)
	{
		// The badge lookup always uses the Nlb1 keys, which are the same strings in every row
		// class.
		string		convertStr	= string.Empty;
		// The cast assumes every item added to these views is a RankCellData, which holds for the
		// items SetNlbList adds.
		RankCellData cellData	= (RankCellData)_data;
		RankData data			= cellData.rankData;

		// 랭킹
		SetRankTexture(ref _item, data.rank, Nlb1.DT_Rank1, Nlb1.La_Rank);


		UILabel			La_PlayerName;
		UILabel			La_PlayerName_MG;
		UISprite		DT_MG;
		UILabel			La_Player_PvPPoint;
		UITexture		DT_Portrait;
		UILabel			La_GuildName;
		UILabel			La_GuildMasterName;
		UILabel			La_GuildMasterName_MG;
		UILabel			La_Guild_Power;

		UITextButton	BT_GuildInfo;

		
		// Controls are fetched before the rankType branch, so a row type that lacks one of these
		// children receives whatever Get returns for a missing name.
		La_PlayerName			= _item.Get<UILabel>(Nlb3.La_PlayerName);
		La_PlayerName_MG		= _item.Get<UILabel>(Nlb3.La_PlayerName_MG);
		DT_MG					= _item.Get<UISprite>(Nlb2.DT_MG);
		La_Player_PvPPoint		= _item.Get<UILabel>(Nlb4.La_Player_PvPPoint);
		DT_Portrait				= _item.Get<UITexture>(Nlb2.DT_Portrait);
		La_GuildName			= _item.Get<UILabel>(Nlb2.La_GuildName);
		La_GuildMasterName		= _item.Get<UILabel>(Nlb2.La_GuildMasterName);
		La_GuildMasterName_MG	= _item.Get<UILabel>(Nlb2.La_GuildMasterName_MG);
		La_Guild_Power			= _item.Get<UILabel>(Nlb1.La_Guild_Power);
		BT_GuildInfo			= _item.Get<UITextButton>(Nlb2.BT_GuildInfo);

		// Player rows share the same three steps: the name and grade sprite through SetPlayerMG,
		// the guild label through SetGuildName, and a small portrait from userPortrait. Each
		// branch then adds its own score fields.
		if (data.rankType == eRankingType.RT_POWER_PLAYER)
		{	
			SetPlayerMG(ref DT_MG, ref La_PlayerName_MG, ref La_PlayerName, data.nick, data.jobID, data.charID);
			SetGuildName(ref La_GuildName, data.guildID, data.guildName, data.guildsubName);
            _item.Get<UILabel>("La_Player_Power").text = Plugin_Common.Number_Format( data.militaryPoint );

			DT_Portrait.mainTexture = NrTSingleton<NrCharKindInfoManager>.Instance.Get_Portrait_Small((int)data.userPortrait);
		}
		else if (data.rankType == eRankingType.RT_KILL_PLAYER)
		{
			SetPlayerMG(ref DT_MG, ref La_PlayerName_MG, ref La_PlayerName, data.nick, data.jobID, data.charID);
			SetGuildName(ref La_GuildName, data.guildID, data.guildName, data.guildsubName);
            La_Player_PvPPoint.text = Plugin_Common.Number_Format( data.killPoint );
			DT_Portrait.mainTexture = NrTSingleton<NrCharKindInfoManager>.Instance.Get_Portrait_Small((int)data.userPortrait);
		}
		else if (data.rankType == eRankingType.RT_CASTLE_PLAYER)
		{
			SetPlayerMG(ref DT_MG, ref La_PlayerName_MG, ref La_PlayerName, data.nick, data.jobID, data.charID);
			SetGuildName(ref La_GuildName, data.guildID, data.guildName, data.guildsubName);

			// Text 1130 gets a "count" parameter; the castle level and the character level
			// branches both use it.
			convertStr		= NrTSingleton<TableText>.Instance.GetTextByInterface("1130");
			NrTSingleton<CTextParser>.Instance.ReplaceParam(ref convertStr, new object[]{convertStr, "count", (int)data.castleLv});
			_item.Get<UILabel>("La_Player_CastleLv").text = convertStr;

			UILabel		La_Player_CastleDate = _item.Get<UILabel>("La_Player_CastleDate");
			// A zero or negative buildTime clears the date label instead of formatting it.
			if (data.buildTime > 0)
			{
				// Plugin_Common.GetDueDate converts the stored value to a DateTime, whose year,
				// month, day, hour and minute fill text 1131.
				DateTime		BuildTime	= Plugin_Common.GetDueDate(data.buildTime);	
				convertStr					= NrTSingleton<TableText>.Instance.GetTextByInterface("1131");
				NrTSingleton<CTextParser>.Instance.ReplaceParam(ref convertStr, new object[]{convertStr, "year", (int)BuildTime.Year, "month", (int)BuildTime.Month, 
					"day", (int)BuildTime.Day, "time", (int)BuildTime.Hour, "min", (int)BuildTime.Minute});
				La_Player_CastleDate.text = convertStr;
			}
			else
			{
				La_Player_CastleDate.text = string.Empty;
			}

			DT_Portrait.mainTexture = NrTSingleton<NrCharKindInfoManager>.Instance.Get_Portrait_Small((int)data.userPortrait);
		}
		else if (data.rankType == eRankingType.RT_LEVEL_PLAYER)
		{
			SetPlayerMG(ref DT_MG, ref La_PlayerName_MG, ref La_PlayerName, data.nick, data.jobID, data.charID);
			SetGuildName(ref La_GuildName, data.guildID, data.guildName, data.guildsubName);

			convertStr		= NrTSingleton<TableText>.Instance.GetTextByInterface("1130");
			NrTSingleton<CTextParser>.Instance.ReplaceParam(ref convertStr, new object[]{convertStr, "count", (int)data.charLv});
			_item.Get<UILabel>("La_Player_Lv").text																	= convertStr;

			convertStr		= NrTSingleton<TableText>.Instance.GetTextByInterface("1484");
			NrTSingleton<CTextParser>.Instance.ReplaceParam(ref convertStr, new object[]{convertStr, "EXP", Plugin_Common.Number_Format(data.charExp)});
			_item.Get<UILabel>("La_Player_Exp").text	= convertStr;

			DT_Portrait.mainTexture = NrTSingleton<NrCharKindInfoManager>.Instance.Get_Portrait_Small((int)data.userPortrait);
		}
		else if (data.rankType == eRankingType.RT_POWER_GUILD)
		{
			SetGuildName(ref La_GuildName, data.guildID, data.guildName, data.guildsubName);


			// The master's name, already job-colored by the constructor when applicable, is
			// inserted into text 1129 as "playername" before display.
			string	guildMaster = data.guildMaster;
			convertStr		= NrTSingleton<TableText>.Instance.GetTextByInterface("1129");
			NrTSingleton<CTextParser>.Instance.ReplaceParam(ref convertStr, new object[]{convertStr, "playername", guildMaster});
			
			// The master line goes to the guild-master labels, using the same job check and grade
			// sprite logic as player names.
			SetPlayerMG(ref DT_MG, ref La_GuildMasterName_MG, ref La_GuildMasterName, convertStr, data.jobID, data.charID);
			La_Guild_Power.text		= Plugin_Common.Number_Format( data.militaryPoint );

			// The guild ID is boxed as a long, which is what OnClickGuildInfo unboxes.
			BT_GuildInfo.data		= data.guildID;

			// 권력순위
			BT_GuildInfo.Init_Label(string.Empty);
			// Click is assigned rather than added to, so reused row items never stack handlers
			// across refreshes.
			BT_GuildInfo.Click = OnClickGuildInfo;
			
			// Only power-guild rows draw a flag into DT_Portrait; ShowDefault true means flagless
			// guilds show the basic texture.
			SetFlagInfo(data.flag_info, DT_Portrait, true);
		}
		else if (data.rankType == eRankingType.RT_KILL_GUILD)
		{
			SetGuildName(ref La_GuildName, data.guildID, data.guildName, data.guildsubName);


			string	guildMaster = data.guildMaster;
			convertStr		= NrTSingleton<TableText>.Instance.GetTextByInterface("1129");
			NrTSingleton<CTextParser>.Instance.ReplaceParam(ref convertStr, new object[]{convertStr, "playername", guildMaster});
			
			SetPlayerMG(ref DT_MG, ref La_GuildMasterName_MG, ref La_GuildMasterName, convertStr, data.jobID, data.charID);
			string str = Plugin_Common.Number_Format( data.killPoint );
			_item.Get<UILabel>("La_Guild_PvPPoint").text = str;

			BT_GuildInfo.data		= data.guildID;

			BT_GuildInfo.Init_Label(string.Empty);
			BT_GuildInfo.Click = OnClickGuildInfo;
		}
		else if (data.rankType == eRankingType.RT_PVP_RANK)
		{
			// Colosseum rows reuse the player labels, and La_Player_PvPPoint shows the general BP
			// value that the constructor stored in killPoint.
			SetPlayerMG(ref DT_MG, ref La_PlayerName_MG, ref La_PlayerName, data.nick, data.jobID, data.charID);
			SetGuildName(ref La_GuildName, data.guildID, data.guildName, data.guildsubName);
			La_Player_PvPPoint.text = Plugin_Common.Number_Format( data.killPoint );


			{	// 유저 상세정보 요청
				// A fresh payload per fill keeps each row's button tied to its current character
				// and rank, even when the scroll view recycles the item.
				cColossumInfoBtnData writeData	= new cColossumInfoBtnData();
				writeData.i64TargetCID			= data.charID;
				writeData.i32Ranking			= data.rank;
				BT_GuildInfo.data		= writeData;

				BT_GuildInfo.Init_Label(string.Empty);
				BT_GuildInfo.Click		= OnClickEnemyInfo;
			}

			UITexture DT_PvPMark = _item.Get<UITexture>("DT_PvPMark");		// 승급 마크

			// Unboxing extraData is safe here because SetNlbList always stores an
			// stNlbColosseumData for RT_PVP_RANK rows.
			stNlbColosseumData stData = (stNlbColosseumData)cellData.extraData;

			// 승급 마크
			string rank_mark_key		= NrTSingleton<NrTablePvpRanking>.Instance.Get_RankMarkKey( stData.i32RankGrade );
			// The grade maps to a mark key that names the bundle under "bundle/pvp/".
			string bundleName			= string.Format("bundle/pvp/{0}", rank_mark_key );
			// The platform postfix and asset extension are appended, so the key "K" becomes
			// "bundle/pvp/K" followed by those two parts.
			bundleName	= string.Format("{0}{1}{2}", bundleName, TsPlatform.GetPlatformPostfix(), TsBundle.Option.extAsset);
			BundleLoadManager.Load( DT_PvPMark, bundleName, this, true );
		}
	}
	
	/// <summary>
	/// Ranks 1 to 3 show a medal sprite and hide the number label; any other rank, including 0 or
	/// negatives, hides the sprite and prints the number.
	/// </summary>
	void SetRankTexture(ref LoopBaseItem _item, int rank, string dtParser, string lbParser)
	{
		string convertStr = string.Empty;

		// For example, rank 2 picks sprite "I_2nd", and rank 4 leaves convertStr empty so the
		// label shows "4".
		if (rank == 1)
			convertStr = "I_1st";
		else if (rank == 2)
			convertStr = "I_2nd";
		else if (rank == 3)
			convertStr = "I_3rd";

		UISprite dt = _item.Get<UISprite>(dtParser);
		UILabel	lbl = _item.Get<UILabel>(lbParser);
		// The atlas is looked up from the sprite name, so the sprite name must be set first.
		if (!string.IsNullOrEmpty(convertStr))
		{
			dt.gameObject.SetActive(true);
			lbl.gameObject.SetActive(false);

			dt.spriteName = convertStr;
			dt.atlas = MonoBehaviour_Singleton<AtlasMgr>.Instance.GetAtlasBySpriteName(convertStr);
		}
		else
		{
			dt.gameObject.SetActive(false);
			lbl.gameObject.SetActive(true);

			lbl.text = rank.ToString();
		}
	}


	/// <summary>
	/// With a job, the name goes to the MG label, the plain label is cleared, and the grade sprite
	/// is shown. Without one, only the plain label shows the name and the sprite is hidden. Exactly
	/// one of the two labels ends up non-empty.
	/// </summary>
	void SetPlayerMG(ref UISprite DT_MG, ref UILabel La_PlayerName_MG, ref UILabel La_PlayerName, string nick, short jobID, long charID)
	{
		// Uses the same HasJob check as the RankData constructors, so a job-colored nick lands in
		// the MG label.
		if (NrTSingleton<MGMGManager>.Instance.HasJob(jobID, charID) == true)
		{
			DT_MG.gameObject.SetActive(true);

			La_PlayerName.text													= string.Empty;
			La_PlayerName_MG.text												= nick;

			// The sprite name comes from both jobID and charID, and the atlas is then resolved
			// from that sprite name.
			DT_MG.spriteName = NrTSingleton<MGMGManager>.Instance.GetJobGradeTextureNameByUnique(jobID, charID);
			DT_MG.atlas = MonoBehaviour_Singleton<AtlasMgr>.Instance.GetAtlasBySpriteName(DT_MG.spriteName);
		}
		else
		{
			DT_MG.gameObject.SetActive(false);

			La_PlayerName.text													= nick;
			La_PlayerName_MG.text												= string.Empty;
		}
	}

	/// <summary>
	/// A positive guildID with a non-empty name shows the name, prefixed by the sub-name in
	/// brackets when one exists. Otherwise it shows text 1478, the same text SetMyRank uses for the
	/// no-guild case.
	/// </summary>
	void SetGuildName(ref UILabel La_GuildName, long guildID, string guildName, string guildsubName)
	{
		// A guildless row's name is a single space, not empty, but its guildID of zero still sends
		// it to the fallback text.
		if(guildID > 0 && guildName != string.Empty)
		{
			string		convertStr	= guildName;
			
			// For example, sub-name "AB" and name "Alpha" produce "[AB] Alpha", while an empty
			// sub-name leaves "Alpha".
			if(guildsubName != string.Empty)
			{
				convertStr = string.Format("[{0}] {1}", guildsubName, convertStr);
			}						
			
			La_GuildName.text		= convertStr;
		}
		else
		{						
			La_GuildName.text = NrTSingleton<TableText>.Instance.GetTextByInterface("1478");
		}
	}

	/// <summary>
	/// Sends a guild detail request for the row's guild and shows the loading spinner; the spinner
	/// is shown after the packet is sent.
	/// </summary>
	void OnClickGuildInfo(UITextButton obj)
	{
		// Matches the long that SetNlbItem stores in BT_GuildInfo.data for guild rows.
		long guildID = (long)obj.data;
		
		TsLog.Log("OnClickGuildInfo " + guildID);
		PROTOCOL.GS_NEWGUILD_DETAILINFO_REQ packet = new PROTOCOL.GS_NEWGUILD_DETAILINFO_REQ();
		packet.i64GuildID = guildID;
		PROTOCOL.SendPacket.GetInstance().SendObject( ePACKET_ID.GS_NEWGUILD_DETAILINFO_REQ, packet );
		
		LoadingSpin_Dlg.Show_LoadingSpin(true);
	}

	/// <summary>
	/// Sends a colosseum enemy-info request using the payload SetNlbItem attached to the row
	/// button, then shows the loading spinner.
	/// </summary>
	void OnClickEnemyInfo(UITextButton obj)
	{
		// A null payload returns before any packet is sent.
		cColossumInfoBtnData info	= (cColossumInfoBtnData)obj.data;
		if(info == null)
			return;
		PROTOCOL.GS_COLOSSEUM_RANKING_ENEMYINFO_GET_REQ packet = new PROTOCOL.GS_COLOSSEUM_RANKING_ENEMYINFO_GET_REQ();
		packet.i64TargetCID	= info.i64TargetCID;
		packet.i32Ranking	= info.i32Ranking;
		PROTOCOL.SendPacket.GetInstance().SendObject( ePACKET_ID.GS_COLOSSEUM_RANKING_ENEMYINFO_GET_REQ, packet );
		
		LoadingSpin_Dlg.Show_LoadingSpin(true);
	}

	//------------------------------------------------------------------------------
	// 툴팁타입 선택으로 들어온 경우
	void SelectToggle()
	{
		// Maps the stored ranking type to its tab button and routes it through the normal click
		// path, so the send lock and layer switch apply just as for a user click.
		UITextButton toggleButton = null;
		switch (m_eToggleState)
		{
		case eRankingType.RT_POWER_GUILD:
			toggleButton = Toggle1_Guild_Power_Rank;
			break;
		case eRankingType.RT_KILL_GUILD:
			toggleButton = Toggle2_Guild_PvP_Rank;
			break;
		case eRankingType.RT_POWER_PLAYER:
			toggleButton = Toggle3_Player_Power_Rank;
			break;
		case eRankingType.RT_KILL_PLAYER:
			toggleButton = Toggle4_Player_PvP_Rank;
			break;
		case eRankingType.RT_CASTLE_PLAYER:
			toggleButton = Toggle5_Player_CastleLv_Rank;
			break;
		case eRankingType.RT_LEVEL_PLAYER:
			toggleButton = Toggle6_Player_Lv_Rank;
			break;
		}

		// Types not listed in the switch, RT_PVP_RANK included, leave toggleButton null, and
		// nothing is sent.
		if (toggleButton != null)
		{
			OnClickRankingGet(toggleButton);
		}
	}

	//------------------------------------------------------------------------------
	public void SetToggleType(eRankingType a_eType)
	{
		// The type must be stored before SelectToggle runs, because SelectToggle reads it from the
		// field rather than taking a parameter.
		m_eToggleState = a_eType;
		SelectToggle();
	}


}
