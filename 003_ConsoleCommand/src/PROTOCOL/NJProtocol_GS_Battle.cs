/*
 * Plain data classes that mirror game-server packet bodies and shared records. PROTOCOL holds the
 * trade-slot and user-dungeon request, acknowledgement and notification messages.
 * Protocol.Plugin.Define holds battle, world-map, war, store, reward and war-history records. No
 * class has behavior beyond field initializers and two constructors. Initializers fix every array
 * length: character names take 21 chars, guild names 11 and most guild subnames 4. Most nested
 * records are allocated up front, but elements of object arrays are filled only where a
 * constructor does it, as in EXPEDITION_RESULT and BATTLE_INFO.
 */
using Protocol;
using Protocol.Plugin;
using PROTOCOL;

namespace PROTOCOL
{
	/// <summary>
	/// Seven parallel arrays of 8, where index i in each describes the same trade slot. Changing
	/// one length without the others breaks that pairing.
	/// </summary>
	public class GS_CHAR_TRADE_SET_NFY
	{
		public int[] itemUnique = new int[8];                // 노차 아이템 고유번호
		public int[] itemNum = new int[8];                   // 노차 아이템 개수
		public int[] needItem_Unique = new int[8];           // 필요한 아이템 고유번호
		public int[] needItem_Num = new int[8];              // 필요한 아이템 개수
		public int[] view_Cash = new int[8];                 // 시세
		public bool[] isSpecial = new bool[8];               // 특별매물 여부     
		public short[] slotColor = new short[8];             // 슬롯 칼라        
		/// <summary>
		/// These three fields cover the whole list rather than one slot. refreshCount is a short
		/// here but an int in GS_CHAR_TRADE_REFRESH_REQ.
		/// </summary>
		public long listSettingTime;
		public short refreshCount;
		public short refreshCost;
	}

	public class GS_CHAR_TRADE_ITEM_ADD_REQ
	{
		/// <summary>
		/// An int index, presumably into the eight slots of GS_CHAR_TRADE_SET_NFY, though nothing
		/// here checks its range.
		/// </summary>
		public int selectIndex;
	}

	public class GS_CHAR_TRADE_ITEM_ADD_ACK
	{
		/// <summary>
		/// Allocated by the initializer, so a new ack always has a full slot table instead of null.
		/// </summary>
		public GS_CHAR_TRADE_SET_NFY data = new GS_CHAR_TRADE_SET_NFY();
		public int result;
		/// <summary>
		/// A long, while the slot item uniques in GS_CHAR_TRADE_SET_NFY are ints.
		/// </summary>
		public long addFailItemUnique;
	}

	public class GS_CHAR_TRADE_AUTO_REFRESH_NFY
	{
		public long leftRefreshTime;
	}

	public class GS_CHAR_TRADE_REFRESH_REQ
	{
		public int refreshCount;
	}

	public class GS_CHAR_TRADE_REFRESH_ACK
	{
		public int result;
		/// <summary>
		/// Same shape as the tail of GS_CHAR_TRADE_ITEM_ADD_ACK, but without the slot table.
		/// </summary>
		public long addFailItemUnique;
	}

	/// <summary>
	/// Every GS_USER_DUNGEON_* class carries m_nType. Only some of them also carry m_lUnique:
	/// MONSTER_COUNT, TIME, WIN and OPEN_ACK do not.
	/// </summary>
	public class GS_USER_DUNGEON_TODAY_NFY
	{
		public long m_lUnique;
		public long m_lValue;
		public int m_nType;
		public byte m_byFirst;
	}

	public class GS_USER_DUNGEON_USE_NFY
	{
		public long m_lUnique;
		public int m_nChannelID;
		public int m_nType;
	}

	public class GS_USER_DUNGEON_UNIQUE_NFY
	{
		public long m_lUnique;
		public int m_nType;
	}

	public class GS_USER_DUNGEON_MONSTER_COUNT_NFY
	{
		public int m_nCount;
		public int m_nType;
	}

	public class GS_USER_DUNGEON_TIME_NFY
	{
		public long m_lTime;
		public int m_nType;
	}

	public class GS_USER_DUNGEON_WIN_NFY
	{
		public byte m_byWin;
		public int m_nType;
	}

