/*
 * Declares game-server message payloads as plain classes with public fields, grouped by name
 * suffix into REQ, ACK and NFY messages. The classes have no behaviour beyond constructors.
 * Several constructors fill fixed-length arrays of Protocol.Plugin.Define types with new
 * instances, so no element is null once an object is created. Count fields such as HideoutCount or
 * Count sit beside these arrays but never resize them, so each array keeps its full length
 * whatever its count holds.
 */
using Protocol.Plugin;

namespace PROTOCOL.GAME
{
    public class GS_GUILD_FLAG_SET_ACK
    {
        public int result;
        /// <summary>
        /// Creating info at construction means a new ack never carries a null info, and its fields
        /// can be set directly.
        /// </summary>
        public Protocol.Plugin.Define.GUILD_FLAG_INFO info = new Protocol.Plugin.Define.GUILD_FLAG_INFO();
    }

    public class GS_GUILD_FLAGCHANGE_NFY
    {
        public Protocol.Plugin.Define.GUILD_FLAG_INFO info = new Protocol.Plugin.Define.GUILD_FLAG_INFO();
    }

    public class GS_GUILD_FLAGBUY_NFY
    {
        public long guildID;
        public int IDX;
        public long i64GuildFund_Update;
    }

    public class GS_GUILD_LOGIN_FLAG_NFY
    {
        public Protocol.Plugin.Define.GUILD_FLAG_INFO info = new Protocol.Plugin.Define.GUILD_FLAG_INFO();
    }

    public class GS_GUILD_LOGIN_FLAG_BUYINFO_NFY
    {
        public int count;
    }

    public class GS_GMCOMMAND_RECALLRESOURCE_NFY
    {
        public int remain_count;
        public int total_count;
    }

    public class GS_DEBT_AGREE_CHK_NFY
    {
        public int cnt;
    }

    public class GS_DEBT_AGREE_REQ
    {
        public long debtID;
        public int agree;
        public long itemKind;
        public int itemNum;
    }

    public class GS_DEBT_AGREE_ACK
    {
        public long debtID;
    }

    /// <summary>
    /// This class has no fields, so the message carries no payload and only its type tells it apart
    /// from the others.
    /// </summary>
    public class GS_GUILD_TELEPORT_CAN_AVAILABLE_REQ
    {
    }

    public class GS_GUILD_TELEPORT_CAN_AVAILABLE_ACK
    {
        public int result;
        public int posX;
        public int posY;
    }

    public class GS_GUILD_TELEPORT_NFY
    {
    }

    public class GS_FIRST_ACTING_GENERAL_GET_NFY
    {
        public int cnt;
    }

    public class GS_FIRST_ACTING_GENERAL_SET_NFY
    {
        public long buildingID;
        public long generalID;
        public long generalID2;
    }

    public class GS_CHECK_ITEM_REMAIN_TIME_NFY
    {
    }

    public class GS_UPDATE_SOLDIER_LIST_NFY
    {
    }

    public class GS_GENERAL_RECRUIT_SPEECH_NFY
    {
        public long charID;
        public int generalKind;
        public long generalGrade;
        public int type;
        /// <summary>
        /// The array always holds 21 chars, and any it doesn't write stay '\0'; a 5-char name
        /// written from index 0 leaves 16 '\0' entries.
        /// </summary>
        public char[] charName = new char[21];
    }

    public class GS_LOGOUT_USER_NFY
    {
        public long charID;
    }

    public class GS_ITEM_REMOVE_NFY
    {
        public int function;
        public int itemNum;
    }

    public class GS_NPC_PROTECTTIME_TYPE_SET_NFY
    {
        public long protectTime;
        public int type1;
        public int type2;
    }

    public class GS_NPC_EVENTTIME_SET_NFY
    {
        public long eventEndTime;
        public long reignEndTime;
    }

    public class GS_NPCSCORE_REQ
    {
        public int npcGuildID;
    }

    public class GS_NPCSCORE_ACK
    {
        public int npcGuildID;
        public int count;
        public int myRank;
        public long remainRefreshTime;
    }

    public class GS_ALLYBATTLE_GATHER_MINUTE_VALUE_NFY
    {
        public int minute_min;
        public int minute_max;
    }

    #region 히든 던전

