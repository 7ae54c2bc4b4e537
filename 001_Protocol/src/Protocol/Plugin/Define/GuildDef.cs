/*
 * Collects guild limits as constants, together with data shapes for guilds, members, buffs, items,
 * experience history and declared wars, and enums for ranks, states and search options. Most
 * shapes are plain field holders whose name and notice buffers are one slot larger than the
 * matching length constant (20 and 21, 40 and 41). Guild and Guild_IOS fill their buff and item
 * arrays when constructed. Guild_Buff is the only type with methods besides constructors: copying
 * a buff passes its end time through Plugin_Common.LossSecond_To_Ticks.
 */
using Protocol.Plugin.Define;

namespace Protocol.Plugin.Define
{
	public static class GuildDef
	{
		/// <summary>
		/// Each *_NULL constant is one above its length, for example GUILD_NAME_LEN 10 and
		/// GUILD_NAME_LEN_NULL 11. The char arrays below use 21 and 41, the values of
		/// N_GUILD_NAME_LENGHT_NULL and N_NOTICE_LENGHT_NULL.
		/// </summary>
		public const short GUILD_NAME_LEN = 10;

		public const short GUILD_NAME_LEN_NULL = 11;

		public const short GUILDMEMBER_NAME_LEN_NULL = 11;

		public const short GUILD_INFOMATION_MESSAGE = 100;

		public const short GUILD_INFOMATION_MESSAGE_NULL = 101;

		public const int N_GUILD_LEVEL_MAX = 80;

		/// <summary>
		/// Guild and Guild_IOS size m_caBuff and m_caItem with the literals 20 and 10. Changing
		/// N_BUFF_MAX or N_GUILD_ITEM_MAX alone therefore leaves those arrays at their old size.
		/// </summary>
		public const int N_BUFF_MAX = 20;

		public const int N_GUILD_ITEM_MAX = 10;

		public const int N_ITEM_MEMBER = 5;

		public const int N_NOTICE_LENGHT = 40;

		public const int N_NOTICE_LENGHT_NULL = 41;

		public const int N_APPLY_LENGHT = 40;

		public const int N_APPLY_LENGHT_NULL = 41;

		public const int N_GUILDWORLDCHAT_LENGHT = 40;

		public const int N_GUILDWORLDCHAT_NULL = 41;

		public const int N_GUILD_NAME_LENGHT = 20;

		public const int N_GUILD_NAME_LENGHT_NULL = 21;

		public const int N_MEMBER_NAME_LENGHT_NULL = 21;

		public const long L_CREATE_MONEY = 50000L;

		public const int N_CREATE_LEVEL = 10;

		public const int N_APPLY_MEMBER_MAX = 20;

		public const int N_MEMBER_MAX = 100;

		/// <summary>
		/// These rank thresholds are E_MEMBER_RANK values: 40 is SUB_MASTER and 30 is OFFICER. They
		/// do not use the 0–6 numbering of eGUILD_MEMBER_RANK.
		/// </summary>
		public const int N_APPLY_CAN_RANK = 40;

		public const int N_CAN_RANK_CHANGE_AND_DISCHARE = 30;

		public const int N_USE_EXP_RANK = 30;

		public const int N_RANK_CHANGE_INITIATE_DAY = 3;

		public const int N_ACTIVE_POINT_MIN = 50;

		public const int N_ACTIVE_POINT_COUNT = 8;

		public const int N_DIS_LEVEL_1 = 3;

		public const int N_DIS_LEVEL_2 = 6;

		public const int N_DIS_LEVEL_3 = 9;

		public const int N_DIS_DAY_1 = 7;

		public const int N_DIS_DAY_2 = 7;

		public const int N_DIS_DAY_3 = 7;

		/// <summary>
		/// The value 3 equals the length of Exp_History's m_laP array and its count of name
		/// buffers.
		/// </summary>
		public const int N_EXP_HISTORY_COUNT = 3;

		public class Guild_Buff
		{
			public int m_nBuffUnique;

			public long m_lEndTime;

			public Guild_Buff()
			{
			}

