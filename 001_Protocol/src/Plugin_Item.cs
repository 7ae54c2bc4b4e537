/// <summary>
/// Classifies game items and defines the data the rest of the program shares about them. Most of
/// the static helpers start from Get_Item_Area, which splits an item unique into blocks of
/// N_ITEM_AREA ids. The Is_* tests, GetPosType, GetEquipmentPos, Is_Durability, Is_Stack and
/// Get_Type then answer from that block. GameItem holds one owned item, and its identity is its
/// instance id. Item_Verify carries a subset of a GameItem's fields. Further helpers turn
/// durability and general grades into text codes and star image keys, and the nested enums name
/// bags, areas, supply functions, slots and options.
/// </summary>
public static class Plugin_Item
{
    public const long L_MARKET_MONEY = 100000000L;
    /// <summary>
    /// Largest count one stack holds; Get_Stack_Max_Num returns it for every unique that is not
    /// equipment. It has seven digits, the same number as N_STACK_LENGTH.
    /// </summary>
    public const int N_STACK_COUNT = 9999999;
    /// <summary>
    /// Width of each block of item uniques. Get_Item_Area divides (unique - 1) by it, so uniques 1
    /// to 100000 form area 0, 100001 to 200000 area 1, and so on.
    /// </summary>
    public const int N_ITEM_AREA = 100000;
    public const long DROPITEM_AUTO_GET_ITEMUNIQUE = 700084;
    public const long L_QUEST_MONEY = 0;
    public const int N_SUPPLIES_PARAM_COUNT = 4;
    public const int N_QUEST_LINK_COUNT = 3;
    public const int N_PORTAL = 9;
    public const int N_QUEST_SLOT_MAX = 25;
    public const int N_STACK_LENGTH = 7;
    public const int N_OPTION_MAX = 10;

    /// <summary>
    /// In Get_Durability_Code, a durability at or above this shows the caller's normal code. Values
    /// from 1 to 20 show the progress code.
    /// </summary>
    public const int N_DURABILITY_NORMAL = 21;
    /// <summary>
    /// In Get_Durability_Code, a durability at or below this, so zero or any negative value, shows
    /// the disable code.
    /// </summary>
    public const int N_DURABILITY_DISABLE = 0;
    /// <summary>
    /// This and the next constant are the progress and disable codes that the two-argument
    /// Get_Durability_Code passes on. A caller that needs other codes uses the four-argument
    /// overload.
    /// </summary>
    private const string STR_DURABILITY_PROGRESS = "1106";
    private const string STR_DURABILITY_DISABLE = "1401";

    public const int N_ITEM_TEXTURW_WIDTH = 60;
    public const int N_ITEM_TEXTURW_HEIGHT = 60;

    public const int N_SLOT_WIDTH_OFFSET = 65;
    public const int N_SLOT_HEIGHT_OFFSET = 65;

    public const int N_TOTAL_SLOT_COUNT = 700;

    public const int N_MAKE_MATERIAL_MAX = 2;

    public const int N_ITEM_SELL_RANK = 7;

    public const int N_AUTO_BUY_GRADE_COUNT = 11;

    public const int N_BOX_ITEM_MAX = 10;

    /// <summary>
    /// Slimmer copy of a GameItem. It keeps id, owner, unique, bag position, count, rank,
    /// reinforcement and options, but not experience, level, end time or seal info.
    /// </summary>
    public class Item_Verify
    {
        public long m_lID;
        public long m_lGeneralID;                                  // 무장 유니크
        public long m_lUnique;                                  // 유니크 번호
        public byte m_byPosType;                                // 어떤 가방구분인가
        public short m_shPosItem;                                  // 가가방의 슬롯(기본가방이면 0);
        public int m_nNum;                                  // 아이템 개수
        public short m_shRank;
        public short m_Reinforce;                                  // 강화(초열기)
        public ItemOption[] m_Option = new ItemOption[5];

        /// <summary>
        /// Fills all five option slots, so m_Option[i] is not null before Set_Item runs. Set_Item
        /// later replaces the whole array with the item's own.
        /// </summary>
        public Item_Verify()
        {
            for (int i = 0; i < 5; i++)
            {
                m_Option[i] = new ItemOption();
            }
        }

        /// <summary>
        /// A null item leaves every field as it was. Assigning m_Option takes the item's array
        /// itself, so option changes made through either object show in both. The five options
        /// built by the constructor are dropped.
        /// </summary>
        public void Set_Item(Plugin_Item.GameItem a_cItem)
        {
            if (a_cItem != null)
            {
                m_lID                   = a_cItem.m_lID;
                m_lGeneralID            = a_cItem.m_lGeneralID;
                m_lUnique               = a_cItem.m_lUnique;
                m_byPosType             = a_cItem.m_byPosType;
                m_shPosItem             = a_cItem.m_shPosItem;
                m_nNum                  = a_cItem.m_nNum;
                m_shRank                = a_cItem.m_shRank;
                m_Option                = a_cItem.m_Option;
                m_Reinforce             = a_cItem.m_Reinforce;
            }
        }
    }
    #region 게임용 아이템 정보
    /// <summary>
    /// 게임용 아이템옵션 정보
    /// </summary>
    public class ItemOption
    {
        /// <summary>
        /// Buff unique of this option, zero until set. SetVirtualInfo writes it only when the buff
        /// table returns details for the source buff.
        /// </summary>
        public long m_BuffUnique;
    }
    public class ItmeOptionInfo
    {
        /// <summary>
        /// Pairs an option function code with the value it applies.
        /// </summary>
        public int function;
        public float value;
    }
    /// <summary>
    /// 게임에서 사용하는 아이템 정보
    /// </summary>
    public class GameItem : System.IEquatable<Plugin_Item.GameItem>
    {
        /// <summary>
        /// Sole key of identity: Equals and GetHashCode read only this field. Two items with the
        /// same id compare equal whatever their counts, positions or options hold.
        /// </summary>
        public long m_lID;                                      // 인스턴스 아이디
        public long m_lGeneralID;                               // 무장 유니크
        public long m_lUnique;                                  // 유니크 번호
        public byte m_byPosType;                                // 어떤 가방구분인가
        public short m_shPosItem;                               // 가가방의 슬롯(기본가방이면 0);
        /// <summary>
        /// Count that Is_Num compares against; Get_Stack_Max_Num gives 1 for equipment and
        /// N_STACK_COUNT for all else.
        /// </summary>
        public int m_nNum;                                      // 아이템 개수
        public long m_lExp;                                       // 달린 경험치
        public int m_nLevel;                                      // 성장 레벨
        public short m_shRank;                                  // 십의 자리 : 등급, 일의 자리: 프리미엄 효과 값
        /// <summary>
        /// Zero or below means no limit in Is_End_Time. A positive value is compared with
        /// Plugin_Common.GetCurTime().
        /// </summary>
        public long m_lEndTime;                                   // 사용가능 시간
        public byte m_bySealInfo;                               // 봉인된 아이템 정보
        public short m_Reinforce;                               // 강화(초열기)
        /// <summary>
        /// Built with five entries. SetVirtualInfo writes into these objects by index, so it relies
        /// on them being present.
        /// </summary>
        public ItemOption[] m_Option = new ItemOption[5]; // 아이템 옵션