    public class CS2C_WORLD_HIDEOUT_INFO_NFY
    {
        public int ResultCode;
        public int State;
        public long HideoutId;
        public long HideoutUnique;
        public int PosX;
        public int PosY;
        public int RemainedHp;
        public long ExpireTime;
        public byte IsProtectShield;
        public byte OpenType;
        public long CharId;
    }

    public class C2CS_WORLD_HIDEOUT_MONSTER_INFO_REQ
    {
        public long HideoutId;
    }

    public class CS2C_WORLD_HIDEOUT_MONSTER_INFO_ACK
    {
        public long HideoutId;
        public long HideoutUnique;
        public int RemainedHp;
        public byte OpenType;
        /// <summary>
        /// Both this array and EnemySoldiersCount have 4 elements that start at 0, so any entry
        /// that isn't written reads as 0.
        /// </summary>
        public int[] EnemySoldiersKind = new int[4];
        public int[] EnemySoldiersCount = new int[4];
    }

    public class GS2C_LOAD_MY_HIDEOUT_INFO_NFY
    {
        public int HideoutCount;
        /// <summary>
        /// This creates 3 null slots; the constructor below fills them.
        /// </summary>
        public Protocol.Plugin.Define.MY_HIDEOUT[] MyHideouts = new Protocol.Plugin.Define.MY_HIDEOUT[3];
        
        public GS2C_LOAD_MY_HIDEOUT_INFO_NFY()
        {
            // The bound 3 repeats the array length above. If it is raised without the array, the
            // loop throws IndexOutOfRangeException. If the array grows without it, the extra slots
            // stay null.
            for (int i = 0; i < 3; i++)
            {
                MyHideouts[i] = new Protocol.Plugin.Define.MY_HIDEOUT();
            }
        } 
    }

    public class C2GS_WOLRD_HIDEOUT_OPEN_TYPE_SET_REQ
    {
        public long HideoutId;
        public byte OpenType;
    }

    public class C2GS_GUILD_HIDEOUT_LIST_GET_REQ
    {
    }

    public class GS2C_GUILD_HIDEOUT_LIST_GET_ACK
    {
        public int HideoutCount;
        /// <summary>
        /// All 150 instances exist whatever HideoutCount says: with HideoutCount 2, 148 default
        /// entries are still present.
        /// </summary>
        public Protocol.Plugin.Define.GUILD_HIDEOUT[] HideoutList = new Protocol.Plugin.Define.GUILD_HIDEOUT[150];

        public GS2C_GUILD_HIDEOUT_LIST_GET_ACK()
        {
            // The literal 150 must match the array size above, just as the 3 must match in the
            // hideout constructor.
            for (int i = 0; i < 150; ++i)
            {
                HideoutList[i] = new Protocol.Plugin.Define.GUILD_HIDEOUT();
            }
        }
    }

    #endregion

    #region 노블레스 상점

    public class C2GS_ITEM_EXCHANGE_LIST_GET_REQ
    {
        public int TabType;
        public int ListItemCount;
        public int ListStartIndex;
    }

    public class GS2C_ITEM_EXCHANGE_LIST_GET_ACK
    {
        public int ResultCode;
        public int ListStartIndex;
        public int ListItemCount;
        /// <summary>
        /// GoodsIdxs, ExpireTimes and RemainedItemsCount each hold 20 elements that start at 0;
        /// ListItemCount doesn't shorten them.
        /// </summary>
        public long[] GoodsIdxs = new long[20];
        public long[] ExpireTimes = new long[20];
        public int[] RemainedItemsCount = new int[20];
    }

    //노블레스 상점 아이템 구매
    public class C2GS_ITEM_EXCHANGE_REQ
    {
        public long GoodsIdx;
    }

    public class GS2C_ITEM_EXCHANGE_ACK
    {
        public int ResultCode;
        public long GoodsIdx;
        public int StockCount;
    }

    public class C2GS_ENTHRONE_OCCUPANCY_RANK_LIST_GET_REQ
    {
        public int BuildingKind;
    }

    public class GS2C_ENTHRONE_OCCUPANCY_RANK_LIST_GET_ACK
    {
        public int Count;
        /// <summary>
        /// The five rank slots start null, and the constructor fills them.
        /// </summary>
        public Protocol.Plugin.Define.RANK_ENTHRONE_OCCUPANCY[] rank = new Protocol.Plugin.Define.RANK_ENTHRONE_OCCUPANCY[5];
        public GS2C_ENTHRONE_OCCUPANCY_RANK_LIST_GET_ACK() { 
            // The loop has no braces, so only the assignment repeats; the bound 5 must equal the
            // array length.
            for(int i=0; i<5; ++i)
                rank[i] = new Protocol.Plugin.Define.RANK_ENTHRONE_OCCUPANCY();
        }
    }
    #endregion