	/// <summary>
	/// Mixes sizes: dungeon id is a short, section id a byte, item count an int, and item unique
	/// and money are longs.
	/// </summary>
	public class GS_USER_DUNGEON_OPEN_REQ
	{
		public long m_lUnique;
		public long m_lItemUnique;
		public int m_nItemNum;
		public long m_lMoney;
		public short m_shDungeonID;
		public byte m_bySectionID;
		public int m_nType;
	}

	public class GS_USER_DUNGEON_OPEN_ACK
	{
		public int m_nResult;
		public int m_nType;
	}

	public class GS_USER_DUNGEON_CLOSE_REQ
	{
		public long m_lUnique;
		public int m_nType;
	}

	public class GS_USER_DUNGEON_COMPLETE_REQ
	{
		public long m_lUnique;
		public int m_nType;
	}

	/// <summary>
	/// The win value is a byte rather than a bool, matching m_byWin in GS_USER_DUNGEON_WIN_NFY.
	/// </summary>
	public class GS_USER_DUNGEON_COMPLETE_ACK
	{
		public int m_nResult;
		public byte m_byIsWin;
		public long m_lUnique;
		public int m_nType;
	}

}

namespace Protocol
{
	namespace Plugin
	{
		namespace Define
		{
			
			#region 
			public class GS_BF_TURN_ACTIVE_POWER
            {
                /// <summary>
                /// The battle unit id is a short, as is i16BUID in BATTLE_GENERAL_MOVEINFO.
                /// </summary>
                public short			m_nBUID;
				public short			m_nActivePower;
                public int              m_nBattleSkillCharATB;
			}

            public class BATTLE_GENERAL_INFO
			{
				public				short CharUnique;
				public				short BFGEN_ID;
				public				byte Ally;
                public              int i32CHARKIND;
				public				byte Grade;
				public				short Level;
				public				long Exp;
				public				int Status;
				public				short Pos_x;
				public				short Pos_y;
				public				short Sol_Unique;
				public				int Sol_Max;
				public				int Sol_Good;
				public				int Sol_Bad;
				public				int MP;
                public              int MP_Max;
				public				short LookAngle;
				public				int BattleCharATB;
                public              byte i8WeaponType;  //eWEAPON_TYPE
                public              byte i8WeaponRank;  //eWEAPON_RANK
                public              byte i8RebirthCount;
				/// <summary>
				/// Only the six-slot array is created here, so each element starts as null until
				/// code assigns it. BATTLE_GENERAL_INFO_EX behaves the same way.
				/// </summary>
				public				BATTLESKILL_DATA[]	BattleSkillData = new BATTLESKILL_DATA[6];
                /// <summary>
                /// 21 chars is the length used by every character-name array in this file.
                /// </summary>
                public              char[] strName = new char[21];

				/// <summary>
				/// Allocated eagerly, so a new instance never has a null part info.
				/// </summary>
				public				NrCharPartInfo kPartInfo = new NrCharPartInfo();
			}

			public class NEW_CHARLIST_INFO
			{
				public				short CharUnique;
				public				int	CharKind;
                /// <summary>
                /// The only reference field in this class left null by default. Status starts at 1
                /// and the guild name at an empty string.
                /// </summary>
                public              global::NrPersonInfoUser	pkPersonInfo;
                public              float Speed;
				public				long Status = 1L;
				public				byte m_ui8rMemberRank = 0;
				public				long m_lGuildID = 0;
				public				string m_szrGuildName = string.Empty;
			}

			public class NEW_MAKECHAR_INFO
			{
				public				short CharUnique;
				public				long CID;
                public              float Speed;
                public				long Status;
				public				long CharIdx;
				public				int	 CharKind;
				public				long m_lGuildID = 0;
				public				byte m_i8IsADChat;
				public				byte m_ui8CloakMode;

				public				char[] CharName = new char[21];
				/// <summary>
				/// Five short level values, and both POS3D fields are allocated up front.
				/// </summary>
				public				short[] Level = new short[5];
				public				POS3D CharPos = new POS3D();
				public				POS3D Direction = new POS3D();
                public              int i32ShapeKind;
			}
			#endregion
			#region | 전투 |