        /// <summary>
        /// Creates each option object up front, so index writes such as the one in SetVirtualInfo
        /// find an object and not null.
        /// </summary>
        public GameItem()
        {
            for (int i = 0; i < 5; i++)
            {
                m_Option[i] = new ItemOption();
            }
        }

        /// <summary>
        /// 아이템 정보를 얻는다.
        /// </summary>
        public void Set(GameItem info)
        {
            // Null leaves this item unchanged. Otherwise all thirteen fields are taken from info,
            // so afterwards this object equals info under Equals.
            if (info != null)
            {
                m_lID                   = info.m_lID;
                m_lGeneralID            = info.m_lGeneralID;
                m_lUnique               = info.m_lUnique;
                m_byPosType             = info.m_byPosType;
                m_shPosItem             = info.m_shPosItem;
                m_nNum                  = info.m_nNum;
                m_lExp                  = info.m_lExp;
                m_nLevel                = info.m_nLevel;
                m_shRank                = info.m_shRank;
                m_lEndTime              = info.m_lEndTime;
                m_bySealInfo            = info.m_bySealInfo;
                m_Reinforce             = info.m_Reinforce;
                // The option array is shared, not copied.
                m_Option                = info.m_Option;
            }
        }

        /// <summary>
        /// MemberwiseClone copies the fields and not the objects they point to. The clone therefore
        /// holds the same m_Option array as the source, and editing an option through one changes
        /// it in the other.
        /// </summary>
        public GameItem Get_Clone()
        {
            return this.MemberwiseClone() as GameItem;
        }
        /// <summary>
        /// get_hash
        /// </summary>
        public override int GetHashCode()
        {
            // Hash and equality both rest on m_lID alone, which keeps them consistent. Changing
            // m_lID while the item is a key in a dictionary or sits in a hash set leaves it filed
            // under its old hash.
            return m_lID.GetHashCode();
        }
        /// <summary>
        /// equal
        /// </summary>
        public override bool Equals(object obj)
        {
            // Anything that is not a GameItem, null included, is unequal. A GameItem is passed on
            // to the typed overload.
            if (obj is GameItem)
                return Equals(obj as GameItem);
            return false;
        }
        /// <summary>
        /// equal
        /// </summary>
        public bool Equals(GameItem other)
        {
            // Equal when other is non-null and has the same instance id. Count, bag, rank and
            // options play no part.
            if (other != null &&
                m_lID == other.m_lID)
                return true;

            return false;
        }

        public bool Is_Num(int a_nItemNum)
        {
            // True only when a positive amount is asked and the stack holds at least that many.
            // With m_nNum 5, asking 5 gives true and asking 6 gives false; 0 or a negative amount
            // gives false.
            if (a_nItemNum > 0 &&
                m_nNum >= a_nItemNum)
                return true;

            return false;
        }

        public bool Is_End_Time()
        {
            // Expired only when an end time is set (above zero) and lies strictly before the
            // current time. An end time equal to now still counts as usable.
            if( m_lEndTime > 0 &&
                  m_lEndTime < Plugin_Common.GetCurTime())
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Builds a preview item from table data instead of a bag entry. Id 0, unique, maximum
        /// level, rank and use date come from itemInfo. Owner, position, count, experience, seal
        /// and reinforcement keep whatever this object already held. With id 0, any two virtual
        /// items compare equal.
        /// </summary>
        public void SetVirtualInfo(Item_Total_Info itemInfo)
        {
            m_lID                           = 0;
            m_lUnique                       = itemInfo.m_lUnique;
            m_nLevel                        = itemInfo.m_Item_Max_Level;
            m_shRank                        = (short)itemInfo.m_Rank;
            m_lEndTime                      = itemInfo.m_lUseDate;

            // Option i follows buff unique i, so itemInfo.m_Buff_Unique must hold no more entries
            // than the five slots of m_Option.
            for (int i = 0; i < itemInfo.m_Buff_Unique.Length; ++i)
            {
                var buffDetail = NrTSingleton<TableBuff_Manager>.Instance.GetDetailData(itemInfo.m_Buff_Unique[i]);

                // A buff that the table does not return leaves that option slot as it was, so a
                // reused object can keep an earlier buff unique there.
                if (buffDetail != null)
                {
                    //옵션값이 강화와 성장에 따라 리턴이 달라진다
                    m_Option[i].m_BuffUnique = NrTSingleton<Item_Option_Manager>.Instance.GetBuffUnique(buffDetail.Functions, itemInfo.m_Rank, itemInfo.m_Item_Max_Level);
                }
            }

            //실제 가방 아이템 정보 사용하는 대신 가상 정보 만들기 봉인된/없는 아이템 장착했을 때처럼 미리보기에 필요한 정보만 만들기
        }
    }
    #endregion
    #region 사용하는 Enum
    /// <summary>
    /// 아이템 가방위치 정보
    /// </summary>
    public enum E_ITEM_POSTYPE : byte
    {
        /// <summary>
        /// Zero is also what every GetPosType overload returns for an area or slot it does not map.
        /// </summary>
        INVEN_ALL           = 0,        //장비 + 재료
        INVEN_NORMAL        = 1,        //장비 + 재료 - 장착 아이템   
        INVEN_EQUIPPED      = 2,        //장착 아이템
        INVEN_RICE          = 3,        //미강
        INVEN_WOOD          = 4,        //목재
        INVEN_COPPER        = 5,        //구리
        INVEN_IRON          = 6,        //철
        INVEN_GOLD          = 7,        //금
        INVEN_DRAGONBALL    = 8,        //용의 구슬

        CHAR_EQUIPPED       = 10,       //PC방에 의해 이용되는 버프형 아이템의 갯수 제한을 체크키 위해 환용. 실제 인벤 데이타에 포함되지않음

        MAILBOX             = 13,

        INVEN_PIECE             = 14,         //조각
        ITEM_MOOHONSTONE_WI     = 15,         //무혼석 위
        ITEM_MOOHONSTONE_CHOK   = 16,         //무혼석 촉
        ITEM_MOOHONSTONE_O      = 17,         //무혼석 오
        ITEM_MOOHONSTONE_OTHERS = 18,         // 무혼석 기타

