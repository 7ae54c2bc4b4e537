/// <summary>
/// The layouts a report mail carries in its binary data (GS_NEW_MAILBOX_GET_ACK.byBinaryData,
/// read with ReceivePakcet.DeserializePacket): which one depends on the mail's type.
/// </summary>
public class MAIL_TYPE_BINARY_DATA
{
    public const int RANKER_NUM = 3;
    public const int NAME_LENGTH = 21;
    public const int SOL_NUM = 5;
    public const int REWARD_ITEM_NUM = 5;
    /// <summary>
    /// The win report holds the three rankers' names, so only two reward items fit its 200 bytes.
    /// </summary>
    public const int WIN_REWARD_ITEM_NUM = 2;

    /// <summary>
    /// One soldier kind of a battle: how many went and how many came back wounded.
    /// </summary>
    public class BATTLE_SOL
    {
        public int sol_kind;
        public int total_num;
        public int wound_num;
    }

    public class MAILBOX_REWARD_ITEM
    {
        public long item_unique;
        public int item_num;
    }

    /// <summary>
    /// A reward item that also says whether it came as an extra.
    /// </summary>
    public class MAILBOX_REWARD_ITEM_NEW
    {
        public long item_unique;
        public int item_num;
        public bool is_extra;
    }

    /// <summary>
    /// A resource gathering's report: the resource, where it was, when the troops came back and
    /// what they brought.
    /// </summary>
    public class COLLECTION_REPORT
    {
        public int resource_type;
        public short resource_level;
        public short pos_x;
        public short pos_y;
        public long return_time;
        public int reward_count;
        public MAILBOX_REWARD_ITEM[] reward_item = NewRewardItems();
    }

    /// <summary>
    /// A hideout battle's report: the hideout, where it was, the player's contribution and
    /// troops, and the enemy soldiers.
    /// </summary>
    public class HIDEOUT_BATTLE_REPORT
    {
        public int HideoutUnique;
        public short PosX;
        public short PosY;
        public long ReturnTime;
        public long MyContribution;
        public int MySoldiersTotalCount;
        public int MySoldiersDeadCount;
        public int MySoldiersInjuryCount;
        public int MySoldiersAliveCount;
        public BATTLE_SOL[] SoldiersList = NewBattleSols();
    }

    /// <summary>
    /// A monster battle's report: the monster, where it was, the player's troops, the monster's
    /// soldiers and the rewards.
    /// </summary>
    public class MONSTER_BATTLE_REPORT
    {
        public int mon_unique;
        public int mon_kind;
        public short mon_level;
        public short pos_x;
        public short pos_y;
        public long return_time;
        public int my_total_solnum;
        public int my_wound_solnum;
        public int my_alive_solmun;
        public int my_dead_solnum;
        public BATTLE_SOL[] mon_sol_info = NewBattleSols();
        public MAILBOX_REWARD_ITEM[] reward_item_info = NewRewardItems();
    }

    /// <summary>
    /// A won monster battle: the war history it is kept under, the player's rank and share of the
    /// kills, the top three rankers (kill shares in hundredths of a percent) and the rewards.
    /// </summary>
    public class MONSTER_BATTLE_WIN_REPORT
    {
        public long warHistoryID;
        public int mon_unique;
        public int mon_kind;
        public short mon_level;
        public short pos_x;
        public short pos_y;
        public long return_time;
        public short my_total_solnum;
        public short my_wound_solnum;
        public short my_alive_solmun;
        public short my_dead_solnum;
        public short my_rank;
        public short my_kill_percent;
        public char[][] ranker_name = NewNames();
        public short[] ranker_kill_percent = new short[RANKER_NUM];
        public MAILBOX_REWARD_ITEM_NEW[] reward_item_info = NewRewardItemsNew();
    }

    /// <summary>
    /// A lost monster battle: the war history it is kept under, the player's troops and the
    /// monster's soldiers.
    /// </summary>
    public class MONSTER_BATTLE_LOSE_REPORT
    {
        public long warHistoryID;
        public int mon_unique;
        public int mon_kind;
        public short mon_level;
        public short pos_x;
        public short pos_y;
        public long return_time;
        public int my_total_solnum;
        public int my_wound_solnum;
        public int my_alive_solmun;
        public int my_dead_solnum;
        public BATTLE_SOL[] mon_sol_info = NewBattleSols();
    }

    private static BATTLE_SOL[] NewBattleSols()
    {
        BATTLE_SOL[] sols = new BATTLE_SOL[SOL_NUM];
        for (int i = 0; i < sols.Length; i++)
        {
            sols[i] = new BATTLE_SOL();
        }
        return sols;
    }

    private static MAILBOX_REWARD_ITEM[] NewRewardItems()
    {
        MAILBOX_REWARD_ITEM[] items = new MAILBOX_REWARD_ITEM[REWARD_ITEM_NUM];
        for (int i = 0; i < items.Length; i++)
        {
            items[i] = new MAILBOX_REWARD_ITEM();
        }
        return items;
    }

    private static MAILBOX_REWARD_ITEM_NEW[] NewRewardItemsNew()
    {
        MAILBOX_REWARD_ITEM_NEW[] items = new MAILBOX_REWARD_ITEM_NEW[WIN_REWARD_ITEM_NUM];
        for (int i = 0; i < items.Length; i++)
        {
            items[i] = new MAILBOX_REWARD_ITEM_NEW();
        }
        return items;
    }

    private static char[][] NewNames()
    {
        char[][] names = new char[RANKER_NUM][];
        for (int i = 0; i < names.Length; i++)
        {
            names[i] = new char[NAME_LENGTH];
        }
        return names;
    }
}