            /// <summary>
            /// Same fields in the same order as BATTLE_GENERAL_INFO, with i32ExtensionStateInfo
            /// added after i8RebirthCount. Any change to one layout must be repeated in the other.
            /// </summary>
            public class BATTLE_GENERAL_INFO_EX
			{
				public				short CharUnique;
				public				short BFGEN_ID;
				public				byte Ally;
                public              int i32CHARKIND;
				public				byte Grade;
				public				short Level;
				public				long Exp;
				public				int Status;
				public				short Pos_x;
				public				short Pos_y;
				public				short Sol_Unique;
				public				int Sol_Max;
				public				int Sol_Good;
				public				int Sol_Bad;
				public				int MP;
                public              int MP_Max;
				public				short LookAngle;
				public				int BattleCharATB;
                public              byte i8WeaponType;
                public              byte i8WeaponRank;
                public              byte i8RebirthCount;
				public				int i32ExtensionStateInfo;
				public				BATTLESKILL_DATA[]	BattleSkillData = new BATTLESKILL_DATA[6];
                public              char[] strName = new char[21];
				public				NrCharPartInfo kPartInfo = new NrCharPartInfo();
			}

			public class BATTLE_GENERAL_MOVEINFO
            {
                public              short               i16BUID;
                /// <summary>
                /// A cell position as a short, while BATTLE_CAMERAPOS stores its cell position as
                /// an int.
                /// </summary>
                public              short               i16CellPos;
            }

			public class BATTLE_CAMERAPOS
			{
				public				int i32CellPos;
				public				int i32Horizon;
				public				int i32Zoom;
			}

			// '친구'가 가장 높게 클리어 한 바벨 정보
			public class FRIEND_BABEL_CLEARINFO
			{
				public				long i64FriendPersonID;
				public				short i16Floor;
				public				byte ui8SubFloor;
				public				byte ui8Rank;
			}

            public class TIMESHOP_INFODATA
            {
                public              long i64IDX;
                /// <summary>
                /// A signed byte, unlike the unsigned byte flags used elsewhere in this file.
                /// </summary>
                public              sbyte i8IsBuy;
                public              int CharKind;
                public              int Grade;
                public              int Rate;
                public              int Price_Cash;
                public              int view_cash;
                public              int special;
            }

            public class USER_EXPEDITION
            {
                public              int expedition_unique;                                              // 원정대   
                public              long expired_time;                                                   //  종료시간
                public              int expedition_Group;                                               //  원정대 그룹
                public              long cool_Time;                                                      // 원정대 원정 종료 시간
                public              long complete_time;                                                 // 원정대 보상 종료 시간
                /// <summary>
                /// Three slots, all zero until filled.
                /// </summary>
                public              long[] act_gid = new long[3];                                        // 해당 원정대 원정에 출전한 장군 일력번호   
            }

            public class GENERAL_EXP
            {
                public              long gid;                                               // 장군 일련번호   
                public              long exp;                                                // 원정전 경험치
            }

            public class REWARD_ITEM
            {
                public              long item_unique;                                       //  아이템 아이템   
                public              int item_num;                                            // 아이템 개수
            }

            public class EXPEDITION_RESULT
            {
                public              int win_rate;                                                                                                               //승률
                public              byte is_win;                                                                                                                   //승리여부 0 승리 1 패배
                public              GENERAL_EXP[] before_exps = new GENERAL_EXP[3];                        //원정전 전후를 비교하기 위한 경험치 데이터
                public              GENERAL_EXP[] reward_exps = new GENERAL_EXP[3];                        //원정전 장군 경험치
                public              REWARD_ITEM[] reward_item = new REWARD_ITEM[2];                                                      //원정전 보상 아이템

                /// <summary>
                /// Fills all three before_exps and reward_exps slots and both reward_item slots, so
                /// none is null after construction. The loop bounds 3 and 2 are written out and
                /// must change with the array sizes.
                /// </summary>
                public EXPEDITION_RESULT()
                {
                    for (int i = 0; i < 3; i++)
                    {
                        reward_exps[i] = new GENERAL_EXP();
                        before_exps[i] = new GENERAL_EXP();
                    }

                    for (int i = 0; i < 2; i++)
                    {
                        reward_item[i] = new REWARD_ITEM();
                    }
                }
            }