        /// <summary>
        /// Takes 19, one past ITEM_MOOHONSTONE_OTHERS. MAX_POSTYPE likewise takes 101, one past
        /// MARKET.
        /// </summary>
        INVEN_USE_END,
        MARKET = 100,
        MAX_POSTYPE,
        // The slot-table names Common_Item's GetItem/SetItem switch on and index s_caItem[19, 700]
        // with: one each for the 13 bags GetPosType fills (1..8, 14..18), so every bag reads back.
        // INVENTORY is the bag of the equipment not worn (the bag GetPosType gives weapons and
        // armour), which equipping, taking off and the forge move and look up.
        INVENTORY = INVEN_EQUIPPED,
        // The inventory window's tabs (tab index + 1), read as the bags they show.
        POS_INVENTORY = INVEN_NORMAL,
        POS_EQUIPMENT = INVEN_EQUIPPED,
        POS_PIECE = INVEN_PIECE,
        /// <summary>
        /// EQUIP through MOVE reuse the values 1 and 3 to 8, and the names after them reuse 14 to
        /// 18. Because the values are equal, an alias and its INVEN counterpart cannot both be case
        /// labels in one switch, and ToString on such a value may print either name.
        /// </summary>
        EQUIP = INVEN_NORMAL,
        QUICKSLOT = INVEN_RICE,
        WAREHOUSE = INVEN_WOOD,
        USERINFO = INVEN_COPPER,
        ENERGY = INVEN_IRON,
        PET = INVEN_GOLD,
        MOVE = INVEN_DRAGONBALL,
        ITEM_PIECE_SLOT = INVEN_PIECE,
        ITEM_PIECE_TAB = ITEM_MOOHONSTONE_WI,
        RECEIPT = ITEM_MOOHONSTONE_CHOK,
        ITEM_GENERAL_PIECE_SLOT = ITEM_MOOHONSTONE_O,
        ITEM_GENERAL_PIECE_TAB = ITEM_MOOHONSTONE_OTHERS,
        INVENCHNAGE = 119,          // Send_Item_Move: types up to here are storage, GENERAL lies past it
        ITEMPOST_INSTANCE = 120,    // the instance (dungeon) inventory a quest opens
        GENERAL = 121,
    }

    public enum E_ITEM_AREA
    {
        NONE        = -1,
        WEAPON      = 0, // 무기
        ARMOR       = 1, // 방어구
        SECOND_EQUIP= 2, // 보조장비
        ACCESSORY   = 3, // 액세서리
        RIDE        = 4, // 탈것
        COSTUME     = 5, // 코스튬
        MATERIAL    = 6, // 재료 
        SUPPLY      = 7, // 소모품
        TREASURE    = 8, // 보물
        BOX         = 9, // 상자
        QUEST       = 10,// 퀘스트
        PIECE       = 11,// 조각 아이템
        /// <summary>
        /// GENERALPIECE is block 20, uniques 2000001 to 2100000. Blocks 12 to 19 have no name, so
        /// their uniques give an unnamed area that every switch below leaves unmatched. END takes
        /// the value 21 implicitly.
        /// </summary>
        GENERALPIECE = 20,
        END,
        // Names the callers use beside the ones above; each a value of its own.
        ITEM_PIECE = 22,
        CHAR_CARD = 23,
        LEGEND_ROULETTE = 24,
        ORDNANCE = 25,
        EQUIPMENT = 26,
        ITEM_AREA_CHARACTER = 27,
        ITEM_AREA_CHAR_POS = 28,
        ITEM_AREA_EQUIP = 29,
        ITEM_AREA_CHARACTOR_COS = 30,
        E_WEAPON = 31,
        E_ACCESSORY = 32,
        E_ARMOR = 33,
        E_HELMET = 34,
        E_BOOSTING_ITEM = 35,
        E_STAMINA_ITEM = 36,
        E_BUFF_ITEM = 37,
        E_SKILLUP_ITEM = 38,
        E_ENTRUST = 39,
        E_ITEM_AREA_EQUIP_OP = 40,
        ITEM_SHOP = 41,
        E_ITEM_AREA_20 = 42,
        E_ITEM_AREA_11 = 43,
        RANDOM_BOX = 44,
        BATTLE_SUPPORT = 45,
        CHEAT = 46,
        RANGE_END = 47,
        TROOP_PART = 48,
        SUER_BUFF = 49,
        GRADE = 50,
        INFANTRY = 51,
        CHARIOT = 52,
        ENGINE = 53,
        HIGH_RANKFIGHTER_EQUIP = 54,
        LOW_RANKFIGHTER_EQUIP = 55,
        COMMANDER_EQUIP = 56,
        IA_CHAR_PIECE = 57,
        IA_EQUIP_PIECE = 58,
        IA_CHAR_EVOLUTION = 59,
        IA_CHAR_GROWTH = 60,
        ITEM_EQUIP_PET = 61,
        ITEM_EQUIP_CROSS = 62,
        ITEM_PACKAGE = 63,
        ITEM_PACKAGE_RANDOM = 64,
        CHARACTER = 65,
        ITEM_TYPE1 = 66,
        PET_EQUIPMENT = 67,
        EQUIP = 68,
        OPTION = 69,
        CHARCOMPOSE = 70,
        UPGRADE_WEAPON = 71,
        UPGRADE_HEAD = 72,
        UPGRADE_BODY = 73,
        UPGRADE_FOOT = 74,
        UPGRADE_GLOVE = 75,
        UPGRADE_NECKLESS = 76,
        CHAR_SKILL = 77,
        ARTIFACT_SKILL_INDEX = 78,
        E_EVENT_PIECE = 79,
        E_CHAR_PIECE = 80,
        E_SOUL_PIECE = 81,
        E_PET_PIECE = 82,
        E_ARTIFACT_PIECE = 83,
        E_EVENT = 84,
        POS_PIECE = 85,
        ITEM_ING = 86,
        UI_SKIN = 87,
        EQUIP_EAR = 88,
        EQUIP_NECK = 89,
        EQUIP_RING = 90,
        _ITEM_RUNE = 91,
        ITEM_AREA_WEAPON = 92,
        ITEM_AREA_JEWELRY = 93,
        ITEM_AREA_ARMOR = 94,
        ITEM_AREA_BOOTS = 95,
        ITEM_AREA_CHARACTER_PIECE = 96,
        ITEM_AREA_EQUIP_PIECE = 97,
        ITEM_AREA_SELECT_ITEM = 98,
        ITEM_AREA_SELECT_BOX = 99,
        NATION_GENERAL = 100,
        CHARACTER_PIECE = 101,
        BUFF = 102,
        CHARACTER_BUFF_PART_LIMIT = 103,
        STORE = 104,
        GENERAL = 105,
        PET = 106,
        GEM = 107,
        E_ITEM_AREA_CHARACTER = 108,
    }