			/// <summary>
			/// Zeroes both fields. A buff created by the Guild constructors already has these
			/// values, so Init matters only when clearing a buff that has been used.
			/// </summary>
			public void Init()
			{
				this.m_nBuffUnique = 0;
				this.m_lEndTime = 0L;
			}

			/// <summary>
			/// Copies the source's two fields, then converts m_lEndTime in place through Loss_Time.
			/// This buff ends up holding the converted end time, while a_cBuff keeps its raw value.
			/// </summary>
			public void Set_Value(GuildDef.Guild_Buff a_cBuff)
			{
				this.m_nBuffUnique = a_cBuff.m_nBuffUnique;
				this.m_lEndTime = a_cBuff.m_lEndTime;
				this.Loss_Time();
			}

			/// <summary>
			/// Replaces m_lEndTime with the result of Plugin_Common.LossSecond_To_Ticks applied to
			/// itself. Every call converts again, so call it once per raw value, as Set_Value does.
			/// </summary>
			public void Loss_Time()
			{
				this.m_lEndTime = Plugin_Common.LossSecond_To_Ticks(this.m_lEndTime);
			}
		}

		public class Guild_Use_Exp
		{
			public long m_lGuildID;

			public long m_lExp;

			public byte m_byType;

			public byte m_byLevel;

			/// <summary>
			/// Allocated inline, so m_sBuff is never null on a new instance.
			/// </summary>
			public GuildDef.Guild_Buff m_sBuff = new GuildDef.Guild_Buff();

			public Guild_Use_Exp()
			{
			}
		}

		public class Guild_Other_Simple
		{
			public long m_lID;

			public int m_nLevel;

			public byte m_by8Recruit;

			public short m_WorldID;

			public char[] m_chaName = new char[21];

			public char[] m_chaMasterName = new char[21];

			public Guild_Other_Simple()
			{
			}
		}

		/// <summary>
		/// The same as Guild_Other_Simple, minus m_by8Recruit and m_WorldID.
		/// </summary>
		public class Guild_Other_IOS_Simple
		{
			public long m_lID;

			public int m_nLevel;

			public char[] m_chaName = new char[21];

			public char[] m_chaMasterName = new char[21];

			public Guild_Other_IOS_Simple()
			{
			}
		}

		public class Guild
		{
			public long m_lID;

			public int m_nWorldID;

			public int m_nLevel;

			public long m_lExp;

			public int m_nRank;

			public long m_lFund;

			public long m_lCreateDate;

			public byte m_byImpeachment;

			public int m_nWin;

			public int m_nLose;

			public int m_nGuildWarPoint;

			public int m_GuildWorldChatCount;

			public byte m_byIsRecruit;

			public char[] m_chaName = new char[21];

			public char[] m_chaNotice = new char[41];

			/// <summary>
			/// The constructor fills both arrays, so every slot holds its own zeroed instance
			/// instead of null.
			/// </summary>
			public GuildDef.Guild_Buff[] m_caBuff = new GuildDef.Guild_Buff[20];

			public GuildDef.Guild_Item[] m_caItem = new GuildDef.Guild_Item[10];

			public Guild()
			{
				for (int i = 0; i < 20; i++)
				{
					this.m_caBuff[i] = new GuildDef.Guild_Buff();
				}
				for (int j = 0; j < 10; j++)
				{
					this.m_caItem[j] = new GuildDef.Guild_Item();
				}
			}
		}

		/// <summary>
		/// The same as Guild, minus m_GuildWorldChatCount and m_byIsRecruit. Code that copies
		/// between the two types has to skip those two fields.
		/// </summary>
		public class Guild_IOS
		{
			public long m_lID;

			public int m_nWorldID;

			public int m_nLevel;

			public long m_lExp;

			public int m_nRank;

			public long m_lFund;

			public long m_lCreateDate;

			public byte m_byImpeachment;

			public int m_nWin;

			public int m_nLose;

			public int m_nGuildWarPoint;

			public char[] m_chaName = new char[21];

			public char[] m_chaNotice = new char[41];