			#endregion
			
			#region | World |

			public class WORLD_CASTLE
			{
				public				long guild_id;
				public				long shieldAllTime;
				public				long shieldScoutTime;
				public				int hp;
				public				long fireStartTime;
				public				long fireEndTime;
				public				int wallLv;
				public				int government_lv;
				public				int portrait_charkind;
				public				int enthroneBuffIdx;
				public				long enthroneBuffEndTime;

				public				short jobid;
				public				long charID;

				/// <summary>
				/// Standard name lengths: 21 for the character name, 4 for the guild subname, 11
				/// for the guild name.
				/// </summary>
				public				char[] name = new char[21];
				public				char[] guild_subname = new char[4];
				public				char[] guild_name = new char[11];
			}

			public class WORLD_MONSTER
			{
				public int level;
			}

			public class WORLD_RESOURCE
			{
				public int resource_type;
				public int level;
				public int itemnum;
				public long char_id;
				public int portrait_charkind;
			}
			public class WORLD_ENTHRONE_FLAG
			{
			    public int resource_type;
                public int building_kind;
                public long char_id;
                public long cool_time;
			}
			public class WORLD_ENTHRONE_OCCUPIED
			{
				public				long char_id;
				public				int job_id;
				public				long guild_id;
				public				long protectTime;
				public				long reignTimeStart;
				public				long reignTimeEnd;
				public				long eventTimeStart;
				public				long eventTimeEnd;
				public				int portrait_charkind;
				public				char[] name = new char[21];
				/// <summary>
				/// This guild_subname holds 11 chars, while the other guild_subname arrays in this
				/// file hold 4.
				/// </summary>
				public				char[] guild_subname = new char[11];
				public				char[] guild_name = new char[11];
			}
			public class WORLD_GUILDBUILDING
			{
				public				byte ui8State;
				public				int i32Level;
			}

			public class WORLD_NPC_CASTLE
			{
				public				int castleIdx;
				public				int castleType;
				public				int castleSubType;
				public				int castleHp;
				public				long protectTime;
				public				long fireEndTime;
				public				long eventEndTime;
				/// <summary>
				/// Four timestamps held as longs, like every other time field in the world records.
				/// </summary>
				public				long reignEndTime;
			}

			// 은신처
			public class WORLD_HIDEOUT
			{
				// 은신처 잔여 내구도
				public				int RemainedHp;

				// 보호막(무적) 여부
				public				byte IsProtectShield;

				// 남은 시간
				public				long ExpireTime;

				// 최대 내구도
				public				int I32HP;
			}

			public class ENTHRONE_BATTLE_OCCUPY
			{
				public				int buildingKind;
				public				long remainTime;
				public				long guildID;
				public				int solNumMax;
				/// <summary>
				/// A maximum and a current soldier count kept side by side.
				/// </summary>
				public				int solNumNow;
			}

			// 행성 단위별 정보 
			public class WORLDMAP_UNIT_INFO
			{
				public				int unit_type;
				public				byte is_base;
				public				long unit_id;
				public				long unique;
				public				byte is_inverse;
				public				int layer_num;
				public				int cellsize;
				public				long guild_id;
				/// <summary>
				/// Every nested record, including all nine sub-info objects below, is allocated
				/// whatever unit_type holds. Reading any of them never hits null, and each unit
				/// carries all of them.
				/// </summary>
				public				global::CELL_POS pos = new global::CELL_POS();
				public				char[] name = new char[21];
				public				char[] guild_subname = new char[4];
				public				char[] guild_name = new char[11];

				public				WORLD_CASTLE territory_info = new WORLD_CASTLE();
				public				WORLD_MONSTER mon_info = new WORLD_MONSTER();
				public				WORLD_RESOURCE resource_info = new WORLD_RESOURCE();
				public				WORLD_ENTHRONE_FLAG enthrone_flag_info = new WORLD_ENTHRONE_FLAG();
				public				GUILD_FLAG_INFO flag_info = new GUILD_FLAG_INFO();
				public				WORLD_ENTHRONE_OCCUPIED enthrone_info = new WORLD_ENTHRONE_OCCUPIED();
				public				WORLD_GUILDBUILDING gb_info = new WORLD_GUILDBUILDING();
				public				WORLD_NPC_CASTLE npc_info = new WORLD_NPC_CASTLE();
				public				WORLD_HIDEOUT world_hideout = new WORLD_HIDEOUT();
			}