    public enum E_WEAPON_KIND
    {
        NORMAL      = 0,
        MELEE       = 1,
        RANGED      = 2,
        MAGIC       = 3,
        END         = 4,
        NONE        = 5,    // an item type of no weapon kind
    }

    public enum E_ARMOR_TYPE : byte
    {
        NORMAL      = 0,
        HELMET      = 1,
        ARMOR       = 2,
        SHOES       = 3,
        END         = 4
    }

    public enum E_SECONDEQUIP_TYPE : byte
    {
        SHIELD      = 1,
        BEAD        = 5,
        END         = 6
    }

    public enum E_ACCESSORY_TYPE : byte
    {
        NORMAL      = 0,
        NECKLACE    = 1,
        RING        = 2,
        END         = 3
    }

    public enum E_COSTUME_TYPE : byte
    {
        NORMAL      = 0,
        CAP         = 1,
        GARMENTS    = 2,
        END         = 3
    }

    public enum E_SUPPLY_FUNCTION
    {
        // 기본 Template
        SUPPLY_NORMAL                   = 0,
        /// <summary>
        /// Below 1000000 the values skip 7, 13, 14, 16, 17, 37 and 39, so casting one of those ints
        /// gives a function with no name.
        /// </summary>
        SUPPLY_MATERIAL                 = 1,
        SUPPLY_TELEPORT                 = 2,
        SUPPLY_TELEPORT_POS             = 3,
        SUPPLY_MOVE_ACCEL               = 4,
        SUPPLY_RECALL                   = 5,
        SUPPLY_REPAIR                   = 6,
        SUPPLY_GUILD_RECALL             = 8,
        SUPPLY_SHIELD                   = 9,
        SUPPLY_WORLD_RESOURCE_ACCEL     = 10,
        SUPPLY_BONUS_ATTACK_UNIT        = 11,
        SUPPLY_BUFF                     = 12,
        SUPPLY_SHIELD2 = 15,
        SUPPLY_WORLD_CHAT = 18,
        SUPPLY_BUILD_TIME_CUT = 19,
        SUPPLY_COLLECT_ACCEL = 20,
        SUPPLY_ADD_CHAR_EXP = 21,
        SUPPLY_INIT_GOONZU_SKILL = 22,
        SUPPLY_NICKNAME_CHANGE = 23,

        SUPPLY_VIP_EXP = 24,
        SUPPLY_VIP_BUFF = 25,
        SUPPLY_ALTAR_FREE = 26,
        SUPPLY_RECRUIT = 27,
        SUPPLY_ACTIONPOWER = 28,
        SUPPLY_GENERAL_EXP = 29,

        SUPPLY_TICKET = 30,
        SUPPLY_GOONZU_SKILL_POINT = 31,
        SUPPLY_CHAR_INIT_PREMIUM = 32,
        SUPPLY_SERVER_MOVE = 33,
        SUPPLY_GUILD_POINT = 34,
        SUPPLY_GUILD_TELEPORT = 35,
        SUPPLY_PVPSHOP_POINT = 36,
        SUPPLY_GUILDREWARD_POINT = 38,
        SUPPLY_GOLDREWARD_POINT = 40,
        SUPPLY_BUILDING_CHANGE = 41,    // 기지 건물 전체 교환권
        SUPPLY_HIDEOUT = 42,            // 은둔중
        SUPPLY_EVOLUTION_RESET = 43,    //진화 초기화

        //특수 바띠리가 있는 소모품은 여기부터
        SUPPLY_ADD_EXP_LORD             = 1000000,
        SUPPLY_ADD_EXP = 1000001,
        SUPPLY_ADD_EXP_GENERAL = 1000002,
        SUPPLY_USE_BUFF = 1000003,
        SUPPLY_REBIRTH = 1000004,
        SUPPLY_AUTO_BATTLE_COUNT = 1000005,
        SUPPLY_WORLDCHAT = 1000006,
        SUPPLY_PLUNDER_LIMITCOUNT_ADD = 1000007,
        SUPPLY_PLUNDERLIMITTIME = 1000008,
        SUPPLY_BF_REPEAT = 1000009,
        SUPPLY_SOLDIER_ADD = 1000010,
        SUPPLY_USE_ONLY_BUFF = 1000011,
        SUPPLY_MATERIAL_CHANGEITEM = 1000012,
        SUPPLY_GUILD_ACTIVE_POINT = 1000013,
        SUPPLY_DROPITEM_AUTO_GET = 1000014,
        SUPPLY_CHANGE_CHARNAME = 1000015,
        SUPPLY_GENERAL_RECRUIT = 1000016,
        SUPPLY_MONEY = 1000017,

        // 캐시슬롯
        SUPPLY_CASH_SLOT = 1000018,

        // 통합 활력 포인트
        SUPPLY_MILITARY_UNITY_POINT = 1000019,
        // 퀘스트 아이템
        SUPPLY_QUEST_ITEM = 1000020,

        SUPPLY_QUEST_ITEM_LETTER = 1000021,