			public GuildDef.Guild_Buff[] m_caBuff = new GuildDef.Guild_Buff[20];

			public GuildDef.Guild_Item[] m_caItem = new GuildDef.Guild_Item[10];

			public Guild_IOS()
			{
				for (int i = 0; i < 20; i++)
				{
					this.m_caBuff[i] = new GuildDef.Guild_Buff();
				}
				for (int j = 0; j < 10; j++)
				{
					this.m_caItem[j] = new GuildDef.Guild_Item();
				}
			}
		}

		public class Member
		{
			public bool m_bConnect;

			public long m_lCharID;

			public long m_lGuildID;

			public int m_nLevel;

			public int m_nRank;

			public long m_i64Contribution_Step1;

			public long m_i64Contribution_Step2;

			public long m_lJoinDate;

			public long m_lLoginDate;

			public int m_lWorldID;

			public int m_nChannelID;

			public byte byUserPlayState;

			public byte byBattleMatch;

			public byte m_i8MemberPlatformType;

			public byte m_i83PumTalkState;

			public int i32PvP_BattleRecord_Point;

			public int i32PvP_BattleRecord_Win;

			public int i32PvP_BattleRecord_Lose;

			/// <summary>
			/// 21 slots follow N_MEMBER_NAME_LENGHT_NULL, not GUILDMEMBER_NAME_LEN_NULL, which is
			/// 11.
			/// </summary>
			public char[] m_chaName = new char[21];

			public Member()
			{
			}
		}

		public class Guild_Item
		{
			public long m_lItemUnique;

			public int m_nItemNum;

			public Guild_Item()
			{
			}
		}

		public class Exp_History
		{
			public int m_nType;

			public long m_lTime;

			public long[] m_laP = new long[3];

			public char[] m_chaaC0 = new char[21];

			public char[] m_chaaC1 = new char[21];

			public char[] m_chaaC2 = new char[21];

			public Exp_History()
			{
			}
		}

		public class Active_Point
		{
			public long m_lID;

			public int m_nPoint;

			public Active_Point()
			{
			}
		}

		public class Guild_Other
		{
			public long m_lGuildID;

			public int m_nMemberCount;

			public int m_nLevel;

			public int m_nRank;

			public long m_lExp;

			public int m_nWin;

			public int m_nLose;

			public int m_nGuildWarPoint;

			public Guild_Other()
			{
			}
		}

		public class Guild_Other_Territory
		{
			public long m_lCharID;

			public long m_lTerritoryID;

			public int m_nCastleUnique;

			public Guild_Other_Territory()
			{
			}
		}

		public class Guild_Other_Member
		{
			public int m_nRank;

			public int m_nLevel;

			public char[] m_chaName = new char[21];

			/// <summary>
			/// Allocated inline, so a new member always has a territory object whose IDs are zero.
			/// </summary>
			public GuildDef.Guild_Other_Territory m_sTerritory = new GuildDef.Guild_Other_Territory();

			public Guild_Other_Member()
			{
			}
		}

		public class Guild_Declare_War
		{
			public byte m_byWarState;

			public int m_nDeclareWorldID;

			public long m_lDeclareGuildID;

			public int m_nDeclareWarPoint;

			public int m_nReceiveWorldID;

			public long m_lReceiveGuildID;

			public int m_nReceiveWarPoint;

			public long m_lEndTime;

			public long m_lValue;

			public long m_lValue1;

			public char[] m_chaDeclareGuildName = new char[21];

			public char[] m_chaReceiveGuildName = new char[21];

			public Guild_Declare_War()
			{
			}
		}

		public class Guild_Declare_War_Enemy
		{
			public int m_nWarCount;

			public int m_nWorldID;

			public long m_lGuildID;

			public int m_nGuildLevel;

			public char[] m_chaMasterName = new char[21];

			public char[] m_chaGuildName = new char[21];

			public Guild_Declare_War_Enemy()
			{
			}
		}

		/// <summary>
		/// Apply is a struct, so assigning it copies both IDs by value and copies the
		/// m_strGuildName reference.
		/// </summary>
		public struct Apply
		{
			public long m_lGuildID;