			public class BATTLE_RESULT_UNIT_INFO
			{
				/// <summary>
				/// The explicit zero initializers give the same values as the defaults.
				/// </summary>
				public				int unit_type = 0;
				public				long mon_id = 0;
				public				int mon_kind = 0;
				public				int mon_level = 0;
				public				char[] castle_owner_name = new char[21];
			}

			public class BATTLE_SOL_INFO
			{
				public int solkind;
				public int solnum;
				public int wound_solnum;
				public int dead_solnum;
				public float move_speed;
			};

			public class BATTLE_GENERAL_STAT
			{
				public int CMD;
				public int STR;
				public int INT;
				public int POL;
			}

			public class BATTLE_SAVE_RESOURCE_INFO
			{
				/// <summary>
				/// Four resource counts, plus an item unique and count.
				/// </summary>
				public				int i32SaveRiceNum;
				public				int i32SaveWoodNum;
				public				int i32SaveCopperNum;
				public				int i32SaveIronNum;

				public				long i64UseItemUnique = 0;
				public				int i32UseItemNum;
			}


			public class BATTLE_INFO
			{
				public long war_id;
				public long char_id;
				public int war_type;
				public long target_id;
				public int targetKind;
				public long start_time;
				public long arrive_time;
				public byte state;
				public long gid;
				public int loadage_add_rate;
				public int loadage_add_num;
				public int NoSoldierLoss;
				public int buffCollectAccel;
				public int general_kind;
				public int general_grade;
				public int general_level;
				public BATTLE_GENERAL_STAT general_stats = new BATTLE_GENERAL_STAT();
				public long allybattle_id;
				public long leader_id;
				public int AllybattleTargetType;
				public int portrait_charkind;
				public char[] user_name = new char[21];
				public char[] target_name = new char[21];
				public char[] leader_name = new char[21];
				public int useActionPower;
				public int collect_reward_rate;
				public global::CELL_POS from_pos = new global::CELL_POS();
				public global::CELL_POS to_pos = new global::CELL_POS();
				/// <summary>
				/// The constructor fills all 55 elements. The six-byte march_solnum array needs no
				/// filling because its bytes start at zero.
				/// </summary>
				public BATTLE_SOL_INFO[] soldiers = new BATTLE_SOL_INFO[55];
				public byte[] march_solnum = new byte[6];
				public BATTLE_SAVE_RESOURCE_INFO save_resource_info = new BATTLE_SAVE_RESOURCE_INFO();

				public BATTLE_INFO()
				{
					// The bound 55 is written out separately from the array size and must match
					// it.
					for (int i = 0; i < 55; i++)
					{
						soldiers[i] = new BATTLE_SOL_INFO();
					}
				}
			}

			/// <summary>
			/// Like BATTLE_INFO, but soldiers are summed in total_sol_num instead of a per-kind
			/// array.
			/// </summary>
			public class WAR_OTHERS_INFO
			{
				public long war_id;
				public long char_id;
				public long guildID;
				public int war_type;
				public long target_id;
				public int target_kind;
				public long start_time;
				public long arrive_time;
				public byte state;
				public int general_kind;
				public int general_grade;
				public int general_level;
				public long allybattleID;
				public int AllybattleTargetType;
				public byte isLeader;
				public int total_sol_num;
				public char[] name = new char[21];
				public char[] guild_subname = new char[4];
				public char[] guild_name = new char[11];
				public global::CELL_POS from_pos = new global::CELL_POS();
				public global::CELL_POS to_pos = new global::CELL_POS();
				public byte[] march_solnum = new byte[6];
			}

			/// <summary>
			/// Attacker fields come first, then target fields. Each side has its own name, subname
			/// and guild-name arrays sized 21, 4 and 11.
			/// </summary>
			public class WAR_GUILD_INFO
			{
				public long war_id;
				public int war_type;
				public byte state;
				public long AttackCharID;
				public int AttackCountry;
				public int AttackPosX;
				public int AttackPosY;
				public long AttackGuilID;
				public int AttackLv;
				public char[] AttackName = new char[21];
				public char[] AttackGuildSubName = new char[4];
				public char[] AttackGuildName = new char[11];