        SUPPLY_QUEST_ACCEPT_ITEM = 1000022,
        // Names the callers use beside the ones above; each a value of its own.
        SPEED_UP_TIME = 1000023,
        VALUE_CHECK_28 = 1000024,
        SOLDIER_SUPPLY_EXP = 1000025,
        SOLDIER_SUPPLY_EXP_ENDTIME = 1000026,
        SOLDIER_SUPPLY_BREAKLIMIT = 1000027,
        SOLDIER_CALL_SOLKIND = 1000028,
        SOLDIER_CALL_SOLKIND_ENDTIME = 1000029,
        EXP = 1000030,
        FIELDTRAINING_TIME_REDUCE = 1000031,
        BUILDING_TIME_REDUCE = 1000032,
        ENERGY_PLUS = 1000033,
        CHARGE_ALTAR = 1000034,
        GOONZU_SKILL_RESET = 1000035,
        ADD_REINFORCE_POINT = 1000036,
        RESET_REINFORCE_POINT = 1000037,
        ACCOUNT_SERVER_CHANGE_CASH_ITEM = 1000038,
        ENCHANT_SOCKET_MAX_LEVEL_UP01 = 1000039,
        ENCHANT_BUFF_MAX_LEVEL_UP01 = 1000040,
        ENCHANT_UPGRADE_RATE01_PLUS = 1000041,
        HUD_TIME_REDUCE = 1000042,
        HUD_LIFE_RECOVERY = 1000043,
        HUD_INTERIOR_FACILITY_DECREASE = 1000044,
        EVENT_ITEM = 1000045,
        DEF_ZERO_SEAL = 1000046,
        STAGE_REARRANGE = 1000047,
        STAGE_TIME_ADD = 1000048,
        INTERSTIT = 1000049,
        FIXATION_TARGETSWITCH = 1000050,
        FIXATION_KILLPOINT = 1000051,
        FIXATION_KILLCOUNT = 1000052,
        FIXATION_INFLUENCEPOINT = 1000053,
        FIXATION_GETINFLUENCEPOINT = 1000054,
        CHOOSE_HORSETOOL = 1000055,
        NEXT_AUTOBATTLE_USABLE = 1000056,
        DEVELOPMENT_COMBINE_BUFF = 1000057,
        SKILL_COOLTIME_RESET = 1000058,
        WAREHOUSE_EXPAND = 1000059,
        CONNECTED_TIME_RESET = 1000060,
        SKILL_RESET_ITEM = 1000061,
        CHANGE_QUALIFICATION_LEVEL = 1000062,
        UNITY_POINT_GET = 1000063,
        ABILITY_RESET = 1000064,
        CHANGE_CLASS = 1000065,
        CHANGE_RACE = 1000066,
        NAME_CHANGE_ITEM = 1000067,
        EMBLEM_CHANGE_ITEM = 1000068,
        CHANGE_STATUS_ITEM = 1000069,
        DIVINEREALM_RECOVER = 1000070,
        DIVINEREALM_COOLTIME_REDUCE = 1000071,
        DIVINEREALM_UNLOCK_HUD = 1000072,
        RECRUIT = 1000073,
        OPENING_UP = 1000074,
        SKILL_INIT_ITEM = 1000075,
        DROPITEM_GETUP = 1000076,
        DROPITEM_RAREUP = 1000077,
        DROPITEM_EVENTRAREUP = 1000078,
        USE_EVOLUTION_RESOUCE_961 = 1000079,
        PREMIUM_AUTOMATIC_REPULSE = 1000080,
        STAMINA = 1000081,
    }

    public enum E_SEAL_TYPE
    {
        SEAL_BOX = 1,
        SEAL_RIDE = 2,
        // Names the callers use beside the ones above; each a value of its own.
        SEAL_ACCOUNT = 3,
        SEAL_CHARACTER = 4,
    }

    /// <summary>
    /// 장비 아이템 타입
    /// </summary>
    public enum E_ITEM_EQUIP
    {
        /// <summary>
        /// GetEquipmentPos returns this for any area outside the four wearable blocks.
        /// </summary>
        INVALID         = -1,
        EQUIP_WEAPON    = 0,        //무기
        EQUIP_ARMOR     = 1,        //갑옷
        EQUIP_RIDE      = 2,        //탈것
        EQUIP_TREASURE  = 3,        //보물
        /// <summary>
        /// Count of the real slots, 0 to 3. GetPosType, GetEquipmentPos and Is_Equip_PosItem handle
        /// only those four, so SHOES, AP and DP map to bag 0 and never match an item.
        /// </summary>
        EQUIP_ITEM_MAX  = 4,        //최대 치
        // A name the callers use beside the ones above; a value of its own.
        SHOES           = 5,
        AP              = 6,        // the tutorial general window's first treasure slot
        DP              = 7,        // and its second
    }

    public enum E_BOX_TYPE : byte
    {
        NORMAL      = 0,
        RANDOM      = 1,
        SELECT      = 2,
        ALL         = 3,
        END         = 4,
        // Names the callers use beside the ones above; each a value of its own.
        Item_1 = 5,
        Item_2 = 6,
        NO_RANDOM = 7,
        OPEN_BOX = 8,
    }

    public enum E_ENABLE_SLOT_TYPE
    {
        NO_ENABLE       = 0,
        ENABLE          = 1,
        ENABLE_SLOT     = 2,
    }

    public enum E_TRADE_TYPE
    {
        NO_TRADE        = 0,
        TRADE           = 1,
        INTIMACY        = 2,    //친밀도 오픈으로 인한 교환소에서 안보여짐
    }

    public enum ITEM_SORT
    {
        GRADE_DESC = 0,
        GRADE_ASC = 1,
        FIRST_GRADE = 2,
        SECOND_GRADE = 3,
        THIRD_GRADE = 4,
        FORTH_GRADE = 5,
        FIFTH_GRADE = 6,
        COUNT = 7
    }

    public enum E_OPTION
    {
        /// <summary>
        /// Each value copies its ITEMOPTION counterpart from 0 to 6, so the two enums convert into
        /// each other for these seven. END implicitly becomes 7, the same number as
        /// ITEMOPTION.MAXDMG.
        /// </summary>
        DAMAGE = (int)ITEMOPTION.DMG,                 //데미지
        DEFENSE = (int)ITEMOPTION.DEF,                //방어력
        MAGIC_DEFENSE = (int)ITEMOPTION.MAGDEF,       //마법방어력
        CRITICAL = (int)ITEMOPTION.CRIT,              //치명타
        REPETLY = (int)ITEMOPTION.MULTI_HIT,          //연타
        HITRATE = (int)ITEMOPTION.HIT,                //명중률
        EVASION = (int)ITEMOPTION.DOOGE,              //회피율
        END
    }

    public enum ITEMOPTION
    {
        DMG = 0,                                        // 데미지
        DEF,                                            // 방어력
        MAGDEF,                                         // 마법방어력
        CRIT,                                           // 치명타
        MULTI_HIT,                                      // 연타
        HIT,                                            // 명중
        DOOGE,                                          // 회피
        MAXDMG,                                         // 최대데미지
        MINDMG,                                         // 최소데미지
        FORCE,                                          // 무력
        INT,                                            // 지력
        LEADERSHIP,                                     // 통솔력
        /// <summary>
        /// Implicitly 12, the count of the options DMG (0) through LEADERSHIP (11).
        /// </summary>
        MAX
    }

    /// <summary>
    /// The stat an item option raises (its text names it).
    /// </summary>
    public enum E_ITEM_OPTION
    {
        STR = 0,
        DEX = 1,
        INT = 2,
    }

    public enum E_PIECEITEM_TYPE
    {
        TICKETPIECE = 0,
        WEAPONPIECE = 1,
        GENERALPIECE = 2,
        SUPPLYPIECE = 3,
    }

    public enum E_TEMP_ITEM_ID : long
    {
        /// <summary>
        /// TEMP is long.MinValue and TRANSFORM_WEAPON_EMBLEM the next value up. Since GameItem
        /// identity is m_lID alone, any two items given the same one of these ids compare equal.
        /// </summary>
        TEMP = long.MinValue,
        // The id of the display item of a transformation's weapon emblem, which has no options
        // to show (Protocol_Tooltip).
        TRANSFORM_WEAPON_EMBLEM = long.MinValue + 1,
    }
    #endregion
    /// <summary>
    /// Pairs an item unique with a count. Being a struct, it is copied on assignment and when
    /// passed.
    /// </summary>
    public struct Add_Item
    {
        public long m_lItemUnique;
        public int m_nItemNum;
    }

