/*
 * Keeps the challenge definitions loaded from table data and combines them with the player's
 * progress (UserChallengeInfo from NrCharacterManager) and a building level to decide which
 * challenges are shown, finished, rewarded or pending. Loading is one AddChallengeTable call per
 * row followed by CalcTotalRewardCount; the latter sets m_bLoad, so later rows are ignored until
 * Clear runs. GetEnableChallengeList is the shared filter behind the notice counts, the
 * special-page status and IsRewardCondition. The notice counts are computed per group, cached in
 * fields, and read back by RefreshMainRightNotice to drive the HUD badge. A reward request sends a
 * packet and stores a callback that OnGetChallengeReward runs later.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using PROTOCOL;

public class ChallengeManager : NrTSingleton< ChallengeManager >
{

    /// <summary>
    /// Result of CanDoSpecailChallenge. DONE is also returned when the character or its challenge
    /// info is missing, so it does not always mean every special challenge is finished.
    /// </summary>
    public enum eSPECIAL_QUEST_STATUS
    {
        DONE,
        HAVE_REWARD,
        HAVE_QUEST
    }
    /// <summary>
    /// The numbers are compared with m_TypeInfo.type, an int read from table data, through (int)
    /// casts. Renumbering an entry would stop the matching rows from being recognised.
    /// </summary>
    public enum CHALLENGECODE
    {
        START					= 0,	//목표가 아님. 가드

        BUILDING_UNLOCK			= 1,	//건물입장 (성벽 X)
        BUILDING_LEVEL			= 2,	//건물레벨업 - target building, count level (성벽 X)
        BUILDING_BUILD			= 4,	//건물건설완료 - target building (성벽 X)
        BUILDING_COUNT			= 5,	//건물건설횟수 - count all (성벽 X)

        /// <summary>
        /// GetChallengeProgressInfo overrides the goal of these three codes with 2, 3 or 4. It
        /// takes their progress from Common_Building_Manager instead of the stored value.
        /// </summary>
        BUILDING_LEVEL_2EA		= 6,	//건물레벨업 - target building, count level (성벽 X)
        BUILDING_LEVEL_3EA		= 7,	//건물레벨업 - target building, count level (성벽 X)
        BUILDING_LEVEL_4EA		= 8,	//건물레벨업 - target building, count level (성벽 X)
        ANY_BUILDING_UPGRADE_ONCE = 11,
        ANY_BUILDING_UPGRADE_ADD  = 12,

        SOLDIER_TRAINING_START_ONCE	= 101,	//병사훈련 - target class, count soldier (진열) - UpgradeForgeTable 을 위한
        SOLDIER_TRAINING_ADD		= 102,	//병사훈련 - target class, count soldier (추가훈련)
        SOLDIER_TRAINING_DONE_ONCE	= 103,	//병사훈련 - target class, count soldier (훈련완료) - UpgradeSoldierTable 을 위한

        WORLD_RESOURCE_ONCE		= 201,	//자원약탈 - target resource, count amount (진열) - UpgradeForgeTable 을 위한
        WORLD_RESOURCE_ADD		= 202,	//자원약탈 - target resource, count amount

        EXPEDITION_START_UNIQUE_COUNT	= 302,	//원정대파견(target unique, count 1)
        EXPEDITION_START_COUNT_ONCE		= 303,	//원정대파견(target none, count amount) - UpgradeESupplyTable 을 위한
        EXPEDITION_START_COUNT			= 304,	//원정대파견(target none, count amount)
        EXPEDITION_DONE_COUNT_ONCE		= 305,	//원정대성공(target none, count amount) - UpgradeESupplyTable 을 위한
        EXPEDITION_DONE_COUNT			= 306,	//원정대성공(target none, count amount)

        CATSLE_ATTACK_COUNT_ONCE	= 401,	//성공격 - count amount - UpgradeLevelTable 을 위한
        CATSLE_ATTACK_COUNT			= 402,	//성공격
        MONSTER_ATTACK_COUNT_ONCE	= 403,	//아성공격 - UpgradeLevelTable 을 위한
        MONSTER_ATTACK_COUNT		= 404,	//아성공격 (목표는 지역|던전, 갯수는 상관없음)

        BATTLE_POINT_COUNT				= 501,	//전투력상승 - count amount

        SOLDIERWEAPON_TRAINING_ONCE		= 601,	//무기고생산

        PUB_GENERAL_BUY_COUNT			= 701,	//귀빈실에서 장수 구입

        RESOURCE_EXPANSION_COUNT		= 801,	//자원확장소 추가구매

        TIME_REWARD_COUNT				= 901,	//보물을 주웠다.

        CHARACTER_LEVEL_UP				= 1001,	// Character Level Up

        GOONZU_NAME_CHANGE				= 1002,	// GoonZu Character Unique 전훈에 사용되기 때문에 중복되지 않도록 추가해준다.
        GOONZU_SKILL_SET				= 1003,	// GoonZu Character 스킬 세팅
        GOONZU_SKILL_SET_COUNT			= 1004,	// GoonZu Character 스킬 세팅

        VIP_ACTIVATE					= 1005,	// VIP 사용

        STAFF_OFFICE_RESERCH_START			= 1006,	// 문관부 스킬연구 시작
        STAFF_OFFICE_RESERCH_DONE			= 1007,	// 문관부 스킬연구 끝
        STAFF_OFFICE_RESERCH_START_COUNT	= 1008,	// 문관부 스킬연구 시작 횟수
        STAFF_OFFICE_RESERCH_DONE_COUNT		= 1009,	// 문관부 스킬연구 끝 횟수

        FORGE_PIECE_START_COUNT_ONCE	= 1101,	// EquipItemMake

        FORGE_PIECE_START_COUNT_ADD		= 1102,
        FORGE_PIECE_DONE_COUNT_ONCE		= 1103,
        FORGE_PIECE_DONE_COUNT_ADD		= 1104,

        /// <summary>
        /// m_TypeInfo.count holds the stage to reach. GetChallengeProgressInfo reduces progress to
        /// 0 or 1, and CurrentRecommendChallegeIsStorymode matches count against a zero-based index
        /// plus one.
        /// </summary>
        STORYMODE_CLEAR					= 1201,	//스토리모드 k번째까지 클리어
        STORYMODE_CLEAR_COUNT			= 1301,	//스토리모드 클리어한 횟수

        ALTAR_COUNT_ONCE				= 1401,
        ALTAR_COUNT_ADD					= 1402,

        TRADE_COUNT_ONCE				= 1501,
        TRADE_COUNT_ADD					= 1502,

        MEDICAL_COUNT_ONCE				= 1601,
        MEDICAL_COUNT_ADD				= 1602,

        GUILD_CREATE_OR_JOIN			= 1701, // 길드 생성 or 가입

        DAILY_REWARD					= 1801, // 출석보상

        BUILDING_GENERAL_SET			= 1901, // 건물의 치안을 운영중 도시의 장수 배치

        ITEM_UPGRADE_COUNT				= 2001, // 장비 강화

        GUILD_SKILL_RESEARCH_COUNT		= 2101,	// 길드 기술 연구 횟수

        THIEF_CATCH_COUNT				= 2201,	// 도적을 몇 마리 잡았는가. (성 좌표 등록권 M2 사용)
        GUILD_SUPPORT_COUNT				= 2202,	// 길드원이 자원 몇 개 줬는가.

        BUY_GOLD						= 2301,	// buy gold
        USE_GOLD						= 2302,	// use gold

        MGMG_QUEST_COUNT				= 2401,	// Complete of Spot Solider Quest

        COLOSSEUM_BATTLE_COUNT			= 2501, // Colosseum Battle Count
        COLOSSEUM_REGISTER_GENERAL		= 2601, // Register Best 3 Generals to Colosseum
    };
    /// <summary>
    /// Cast to short, these values key m_kChallenge. RefreshMainRightNotice checks the
    /// completion-reward effect only for values 1 to MONTHLY, which leaves out SPECIAL and WEEKLY.
    /// </summary>
    public enum GROUP
    {
        NONE			= 0,

        ONEDAY			= 1,
        CONTINUE		= 2,
        MONTHLY			= 3,
        SPECIAL			= 4,        //단순 구분용. 실제 보상받기는 특정그룹의 단계로. 받기버튼기능 없음. 목표달성기능 있음
        WEEKLY			= 5,	    //단순 구분용. 실제 보상받기는 특정그룹의 단계로. 받기버튼기능 없음
    };

    /// <summary>
    /// Group -&gt; unique -&gt; table. A unique that appears twice in one group keeps the later
    /// row. The same unique in two groups is stored in both, and lookups by unique alone return
    /// whichever group is enumerated first.
    /// </summary>
    private Dictionary< short, Dictionary< int, ChallengeTable > >	m_kChallenge		= new Dictionary< short, Dictionary< int, ChallengeTable > >();
    /// <summary>
    /// Page -&gt; category -&gt; table, filled only for SPECIAL rows. These same tables are also
    /// stored under the SPECIAL group in m_kChallenge. A repeated page and category pair keeps the
    /// later row.
    /// </summary>
    private Dictionary< int, Dictionary< int, ChallengeTable > >	m_kSpecailChallenge	= new Dictionary< int, Dictionary< int, ChallengeTable > >();

    /// <summary>
    /// Working queue of recommended challenge uniques; its front is the current recommendation.
    /// Dequeue calls consume it, and InitRecommendChallengeTable rebuilds it from
    /// m_kRecommendChallengeOrig.
    /// </summary>
    private Queue< int >	m_kRecommendChallenge	= new Queue< int >();

    /// <summary>
    /// Every accepted recommendation in insertion order. Entries are never removed here, so the
    /// queue can be restored after entries have been consumed.
    /// </summary>
    private List< int > m_kRecommendChallengeOrig = new List<int>();
    /// <summary>
    /// Set by CalcTotalRewardCount and cleared by Clear. While it is true, AddChallengeTable
    /// returns at once.
    /// </summary>
    private bool		m_bLoad		= false;

    // 데이터파일에서 리딩한 보상갯수 총합
    private Dictionary< int, int > m_nTotalRewardCount = new Dictionary< int, int >();
    /// <summary>
    /// Cached results of the Calc*RewardNoticeCount methods. The getters and GetRewardNoticeCount
    /// return these values without recomputing them.
    /// </summary>
    private int m_nDayRewardNoticeCount;
    private int m_nContinueRewardNoticeCount;
    private int m_nMonthlyRewardNoticeCount;
    private int m_nWeeklyRewardNoticeCount;

    private ChallengeManager()
    {

    }    

    /// <summary>
    /// Empties the group tables, the working recommendation queue, the reward totals and the
    /// completion tables, then zeroes the cached counts. m_kSpecailChallenge,
    /// m_kRecommendChallengeOrig, completeCountMax and bookingFocusList keep their contents.
    /// Resetting m_bLoad lets AddChallengeTable accept rows again.
    /// </summary>
    public void Clear()
    {
        foreach( var tmp in m_kChallenge )
        {
            tmp.Value.Clear();
        }
        m_kChallenge.Clear();
        m_kRecommendChallenge.Clear();

        m_nTotalRewardCount.Clear();

        challengeCompleteTableList.Clear();

        m_nDayRewardNoticeCount		= 0;
        m_nContinueRewardNoticeCount	= 0;
        m_nMonthlyRewardNoticeCount	= 0;
        m_nWeeklyRewardNoticeCount	= 0;
        m_bLoad						= false;
    }

    /// <summary>
    /// Resets only the day and continue notice counts and always returns true. The monthly and
    /// weekly counts keep their values.
    /// </summary>
    public bool Initialize()
    {
        m_nDayRewardNoticeCount = 0;
        m_nContinueRewardNoticeCount = 0;
        return true;
    }

    /// <param name="table"> must ChallengeTable._Reload() </param>
    public void AddChallengeTable( ChallengeTable table )
    {
        //! m_Reload()가 제대로 실행되어서 들어와야 한다.

        if( m_bLoad == true ) return;

        // SPECIAL rows are also filed by page and category. Execution then falls through, so the
        // same row goes into the group map as well.
        if(table.m_nGroup == (short)GROUP.SPECIAL)
        {
            int _page = table.m_nSpecailTypePage;
            int _category = table.m_nSpecailTypeCategory;
            if(!m_kSpecailChallenge.ContainsKey(_page))
                m_kSpecailChallenge[_page] = new Dictionary< int, ChallengeTable >();
            m_kSpecailChallenge[_page][_category] = table;
        }

        // The first row of a group creates that group's dictionary. After that, a row whose unique
        // already exists replaces the stored table and a new unique is added.
        if( m_kChallenge.ContainsKey( table.m_nGroup ) == false )
        {
            Dictionary< int, ChallengeTable > data = new Dictionary< int, ChallengeTable >();
            data.Add( table.m_Unique, table );
            m_kChallenge.Add( table.m_nGroup, data );
        }
        else if( m_kChallenge[ table.m_nGroup ].ContainsKey( table.m_Unique ) == true )
        {
            m_kChallenge[ table.m_nGroup ][ table.m_Unique ] = table;
        }
        else
            m_kChallenge[ table.m_nGroup ].Add( table.m_Unique, table );
    }


    /// <param name="unique"> ChallengeTable.m_Unique </param>
    /// <returns> ChallengeTable </returns>
    public ChallengeTable GetChallengeTable( int unique )
    {
        // Linear search over every group; the first group that holds the unique wins. Returns null
        // when no group has it, including for the -1 that the queue helpers return when empty.
        foreach( Dictionary< int, ChallengeTable > groupType in m_kChallenge.Values )
        {
            if( groupType == null ) continue;

            if( groupType.ContainsKey( unique ) == true )
                return groupType[ unique ];
        }

        return null;
    }

    /// <param name="group"> ChallengeTable.m_nGroup </param>
    /// <returns> Dictionary< int, ChallengeTable > </returns>
    public Dictionary< int, ChallengeTable > GetChallengeTables( GROUP group )
    {
        // Returns the live inner dictionary, not a copy. Returns null when no row of the group has
        // been added.
        if( m_kChallenge.ContainsKey( ( short )group ) == false ) return null;
        return m_kChallenge[ ( short )group ];
    }

    /// <param name="group"> ChallengeTable.m_nGroup </param>
    /// <param name="type"> ChallengeTable.m_kTypeInfo.type </param>
    /// <returns> ChallengeTable </returns>
    public ChallengeTable GetChallengeTable( GROUP group, CHALLENGECODE type, int typeTarget, int order )
    {
        // Matches type, target and order together inside one group and returns the first match in
        // dictionary order, or null.
        if( m_kChallenge.ContainsKey( ( short )group ) == false ) return null;

        Dictionary< int, ChallengeTable > challengeInfo = m_kChallenge[ ( short )group ];
        foreach( KeyValuePair< int, ChallengeTable > user in challengeInfo )
        {
            if( user.Value.m_TypeInfo.type == (int)type && user.Value.m_TypeInfo.target == typeTarget && user.Value.m_nOrder == order )
            {
                return user.Value;
            }
        }

        return null;
    }

    /// <param name="type"> ChallengeTable.m_kTypeInfo.type </param>
    /// <param name="condition"> ChallengeTable.m_kTypeInfo.count </param>
    /// <returns> ChallengeTable </returns>
    public ChallengeTable GetChallengeTables( CHALLENGECODE type, int condition )
    {
        // Searches every group for a table whose type and count both match. The group of the
        // result depends on enumeration order when several tables match.
        foreach ( Dictionary< int, ChallengeTable > groupType in m_kChallenge.Values )
        {
            if ( groupType == null ) continue;

            foreach ( ChallengeTable challengeTable in groupType.Values )
            {
                if ( challengeTable.m_TypeInfo.type == (int)type && challengeTable.m_TypeInfo.count == condition )
                    return challengeTable;
            }
        }

        return null;
    }

    /// <summary>
    /// Same lookup as GetChallengeTable(int). Returns the table's own reward array, or null when
    /// the unique is unknown.
    /// </summary>
    public ChallengeTable.RewardInfo[] GetChallengeRewards( int unique )
    {
        foreach( Dictionary< int, ChallengeTable > groupType in m_kChallenge.Values )
        {
            if( groupType == null ) continue;

            if( groupType.ContainsKey( unique ) == true )
                return groupType[ unique ].m_RewardInfo;
        }

        return null;
    }

    public void EnqueueRecommendChallengeTable( RecommendChallengeTable table )
    {
        // Duplicates are detected only against the current contents of the working queue. An
        // accepted unique is appended to both the queue and the original list.
        if(false == m_kRecommendChallenge.Contains(table.m_ChallengeUnique))
        {
            m_kRecommendChallenge.Enqueue(table.m_ChallengeUnique);
            m_kRecommendChallengeOrig.Add(table.m_ChallengeUnique);
        }
    }

    /// <summary>
    /// Restores the queue to the full recommendation order, including entries that earlier
    /// DequeueAll calls had removed.
    /// </summary>
    public void InitRecommendChallengeTable()
    {
        m_kRecommendChallenge.Clear();
        for(int i = 0; i < m_kRecommendChallengeOrig.Count; i++)
        {
            m_kRecommendChallenge.Enqueue(m_kRecommendChallengeOrig[i]);
        }
    }

    /// <summary>
    /// Returns -1 on an empty queue instead of throwing. PeekRecommendChallengeTable below uses the
    /// same convention.
    /// </summary>
    public int DequeueRecommendChallengeTable()
    {
        if( m_kRecommendChallenge == null || m_kRecommendChallenge.Count <= 0 )
            return -1;

        return m_kRecommendChallenge.Dequeue();
    }

    public int PeekRecommendChallengeTable()
    {
        if( m_kRecommendChallenge == null || m_kRecommendChallenge.Count <= 0 )
            return -1;

        return m_kRecommendChallenge.Peek();
    }

    /// <summary>
    /// Pops entries from the front of the queue while the front challenge is an exception or its
    /// reward has been claimed, and stops at the first entry that is still open. Returns true when
    /// at least one entry was removed or the queue was emptied. Example: with [A claimed, B
    /// claimed, C open], A and B are removed, C stays at the front, and the result is true. With [C
    /// open] the result is false. An empty queue at entry also gives false.
    /// </summary>
    public bool DequeueAllCompleteRecommendChallenge()
    {
        if( m_kRecommendChallenge == null || m_kRecommendChallenge.Count <= 0 )
            return false;

        NrMyCharInfo myCharInfo = NrTSingleton< NrCharacterManager >.Instance.MyCharInfo;
        if( myCharInfo == null )
            return false;

        UserChallengeInfo userChallengeInfo = myCharInfo.GetUserChallengeInfo();
        if( userChallengeInfo == null )
            return false;

        bool bRet = false;
        while( true )
        {
            if( m_kRecommendChallenge.Count <= 0 )
            {
                bRet = true;
                return bRet;
            }

            ChallengeTable table = GetChallengeTable( m_kRecommendChallenge.Peek() );
            if( table == null )
            {
                return bRet;
            }

            // Exception challenges are skipped without any progress check, so a hidden challenge
            // never blocks the entries behind it.
            if( IsExceptionChallenge( table.m_nGroup, (CHALLENGECODE)table.m_TypeInfo.type, table.m_TypeInfo.target ) == true )
            {
                m_kRecommendChallenge.Dequeue();
                bRet = true;
                continue;
            }

            // The front challenge has no progress record yet, so it cannot have been rewarded; it
            // stays as the current recommendation and processing stops.
            Challenge_Info challengeInfo = userChallengeInfo.GetUserChallengeInfo( table.m_nGroup, table.m_TypeInfo.type, table.m_TypeInfo.target );
            if( challengeInfo == null )
            {
                return bRet;
            }

            // HaveReward is keyed by order as well as type and target, because one type and target
            // pair can span several ordered tables.
            int orderNum = GetOrderNum( table.m_Unique );
            if( orderNum < 0 )
            {
                return bRet;
            }

            bool haveReward = userChallengeInfo.HaveReward( table.m_nGroup, table.m_TypeInfo.type, table.m_TypeInfo.target, orderNum );
            if( haveReward == true )
            {
                m_kRecommendChallenge.Dequeue();
                bRet = true;
            }
            else
            {
                return bRet;
            }
        }
    }

    /// <summary>
    /// Checks whether the current recommendation is a STORYMODE_CLEAR on the given story. count is
    /// one-based here: storymodeIndex 2 matches count 3. An empty queue peeks -1, which normally
    /// finds no table, and then the result is false.
    /// </summary>
    public bool CurrentRecommendChallegeIsStorymode(int storymodeUnique, short storymodeIndex)
    {
        int currentRecommandChallege = NrTSingleton<ChallengeManager>.Instance.PeekRecommendChallengeTable();
        ChallengeTable table = NrTSingleton<ChallengeManager>.Instance.GetChallengeTable(currentRecommandChallege);
        if(null == table)
            return false;

        if(table.m_TypeInfo.type != (int)CHALLENGECODE.STORYMODE_CLEAR)
            return false;

        if(table.m_TypeInfo.target == storymodeUnique && table.m_TypeInfo.count == storymodeIndex+1)
            return true;

        return false;
    }

    public int GetDayRewardNoticeCount()
    {
        return m_nDayRewardNoticeCount;
    }

    public int GetContinueRewardNoticeCount()
    {
        return m_nContinueRewardNoticeCount;
    }

    public int GetMonthlyRewardNoticeCount()
    {
        return m_nMonthlyRewardNoticeCount;
    }

    public int GetWeeklyRewardNoticeCount()
    {
        return m_nWeeklyRewardNoticeCount;
    }


    /// <summary>
    /// Sum of the four cached values. It is only as current as the last Calc calls or
    /// RefreshNoticeCount.
    /// </summary>
    public int GetRewardNoticeCount()
    {
        return m_nDayRewardNoticeCount + m_nContinueRewardNoticeCount + m_nMonthlyRewardNoticeCount + m_nWeeklyRewardNoticeCount;
    }


    /// <summary>
    /// Counts the group's tables with m_nLevel above zero and stores the total under the group's
    /// number. m_bLoad is set before the group check, so even a call for a group with no rows
    /// blocks further AddChallengeTable calls. Each group needs this call before CalcTotalPercent,
    /// which reads the stored total with the indexer.
    /// </summary>
    public void CalcTotalRewardCount( GROUP group )
    {
        m_bLoad = true;

        if( m_kChallenge.ContainsKey( ( short )group ) == false )
            return;

        int count = 0;

        foreach( ChallengeTable challengeTable in m_kChallenge[ ( short )group ].Values )
        {
            if( challengeTable == null )
                continue;

            if( challengeTable.m_nLevel <= 0 )
                continue;

            count++;
        }

        m_nTotalRewardCount[ ( short )group ] = count;
    }

    /// <summary>
    /// Percentage of the group's rewards already claimed, using integer division. The numerator
    /// sums, once per distinct type and target pair that passes the level check, the rewarded count
    /// across that pair's orders. The denominator is the total from CalcTotalRewardCount. Example:
    /// 7 claimed out of 20 gives 700 / 20 = 35. Returns 0 when the character, its progress, the
    /// group or a nonzero total is missing.
    /// </summary>
    public int CalcTotalPercent( GROUP group )
    {
        NrMyCharInfo myCharInfo = NrTSingleton< NrCharacterManager >.Instance.MyCharInfo;
        if( myCharInfo == null )
            return 0;

        UserChallengeInfo userChallenge = myCharInfo.GetUserChallengeInfo();
        if( userChallenge == null )
            return 0;

        Dictionary< int, ChallengeTable > challengeInfos = GetChallengeTables( group );
        if( challengeInfos == null )
            return 0;

        int count = 0;

        // Type -> targets already counted. Several tables with different orders share a type and
        // target, and GetRewardTotalFromSameTarget already covers all of them, so counting the
        // pair twice would inflate the numerator.
        Dictionary<int, HashSet<int>> challengeCheck = new Dictionary<int, HashSet<int>>();
        foreach(KeyValuePair<int, ChallengeTable> pair in challengeInfos)
        {
            if(!IsValidLevelCondtion(pair.Value))
                continue;

            if(challengeCheck.ContainsKey(pair.Value.m_TypeInfo.type) && challengeCheck[pair.Value.m_TypeInfo.type].Contains(pair.Value.m_TypeInfo.target))
                continue;
            else
            {
                if(!challengeCheck.ContainsKey(pair.Value.m_TypeInfo.type))
                    challengeCheck[pair.Value.m_TypeInfo.type] = new HashSet<int>();
                challengeCheck[pair.Value.m_TypeInfo.type].Add(pair.Value.m_TypeInfo.target);
            }

            int rewardedCount = userChallenge.GetRewardTotalFromSameTarget(pair.Value.m_nGroup, pair.Value.m_TypeInfo.type, pair.Value.m_TypeInfo.target);
            count += rewardedCount;
        }

        // Guards the division. A group present in m_kChallenge whose tables all have m_nLevel 0
        // stores a total of 0 here.
        if( m_nTotalRewardCount[ ( short )group ] == 0 )
            return 0;

        return ( ( count * 100 ) / m_nTotalRewardCount[ ( short )group ] );
    }

    /// <summary>
    /// Recomputes and caches one group's count. The Continue, Monthly and Weekly variants below do
    /// the same for their groups.
    /// </summary>
    public int CalcDayRewardNoticeCount()
    {
        m_nDayRewardNoticeCount = CalcRewardNoticeCountByGroup( GROUP.ONEDAY );

        return m_nDayRewardNoticeCount;
    }

    public int CalcContinueRewardNoticeCount()
    {
        m_nContinueRewardNoticeCount = CalcRewardNoticeCountByGroup( GROUP.CONTINUE );

        return m_nContinueRewardNoticeCount;
    }

    public int CalcMonthlyRewardNoticeCount()
    {
        m_nMonthlyRewardNoticeCount = CalcRewardNoticeCountByGroup( GROUP.MONTHLY );
        return m_nMonthlyRewardNoticeCount;
    }

    public int CalcWeeklyRewardNoticeCount()
    {
        m_nWeeklyRewardNoticeCount = CalcRewardNoticeCountByGroup( GROUP.WEEKLY );
        return m_nWeeklyRewardNoticeCount;
    }

    /// <summary>
    /// Counts the group's enabled challenges (shown, unclaimed, prerequisite met) whose stored
    /// progress value has reached m_TypeInfo.count. Example: count 10 with value 12 is counted, and
    /// value 9 is not. A challenge with no progress record is skipped. The raw value is compared
    /// directly, without the adjustments GetChallengeProgressInfo makes. Returns 0 when the
    /// character, its progress or the group is missing.
    /// </summary>
    private int CalcRewardNoticeCountByGroup( GROUP eGroup )
    {
        NrMyCharInfo myCharInfo = NrTSingleton< NrCharacterManager >.Instance.MyCharInfo;
        if( myCharInfo == null )
            return 0;

        UserChallengeInfo userChallenge = myCharInfo.GetUserChallengeInfo();
        if( userChallenge == null )
            return 0;

        short Group = ( short )eGroup;
        if( m_kChallenge.ContainsKey( Group ) == false ) return 0;
        int count = 0;

        var ChallengeList = GetEnableChallengeList( m_kChallenge[ Group ] );
        foreach( var it in ChallengeList )
        {
            Challenge_Info challengeInfo = userChallenge.GetUserChallengeInfo( it.m_nGroup, it.m_TypeInfo.type, it.m_TypeInfo.target );
            if( challengeInfo == null )
            {
                continue;
            }


            if( challengeInfo.value >= it.m_TypeInfo.count )
            {
                count++;
            }
        }

        return count;
    }

    /// <summary>
    /// Returns the challenges to show from one dictionary, and an empty list when the character or
    /// its progress is missing. The first pass sorts each table into a claimed set or an excluded
    /// set (failed level range, no order, m_nLevel 0, or exception). The second pass keeps tables
    /// in neither set whose m_nConditionUnique is 0 or names a claimed table. Example: if B
    /// requires A and A is claimed, B is listed; if A is still open, B is hidden. The prerequisite
    /// must be in the same dictionary, because the claimed set is built only from it.
    /// </summary>
    public List< ChallengeTable > GetEnableChallengeList( Dictionary< int, ChallengeTable > challengeInfos )
    {
        List< ChallengeTable > info = new List< ChallengeTable >();

        HashSet<int> haveRewardInfoSet = new HashSet<int>();
        HashSet<int> exceptionChallengeSet = new HashSet<int>();
        NrMyCharInfo myCharInfo = NrTSingleton< NrCharacterManager >.Instance.MyCharInfo;
        if( myCharInfo == null )
            return info;

        UserChallengeInfo userChallenge = myCharInfo.GetUserChallengeInfo();
        if( userChallenge == null )
            return info;

        // 보상 받은 것 조사
        foreach( ChallengeTable challengeTable in challengeInfos.Values )
        {
            if( NrTSingleton< ChallengeManager >.Instance.IsValidLevelCondtion( challengeTable ) == false )
            {
                exceptionChallengeSet.Add( challengeTable.m_Unique );
                continue;
            }

            int orderNum = NrTSingleton< ChallengeManager >.Instance.GetOrderNum( challengeTable.m_Unique );
            if( orderNum < 0 )
            {
                exceptionChallengeSet.Add( challengeTable.m_Unique );
                continue;
            }

            // m_nLevel 0 marks a table that is never listed. This matches CalcTotalRewardCount,
            // which counts only tables with a positive m_nLevel.
            if( challengeTable.m_nLevel == 0 )
            {
                exceptionChallengeSet.Add( challengeTable.m_Unique );
                continue;
            }

            // Checked before the exception test, so a claimed challenge lands in the claimed set
            // even if it is also an exception, and it can still unlock its dependents.
            bool haveReward = userChallenge.HaveReward( challengeTable.m_nGroup, challengeTable.m_TypeInfo.type, challengeTable.m_TypeInfo.target, orderNum );
            if( haveReward == true )
            {
                haveRewardInfoSet.Add( challengeTable.m_Unique );
                continue;
            }

            if( IsExceptionChallenge( challengeTable.m_nGroup, (CHALLENGECODE)challengeTable.m_TypeInfo.type, challengeTable.m_TypeInfo.target ) == true )
            {
                exceptionChallengeSet.Add( challengeTable.m_Unique );
                continue;
            }
        }

        // 보상 받은 것은 리스트 에서 제외
        foreach( ChallengeTable challengeTable in challengeInfos.Values )
        {
            if( haveRewardInfoSet.Contains( challengeTable.m_Unique ) == true ) continue;
            if( exceptionChallengeSet.Contains( challengeTable.m_Unique ) == true ) continue;
            // A claimed prerequisite that failed an earlier check sits in the excluded set, not
            // the claimed set, so its dependents stay hidden.
            if( challengeTable.m_nConditionUnique != 0 && haveRewardInfoSet.Contains(challengeTable.m_nConditionUnique) == false )
                continue;

            info.Add( challengeTable );
        }

        return info;
    }

    /// <summary>
    /// Overrides the cached monthly count, but only while a character exists. The next
    /// CalcMonthlyRewardNoticeCount replaces the value.
    /// </summary>
    public void SetMonthlyRewardNoticeCount(int nCount)
    {
        NrMyCharInfo myCharInfo = NrTSingleton< NrCharacterManager >.Instance.MyCharInfo;
        if( myCharInfo == null )
            return;

        m_nMonthlyRewardNoticeCount = nCount;

    }

    /// <summary>
    /// Opens the challenge dialog and switches its tab only when the dialog is not already visible;
    /// a visible dialog is left untouched.
    /// </summary>
    public void GetChallengeOpenReward()
    {
        if( !MonoBehaviour_Singleton< UIMgr >.Instance.IsVisible< ChallengeDlg >( G_ID.CHALLENGE_DLG, string.Empty ) )
        {
            var dlg = MonoBehaviour_Singleton< UIMgr >.Instance.Open< ChallengeDlg >( G_ID.CHALLENGE_DLG, string.Empty );
            if( dlg != null ) dlg.ChangeTab();
        }
    }

    /// <param name="dlg"> MainRight_Dlg </param>
    public void RefreshMainRightNotice( MainRight_Dlg dlg )
    {
        if( dlg == null ) return;

        // Stays false when there is no character, and the badge path is then taken.
        bool isViewRewardEffect = false;
        NrMyCharInfo myInfo = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo;
        if (myInfo != null)
        {
            UserChallengeInfo myChallengeInfo = myInfo.GetUserChallengeInfo();
            // Checks groups ONEDAY, CONTINUE and MONTHLY in turn and stops at the first group
            // whose completion reward can be claimed.
            for (int i = 1; myChallengeInfo != null && i <= (int)GROUP.MONTHLY; ++i)
            {
                // GetUserChallengeInfo is null-checked in the loop condition.
                isViewRewardEffect = myChallengeInfo.CanGetChallengeCompleteReward((GROUP)i);
                if (isViewRewardEffect == true)
                    break;
            }
        }

        // Recomputes all four cached counts, even when the effect branch will not use them.
        RefreshNoticeCount();

        // The completion-reward effect takes priority over the number. On that path SetNotice is
        // not called, so the badge keeps whatever number it last had.
        if (isViewRewardEffect)
        {
            dlg.SetChallengeCompleteRewardEffect(true);
        }
        else
        {
            int totalChallengeCompleteCount = 0;
            totalChallengeCompleteCount += GetContinueRewardNoticeCount();
            totalChallengeCompleteCount += GetDayRewardNoticeCount();
            totalChallengeCompleteCount += GetMonthlyRewardNoticeCount();
            totalChallengeCompleteCount += GetWeeklyRewardNoticeCount();

            dlg.SetNotice(1, totalChallengeCompleteCount);
            dlg.SetChallengeCompleteRewardEffect(false);
        }
    }

    /// <summary>
    /// Looks up the HUD menu itself and does nothing when it is not present.
    /// </summary>
    public void RefreshMainRightNotice()
    {
        MainRight_Dlg dlg = Hud_Dlg.GetMenu< MainRight_Dlg >( G_ID.MAINRIGHT_DLG );
        if( dlg != null )
        {
            RefreshMainRightNotice( dlg );
        }
    }

    /// <summary>
    /// Each call recomputes and caches one group's count. The calls are independent of each other,
    /// so their order does not matter.
    /// </summary>
    public void RefreshNoticeCount()
    {
        NrTSingleton< ChallengeManager >.Instance.CalcContinueRewardNoticeCount();
        NrTSingleton< ChallengeManager >.Instance.CalcDayRewardNoticeCount();
        NrTSingleton< ChallengeManager >.Instance.CalcMonthlyRewardNoticeCount();
        NrTSingleton<ChallengeManager>.Instance.CalcWeeklyRewardNoticeCount();
    }

    /// <param name="unique"> ChallengeTable.unique </param>
    public int GetOrderNum( int unique )
    {
        if( unique <= 0 ) return -1;
        ChallengeTable table = GetChallengeTable( unique );
        if( table == null ) return -1;

        return table.m_nOrder;
    }

    /// <summary>
    /// Compares the table against the level reported for building 1. m_nLevel is a required
    /// minimum, and m_nMinCastleLevel and m_nMaxCastleLevel are inclusive bounds where 0 means no
    /// bound. Example: at level 5, a table with m_nLevel 4, min 3 and max 0 passes; with max 4 it
    /// fails.
    /// </summary>
    public bool IsValidLevelCondtion( ChallengeTable challengeTable )
    {
        int buildingLevel = Common_Building_Manager.Get_Building_Level( 1 );

        if( challengeTable.m_nLevel > buildingLevel )
            return false;

        if ( challengeTable.m_nMinCastleLevel != 0 && challengeTable.m_nMinCastleLevel > buildingLevel)
            return false;

        if( challengeTable.m_nMaxCastleLevel != 0 && challengeTable.m_nMaxCastleLevel < buildingLevel)
            return false;

        return true;
    }


    /// <summary>
    /// HAVE_REWARD when the SPECIAL completion reward can be claimed or any enabled SPECIAL
    /// challenge has reached its count. Otherwise HAVE_QUEST when any page still has an enabled
    /// challenge, and DONE when none does.
    /// </summary>
    public eSPECIAL_QUEST_STATUS CanDoSpecailChallenge()
    {
        NrMyCharInfo myCharInfo = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo;
        if(null == myCharInfo)
            return eSPECIAL_QUEST_STATUS.DONE;

        UserChallengeInfo userChallenge = myCharInfo.GetUserChallengeInfo();
        if(null == userChallenge)
            return eSPECIAL_QUEST_STATUS.DONE;
        bool canReward = userChallenge.CanGetChallengeCompleteReward(GROUP.SPECIAL);
        int rewardCount = CalcRewardNoticeCountByGroup(GROUP.SPECIAL);

        if(rewardCount > 0 || canReward)
            return eSPECIAL_QUEST_STATUS.HAVE_REWARD;

        foreach (var kv in m_kSpecailChallenge.Values)
        {
            if (kv == null)
                continue;

            var ChallengeList = GetEnableChallengeList(kv);            
            if (ChallengeList.Count > 0)
                return eSPECIAL_QUEST_STATUS.HAVE_QUEST;
        }
        return eSPECIAL_QUEST_STATUS.DONE;
    }

    /// <summary>
    /// Picks the special page to show. Pages are walked in ascending page number, and the number of
    /// claimed SPECIAL completion rewards serves as a budget. A page with nothing left to claim
    /// uses up one claimed reward and is skipped. The first page that has uncleared challenges is
    /// returned, or a fully cleared page once the budget is exhausted. Example: with budget 1, page
    /// 1 fully cleared and nothing claimable is skipped; page 2 with 2 of 5 cleared is returned.
    /// Returns null when every page is skipped or data is missing.
    /// </summary>
    public Dictionary<int, ChallengeTable> GetCurrentSpecailChallenges()
    {
        NrMyCharInfo myCharInfo = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo;
        if(null == myCharInfo)
            return null;
        UserChallengeInfo userChallenge = myCharInfo.GetUserChallengeInfo();
        if(userChallenge == null)
            return null;

        List<int> pages = m_kSpecailChallenge.Keys.ToList<int>();
        pages.Sort();
        int rewardedCount = userChallenge.GetCompleteRewardedCount(GROUP.SPECIAL);

        foreach(int page in pages)
        {
            Dictionary<int, ChallengeTable> challengeTables = m_kSpecailChallenge[page];
            int challengeCount = challengeTables.Count;
            int clearedChallengeCount = 0;
            int clearedAndReward = 0;
            foreach(KeyValuePair<int, ChallengeTable> challengeInfo in challengeTables)
            {
                ChallengeTable challengeTable = challengeInfo.Value;
                if(challengeTable == null)
                    continue;

                UserChallengeInfo.ChallengeStatus challengeStatusInfo = userChallenge.GetChallengeStatus(challengeTable);

                if(challengeStatusInfo.isCleared == true)
                    clearedChallengeCount++;

                if(challengeStatusInfo.canReward == true)
                    clearedAndReward++;
            }

            // A page that still has a claimable reward is never skipped, so the player lands on it
            // to collect the reward.
            if(clearedAndReward <= 0 && rewardedCount > 0)
            {
                rewardedCount--;
                continue;
            }
            if(challengeCount > clearedChallengeCount)
            {
                return challengeTables;
            }

            if(rewardedCount <= 0)
            {
                return challengeTables;
            }

        }

        return null;
    }

    /// <summary>
    /// Number of distinct special pages loaded, counted from the page map rather than from
    /// GROUP.SPECIAL rows.
    /// </summary>
    public int GetSpecialChallengePageNum()
    {
        return m_kSpecailChallenge.Count;
    }

    /// <summary>
    /// Decides whether a challenge is hidden from lists and from the recommendation queue.
    /// GOONZU_NAME_CHANGE is hidden only when it has no recorded progress and the character name
    /// has no '#'. COLOSSEUM_REGISTER_GENERAL is hidden while ContentLimitManager disallows the
    /// colosseum. Every other code, and a missing character or progress record, gives false, which
    /// keeps the challenge visible.
    /// </summary>
    private bool IsExceptionChallenge( short group, CHALLENGECODE type, int target )
    {
        switch( type )
        {
            case CHALLENGECODE.GOONZU_NAME_CHANGE:
                {
                    NrMyCharInfo myCharInfo = NrTSingleton< NrCharacterManager >.Instance.MyCharInfo;
                    if( myCharInfo == null )
                        return false;

                    UserChallengeInfo userChallenge = myCharInfo.GetUserChallengeInfo();
                    if( userChallenge == null )
                        return false;

                      // Any recorded progress keeps the challenge visible whatever the name, so an
                      // earned reward can still be listed.
                      long value = userChallenge.GetValue( group, (int)type, target );
                      if( value > 0 )
                          return false;

                    string charName = NrTSingleton< NrCharacterManager >.Instance.Get_Name();
                    if( charName.Contains( "#" ) == false )
                        return true;
                }
                break;

            case CHALLENGECODE.COLOSSEUM_REGISTER_GENERAL:
                {
                    bool bCanUse = NrTSingleton< ContentLimitManager >.Instance.CanUseColosseum();
                    if( !bCanUse )
                        return true	;
                }
                break;
        }

        return false;
    }

    /// <summary>
    /// Recomputes the counts and HUD badge, then pushes the new state to the bottom-menu
    /// recommendation and, if it is open, the challenge dialog.
    /// </summary>
    public void RefreshChallenge()
    {
        RefreshMainRightNotice();

        Hud_Dlg dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<Hud_Dlg>(G_ID.HUD, string.Empty);
        if (dlg != null && dlg.bottomMenu != null)
        {
            dlg.bottomMenu.SetRecommendChallenge();
        }

        var challDlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<ChallengeDlg>(G_ID.CHALLENGE_DLG, string.Empty);
        if (challDlg != null)
        {
            challDlg.UpdateNotice();
			challDlg.SetChallengeInfo();
        }
    }

    /// <summary>
    /// Completion reward tables per group, in the order they were added. The First* getters and the
    /// cumulative thresholds depend on that order.
    /// </summary>
    private Dictionary<GROUP, List<ChallengeCompleteTable>> challengeCompleteTableList = new Dictionary<GROUP, List<ChallengeCompleteTable>>();
    /// <summary>
    /// Running sum of completeCondition per group, used to give each completion table a cumulative
    /// threshold.
    /// </summary>
    private Dictionary<GROUP, int>	completeCountMax = new Dictionary<GROUP, int>();

    /// <summary>
    /// Appends a completion table and sets its completeCountMax to the running total so far.
    /// Example: rows with conditions 5, 10 and 15 get thresholds 5, 15 and 30. Rows must be added
    /// in step order for these totals to hold.
    /// </summary>
    public void AddChallengeCompleteTable(ChallengeCompleteTable table)
    {
        if(false == challengeCompleteTableList.ContainsKey((GROUP)table.challengeGroup))
        {
            challengeCompleteTableList[ (GROUP)table.challengeGroup ] = new List<ChallengeCompleteTable>();
            // The sum restarts at 0 only when the group's list is created. Clear removes the list,
            // so a reload after Clear also restarts the sum.
            completeCountMax[(GROUP)table.challengeGroup] = 0;
        }

        completeCountMax[(GROUP)table.challengeGroup] += table.completeCondition;
        table.completeCountMax = completeCountMax[(GROUP)table.challengeGroup];
        challengeCompleteTableList[(GROUP)table.challengeGroup].Add(table);
    }

    /// <summary>
    /// Linear search by completeIndex. Returns null for an unknown group or index.
    /// </summary>
    public ChallengeCompleteTable.RewardInfo GetCompleteRewardInfo(GROUP group, int rewardIndex)
    {
        if(!challengeCompleteTableList.ContainsKey(group))
            return null;

        List<ChallengeCompleteTable> lst = challengeCompleteTableList[group];
        for(int i = 0; i < lst.Count; ++i)
        {
            if(lst[i].completeIndex == rewardIndex)
                return lst[i].rewardInfo;
        }        
        return null;
    }

    /// <summary>
    /// Index of the first table added for the group, or 0 when the group has no tables.
    /// </summary>
    public int GetFirstCompleteRewardIndex(GROUP group)
    {
        if(!challengeCompleteTableList.ContainsKey(group))
            return 0;

        if(challengeCompleteTableList[group].Count <= 0)
            return 0;

        return challengeCompleteTableList[group][0].completeIndex;
    }

    /// <summary>
    /// Condition of the first table added for the group, or 0 when the group has no tables.
    /// </summary>
    public short GetFirstCompleteRewardCondition(GROUP group)
    {
        if(!challengeCompleteTableList.ContainsKey(group))
            return 0;

        if(challengeCompleteTableList[group].Count <= 0)
            return 0;

        return challengeCompleteTableList[group][0].completeCondition;
    }

    /// <summary>
    /// Sends the reward request for one challenge, together with its order, and stores the
    /// callback. It returns silently, without storing the callback, for a non-positive unique, an
    /// unknown table or a negative order. The order is narrowed to short for the packet.
    /// </summary>
    public void RequestChallengeReward(int _unique, System.Action _onGetResult)
    {
        if (_unique <= 0) return;

        var table = NrTSingleton< ChallengeManager >.Instance.GetChallengeTable(_unique);
        if (table == null) return;

        GS_CHAR_CHALLENGE_REWARD_REQ kNetPacket = new GS_CHAR_CHALLENGE_REWARD_REQ();
        kNetPacket.unique = table.m_Unique;
        kNetPacket.order = (short)NrTSingleton<ChallengeManager>.Instance.GetOrderNum(table.m_Unique);
        if (kNetPacket.order < 0) return;

        PROTOCOL.SendPacket.GetInstance().SendObject(51057, kNetPacket);

        OnSetChallengeReward(_onGetResult);
    }

    /// <summary>
    /// Only one pending callback exists. A new request replaces it, and it is not cleared after it
    /// runs.
    /// </summary>
    System.Action onGetResult = null;
    public void OnSetChallengeReward(System.Action _onGetResult)
    {
        onGetResult = _onGetResult;
    }

    /// <summary>
    /// Runs the stored callback, if any. Each later call runs the same callback again until a new
    /// request replaces it.
    /// </summary>
    public void OnGetChallengeReward()
    {
        if (onGetResult != null)
            onGetResult();
    }

    /// <summary>
    /// True only when the unique is among the enabled challenges of its group and its adjusted
    /// progress meets the goal. Claimed, hidden or locked challenges give false. An enabled list is
    /// built for each group until the unique is found.
    /// </summary>
    public bool IsRewardCondition(int _unique)
    {
        foreach (var both in m_kChallenge.Values)
        {
            if (both == null) continue;

            var ChallengeList = GetEnableChallengeList(both);
            foreach (var it in ChallengeList)
            {
                if (it.m_Unique != _unique) continue;

                NrMyCharInfo myCharInfo = NrTSingleton< NrCharacterManager >.Instance.MyCharInfo;
                if (myCharInfo == null) return false;

                UserChallengeInfo userChallenge = myCharInfo.GetUserChallengeInfo();
                if (userChallenge == null) return false;

                var rewardInfo = userChallenge.GetUserChallengeInfo(it.m_nGroup, it.m_TypeInfo.type, it.m_TypeInfo.target);

                // Uses GetChallengeProgressInfo so building-count and story challenges are judged
                // by their adjusted goals rather than the raw stored value.
                var chanlenge = GetChallengeProgressInfo(it, rewardInfo);
                if(chanlenge.progressValue >= chanlenge.conditionValue)
                    return true;
                else
                    return false;
            }
        }
        return false;
    }

    /// <summary>
    /// True when the challenge is unclaimed and its adjusted progress is still below the goal.
    /// Unlike IsRewardCondition, it ignores level range, prerequisites and exceptions, so a
    /// challenge that is not shown can still be reported as in progress.
    /// </summary>
    public bool IsOnProgressChallenge(int _unique)
    {
        NrMyCharInfo myCharInfo = NrTSingleton< NrCharacterManager >.Instance.MyCharInfo;
        if (myCharInfo == null) return false;

        UserChallengeInfo userChallenge = myCharInfo.GetUserChallengeInfo();
        if (userChallenge == null) return false;

        foreach (var both in m_kChallenge.Values)
        {
            if (both == null) continue;

            foreach (var it in both)
            {
                if (it.Key != _unique) continue;

                int OrderNum = NrTSingleton< ChallengeManager >.Instance.GetOrderNum(it.Key);
                if (OrderNum < 0) return false;

                bool haveReward = userChallenge.HaveReward(it.Value.m_nGroup, it.Value.m_TypeInfo.type, it.Value.m_TypeInfo.target, OrderNum);
                if (haveReward == true) return false;

                var rewardInfo = userChallenge.GetUserChallengeInfo(it.Value.m_nGroup, it.Value.m_TypeInfo.type, it.Value.m_TypeInfo.target);

                var chanlenge = GetChallengeProgressInfo(it.Value, rewardInfo);
                if (chanlenge.progressValue < chanlenge.conditionValue)
                    return true;
                else
                    return false;
            }
        }
        return false;
    }

    /// <summary>
    /// Reports whether the reward for the unique has been claimed, with no visibility checks. An
    /// unknown unique or missing data gives false.
    /// </summary>
    public bool IsRewardComplete(int _unique)
    {
        NrMyCharInfo myCharInfo = NrTSingleton< NrCharacterManager >.Instance.MyCharInfo;
        if (myCharInfo == null) return false;

        UserChallengeInfo userChallenge = myCharInfo.GetUserChallengeInfo();
        if (userChallenge == null) return false;

        foreach (var both in m_kChallenge.Values)
        {
            if (both == null) continue;

            foreach (var it in both)
            {
                if (it.Key != _unique) continue;

                int OrderNum = NrTSingleton< ChallengeManager >.Instance.GetOrderNum(it.Key);
                if (OrderNum < 0) return false;

                return userChallenge.HaveReward(it.Value.m_nGroup, it.Value.m_TypeInfo.type, it.Value.m_TypeInfo.target, OrderNum);
            }
        }
        return false;
    }

    /// <summary>
    /// True when the raw stored progress for the challenge's group, type and target is above zero,
    /// whatever its goal or reward state.
    /// </summary>
    public bool HasProgressHistory(int _unique)
    {
        NrMyCharInfo myCharInfo = NrTSingleton< NrCharacterManager >.Instance.MyCharInfo;
        if (myCharInfo == null) return false;

        UserChallengeInfo userChallenge = myCharInfo.GetUserChallengeInfo();
        if (userChallenge == null) return false;

        foreach (var both in m_kChallenge.Values)
        {
            if (both == null) continue;

            foreach (var it in both)
            {
                if (it.Key != _unique) continue;

                return userChallenge.GetValue(it.Value.m_nGroup, it.Value.m_TypeInfo.type, it.Value.m_TypeInfo.target) > 0;
            }
        }
        return false;
    }

    /// <summary>
    /// progressValue and conditionValue hold progress and goal on the same scale, so callers can
    /// compare them directly.
    /// </summary>
    public struct ChallengeProgressInfo
    {
        public long progressValue;
        public int conditionValue;
    }

    /// <summary>
    /// Builds comparable progress and goal values for one challenge. By default progress is the
    /// stored value (0 without a record) and the goal is m_TypeInfo.count. Building-level codes
    /// replace both with the fixed 2, 3 or 4 and the count from Common_Building_Manager.
    /// STORYMODE_CLEAR becomes 1 when the stored value reaches count and 0 otherwise, against a
    /// goal of 1. Example: count 3 with value 5 gives 1 of 1. A null table gives zeros.
    /// </summary>
    public ChallengeProgressInfo GetChallengeProgressInfo(ChallengeTable table, Challenge_Info userInfo)
    {
        ChallengeProgressInfo ret = new ChallengeProgressInfo();

        if (table == null)
            return ret;

        ret.progressValue = ((userInfo == null) ? 0 : userInfo.value);
        ret.conditionValue = table.m_TypeInfo.count;

        if(table.m_TypeInfo.type == (int)CHALLENGECODE.BUILDING_LEVEL_2EA || table.m_TypeInfo.type == (int)CHALLENGECODE.BUILDING_LEVEL_3EA || table.m_TypeInfo.type == (int)CHALLENGECODE.BUILDING_LEVEL_4EA)
        {
            if (table.m_TypeInfo.type == (int)CHALLENGECODE.BUILDING_LEVEL_2EA) 
                ret.conditionValue = 2;
            if (table.m_TypeInfo.type == (int)CHALLENGECODE.BUILDING_LEVEL_3EA)
                ret.conditionValue = 3;
            if (table.m_TypeInfo.type == (int)CHALLENGECODE.BUILDING_LEVEL_4EA)
                ret.conditionValue = 4;

            // For these codes the stored userInfo is ignored, and target and count are passed to
            // Common_Building_Manager instead.
            ret.progressValue = Common_Building_Manager.Get_UserBuildingNum_byUnique_N_LowerLevel(table.m_TypeInfo.target, table.m_TypeInfo.count);
        }
        else if(table.m_TypeInfo.type == (int)CHALLENGECODE.STORYMODE_CLEAR)
        {
            ret.conditionValue = 1;
            ret.progressValue = ret.progressValue >= table.m_TypeInfo.count ? 1 : 0;
        }
        return ret;
    }

    /// <summary>
    /// Holds at most one pending focus request, because BookFocus empties the map before adding.
    /// </summary>
    private Dictionary<CHALLENGECODE, long> bookingFocusList = new Dictionary<CHALLENGECODE, long>();
    public void BookFocus(CHALLENGECODE type, long data)
    {
        bookingFocusList.Clear();
        bookingFocusList[type] = data;
    }

    /// <summary>
    /// Returns the value booked for the type and removes it, so a second read gives -1. Booking a
    /// different type has already discarded any earlier one.
    /// </summary>
    public long GetAndReleaseBookFocus(CHALLENGECODE type)
    {
        if(false == bookingFocusList.ContainsKey(type))
            return -1;

        long val = bookingFocusList[type];
        bookingFocusList.Remove(type);
        
        return val;
    }
}