    // Npc Guild Score
    public class GS_NPC_GUILD_DEFAULT_INFO_REQ
    {
    }

    public class GS_NPC_GUILD_DEFAULT_INFO_ACK
    {
        public int count;
    }

    public class GS_NPC_GUILD_PERSONAL_INFO_REQ
    {
        public int npcGuildID;
        public long charID;
    }

    public class GS_NPC_GUILD_PERSONAL_INFO_ACK
    {
        /// <summary>
        /// A new object starts with onConquer false until it is set.
        /// </summary>
        public bool onConquer;
        public int npcGuildID;
        public long score;
        /// <summary>
        /// The three name arrays are fixed at 21, 4 and 11 chars, and unwritten positions hold
        /// '\0'.
        /// </summary>
        public char[] szCharName = new char[21];
        public char[] guildSubName = new char[4];
        public char[] szGuildName = new char[11];
    }

    #region 장수 픽업 가챠
    public class GS_GENERAL_PICKUP_GACHA_LIST_GET_REQ
    {
    }

    public class GS_GENERAL_PICKUP_GACHA_LIST_GET_ACK
    {
        public int i32Result;
        /// <summary>
        /// All 50 entries exist from construction, whatever i32Result holds.
        /// </summary>
        public Protocol.Plugin.Define.PICKUP_GACHA_INFO[] kArrPickupGachaInfo = new Protocol.Plugin.Define.PICKUP_GACHA_INFO[50];
        public GS_GENERAL_PICKUP_GACHA_LIST_GET_ACK()
        {
            // The bound 50 repeats the array size, as in the two later pick-up classes.
            for (int i = 0; i < 50; ++i)
            {
                kArrPickupGachaInfo[i] = new Protocol.Plugin.Define.PICKUP_GACHA_INFO();
            }
        }
    }

    public class GS_GENERAL_PICKUP_GACHA_REQ
    {
        public int i32GachaCnt;
        public int i32GachaCost;
        /// <summary>
        /// The 10 slot indexes start at 0, and i32GachaCnt doesn't size this array.
        /// </summary>
        public int[] i32ArrSlotIdx = new int[10];
    }

    public class GS_GENERAL_PICKUP_GACHA_ACK
    {
        public int i32Result;
        public int general_cnt;
        /// <summary>
        /// ComposeGID and evolutionExp each hold 10 longs that start at 0, separate from
        /// general_cnt.
        /// </summary>
        public long[] ComposeGID = new long[10];
        public long[] evolutionExp = new long[10];
        /// <summary>
        /// This is the same 50-element array as in the list ack, filled the same way in the
        /// constructor below.
        /// </summary>
        public Protocol.Plugin.Define.PICKUP_GACHA_INFO[] kArrPickupGachaInfo = new Protocol.Plugin.Define.PICKUP_GACHA_INFO[50];
        public GS_GENERAL_PICKUP_GACHA_ACK()
        {
            // Each element gets its own new instance, so changing one entry never touches another.
            for (int i = 0; i < 50; ++i)
            {
                kArrPickupGachaInfo[i] = new Protocol.Plugin.Define.PICKUP_GACHA_INFO();
            }
        }
    }

    public class GS_GENERAL_PICKUP_GACHA_RESET_REQ
    {
    }

    public class GS_GENERAL_PICKUP_GACHA_RESET_ACK
    {
        public int i32Result;
        /// <summary>
        /// A reset ack carries the same 50-entry array as the list and gacha acks.
        /// </summary>
        public Protocol.Plugin.Define.PICKUP_GACHA_INFO[] kArrPickupGachaInfo = new Protocol.Plugin.Define.PICKUP_GACHA_INFO[50];
        public GS_GENERAL_PICKUP_GACHA_RESET_ACK()
        {
            // As in the other pick-up acks, the loop bound has to match the array length or
            // construction leaves nulls or throws.
            for (int i = 0; i < 50; ++i)
            {
                kArrPickupGachaInfo[i] = new Protocol.Plugin.Define.PICKUP_GACHA_INFO();
            }
        }
    }
    #endregion
}