    public static Plugin_Item.E_ITEM_AREA Get_Item_Area(long a_lUnique)
    {
        // Subtracting 1 first puts the last unique of a block inside that block: 100000 gives
        // 99999 / 100000 = 0 (WEAPON) and 100001 gives 1 (ARMOR). Integer division truncates
        // toward zero, so unique 0 also lands in area 0.
        return (Plugin_Item.E_ITEM_AREA)((a_lUnique - 1) / N_ITEM_AREA);
    }

    public static bool Is_Weapon(long a_lUnique)
    {
        // Is_Weapon through Is_Quest each test a single block. For example, Is_Armor(150000)
        // computes 149999 / 100000 = 1, ARMOR, and returns true.
        if (Get_Item_Area(a_lUnique) == E_ITEM_AREA.WEAPON)
        {
            return true;
        }

        return false;
    }

    public static bool Is_Armor(long a_lUnique)
    {
        if (Get_Item_Area(a_lUnique) == E_ITEM_AREA.ARMOR)
        {
            return true;
        }

        return false;
    }

    public static bool Is_Accessory(long a_lUnique)
    {
        if (Get_Item_Area(a_lUnique) == E_ITEM_AREA.ACCESSORY)
        {
            return true;
        }

        return false;
    }

	public static bool Is_Ride(long a_lUnique)
    {
        if (Get_Item_Area(a_lUnique) == E_ITEM_AREA.RIDE)
        {
            return true;
        }

        return false;
	}

    public static bool Is_Material(long a_lUnique)
    {
        if (Get_Item_Area(a_lUnique) == E_ITEM_AREA.MATERIAL)
        {
            return true;
        }

        return false;
    }

    public static bool Is_Supply(long a_lUnique)
    {
        if( Get_Item_Area( a_lUnique ) == E_ITEM_AREA.SUPPLY )
        {
            return true;
        }

        return false;
    }

    public static bool Is_Treasure(long a_lUnique)
    {
        if (Get_Item_Area(a_lUnique) == E_ITEM_AREA.TREASURE)
        {
            return true;
        }

        return false;
    }

    public static bool Is_Box(long a_lUnique)
    {
        if (Get_Item_Area(a_lUnique) == E_ITEM_AREA.BOX)
        {
            return true;
        }

        return false;
    }