				public long TargetCID;
				public int TargetCountry;
				public long TargetGuildID;
				public int TargetPos_X;
				public int TargetPos_Y;
				public int TargetSupportUserNum;
				public int TargetLv;
				public long TargetResourceUnique;
				public int TargetResourceType;
				/// <summary>
				/// A long here, while WORLD_ENTHRONE_FLAG.building_kind and
				/// ENTHRONE_BATTLE_OCCUPY.buildingKind are ints.
				/// </summary>
				public long TargetBuildingKind;
				public long TargetLeaderID;
				public long TargetEnthroneID;
				public long warEndTime;
				public int SolNum;
				public int CurHaveSolNum;
				public int PortraitCharKind;
				public char[] TargetName = new char[21];
				public char[] TargetGuildSubName = new char[4];
				public char[] TargetGuildName = new char[11];
			}

			public class WAR_ENEMY_SOL_INFO
			{
				/// <summary>
				/// WAR_ENEMY_SOL_INFO, WAR_ENEMY_INFO and WAR_ENEMY_WAR_ID all carry i64WarID, the
				/// only field they share.
				/// </summary>
				public long i64WarID;
				public int i32SolKind;
				public int i32SolNum;
			}
			
			public class WAR_ENEMY_INFO
			{
				public long i64WarID;
				public int i32CharKind;
				public int i32GeneralLevel;
				public int i32GeneralGrade;
				public int i32GeneralCMD;
				public int i32GeneralSTR;
				public int i32GeneralINT;
				public int i32GeneralPOL;
				public long i64StartTime;
				public long i64ArriveTime;

				public char[] name = new char[21];
			}
			public class WAR_ENEMY_WAR_ID
			{
				public long i64WarID_Ally;
				public long i64WarID;
			}

			public class UI_ASSIST_LEAK_RESOURCE
			{
				/// <summary>
				/// Two four-element arrays: resource uniques as ints and resource counts as longs.
				/// </summary>
				public				int[] i32ResourceUnique = new int[4];
				public				long[] i64ResourceCount = new long[4];
			}

			public class NEWGUILD_ASSIST_INFO
			{
				public				char[] CharName = new char[21];
				public				long i64InfoID;
				public				long i64BuildingID;
				public				int i32BuildingUnique;
				public				int i32BuildingLevel;
				public				long i64CharID;
				public				int i32GoonzuPortrait;
				public				int i32AssistType;
				public				long i64BuildTime;
				public				long i64CompleteTime;
				/// <summary>
				/// Two four-element arrays of different types: int amounts and byte request values.
				/// </summary>
				public				int[] i32LeakResource = new int[4];
				public				byte[] ui8IsReq = new byte[4];
				public				byte ui8IsDelete;
			}

			public class NEWGUILD_ASSIST_HISTORY
			{
				public				char[] CharName = new char[21];
				public				long i64HIstsoryID;
				public				long i64InfoID;
				public				long i64CharID;
				/// <summary>
				/// Four ints, the same count as the leak-resource arrays above.
				/// </summary>
				public				int[] i32AssistResource = new int[4];
				public				int i32GoonzuPortrait;
			}

			public class STORE_ITEM_BASE_DATA
			{
				public long i64Idx;
				public byte ui8Group;
				public bool isRecommend;
				public int i32ProductTextKey;
				/// <summary>
				/// Carries both an int price and a float price.
				/// </summary>
				public int i32Price;
				public float fPrice;
				public long i64ItemUnique;
				public int i32ItemNum;
				public int i32BounusItemNum;
				public int i32GetMoney;
				public byte ui8SaleNum;
				public byte i8Gift;
				public int i32ItemTextKey;
				public int i32ItemToolTipKey;
				public byte i8Event;
				public int i32VipExp;
				public int i32Explain;
			}