			public long m_lPrevGuildID;

			public string m_strGuildName;
		}

		public struct Contribution_Store
		{
			public short m_shCharUnique;

			public int m_nIndex;

			public long m_lID;

			public Plugin_Item.GameItem m_cTempItem;
		}

		public enum E_BUFF_KIND
		{
			BUFF,
			LEVEL_UP
		}

		public enum E_DECLARE_WAR_STATE
		{
			E_DECLARE_WAR_STATE_NONE,
			E_DECLARE_WAR_STATE_DECLARE,
			E_DECLARE_WAR_STATE_WAR,
			E_DECLARE_WAR_STATE_END
		}

		public enum E_EXP_HISTORY
		{
			EXP_HISTORY_NONE,
			EXP_HISTORY_LEVEL_UP,
			EXP_HISTORY_FIRST_TODAY,
			EXP_HISTORY_BATTLE,
			EXP_HISTORY_BUFF,
			EXP_HISTORY_GUILD_LEVEL_UP,
			EXP_HISTORY_PLUNDER_GAIN,
			EXP_HISTORY_PLUNDER_LOSE,
			EXP_HISTORY_GUILDWAR_REWARD
		}

		/// <summary>
		/// Values step by ten from INITIATE (10) to MASTER (50), with APPLY at 5. END is 51, one
		/// past MASTER, so a check for "below END" accepts every rank.
		/// </summary>
		public enum E_MEMBER_RANK
		{
			NONE,
			APPLY = 5,
			INITIATE = 10,
			REGULAR = 20,
			OFFICER = 30,
			SUB_MASTER = 40,
			MASTER = 50,
			END
		}

		/// <summary>
		/// The first six values form descending/ascending pairs (0–1, 2–3, 4–5). CONTRIBUTION, at
		/// 6, stands outside the pairs.
		/// </summary>
		public enum E_SEARCH_MEMBER
		{
			RANK_DESCEND,
			RANK_ASCEND,
			CONTRIBUTION_DESCEND,
			CONTRIBUTION_ASCEND,
			LOGIN_DATE_DESCEND,
			LOGIN_DATE_ASCEND,
			CONTRIBUTION
		}

		public enum E_SEARCH_TYPE
		{
			ALL,
			GUILD_NAME,
			MASTER_NAME,
			END
		}

		public struct Mark_Object
		{
			public long m_lGuildID;

			public int m_nWindowID;

			/// <summary>
			/// The field is typed as object, so a value type stored here is boxed and has to be
			/// cast back when read.
			/// </summary>
			public object m_oObject;
		}

		public enum eGUILDBATTLESTATE
		{
			eGUILDBATTLESTATE_OPEN,
			eGUILDBATTLESTATE_ACTION,
			eGUILDBATTLESTATE_CLOSE,
			/// <summary>
			/// MAX is 3, the number of states before it.
			/// </summary>
			eGUILDBATTLESTATE_MAX
		}

		public enum eGUILD_MEMBER_RANK
		{
			eGUILD_MEMBER_RANK_NONE,
			eGUILD_MEMBER_RANK_INITIATE,
			eGUILD_MEMBER_RANK_REGULAR,
			eGUILD_MEMBER_RANK_OFFICER,
			eGUILD_MEMBER_RANK_SUB_MASTER,
			eGUILD_MEMBER_RANK_MASTER,
			/// <summary>
			/// MAX is 6, one past MASTER. This numbering differs from E_MEMBER_RANK, where MASTER
			/// is 50, so the two enums cannot be cast into each other.
			/// </summary>
			eGUILD_MEMBER_RANK_MAX
		}

		public enum eGUILD_RECRUIT_STATE
		{
			eGUILD_RECRUIT_STATE_OFF,
			eGUILD_RECRUIT_STATE_ON,
			/// <summary>
			/// MAX is 2, the count of the OFF and ON states.
			/// </summary>
			eGUILD_RECRUIT_STATE_MAX
		}
	}
}