    public static bool Is_Quest(long a_lUnique)
    {
        if (Get_Item_Area(a_lUnique) == E_ITEM_AREA.QUEST)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// 조각 아이템인지 체크
    /// </summary>
    /// <param name="a_lUnique"></param>
    /// <returns></returns>
    public static bool Is_PieceItem(long a_lUnique)
    {
        // Both piece blocks count: area 11 (uniques 1100001 to 1200000) and area 20 (2000001 to
        // 2100000).
        switch (Get_Item_Area(a_lUnique))
        {
            case E_ITEM_AREA.PIECE: return true;
            case E_ITEM_AREA.GENERALPIECE: return true;
        }

        return false;
    }

    /// <summary>
    /// 별 표시해줘할 아이템인지 검사
    /// </summary>
    /// <param name="a_lUnique"></param>
    /// <returns></returns>
    public static bool Is_NeedDrawStar(long a_lUnique)
    {
        // Stars go on the equipment, costume and treasure blocks and on both piece blocks.
        // Material, supply, box and quest uniques and unnamed blocks return false.
        switch (Get_Item_Area(a_lUnique))
        {
            case E_ITEM_AREA.WEAPON:
            case E_ITEM_AREA.ARMOR:
            case E_ITEM_AREA.SECOND_EQUIP:
            case E_ITEM_AREA.ACCESSORY:
            case E_ITEM_AREA.RIDE:
            case E_ITEM_AREA.COSTUME:
            case E_ITEM_AREA.TREASURE:
            case E_ITEM_AREA.PIECE:
            case E_ITEM_AREA.GENERALPIECE:
                return true;
        }
        return false;
    }

    public static byte GetPosType(long a_lUnique)
    {
        // The exact uniques are checked before the area because their blocks would send them
        // elsewhere. For instance, 600001 falls in area 6 (MATERIAL) and 700001 in area 7
        // (SUPPLY), and both of those map to INVEN_NORMAL.
        if (a_lUnique == 600001)
            return (byte)E_ITEM_POSTYPE.INVEN_RICE;

        if (a_lUnique == 600011)
            return (byte)E_ITEM_POSTYPE.INVEN_WOOD;

        if (a_lUnique == 600021)
            return (byte)E_ITEM_POSTYPE.INVEN_COPPER;

        if (a_lUnique == 600031)
            return (byte)E_ITEM_POSTYPE.INVEN_IRON;

        if (a_lUnique == 700001)
            return (byte)E_ITEM_POSTYPE.INVEN_GOLD;

        if (a_lUnique == 700072)
            return (byte)E_ITEM_POSTYPE.INVEN_DRAGONBALL;

        if (a_lUnique == 700904)
            return (byte)E_ITEM_POSTYPE.ITEM_MOOHONSTONE_WI;

        if (a_lUnique == 700905)
            return (byte)E_ITEM_POSTYPE.ITEM_MOOHONSTONE_CHOK;

        if (a_lUnique == 700906)
            return (byte)E_ITEM_POSTYPE.ITEM_MOOHONSTONE_O;

        if (a_lUnique == 700907)
            return (byte)E_ITEM_POSTYPE.ITEM_MOOHONSTONE_OTHERS;

        // Any other unique takes the bag of its area through the overload below.
        Plugin_Item.E_ITEM_AREA eItemArea = Get_Item_Area(a_lUnique);

		return GetPosType(eItemArea);
    }

    public static byte GetPosType(Plugin_Item.E_ITEM_AREA a_eItemArea)
    {
        // WEAPON, ARMOR, RIDE and TREASURE go to INVEN_EQUIPPED, and MATERIAL, SUPPLY, BOX and
        // QUEST go to INVEN_NORMAL. The piece blocks go to INVEN_PIECE. SECOND_EQUIP, ACCESSORY,
        // COSTUME and unnamed areas return 0, INVEN_ALL.
        switch (a_eItemArea)
        {
            case Plugin_Item.E_ITEM_AREA.WEAPON:
            case Plugin_Item.E_ITEM_AREA.ARMOR:
            case Plugin_Item.E_ITEM_AREA.RIDE:
            case Plugin_Item.E_ITEM_AREA.TREASURE:
                return (byte)Plugin_Item.E_ITEM_POSTYPE.INVEN_EQUIPPED;

            case Plugin_Item.E_ITEM_AREA.MATERIAL:
            case Plugin_Item.E_ITEM_AREA.SUPPLY:
            case Plugin_Item.E_ITEM_AREA.BOX:
            case Plugin_Item.E_ITEM_AREA.QUEST:
                return (byte)Plugin_Item.E_ITEM_POSTYPE.INVEN_NORMAL;

            case Plugin_Item.E_ITEM_AREA.PIECE:
            case Plugin_Item.E_ITEM_AREA.GENERALPIECE:
                return (byte)Plugin_Item.E_ITEM_POSTYPE.INVEN_PIECE;
        }
		return 0;
    }

    public static byte GetPosType(Plugin_Item.E_ITEM_EQUIP a_eEquip)
    {
        // Each of the four real equipment slots maps to INVEN_EQUIPPED. Every other E_ITEM_EQUIP
        // value returns 0.
        switch (a_eEquip)
        {
            case Plugin_Item.E_ITEM_EQUIP.EQUIP_WEAPON:
            case Plugin_Item.E_ITEM_EQUIP.EQUIP_ARMOR:
            case Plugin_Item.E_ITEM_EQUIP.EQUIP_RIDE:
            case Plugin_Item.E_ITEM_EQUIP.EQUIP_TREASURE:
                return (byte)Plugin_Item.E_ITEM_POSTYPE.INVEN_EQUIPPED;
        }
        return 0;
    }

    public static Plugin_Item.E_ITEM_EQUIP GetEquipmentPos(long a_lItemUnique)
    {
        // Maps the four wearable blocks to their slot. ACCESSORY, which Is_EquipItem treats as
        // equipment, has no slot here and gives INVALID, as do all other areas.
        switch (Get_Item_Area(a_lItemUnique))
        {
            case E_ITEM_AREA.WEAPON:    return E_ITEM_EQUIP.EQUIP_WEAPON;
            case E_ITEM_AREA.ARMOR:     return E_ITEM_EQUIP.EQUIP_ARMOR;
            case E_ITEM_AREA.RIDE:      return E_ITEM_EQUIP.EQUIP_RIDE;
            case E_ITEM_AREA.TREASURE:  return E_ITEM_EQUIP.EQUIP_TREASURE;
        }
        return Plugin_Item.E_ITEM_EQUIP.INVALID;
    }

    public static bool Is_Durability(long a_lUnique)
    {
        E_ITEM_AREA eItemArea = Get_Item_Area(a_lUnique);   // 아이템 구분 Index

        // Durability applies to WEAPON, ARMOR, SECOND_EQUIP, ACCESSORY and TREASURE. Unlike
        // Is_EquipItem, this test leaves out RIDE and takes in SECOND_EQUIP.
        switch(eItemArea)
        {
            case E_ITEM_AREA.WEAPON:
            case E_ITEM_AREA.ARMOR:
            case E_ITEM_AREA.SECOND_EQUIP:
            case E_ITEM_AREA.ACCESSORY:
            case E_ITEM_AREA.TREASURE:
                return true;
        }
        return false;
    }

    public static bool Is_Stack(long a_lUnique)
    {
        // Anything that is not equipment stacks, including SECOND_EQUIP, COSTUME and uniques in
        // unnamed blocks.
        if (!Is_EquipItem(a_lUnique))
            return true;

        return false;
    }

    /// <summary>
    /// 스택이 되는 아이템이라면
    /// </summary>
    public static int Get_Stack_Max_Num(long a_lUnique)
    {
        // A weapon unique therefore returns 1, and a material unique returns N_STACK_COUNT.
        if (Is_Stack(a_lUnique))
        {
            return N_STACK_COUNT;
        }
        return 1;
    }

    public static bool Is_EquipItem(long a_lUnique)
    {
        E_ITEM_AREA eItemArea = Get_Item_Area(a_lUnique);

        switch (eItemArea)
        {
            case E_ITEM_AREA.WEAPON:
            case E_ITEM_AREA.ARMOR:
            case E_ITEM_AREA.ACCESSORY:
            case E_ITEM_AREA.RIDE:
            case E_ITEM_AREA.TREASURE:
                return true;
        }

        return false;
    }

    public static bool Is_Delete(long a_lUnique)
    {
        // Only quest items can be refused. A quest unique is deletable only when
        // Item_Total_Manager's Is_Drop_Quest returns true for it; every other unique returns true
        // without asking the manager.
        if(Is_Quest(a_lUnique))
        {
            if (!Item_Total_Manager.Get_Instance().Is_Drop_Quest(a_lUnique))
                return false;
        }

        return true;
    }

    public static bool Is_Equip_PosItem(long a_lItemUnique, E_ITEM_EQUIP a_eEquipPos)
    {
        // True only when the slot is one of the four real slots and the unique's block matches it.
        // INVALID, EQUIP_ITEM_MAX, SHOES, AP and DP always give false.
        switch (a_eEquipPos)
        {
            case E_ITEM_EQUIP.EQUIP_WEAPON:
                if (Plugin_Item.Get_Item_Area(a_lItemUnique) == E_ITEM_AREA.WEAPON)
                    return true;
                break;
            case E_ITEM_EQUIP.EQUIP_ARMOR:
                if (Plugin_Item.Get_Item_Area(a_lItemUnique) == E_ITEM_AREA.ARMOR)
                    return true;
                break;
            case E_ITEM_EQUIP.EQUIP_RIDE:
                if (Plugin_Item.Get_Item_Area(a_lItemUnique) == E_ITEM_AREA.RIDE)
                    return true;
                break;
            case E_ITEM_EQUIP.EQUIP_TREASURE:
                if (Plugin_Item.Get_Item_Area(a_lItemUnique) == E_ITEM_AREA.TREASURE)
                    return true;
                break;
        }

        return false;
    }

    public static string Get_Durability_Code(int a_nDurability, string a_strNormatCode)
    {
        // Fills in the class's default progress and disable codes for callers that supply only the
        // normal one.
        return Get_Durability_Code(a_nDurability, a_strNormatCode, STR_DURABILITY_PROGRESS, STR_DURABILITY_DISABLE);
    }

    public static string Get_Durability_Code(int a_nDurability, string a_strNormatCode, string a_strProgressCode, string a_strDisableCode)
    {
        // Normal is tested first, then disable, with progress as the remainder. Durability 21 or
        // more gives the normal code, 20 down to 1 gives progress, and 0 or -5 gives disable.
        return (a_nDurability >= N_DURABILITY_NORMAL) ? a_strNormatCode :
               (a_nDurability <= N_DURABILITY_DISABLE) ? a_strDisableCode : a_strProgressCode;
    }

    public static long Get_Drangon_Ball_Unique()
    {
        long lDragonBallUnique = 0;
        // Korea uses one unique on every platform. Japan splits by platform. Any other country,
        // and Japan on a platform that is neither Android nor iPhone, leaves 0.
        switch (NrGlobalReference.Instance.CURRENT_COUNTRY_CODE)
        {
            case NrGlobalReference.eCOUNTRY_CODE.eKOREA :
                lDragonBallUnique = 700072;
                break;
            case NrGlobalReference.eCOUNTRY_CODE.eJAPAN :
                if (TsPlatform.IsAndroid)
                    lDragonBallUnique = 700072;
                else if (TsPlatform.IsIPhone)
                    lDragonBallUnique = 800000;
                break;
        }

        return lDragonBallUnique;
    }

    public static bool Is_Drangon_Ball_Unique(long a_lUnique)
    {
        // When Get_Drangon_Ball_Unique returns 0, only a unique of 0 compares equal.
        if (Get_Drangon_Ball_Unique() == a_lUnique)
            return true;

        return false;
    }

    public static string Get_Weapon_Type(long a_lItemUnique)
    {
        // The item manager supplies the text per unique, so two weapons can show different type
        // texts.
        return Item_Total_Manager.Get_Instance().GetItemType(a_lItemUnique);
    }

    public static string Get_Type(long a_lItemUnique)
    {
        Plugin_Item.E_ITEM_AREA eArea = Get_Item_Area(a_lItemUnique);

        // Weapons go through Get_Weapon_Type and the other named areas read a fixed interface text
        // by code. COSTUME, PIECE, GENERALPIECE and unnamed areas give an empty string.
        switch (eArea)
        {
            case Plugin_Item.E_ITEM_AREA.WEAPON:    return Get_Weapon_Type(a_lItemUnique);
            case Plugin_Item.E_ITEM_AREA.ARMOR:     return NrTSingleton<TableText>.Instance.GetTextByInterface("757");
            case Plugin_Item.E_ITEM_AREA.SECOND_EQUIP: return NrTSingleton<TableText>.Instance.GetTextByInterface("187");
            case Plugin_Item.E_ITEM_AREA.ACCESSORY: return NrTSingleton<TableText>.Instance.GetTextByInterface("758");
            case Plugin_Item.E_ITEM_AREA.RIDE:      return NrTSingleton<TableText>.Instance.GetTextByInterface("197");
            case Plugin_Item.E_ITEM_AREA.COSTUME:   return string.Empty;
            case Plugin_Item.E_ITEM_AREA.MATERIAL:  return NrTSingleton<TableText>.Instance.GetTextByInterface("191");
            case Plugin_Item.E_ITEM_AREA.SUPPLY:    return NrTSingleton<TableText>.Instance.GetTextByInterface("192");
            case Plugin_Item.E_ITEM_AREA.TREASURE:  return NrTSingleton<TableText>.Instance.GetTextByInterface("3058");
            case Plugin_Item.E_ITEM_AREA.BOX:       return NrTSingleton<TableText>.Instance.GetTextByInterface("193");
            case Plugin_Item.E_ITEM_AREA.QUEST:     return NrTSingleton<TableText>.Instance.GetTextByInterface("190");
        }

        return string.Empty;
    }

    // 장수 별 UI코드 찾기
    public static UIBaseInfoLoder GetGeneralStar(int generalGradeIndex, int generalGrade)
    {
        UIBaseInfoLoder returnData;

        // The units digit of the grade is how many slots are lit. For grade 15, slots 0 to 4 take
        // the image for SILVER and slot 5 onward takes the background image for key -1.
        if (generalGradeIndex < GetGeneralUnitsDigit(generalGrade)) // 해당 칸 마다 별 계산
        {
            int nAbility = (int)GetGeneralAbility(generalGrade);
            returnData = GetTexture_Ability(nAbility);
        }
        else
        {
            returnData = GetTexture_Ability(-1);
        }

        return returnData;
    }

    public static string GetGeneralStarKey(int generalGradeIndex, int generalGrade)
    {
        string returnData;

        // Same choice as GetGeneralStar, but it returns the texture key without resolving it to an
        // image.
        if (generalGradeIndex < GetGeneralUnitsDigit(generalGrade)) // 해당 칸 마다 별 계산
        {
            int nAbility = (int)GetGeneralAbility(generalGrade);
            returnData = GetTextureKey_Ability(nAbility);
        }
        else
        {
            returnData = GetTextureKey_Ability(-1);
        }

        return returnData;
    }

    public static int GetGeneralUnitsDigit(int grade)
    {
        // C#'s % keeps the sign of the dividend, so a negative grade gives zero or a negative
        // digit and no slot is lit. Grades 10, 20 and 30 also light none.
        return (grade % 10);
    }

    public static string GetTextureKey_Ability(int _ability)
    {
        // Only 0 to 3 have star keys; any other value, -1 included, gives the background key.
        // Callers pass an eGeneralAbility cast to int, so which case a grade reaches follows that
        // enum's numeric values.
        switch (_ability)
        {
            case 0:
                return "Win_I_StarBronze";
            case 1:
                return "Win_I_StarSilver";
            case 2:
                return "Win_I_Star";
            case 3:
                return "Win_I_Star2";
            default:
                return "Win_I_StarBG";
        }
    }

    public static UIBaseInfoLoder GetTexture_Ability(int _ability)
    {
        // Resolves the key through the UI image dictionary, so GetGeneralStar and
        // GetGeneralStarKey always agree on the image chosen.
        string UIKey = GetTextureKey_Ability(_ability);
        return NrTSingleton<UnityForms.UIImageInfoManager>.Instance.FindUIImageDictionary(UIKey);
    }

    public static Protocol.Plugin.Define.eGeneralAbility GetGeneralAbility(int grade)
    {
        // Any grade of 10 or less is BRONZE, including 0 and negatives. The ranges that follow are
        // 11 to 20 SILVER, 21 to 30 GOLD and 31 to 39 DRAGONGOD; grade 25 is therefore GOLD and
        // grade 40 or more is NONE.
        if (grade <= 10)
            return Protocol.Plugin.Define.eGeneralAbility.BRONZE;

        // N_AUTO_BUY_GRADE_COUNT and N_DURABILITY_NORMAL serve here only as the numbers 11 and 21.
        // Changing either constant also moves these grade bounds.
        if (N_AUTO_BUY_GRADE_COUNT <= grade && grade <= 20)
            return Protocol.Plugin.Define.eGeneralAbility.SILVER;

        if (N_DURABILITY_NORMAL <= grade && grade <= 30)
            return Protocol.Plugin.Define.eGeneralAbility.GOLD;

        if (31 <= grade && grade <= 39)
            return Protocol.Plugin.Define.eGeneralAbility.DRAGONGOD;

        return Protocol.Plugin.Define.eGeneralAbility.NONE;
    }

}