			public class VOUCHER_DATA
			{
				/// <summary>
				/// A byte voucher type here and in ITEM_VOUCHER_DATA, but a short in
				/// ITEM_CASHVOUCHER_DATA.
				/// </summary>
				public byte ui8VoucherType;
				public long i64StoreID;
				public long i64StartTime;
				public long i64EndTime;
				public long i64RefreshTime;
			}

			public class ITEM_VOUCHER_DATA
			{
				public long i64StoreID;
				public byte ui8VoucherType;
				public short i16VoucherDuration;
				public int i32ItemUnique;
				public int i32ItemNum;
			}
            

			public class STORE_DATA
			{
				public long i64StoreIDX;
			}

			public class STOREBUYCOUNT_INFO
			{
				public long i64StoreID;
				public int i32BuyCount;
			}
		    
			
			public class CASHSTORE_ITEM_BASE_DATA
			{
				public long IDX;
				public int group;
				public bool isRecommend;
				public short conditionGroup;
				public short conditionSort;
				public int textKey;
				public int moneyType;
				/// <summary>
				/// The KR, JP and TW prices are longs and the US price is a float. OriginPrice_KR
				/// is an int while Price_KR is a long.
				/// </summary>
				public long Price_KR;
				public float Price_US;
				public int Discount_Rate;
				public int OriginPrice_KR;
				public float OriginPrice_US;
				public bool isBonus;
				public int bonusGoldNum;
				public short SaleNum;
				public bool Gift;
				public bool isGroupView;
				public bool canBuyOnlyGuildMember;
				public short eventKind;
				public int VipExp;
				public int m_ExplainKey;
				public bool isNew;
				public int MainShow_Num;
				public bool isCanRetract;
				public bool isShow;
				public short AddGoldReward_Count;

				public long Price_JP;
				public long Price_TW;
        
				public long OriginPrice_JP;
				public long OriginPrice_TW;

                /// <summary>
                /// Five fixed 100-char arrays for the icon path and the store product ids.
                /// </summary>
                public char[] iconPath = new char[100];
				public char[] GooglePID = new char[100];
				public char[] ApplePID = new char[100];
				public char[] OnePID = new char[100];
				public char[] MyCardPID = new char[100];
				
		    }

			public class ITEM_CASHVOUCHER_DATA
			{
				public long i64IDX;
				public short ui8VoucherType;
				public short i16VoucherDuration;
				public int i32ItemUnique;
				public int i32ItemNum;
				public int i32ItemLevel;
			}

			public class TIME_REWARD_INFO
			{
				public int time;
				public int rewardUnique;
				public int rewardNum;
			}

			public class DAILY_REWARD_INFO
			{
				/// <summary>
				/// Five reward uniques as longs, paired by index with five int counts.
				/// CHRISTMAS_DAILY_REWARD_INFO uses the same layout.
				/// </summary>
				public long[] rewardUnique = new long[5];
				public int[] rewardNum = new int[5];		
			}

			public class CHRISTMAS_DAILY_REWARD_INFO
			{
				public long[] rewardUnique = new long[5];
				public int[] rewardNum = new int[5];
			}

			public class CONTENTLIMIT_INFO
			{
				public int unique;
				/// <summary>
				/// Ten long parameters attached to one int unique.
				/// </summary>
				public long[] param = new long[10];
			}

			public class COMMON_ALTAR_DATA
			{
				public long resetTime;
				public int freeCnt;
				public int leftFreeCnt;
				public int buyCnt;
				public int leftBuyCnt;
				public int totalCnt;
				/// <summary>
				/// Two five-element int arrays beside the single free, buy and total counters.
				/// </summary>
				public int[] resourceCnt = new int[5];
				public int[] resourceBuyCnt = new int[5];
			}

			public class COMMON_VIP_DATA
			{
				public int level;
				/// <summary>
				/// VIP experience is a long, while VipExp in the store records is an int.
				/// </summary>
				public long exp;
				public long buffTime;
				public long nextCheckTime;
				public int daily;
			}

			public class COMMON_BUFF_DATA
			{
				public int buffType;
				public long buffTime;
				public int buffValue;
			}
			
			 #endregion | World |


			#region 전투 히스토리

