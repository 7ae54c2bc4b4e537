using System.Collections.Generic;
using Protocol.Plugin.Define;

/// <summary>
/// Which contents the server limits: one record a content (CONTENTLIMIT_INFO, its unique an
/// eCONTENT_LIMIT_TYPE). A content with no record is open; with a record, param[0] says whether
/// it is on (not 0) or off (0), and the level limit keeps its level there. isInitData is set once
/// the server's records arrived (the territory waits for it before opening the HUD).
/// </summary>
public class ContentLimitManager : NrTSingleton<ContentLimitManager>
{
    public enum eCONTENT_LIMIT_TYPE
    {
        eCONTENT_LIMIT_NONE = 0,
        eCONTENT_LIMIT_CASH_TAP = 1,
        eCONTENT_LIMIT_GOLD_REWARD = 2,
        eCONTENT_LIMIT_COUPON = 3,
        eCONTENT_LIMIT_SERVER_MOVE = 4,
        eCONTENT_LIMIT_COLOSSEUM = 5,
        eCONTENT_LIMIT_EVENT_RANKING = 6,
        eCONTENT_LIMIT_GOONZU_LEVEL = 7,
        eCONTENT_LIMIT_GUILDSUPPORT_WORK = 8,
        eCONTENT_LIMIT_MILITARY_ALLYBATTLE = 9,
        eCONTENT_LIMIT_CUREASSIST_ONOFF = 10,
        eCONTENT_LIMIT_ENTHRONE_BUFF = 11,
        eCONTENT_LIMIT_ENTHRONE_FLAG = 12,
        eCONTENT_LIMIT_ENTHRONE_REWARD = 13,
        eCONTENT_LIMIT_ENTHRONEPVPPSHOP = 14,
        eCONTENT_LIMIT_SPECIAL_DAILY_REWARD = 15,
        eCONTENT_LIMIT_TREASURES_SHIP_ONOFF = 16,
    }

    public bool isInitData;

    private Dictionary<int, CONTENTLIMIT_INFO> m_kLimit = new Dictionary<int, CONTENTLIMIT_INFO>();

    private ContentLimitManager()
    {
    }

    /// <summary>
    /// The server's records; they replace the ones kept.
    /// </summary>
    public void SetContentLimit(List<CONTENTLIMIT_INFO> infos)
    {
        m_kLimit.Clear();
        foreach (CONTENTLIMIT_INFO info in infos)
        {
            m_kLimit[info.unique] = info;
        }
        isInitData = true;
    }

    private CONTENTLIMIT_INFO GetInfo(eCONTENT_LIMIT_TYPE eType)
    {
        CONTENTLIMIT_INFO info;
        m_kLimit.TryGetValue((int)eType, out info);
        return info;
    }

    public bool CanUseContent(eCONTENT_LIMIT_TYPE eType)
    {
        CONTENTLIMIT_INFO info = GetInfo(eType);
        return info == null || info.param[0] != 0;
    }

    public bool Get_IsShow_Cash_Tap()
    {
        return CanUseContent(eCONTENT_LIMIT_TYPE.eCONTENT_LIMIT_CASH_TAP);
    }

    public bool IS_GoldReward()
    {
        return CanUseContent(eCONTENT_LIMIT_TYPE.eCONTENT_LIMIT_GOLD_REWARD);
    }

    public bool CanUseCoupon()
    {
        return CanUseContent(eCONTENT_LIMIT_TYPE.eCONTENT_LIMIT_COUPON);
    }

    public bool CanUseServerMove()
    {
        return CanUseContent(eCONTENT_LIMIT_TYPE.eCONTENT_LIMIT_SERVER_MOVE);
    }

    public bool CanUseColosseum()
    {
        return CanUseContent(eCONTENT_LIMIT_TYPE.eCONTENT_LIMIT_COLOSSEUM);
    }

    public bool CanEventRanking()
    {
        return CanUseContent(eCONTENT_LIMIT_TYPE.eCONTENT_LIMIT_EVENT_RANKING);
    }

    public bool Get_IsShow_GuildSupport_Work()
    {
        return CanUseContent(eCONTENT_LIMIT_TYPE.eCONTENT_LIMIT_GUILDSUPPORT_WORK);
    }

    public bool Get_IsShow_MilitaryAllyBattle()
    {
        return CanUseContent(eCONTENT_LIMIT_TYPE.eCONTENT_LIMIT_MILITARY_ALLYBATTLE);
    }

    /// <summary>
    /// The lowest level a ruler must reach to be ranked; 0 when the server sets none.
    /// </summary>
    public long Get_Goonzu_Level_Limit()
    {
        CONTENTLIMIT_INFO info = GetInfo(eCONTENT_LIMIT_TYPE.eCONTENT_LIMIT_GOONZU_LEVEL);
        return info == null ? 0 : info.param[0];
    }
}
