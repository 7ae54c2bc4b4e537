/*
 * Numbering for items, crafting, stores, currencies, warps and weapons. Members without a value
 * count up from the one before, so inserting one renumbers every member after it, while explicit
 * values mark the jumps.
 */
namespace GAME
{
    public enum eITEM_TYPE
    {
        ITEMTYPE_NONE,
        ITEMTYPE_SWORD,
        ITEMTYPE_SPEAR,
        ITEMTYPE_AXE,
        ITEMTYPE_BOW,
        ITEMTYPE_GUN,
        ITEMTYPE_CANNON,
        ITEMTYPE_STAFF,
        ITEMTYPE_BIBLE,
        ITEMTYPE_HELMET,
        ITEMTYPE_ARMOR,
        ITEMTYPE_GLOVE,
        ITEMTYPE_BOOTS,
        ITEMTYPE_BOX,
        ITEMTYPE_HEAL,
        ITEMTYPE_QUEST,
        ITEMTYPE_MATERIAL,
        ITEMTYPE_SUPPLY,
        /// <summary>
        /// Equals 18: one past ITEMTYPE_SUPPLY (17), which is also the number of members before it,
        /// NONE included.
        /// </summary>
        MAX_ITEMTYPE_NUM
    }

    public enum eMAKE_SKILL
    {
        MAKE_SKILL_NONE,
        MAKE_SKILL_SWORD,
        MAKE_SKILL_SPEAR,
        MAKE_SKILL_AXE,
        MAKE_SKILL_BOW,
        MAKE_SKILL_GUN,
        MAKE_SKILL_CANNON,
        MAKE_SKILL_STAFF,
        MAKE_SKILL_BIBLE,
        /// <summary>
        /// ARMOR is 9 and HELMET 10 here, swapped against eITEM_TYPE, so a cast between the two
        /// enums matches names only for 1 to 8, 11 and 12.
        /// </summary>
        MAKE_SKILL_ARMOR,
        MAKE_SKILL_HELMET,
        MAKE_SKILL_GLOVE,
        MAKE_SKILL_BOOTS,
        MAKE_SKILL_SUBEQUIP,
        MAKE_SKILL_QUEST1,
        MAKE_SKILL_QUEST2,
        MAKE_SKILL_QUEST3,
        MAKE_SKILL_QUEST4,
        MAKE_SKILL_QUEST5,
        MAKE_SKILL_QUEST6,
        MAKE_SKILL_QUEST7,
        MAKE_SKILL_QUEST8,
        MAKE_SKILL_QUEST9,
        MAKE_SKILL_QUEST10,
        END
    }

    public enum eMAKE_TYPE
    {
        MAKETYPE_NONE,
        MAKETYPE_FARM,
        MAKETYPE_ORCHARD,
        MAKETYPE_FISH,
        /// <summary>
        /// Jumps to 100; 4 to 99 belong to no member, so members added after FISH leave the value
        /// of QUEST unchanged.
        /// </summary>
        MAKETYPE_QUEST = 100
    }

    public enum eSTORE_GROUP_TYPE
    {//상점 타입
        NONE,
        BUY_PERIODITEM,            //진, 무기 기간제
        BUY_CASHITEM,                //판매 캐쉬 아이템
        BUY_CASHITEM_RECOMMEND,        //추천 캐쉬 아이템
        BUY_CASHITEM_EVENTTAB,        //이벤트 탭 캐쉬 아이템
        /// <summary>
        /// Tabs 1 to 4 run implicitly; from here values are explicit, 52 has no member and DISABLE
        /// sits at 999.
        /// </summary>
        VOUCHER_HERO = 51,
        BUY_MATERIAL = 53,
        BUY_WARITEM = 54,
        BUY_BUFFITEM = 55,
        BUY_OTRHES = 56,
        DISABLE = 999,
    }

    public enum eSTORE_MONEY_TYPE
    {
        MONEY_TYPE_CASH = 1,
        MONEY_TYPE_DRAGONBALL,
        MONEY_TYPE_GOLD = 5,
        /// <summary>
        /// END is 6, one past GOLD, and is not a count, since 3 and 4 have no member.
        /// </summary>
        END,
    }

    public enum eTIMESHOP_MONEYTYPE : int
    {
        NONE = 0,
        eTIMESHOP_MONEYTYPE_HEARTS,                   // 1. 하트
        eTIMESHOP_MONEYTYPE_GOLD,                      // 2. 골드
        eTIMESHOP_MONEYTYPE_SOULJAM,
        eTIMESHOP_MONEYTYPE_MYTHELXIR,
    }

    public enum eWARP_MODE
    {
        WARP_MOVE = 0,				// 이동
        WARP_REFRESH,				// 이동 + 데이터 재로드
    }

    public enum eWEAPON
    {
        WEAPON_NONE = 0,
        WEAPON_SWORD = 1,
        WEAPON_SCIMITAR,
        WEAPON_SPEAR,
        WEAPON_BOW,
        WEAPON_FAN,
        /// <summary>
        /// WEAPON_MAX is 6, one past WEAPON_FAN.
        /// </summary>
        WEAPON_MAX
    }
}