			public class WAR_HISTORY_LIST
			{
				public long WarHistoryID;
				public byte HistoryType;
				public byte IsWin;
				public byte IsAttack;
				/// <summary>
				/// Fourteen digits in that form still fit in a long.
				/// </summary>
				public long ServerTime;	// yyyymmddhhmmss
				public byte IsRead;
			}
			
			public class WAR_HISTORY_INFO
			{
				public long WarHistoryID;
				public char[] CharName = new char[21];
				public long CharID;
				public long WarID;
				public byte IsAttack;
				public byte IsWin;
				public byte IsLeader;
				public int GovernmentLevel;			// 정부 레벨
				public int Total_Sol_KillCnt;		// 총 처치한 병사 수
				public int Total_Sol_WoundCnt;		// 총 부상병 수
				public int Total_Sol_AliveCnt;		// 총 생존 병력 수
				public int Total_Sol_DeadCnt;		// 총 사망자 수
				public int Total_Spend_TrapCnt;		// 함정 소모량
				/// <summary>
				/// An int here, while LoseBP in the resource and enthrone history records is a
				/// long.
				/// </summary>
				public int Total_LoseBP;			// 총 손실 BP
				public global::CELL_POS CastlePos = new global::CELL_POS();			// 좌표
				public long WarTime;				// 전투시각  yyyymmddhhmmss
				/// <summary>
				/// Eight int resource amounts per history entry.
				/// </summary>
				public int[] resource_num = new int[8];
				public long i64GuildID;
				public char[] strGuildName = new char[11];
				public char[] strGuildSubName = new char[4];
				public int i32PortraitCharKind;
			}
			
			public class WAR_HISTORY_SOLDIER
			{
				public long WarHistoryID;
				public char[] CharName = new char[21];
				public long CharID;
				public byte IsAttack;
				public int SolKind;
				public int AliveCnt;				// 생존자
				public int WoundCnt;				// 부상자
				public int DeadCnt;					// 사망자
				/// <summary>
				/// A byte character type paired with an int general kind, as in
				/// WARENTHRONE_HISTORY_INFO.
				/// </summary>
				public byte CharType;
				public int GeneralKind;
			}

			public class WARRESOURCE_HISTORY_INFO
			{
				public long		WarHistoryID;
				public byte		HistoryType;
				public long		CharID;
				public int		Country;
				public long		WarID;
				public byte		IsAttack;
				public byte		IsWin;
				public int		Pos_X;
				public int		Pos_Y;
				public byte		ResourceType;
				public int		ResourceLevel;
				public int		Total_SolKillCnt;
				public int		Total_SolWoundCnt;
				public int		Total_SolAliveCnt;
				public int		Total_SolDeadCnt;
				public long		LoseBP;
				public long		GuildID;
				public char[]   GuildName = new char[11];
				public char[]   GuildSubName = new char[4];
				/// <summary>
				/// Same long time field as WarTime in WAR_HISTORY_INFO. Guild arrays keep the usual
				/// 11 and 4 lengths.
				/// </summary>
				public long		WarTime;
				public int		PortraitCharKind;
				public char[]	CharName = new char[21];
			}
			
			public class WARENTHRONE_HISTORY_INFO
			{
				public long		WarHistoryID;
				public byte		HistoryType;
				public long		CharID;
				public long     WarID;
				public byte		CharType;
				public int		GeneralKind;
				public byte		IsAttack;
				public byte		IsWin;
				public int		BuildingKind;
				public int		Pos_X;
				public int		Pos_Y;
				public int		Total_SolKillCnt;
				public int		Total_SolWoundCnt;
				public int		Total_SolAliveCnt;
				public int		Total_SolDeadCnt;
				public long		LoseBP;
				public long		WarTime;
				public byte		IsLeader;
				public long		GuildID;
				public char[]   GuildName = new char[11];
				public char[]   GuildSubName = new char[4];
				public int		PortraitCharKind;
				/// <summary>
				/// Reign time left and the PVP point values are all longs.
				/// </summary>
				public long		ReignRemainSec;
				public long		GainPVPPoint;
				public long		TotalPVPPoint;
				/// <summary>
				/// The character name is the last field, and it keeps the standard 21-char length.
				/// </summary>
				public char[]	CharName = new char[21];
			}

			#endregion 전투 히스토리
		}
	}
}
