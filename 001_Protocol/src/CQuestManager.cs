/*
 * Holds the client's quest tables in memory and answers lookups on them. Loader code feeds rows
 * through AddQuestGroupInfo, AddQuest, AddQuestReward, AddQuestDlg and the other Add methods. Each
 * quest is keyed by its unique string, linked to the NPC named by its quest character kind, and
 * added to its group, and each group is filed under a chapter record. SortingQuestInGroup then
 * sorts quests and chapter pages, applies group limit rows (which can drop quests) and counts the
 * remaining quests. Because adding a quest consults the group and limit tables, those rows have to
 * be in place first. Dialogue text for one chapter page is loaded on demand behind the LoadCompete
 * gate.
 */
using Protocol;

public class CQuestManager : NrTSingleton<CQuestManager>
{
    /// <summary>
    /// Set to zero in Initialize and raised by each new group's GetQuestCount in AddQuestGroupInfo;
    /// GetTotalQuestCount does not read it and counts m_HashQuest instead.
    /// </summary>
    int m_i32TotalQuestCount; //allquest (dayquest 포함됨)
    /// <summary>
    /// Raised by one for each quest in SortingQuestInGroup whose group importance is not 10;
    /// Initialize does not touch it.
    /// </summary>
    public int m_i32QuestCountExceptDay; //not dayquest 
    /// <summary>
    /// Master quest table keyed by quest unique. AddQuest refuses duplicate keys, and
    /// AddLimitInfo(CQuestGroup) removes the quests of groups limited on both platforms.
    /// </summary>
    System.Collections.Generic.Dictionary<string, CQuest> m_HashQuest = new System.Collections.Generic.Dictionary<string, CQuest>();

    /// <summary>
    /// Groups keyed by group unique. As a SortedDictionary it enumerates in ascending key order, so
    /// every scan over Values here (GetQuestGroup, GetChapterResetPrice, the sort-list seed) meets
    /// lower group uniques first.
    /// </summary>
    System.Collections.Generic.SortedDictionary<int, CQuestGroup> m_HashQuestGroup = new System.Collections.Generic.SortedDictionary<int, CQuestGroup>();

    /// <summary>
    /// For each NPC id, the (group, quest) pairs whose quest character kind equals that id; filled
    /// through Add and AddNpcQuestMatchTable.
    /// </summary>
    System.Collections.Generic.Dictionary<int /*nnpcid*/, NPC_QUEST_LIST> m_HashNpcQuestMatchTable = new System.Collections.Generic.Dictionary<int /*nnpcid*/, NPC_QUEST_LIST>();

    /// <summary>
    /// One record per dialogue id, each holding its dialogue lines keyed by order number.
    /// </summary>
    System.Collections.Generic.Dictionary<string /*dialogidx*/, QUEST_DIALOGUE_HASH> m_HashQuestDlg = new System.Collections.Generic.Dictionary<string, QUEST_DIALOGUE_HASH>();

    /// <summary>
    /// Chapter records keyed by chapter unique, each with the list of its groups; AddQuestGroupInfo
    /// creates a record the first time a chapter is seen.
    /// </summary>
    System.Collections.Generic.Dictionary<short, QUEST_CHAPTER> m_HashQuestChapter = new System.Collections.Generic.Dictionary<short, QUEST_CHAPTER>();

    /// <summary>
    /// Three-level lookup: dungeon unique, then section unique, then character code, with one
    /// destination point at each leaf.
    /// </summary>
    System.Collections.Generic.Dictionary<short, QUEST_AUTO_PATH_POS> m_HashQuestAutoPath = new System.Collections.Generic.Dictionary<short, QUEST_AUTO_PATH_POS>();

    /// <summary>
    /// Per dungeon, every NPC position row passed to AddQuestNpcPos, kept in arrival order.
    /// </summary>
    System.Collections.Generic.Dictionary<int, EvraVexNpcPosList> m_HashQuestNpcPos = new System.Collections.Generic.Dictionary<int, EvraVexNpcPosList>();
    /// <summary>
    /// Per group, the reward item unique and count for reward levels 1 to 3, stored at array
    /// indexes 0 to 2.
    /// </summary>
    System.Collections.Generic.Dictionary<int, QUEST_GROUP_REWARD> m_HashQuestGroupReward = new System.Collections.Generic.Dictionary<int, QUEST_GROUP_REWARD>();

    //limite
    System.Collections.Generic.Dictionary<int, QUEST_RESET_LIMIT_INFO> m_QuestResetLimitInfoDic = new System.Collections.Generic.Dictionary<int, QUEST_RESET_LIMIT_INFO>();
    /// <summary>
    /// Limit rows that carry no quest unique. FindGroupLimitInfo matches them by curtain and
    /// subchapter in insertion order, so the first matching row wins.
    /// </summary>
    System.Collections.Generic.List<LIMITINFO_QUEST> m_HashLimitQuestGroup = new System.Collections.Generic.List<LIMITINFO_QUEST>(); //curtain, subchapter, QuestUnique
    /// <summary>
    /// Each quest unique keeps the first row filed for it; AddLimitQuestUnique ignores later rows
    /// for the same key.
    /// </summary>
    System.Collections.Generic.Dictionary<string, LIMITINFO_QUEST> m_HashLimitQuestUnique = new System.Collections.Generic.Dictionary<string, LIMITINFO_QUEST>(); //key QuestUnique
    /// <summary>
    /// Group uniques recorded by AddLimitInfo(CQuestGroup). Being a List, Contains is a linear
    /// scan, and AddLimitQuestGroupUnique checks it before adding so each unique appears once.
    /// </summary>
    System.Collections.Generic.List<int> m_HashLimitQuestGroupUnique = new System.Collections.Generic.List<int>();

    /// <summary>
    /// Groups whose chapter unique is 200, keyed by group unique; filled only by AddQuestGroupInfo.
    /// </summary>
    System.Collections.Generic.Dictionary<int, CQuestGroup> m_Tutorial_Page = new System.Collections.Generic.Dictionary<int, CQuestGroup>();

    /// <summary>
    /// Filled on the first GetQuestGroupSortList call that finds it empty, and returned as-is on
    /// every later call.
    /// </summary>
    System.Collections.Generic.List<CQuestGroup> m_QuesGroupSortList = new System.Collections.Generic.List<CQuestGroup>();

    /// <summary>
    /// Non-generic table from quest unique to QUEST_DROP_ITEM_List; readers cast the stored object
    /// back to that type.
    /// </summary>
    System.Collections.Hashtable m_QuestDropItem = new System.Collections.Hashtable();

    /// <summary>
    /// Starts true so that the first LoadQuestDialog call passes the gate.
    /// </summary>
    bool m_bLoadCompete = true;

    /// <summary>
    /// Gate for LoadQuestDialog. Setting it to true from outside lets a new load start even while a
    /// bundle download is still pending.
    /// </summary>
    public bool LoadCompete
    {
        get
        {
            return m_bLoadCompete;
        }
        set
        {
            m_bLoadCompete = value;
        }
    }

    /// <summary>
    /// Private; the code reaches the manager only through
    /// NrTSingleton&lt;CQuestManager&gt;.Instance.
    /// </summary>
    CQuestManager()
    {

    }

    public void Clear()
    {

    }

    /// <summary>
    /// Registers a built quest in three places: the master table under its unique, the NPC match
    /// table under its quest character kind, and its group's quest list. Dictionary.Add throws on a
    /// duplicate key, so callers must check the key first, as AddQuest does. Always returns true.
    /// </summary>
    private bool Add(CQuest Quest)
    {
        m_HashQuest.Add(Quest.GetQuestUnique(), Quest);

        // The match row's own unique stays 0; AddNpcQuestMatchTable copies only the group id, the
        // quest unique and the NPC id from it.
        NPC_QUEST_MATCH cMatchTable = new NPC_QUEST_MATCH();
        cMatchTable.i64MatchUnique = 0;
        cMatchTable.NQUESTGROUPID = Quest.GetQuestGroupID();
        cMatchTable.strQUESTID = Quest.GetQuestUnique();
        cMatchTable.NNPCID = Quest.GetQuestCommon().i32QuestCharKind;
        AddNpcQuestMatchTable(cMatchTable);

        AddQuestInGroup(Quest);

        return true;
    }

    /// <summary>
    /// If the quest's group is not loaded yet, the quest stays in m_HashQuest but joins no group,
    /// so group rows must be added before quest rows.
    /// </summary>
    void AddQuestInGroup(CQuest cQuest)
    {
        CQuestGroup cGroup = GetQuestGroupByGroupID(cQuest.GetQuestGroupID());
        if (cGroup == null)
        {
            return;
        }

        cGroup.AddQuestInfGroup(cQuest);
    }

    /// <summary>
    /// Empties the quest, group, NPC match, dialogue, chapter and NPC position tables and zeroes
    /// the total counter. Auto paths, group rewards, reset limits, limit tables, drop items,
    /// tutorial pages and the sorted group cache keep their contents.
    /// </summary>
    public bool Initialize()
    {
        m_HashQuest.Clear();
        m_HashQuestGroup.Clear();
        m_HashNpcQuestMatchTable.Clear();
        m_HashQuestDlg.Clear();
        m_HashQuestChapter.Clear();
        m_HashQuestNpcPos.Clear();

        m_i32TotalQuestCount = 0;
        return true;
    }

    /// <summary>
    /// Returns false, after logging, for a quest limited on both platforms, and returns false for a
    /// unique that is already loaded; otherwise builds a CQuest from the row and registers it
    /// through Add. The limit check works only if the per-quest limit rows were added before this
    /// row.
    /// </summary>
    public bool AddQuest(QUEST_COMMON Quest)
    {
        if (IsLimitAllPlatform(Quest.strQuestUnique))
        {
            TsLog.Log("[LIMIT QUEST]questunique=" + Quest.strQuestUnique);
            return false;
        }

        if (false == m_HashQuest.ContainsKey(Quest.strQuestUnique))
        {
            CQuest cQuest = new CQuest();
            // Only ExecutionEngineException is caught; after logging it, the quest is still
            // registered through Add.
            try
            {
                cQuest.SetQuestInfo(Quest);
            }
            catch(System.ExecutionEngineException e)
            {
                TsPlatform.FileLog("Quest VALDATEC 파일 로드 실패~!! ex=" + e.Message);
            }
            return Add(cQuest);
        }

        return false;
    }
    /// <summary>
    /// Keeps the first row for each chapter; later rows for the same chapter are dropped without
    /// notice.
    /// </summary>
    public void AddQuestResetLimitInfo(QUEST_RESET_LIMIT_INFO info)
    {
        if (false == m_QuestResetLimitInfoDic.ContainsKey(info.i16Chapter))
            m_QuestResetLimitInfoDic.Add(info.i16Chapter, info);
    }
    /// <summary>
    /// Returns null when no reset-limit row exists for the chapter.
    /// </summary>
    public QUEST_RESET_LIMIT_INFO GetQuestResetLimitInfo(short i16Chapter)
    {
        if (m_QuestResetLimitInfoDic.ContainsKey(i16Chapter))
            return m_QuestResetLimitInfoDic[i16Chapter];
        else
            return null;
    }

    /// <summary>
    /// Counts the live table, so quests removed by AddLimitInfo are not included.
    /// </summary>
    public int GetTotalQuestCount()
    {
        return m_HashQuest.Count;// day quest 포함
    }

    /// <summary>
    /// A quest counts as main when its group importance is exactly 1. Quests whose group is missing
    /// are counted by neither this method nor GetTotalSubQuestCount. Example: three quests in
    /// groups of importance 1, 1 and 0 give 2 here and 1 there.
    /// </summary>
    public int GetTotalMainQuestCount()
    {
        int i = 0;
        foreach (CQuest q in m_HashQuest.Values)
        {
            CQuestGroup gr = GetQuestGroupByGroupID(q.GetQuestGroupID());
            if (gr != null && gr.GetGroupImportant() == 1)
                i++;
        }
        return i;
    }

    /// <summary>
    /// Every group importance other than 1 counts here, 0 and 10 included.
    /// </summary>
    public int GetTotalSubQuestCount()
    {
        int i = 0;
        foreach (CQuest q in m_HashQuest.Values)
        {
            CQuestGroup gr = GetQuestGroupByGroupID(q.GetQuestGroupID());
            if (gr != null && gr.GetGroupImportant() != 1)
                i++;
        }
        return i;
    }


    /// <summary>
    /// Rows for quests limited on both platforms are reported as handled (true) but not stored.
    /// Grade is 1-based: grade 1 fills slot 0 and grade 3 fills slot 2, and a grade below 1 or past
    /// the end of the array throws IndexOutOfRangeException. Returns false when the quest is not
    /// loaded, so reward rows must come after quest rows.
    /// </summary>
    public bool AddQuestReward(QEUST_REWARD_ITEM QuestReward)
    {
        if (IsLimitAllPlatform(QuestReward.strQuestUnique))
        {
            TsLog.Log("[LIMIT QUEST REWARD]questunique=" + QuestReward.strQuestUnique);
            return true;
        }

        CQuest cQuest = GetQuestByQuestUnique(QuestReward.strQuestUnique);
        if (cQuest != null)
        {
            cQuest.GetQuestCommon().cQuestRewardItem[QuestReward.i32Grade - 1] = QuestReward;

            return true;
        }

        return false;
    }

    /// <summary>
    /// The group is built first so that its unique can serve as the key, and a duplicate unique
    /// returns false. A new group adds its quest count to the total, joins its chapter's group list
    /// (creating the chapter record when missing) and, for chapter 200, the tutorial page table.
    /// </summary>
    public bool AddQuestGroupInfo(QUEST_GROUP_INFO QuestGroupInfo)
    {
        CQuestGroup cGroup = new CQuestGroup();
        cGroup.SetQuestGroupInfo(QuestGroupInfo);

        if (false == m_HashQuestGroup.ContainsKey(cGroup.GetGroupUnique()))
        {
            m_HashQuestGroup.Add(cGroup.GetGroupUnique(), cGroup);

            //추가 6-28
            m_i32TotalQuestCount += cGroup.GetQuestCount();

            //퀘스트 챕터 리스트
            QUEST_CHAPTER pDumm = GetChapter(QuestGroupInfo.m_i16QuestChapterUnique);
            if (pDumm == null)
            {
                pDumm = new QUEST_CHAPTER();
                pDumm.i16QuestChapterUnique = QuestGroupInfo.m_i16QuestChapterUnique;
                // GetChapterTitle reads the title later with this language type and the index
                // "Title_Chapter_" plus the chapter number, e.g. chapter 5 gives
                // "Title_Chapter_5".
                pDumm.i32Lang_Type_Chapter = 33;
                pDumm.strLang_Idx_Chapter = "Title_Chapter_" + pDumm.i16QuestChapterUnique.ToString();
                pDumm.m_GroupList.Add(cGroup);

                AddQuestChapter(pDumm);
            }
            else
            {
                pDumm.m_GroupList.Add(cGroup);
            }

            if (QuestGroupInfo.m_i16QuestChapterUnique == 200)
            {
                m_Tutorial_Page.Add(cGroup.GetGroupUnique(), cGroup);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Comparison for List.Sort over QUEST_SORTID by m_i32QuestSort, smallest first; e.g. entries
    /// with sort values 3 and 1 end up as 1, 3.
    /// </summary>
    public static int AscendingQuestNum(QUEST_SORTID x, QUEST_SORTID y)
    {
        if (x.m_i32QuestSort >= y.m_i32QuestSort)
            return 1;
        else
            return -1;
    }

    /// <summary>
    /// Same key as AscendingQuestNum, largest first.
    /// </summary>
    public static int DesendingQuestNum(QUEST_SORTID x, QUEST_SORTID y)
    {
        if (x.m_i32QuestSort < y.m_i32QuestSort)
            return 1;
        else
            return -1;
    }

    /// <summary>
    /// Orders groups by page number, smallest first; SortingQuestInGroup applies it to each
    /// chapter's group list.
    /// </summary>
    public static int AscendingQuestPage(CQuestGroup x, CQuestGroup y)
    {
        if (x.GetPageNum() >= y.GetPageNum())
            return 1;
        else
            return -1;
    }

    /// <summary>
    /// Same key as AscendingQuestPage, largest first.
    /// </summary>
    public static int DesendingQuestPage(CQuestGroup x, CQuestGroup y)
    {
        if (x.GetPageNum() < y.GetPageNum())
            return 1;
        else
            return -1;
    }

    /// <summary>
    /// Appends one (group, quest) entry to the NPC's list and creates the list on first use. Pairs
    /// are not checked for repeats, so a quest added twice appears twice.
    /// </summary>
    public void AddNpcQuestMatchTable(NPC_QUEST_MATCH cBaseNpcQuestMatchTable)
    {
        QUEST_NPC_INFO cNpc = new QUEST_NPC_INFO();
        cNpc.i32QuestGroupID = cBaseNpcQuestMatchTable.NQUESTGROUPID;
        cNpc.strQuestUnique = cBaseNpcQuestMatchTable.strQUESTID;

        NPC_QUEST_LIST cNpcQuestList = null;

        if (false == m_HashNpcQuestMatchTable.ContainsKey(cBaseNpcQuestMatchTable.NNPCID))
        {
            cNpcQuestList = new NPC_QUEST_LIST();
            cNpcQuestList.i32NpcID = cBaseNpcQuestMatchTable.NNPCID;

            cNpcQuestList.NpcQuestList.Add(cNpc);
            m_HashNpcQuestMatchTable.Add(cNpcQuestList.i32NpcID, cNpcQuestList);
        }
        else
        {
            cNpcQuestList = m_HashNpcQuestMatchTable[cBaseNpcQuestMatchTable.NNPCID];

            cNpcQuestList.NpcQuestList.Add(cNpc);
        }
    }

    /// <summary>
    /// Groups dialogue rows by dialogue id, with lines keyed by order number. A repeated (id,
    /// order) pair replaces the earlier line, so the last row loaded for a line is the one kept.
    /// </summary>
    public void AddQuestDlg(QUEST_DLG_INFO QuestDlg)
    {
        QUEST_DIALOGUE_HASH cDlgHash = null;

        if (false == m_HashQuestDlg.ContainsKey(QuestDlg.strDialogUnique))
        {
            cDlgHash = new QUEST_DIALOGUE_HASH();

            if (false == cDlgHash.QuestDlgInfoHash.ContainsKey(QuestDlg.i32OrderUnique))
            {
                cDlgHash.QuestDlgInfoHash.Add(QuestDlg.i32OrderUnique, QuestDlg);
            }

            cDlgHash.strDlgIdx = QuestDlg.strDialogUnique;

            m_HashQuestDlg.Add(cDlgHash.strDlgIdx, cDlgHash);
        }
        else
        {
            cDlgHash = m_HashQuestDlg[QuestDlg.strDialogUnique];
            if (false == cDlgHash.QuestDlgInfoHash.ContainsKey(QuestDlg.i32OrderUnique))
            {
                cDlgHash.QuestDlgInfoHash.Add(QuestDlg.i32OrderUnique, QuestDlg);
            }
            else
            {
                // Remove followed by Add puts the newer row under the same order key.
                cDlgHash.QuestDlgInfoHash.Remove(QuestDlg.i32OrderUnique);
                cDlgHash.QuestDlgInfoHash.Add(QuestDlg.i32OrderUnique, QuestDlg);
            }
        }
    }

    /// <summary>
    /// The first record for a chapter unique is kept and later ones are ignored, which is why
    /// AddQuestGroupInfo appends its groups to the record that GetChapter returns.
    /// </summary>
    public void AddQuestChapter(QUEST_CHAPTER kQuestChapter)
    {
        if( false == m_HashQuestChapter.ContainsKey( kQuestChapter.i16QuestChapterUnique ) )
        {
            m_HashQuestChapter.Add( kQuestChapter.i16QuestChapterUnique, kQuestChapter );
        }
    }

    /// <summary>
    /// Reads only index 0 of the ECO arrays. It creates the dungeon, section and character-code
    /// levels as needed; when the character code already exists under that section, the row is
    /// ignored and the first destination stays. The destination is the random position if its X is
    /// above 0, else the move position if its X is above 0, else the fixed position. Example:
    /// RanPosX[0]=0, MovePosX[0]=120, MovePosY[0]=40 gives (120, 40).
    /// </summary>
    public void AddQuestAutoPath(ECO kEco)
    {
        if (m_HashQuestAutoPath.ContainsKey(kEco.i16DungeonUnique) == false)
        {
            QUEST_AUTO_PATH_POS_CHARCODE pPosAddCharcode = new QUEST_AUTO_PATH_POS_CHARCODE();
            pPosAddCharcode.strCharCode = kEco.strCharCode[0];
            if (kEco.i16RanPosX[0] > 0)
            {
                pPosAddCharcode.i16DesX = kEco.i16RanPosX[0];
                pPosAddCharcode.i16DesY = kEco.i16RanPosY[0];
            }
            else if (kEco.i16MovePosX[0] > 0)
            {
                pPosAddCharcode.i16DesX = kEco.i16MovePosX[0];
                pPosAddCharcode.i16DesY = kEco.i16MovePosY[0];
            }
            else
            {
                pPosAddCharcode.i16DesX = kEco.i16FixPosX[0];
                pPosAddCharcode.i16DesY = kEco.i16FixPosY[0];
            }
            

            QUEST_AUTO_PATH_POS_SECID pPosAddSecID = new QUEST_AUTO_PATH_POS_SECID();
            pPosAddSecID.i16SecUnique = kEco.i16SectionUnique;
            pPosAddSecID.Add(pPosAddCharcode);

            QUEST_AUTO_PATH_POS pPosAdd = new QUEST_AUTO_PATH_POS();
            pPosAdd.i16DunUnique = kEco.i16DungeonUnique;
            pPosAdd.Add(pPosAddSecID);
            m_HashQuestAutoPath.Add(pPosAdd.i16DunUnique, pPosAdd);
        }
        else
        {
            //이미 있는던전번호
            QUEST_AUTO_PATH_POS pPosExist = m_HashQuestAutoPath[kEco.i16DungeonUnique];
            // Known dungeon: either add a whole new section, or add a new character code under the
            // existing section.
            QUEST_AUTO_PATH_POS_SECID pPosExistSecID = pPosExist.GetData(kEco.i16SectionUnique);
            if (pPosExistSecID == null)
            {
                //새로운 섹션id
                QUEST_AUTO_PATH_POS_CHARCODE pPosAddCharcode = new QUEST_AUTO_PATH_POS_CHARCODE();
                pPosAddCharcode.strCharCode = kEco.strCharCode[0];
                if (kEco.i16RanPosX[0] > 0)
                {
                    pPosAddCharcode.i16DesX = kEco.i16RanPosX[0];
                    pPosAddCharcode.i16DesY = kEco.i16RanPosY[0];
                }
                else if (kEco.i16MovePosX[0] > 0)
                {
                    pPosAddCharcode.i16DesX = kEco.i16MovePosX[0];
                    pPosAddCharcode.i16DesY = kEco.i16MovePosY[0];
                }
                else
                {
                    pPosAddCharcode.i16DesX = kEco.i16FixPosX[0];
                    pPosAddCharcode.i16DesY = kEco.i16FixPosY[0];
                }

                QUEST_AUTO_PATH_POS_SECID pPosAddSecID = new QUEST_AUTO_PATH_POS_SECID();
                pPosAddSecID.i16SecUnique = kEco.i16SectionUnique;
                pPosAddSecID.Add(pPosAddCharcode);
                pPosExist.Add(pPosAddSecID);
            }
            else
            {
                QUEST_AUTO_PATH_POS_CHARCODE pPosCharcode = pPosExistSecID.GetData(kEco.strCharCode[0]);

                if (pPosCharcode == null)
                {
                    QUEST_AUTO_PATH_POS_CHARCODE pPosAddCharcode = new QUEST_AUTO_PATH_POS_CHARCODE();
                    pPosAddCharcode.strCharCode = kEco.strCharCode[0];
                    if (kEco.i16RanPosX[0] > 0)
                    {
                        pPosAddCharcode.i16DesX = kEco.i16RanPosX[0];
                        pPosAddCharcode.i16DesY = kEco.i16RanPosY[0];
                    }
                    else if (kEco.i16MovePosX[0] > 0)
                    {
                        pPosAddCharcode.i16DesX = kEco.i16MovePosX[0];
                        pPosAddCharcode.i16DesY = kEco.i16MovePosY[0];
                    }
                    else
                    {
                        pPosAddCharcode.i16DesX = kEco.i16FixPosX[0];
                        pPosAddCharcode.i16DesY = kEco.i16FixPosY[0];
                    }
                    pPosExistSecID.Add(pPosAddCharcode);
                }
            }
        }
    }

    /// <summary>
    /// Checks an NPC position row against the loaded data, then files it under its dungeon. Missing
    /// character info raises an Alert only when LimitNpcActiveCode returns more than 0. A missing
    /// start or end quest raises an Alert unless that quest is limited on both platforms. The row
    /// is stored whatever the checks find, and the method always returns true, so quest rows should
    /// be loaded first to avoid false alerts.
    /// </summary>
    public bool AddQuestNpcPos(EvraVexNpcInfo kData)
    {
        object kChar = NrTSingleton<UnityForms.FormsManager>.Instance.iCreater.GetCharKindInfo(kData.strCharCode);
        if (kChar==null)
        {
            byte Err = NrTSingleton<UnityForms.FormsManager>.Instance.iCreater.LimitNpcActiveCode(kData.strCharCode);
            if(Err>0)
            {
                string Logstring = kData.strCharCode + "의 클라이언트 npc 캐릭터 정보가 없습니다.";
                GameMessage.MsgHandler.Handle("Alert", Logstring);
            }
        }
        CQuest cStartQuest = NrTSingleton<CQuestManager>.Instance.GetQuestByQuestUnique(kData.kStartCon.strQuestUnique);
        if (cStartQuest == null)
        {
            if (false == IsLimitAllPlatform(kData.kStartCon.strQuestUnique))
            {
                string strLog = "캐릭터 코드 : " + kData.strCharCode + " 퀘스트" + kData.kStartCon.strQuestUnique + "클라이언트 npc 시작 퀘스트 정보가 없습니다";
                GameMessage.MsgHandler.Handle("Alert", strLog);
            }
        }

        CQuest cEndQuest = NrTSingleton<CQuestManager>.Instance.GetQuestByQuestUnique(kData.kEndCon.strQuestUnique);
        if (cEndQuest == null)
        {
            if (false == IsLimitAllPlatform(kData.kEndCon.strQuestUnique))
            {
                string strLog = "캐릭터 코드 : " + kData.strCharCode + " 퀘스트" + kData.kEndCon.strQuestUnique + "클라이언트 npc 마지막 퀘스트 정보가 없습니다";
                GameMessage.MsgHandler.Handle("Alert", strLog);
            }
        }
               

        //dungeon별 nclientpos 정보를 담아둠
        EvraVexNpcPosList cClient = null;

        // Rows are grouped per dungeon: the dungeon's list is created on the first row and
        // appended to after that.
        if (m_HashQuestNpcPos.ContainsKey(kData.i32DungeonUnique))
        {
            cClient = m_HashQuestNpcPos[kData.i32DungeonUnique];
            cClient.ClientNpcPosList.Add(kData);

        }
        else
        {
            cClient = new EvraVexNpcPosList();
            cClient.i32DungeonUnique = kData.i32DungeonUnique;

            cClient.ClientNpcPosList.Add(kData);
            m_HashQuestNpcPos.Add(cClient.i32DungeonUnique, cClient);

        }
        return true;
    }

    /// <summary>
    /// Rows for groups recorded as limited are reported as handled (true) and dropped. That record
    /// is filled in SortingQuestInGroup, so the skip applies only to rows added after it. The level
    /// must be 1 to 3 and maps to slot level-1; e.g. level 2 writes index 1. Unknown groups return
    /// false, and a later row for the same group and level overwrites the earlier one.
    /// </summary>
    public bool AddQuestGroupReward(QUEST_GROUP_REWARD_TEMP temp)
    {
        if (IsLimitAllPlatform_QuestGroup(temp.i32GroupUnique))
            return true;

        if (temp.i32Level < 1 || temp.i32Level > 3)
        {
            return false;
        }

        CQuestGroup pGroup = GetQuestGroupByGroupID(temp.i32GroupUnique);
        if (pGroup == null)
        {
            return false;
        }

        QUEST_GROUP_REWARD GGrp = null;

        if (m_HashQuestGroupReward.ContainsKey(temp.i32GroupUnique))
        {
            GGrp = m_HashQuestGroupReward[temp.i32GroupUnique];
            GGrp.i64ItemUnique[temp.i32Level - 1] = temp.i64ItemUnique;
            GGrp.i32ItemNum[temp.i32Level - 1] = temp.i32ItemNum;
        }
        else
        {
            GGrp = new QUEST_GROUP_REWARD();
            GGrp.i32GroupUnique = temp.i32GroupUnique;
            GGrp.i64ItemUnique[temp.i32Level - 1] = temp.i64ItemUnique;
            GGrp.i32ItemNum[temp.i32Level - 1] = temp.i32ItemNum;
            m_HashQuestGroupReward.Add(temp.i32GroupUnique, GGrp);
        }

        return true;
    }

    /// <summary>
    /// Returns null when the group has no reward rows.
    /// </summary>
    public QUEST_GROUP_REWARD GetQuestGroupReward(int i32QuestGroupUnique)
    {
        if (m_HashQuestGroupReward.ContainsKey(i32QuestGroupUnique))
        {
            return m_HashQuestGroupReward[i32QuestGroupUnique];
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Returns null when no NPC position rows exist for the dungeon.
    /// </summary>
    public EvraVexNpcPosList GetClientNpcPosList(int i32DunUnique)
    {
        if (m_HashQuestNpcPos.ContainsKey(i32DunUnique))
        {
            return m_HashQuestNpcPos[i32DunUnique];
        }

        return null;
    }
    /// <summary>
    /// Follows quest to group to chapter record and returns that chapter's unique. Returns 0 for an
    /// unknown quest, a missing group, or a chapter with no record.
    /// </summary>
    public short GetChapterUnique(string strQuestUnique)
    {
        CQuestGroup cGroup = GetQuestGroupByQuestUnique(strQuestUnique);
        if (cGroup == null)
        {
            return 0;
        }

        if (true == m_HashQuestChapter.ContainsKey(cGroup.GetGroupInfo().m_i16QuestChapterUnique))
        {
            QUEST_CHAPTER kQuestChapter = m_HashQuestChapter[cGroup.GetGroupInfo().m_i16QuestChapterUnique];
            return kQuestChapter.i16QuestChapterUnique;
        }

        return 0;
    }

    /// <summary>
    /// Returns null for an unknown chapter unique.
    /// </summary>
    public QUEST_CHAPTER GetChapter(short i16ChapterUnique)
    {
        if (true == m_HashQuestChapter.ContainsKey(i16ChapterUnique))
        {
            return m_HashQuestChapter[i16ChapterUnique];
        }

        return null;
    }

    /// <summary>
    /// Follows quest to group to chapter, then reads the title from the text table using the
    /// chapter's stored language type and index. Returns an empty string when any link is missing.
    /// </summary>
    public string GetChapterTitle(string strQuestUnique)
    {
        CQuestGroup cGroup = GetQuestGroupByQuestUnique(strQuestUnique);
        if (cGroup == null)
        {
            return string.Empty;
        }

        if (true == m_HashQuestChapter.ContainsKey(cGroup.GetGroupInfo().m_i16QuestChapterUnique))
        {
            QUEST_CHAPTER kQuestChapter = m_HashQuestChapter[cGroup.GetGroupInfo().m_i16QuestChapterUnique];
            return NrTSingleton<TableText>.Instance.GetText(kQuestChapter.i32Lang_Type_Chapter, kQuestChapter.strLang_Idx_Chapter);
        }

        return string.Empty;
    }

    public int GetQuestGroupCount()
    {
        return m_HashQuestGroup.Count;
    }

    /// <summary>
    /// Passes the check to the quest's own CheckQuestResult; returns false for an unknown quest.
    /// </summary>
    public bool CheckQuestResult(string strQuestUnique, USER_CURRENT_QUEST_INFO cUserCurrentQuestInfo)
    {
        if (m_HashQuest.ContainsKey(strQuestUnique) == true)
        {
            CQuest cQuest = m_HashQuest[strQuestUnique];
            return cQuest.CheckQuestResult(cUserCurrentQuestInfo);
        }

        return false;
     
    }

    /// <summary>
    /// Returns false for an unknown quest; otherwise returns the quest's own PreCheckQuestAccept
    /// result.
    /// </summary>
    public bool PreCheckQuestAccept(string strQuestUnique)
    {
        bool b = false;
        if (m_HashQuest.ContainsKey(strQuestUnique) == true)
        {
            CQuest cQuest = m_HashQuest[strQuestUnique];

             b = cQuest.PreCheckQuestAccept();
            
        }
       
        return b;
    }

    // 선행퀘스트가 있는지 체크
    public bool PreQuestChek(string strQuestUnique)
    {
        // Rules in order. A prerequisite of "0" means none, so the result is true. A prerequisite
        // that iCreater reports complete gives true. Otherwise the prerequisite quest and both
        // groups must exist, the quest's chapter must be later than the prerequisite's chapter,
        // and the prerequisite group's completion info must have bCleared equal to 1. An unknown
        // quest gives false.
        if (m_HashQuest.ContainsKey(strQuestUnique) == true)
        {
            CQuest cQuest = m_HashQuest[strQuestUnique];
            if (!cQuest.GetQuestCommon().strPreQuestUnique.Equals("0"))// 선행퀘가 있으면
            {
                if (NrTSingleton<UnityForms.FormsManager>.Instance.iCreater.IsCompleteQuest(cQuest.GetQuestCommon().strPreQuestUnique))
                {
                    return true;
                }
                else
                {
                    //선행퀘스트 완료되었는지 체크

                    CQuest cPreQuestQuest = NrTSingleton<CQuestManager>.Instance.GetQuestByQuestUnique(cQuest.GetQuestCommon().strPreQuestUnique);

                    if (null == cPreQuestQuest)
                    {
                        return false;
                    }

                    CQuestGroup cQuestQroup = NrTSingleton<CQuestManager>.Instance.GetQuestGroupByGroupID(cQuest.GetQuestGroupID());
                    CQuestGroup cPreQuestGroup = NrTSingleton<CQuestManager>.Instance.GetQuestGroupByGroupID(cPreQuestQuest.GetQuestGroupID());

                    if (null == cQuestQroup || null == cPreQuestGroup)
                    {
                        return false;
                    }
                    else
                    {
                        //스토리 진행보다 추가장 진행이 빠르면 튕긴다
                        if (cQuestQroup.GetChapterUnique() <= cPreQuestGroup.GetChapterUnique())
                        {
                            return false;
                        }
                        else
                        {
                            USER_QUEST_COMPLETE_INFO info = NrTSingleton<UnityForms.FormsManager>.Instance.iCreater.GetCompleteQuestInfo(cPreQuestGroup.GetGroupUnique());
                            if (info == null)
                                return false;
                            // Any bCleared other than 1 falls through to the final false.
                            if (info.bCleared == 1)
                                return true;
                        }

                    }
                }
            }
            else if (cQuest.GetQuestCommon().strPreQuestUnique.Equals("0"))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Writes the quest unique and the group unique passed in (not read from the quest) into the
    /// caller's record. Returns true for any loaded quest, even when GetQuestCommon gives null and
    /// the record is left as it was.
    /// </summary>
    public bool SetUserCurrentQuest(int i32QuestGroupUnique, string strQuestUnique, ref USER_CURRENT_QUEST_INFO UserCurrentQuestInfo)
    {
        if (false == m_HashQuest.ContainsKey(strQuestUnique))
        {
            return false;
        }

        CQuest pQuest = m_HashQuest[strQuestUnique];
        QUEST_COMMON cQuestInfo = pQuest.GetQuestCommon();
        if (cQuestInfo != null)
        {
            UserCurrentQuestInfo.strQuestUnique = cQuestInfo.strQuestUnique;
            UserCurrentQuestInfo.i32QuestGroupUnique = i32QuestGroupUnique;
        }

        return true;
    }

    /// <summary>
    /// Returns null for an unknown unique; every lookup below goes through this check rather than
    /// the dictionary indexer.
    /// </summary>
    public CQuest GetQuestByQuestUnique(string strQuestUnique)
    {
        if (false == m_HashQuest.ContainsKey(strQuestUnique))
        {
            return null;
        }

        return m_HashQuest[strQuestUnique];
    }

    /// <summary>
    /// Returns -1 for an unknown quest.
    /// </summary>
    public int GetGroupIDByQuestUnique(string strQuestUnique)
    {
        if (false == m_HashQuest.ContainsKey(strQuestUnique))
            return -1;

        return m_HashQuest[strQuestUnique].GetQuestGroupID();
    }

    /// <summary>
    /// An unknown quest gives id -1, so the result is null unless some group is keyed -1.
    /// </summary>
    public CQuestGroup GetQuestGroupByQuestUnique(string strQuestUnique)
    {
        int i32GroupID = GetGroupIDByQuestUnique(strQuestUnique);
        if (false == m_HashQuestGroup.ContainsKey(i32GroupID))
        {
            return null;
        }

        return m_HashQuestGroup[i32GroupID];
    }

    public CQuestGroup GetQuestGroupByGroupID(int i32QuestGroupID)
    {
        if (false == m_HashQuestGroup.ContainsKey(i32QuestGroupID))
        {
            return null;
        }

        return m_HashQuestGroup[i32QuestGroupID];
    }

    /// <summary>
    /// Linear scan in ascending group key order; the first group that matches both chapter and page
    /// is returned, or null.
    /// </summary>
    public CQuestGroup GetQuestGroup(short i16QuestChapterUnique, short i16QuestPageUnique)
    {
        foreach (CQuestGroup kGroup in m_HashQuestGroup.Values)
        {
            if (kGroup.GetChapterUnique() == i16QuestChapterUnique && kGroup.GetPageUnique() == i16QuestPageUnique)
            {
                return kGroup;
            }
        }
        return null;
    }

    /// <summary>
    /// Page 1 is taken as the first page of the chapter; returns null when that page has no group.
    /// </summary>
    public CQuest GetFirstQuestInChapter(short i16Chapter)
    {
        CQuestGroup cGroup = GetQuestGroup(i16Chapter, 1);
        if (cGroup == null)
        {
            return null;
        }
        return cGroup.GetFirstQuest();
    }

    public NPC_QUEST_LIST GetNpcQuestMatchInfo(int i32NpcID)
    {
        if (false == m_HashNpcQuestMatchTable.ContainsKey(i32NpcID))
        {
            return null;
        }

        return m_HashNpcQuestMatchTable[i32NpcID];
    }

    public System.Collections.Generic.Dictionary<int, NPC_QUEST_LIST> GetNpcQuestMatchTable()
    {
        return m_HashNpcQuestMatchTable;
    }

    /// <summary>
    /// Two-level lookup by dialogue id, then order. Returns null when either is missing, and casts
    /// the stored value back to QUEST_DLG_INFO.
    /// </summary>
    public QUEST_DLG_INFO GetQuestDlgInfo(string strDlgID, int i32DlgOrder)
    {
        if (false == m_HashQuestDlg.ContainsKey(strDlgID))
        {
            return null;
        }

        QUEST_DIALOGUE_HASH cDialogueHash = m_HashQuestDlg[strDlgID];
        if (false == cDialogueHash.QuestDlgInfoHash.ContainsKey(i32DlgOrder))
        {
            return null;
        }

        return (QUEST_DLG_INFO)cDialogueHash.QuestDlgInfoHash[i32DlgOrder];
    }

    /// <summary>
    /// Number of lines loaded for the dialogue id, or 0 when the id is unknown; order numbers need
    /// not be contiguous.
    /// </summary>
    public int GetQuestDlgMaxCount(string strDlgID)
    {
        if (false == m_HashQuestDlg.ContainsKey(strDlgID))
        {
            return 0;
        }

        QUEST_DIALOGUE_HASH cDiaHash = m_HashQuestDlg[strDlgID];
        return cDiaHash.QuestDlgInfoHash.Count;
    }

    /// <summary>
    /// Same two-level lookup as GetQuestDlgInfo, then reads the line's text from the "Quest_Dialog"
    /// table by its language index. Returns an empty string when the id or the order is missing.
    /// </summary>
    public string GetDlgText(string strDlgID, int i32DlgOrder)
    {
        if (false == m_HashQuestDlg.ContainsKey(strDlgID))
        {
            return string.Empty;
        }

        QUEST_DIALOGUE_HASH cDiaHash = m_HashQuestDlg[strDlgID];
        if (false == cDiaHash.QuestDlgInfoHash.ContainsKey(i32DlgOrder))
        {
            return string.Empty;
        }

        QUEST_DLG_INFO kInfo = (QUEST_DLG_INFO)cDiaHash.QuestDlgInfoHash[i32DlgOrder];
        return NrTSingleton<TableText>.Instance.GetText("Quest_Dialog", kInfo.strLang_Idx);
    }

    /// <summary>
    /// Follows strNextQuestUnique one step. Returns null for an empty input, an unknown quest, or a
    /// next unique that is not loaded.
    /// </summary>
    public CQuest GetNextQuest(string strQuestUnique)
    {
        CQuest cQuest = null;

        if (string.Empty == strQuestUnique)
            return cQuest;

        CQuest cCurQuest = GetQuestByQuestUnique(strQuestUnique);
        if (cCurQuest != null)
        {
            cQuest = GetQuestByQuestUnique(cCurQuest.GetQuestCommon().strNextQuestUnique);
        }

        return cQuest;
    }

    /// <summary>
    /// Returns the live table rather than a copy, so changes made by the caller change the
    /// manager's data.
    /// </summary>
    public System.Collections.Generic.SortedDictionary<int,CQuestGroup> GetHashQuestGroup()
    {
        return m_HashQuestGroup;
    }

    public System.Collections.Generic.Dictionary<short, QUEST_CHAPTER> GetHashQuestChapter()
    {
        return m_HashQuestChapter;
    }

    /// <summary>
    /// Appends every loaded quest to the caller's list without clearing it first, in dictionary
    /// enumeration order.
    /// </summary>
    public void SetQuestList(ref System.Collections.Generic.List<CQuest> QuestList)
    {
        foreach (CQuest kQuest in m_HashQuest.Values)
        {
            QuestList.Add(kQuest);
        }
    }

    public System.Collections.Generic.Dictionary<string, CQuest> GetQuestList()
    {
        return m_HashQuest;
    }

    /// <summary>
    /// Takes only quests whose group importance is 0, so groups of importance 10 are left out,
    /// unlike GetTotalSubQuestCount; quests without a group are skipped.
    /// </summary>
    public void GetSubQuestList(ref System.Collections.Generic.List<CQuest> QuestList)
    {
        foreach (CQuest kQuest in m_HashQuest.Values)
        {
            CQuestGroup pGroup = NrTSingleton<CQuestManager>.Instance.GetQuestGroupByQuestUnique(kQuest.GetQuestUnique());

            if (null == pGroup)
            {
                continue;
            }

            if (pGroup.GetGroupImportant() != 0)
            {
                continue;
            }
            else
            {
                QuestList.Add(kQuest);


            }
        }
    }

    // 그룹 리스트를 정렬만 시켜주는 함수
    public System.Collections.Generic.List<CQuestGroup> GetQuestGroupSortList()
    {
        // The first call copies the groups and sorts them by group sort value; each later call
        // returns the same list object, including groups added after it was built.
        if (m_QuesGroupSortList.Count == 0)
        {
            foreach (CQuestGroup kGroup in m_HashQuestGroup.Values)
                m_QuesGroupSortList.Add(kGroup);
            m_QuesGroupSortList.Sort(AscendingNum);
        }

        return m_QuesGroupSortList;
    }

    /// <summary>
    /// Orders groups by GetGroupSort, smallest first.
    /// </summary>
    static int AscendingNum(CQuestGroup x, CQuestGroup y)
    {
        if (x.GetGroupSort() >= y.GetGroupSort())
            return 1;
        else
            return -1;
    }

    /// <summary>
    /// Walks dungeon, section and character code in turn; returns null at the first level that is
    /// missing.
    /// </summary>
    public QUEST_AUTO_PATH_POS_CHARCODE GetAutoPath(short i16DunUnique, short i16SecUnique, string strCharCode)
    {
        if (m_HashQuestAutoPath.ContainsKey(i16DunUnique))
        {
            QUEST_AUTO_PATH_POS pPos = m_HashQuestAutoPath[i16DunUnique];
            QUEST_AUTO_PATH_POS_SECID pSec = pPos.GetData(i16SecUnique);
            if (pSec != null)
            {
                QUEST_AUTO_PATH_POS_CHARCODE pCode = pSec.GetData(strCharCode);
                if (pCode != null)
                {
                    return pCode;
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Enumerates the dialogue table, with the dialogue id as key and the QUEST_DIALOGUE_HASH as
    /// value. The enumerator reads the live Dictionary, so adding dialogue while it is in use makes
    /// the next MoveNext throw.
    /// </summary>
    public System.Collections.IDictionaryEnumerator GetEnumerator()
    {
        System.Collections.IDictionaryEnumerator it = m_HashQuestDlg.GetEnumerator();
        it.Reset();
        return it;
    }

    //퀘스트 드랍 정보
    public bool AddQuestDropItem(QUEST_DROP_ITEM item)
    {
        //해시에 퀘스트 유니크가 있는지
        if (m_QuestDropItem.ContainsKey(item.strQuestUnique))
        {
            //리스트 해시에 있으면 해당 리스트에 추가
            QUEST_DROP_ITEM_List dropList = m_QuestDropItem[item.strQuestUnique] as QUEST_DROP_ITEM_List;
            dropList.dropItemList.Add(item);
        }
        else
        {
            //리스트 해시에 없으면 새로 만들어서 추가
            QUEST_DROP_ITEM_List dropList = new QUEST_DROP_ITEM_List();
            dropList.strQuestUnique = item.strQuestUnique;
            dropList.dropItemList.Add(item);

            m_QuestDropItem.Add(dropList.strQuestUnique, dropList);
        }

        // Always returns true. Items with the same unique are all kept, and GetQuestDropItem
        // returns the first of them.
        return true;
    }

    /// <summary>
    /// Returns null when the quest has no drop rows.
    /// </summary>
    public QUEST_DROP_ITEM_List GetQuestDropItemList(string strQuestUnique)
    {
        if (m_QuestDropItem.ContainsKey(strQuestUnique))
        {
            return (QUEST_DROP_ITEM_List)m_QuestDropItem[strQuestUnique];
        }

        return null;
    }

    /// <summary>
    /// Linear search of the quest's drop list for the item unique. Returns the first match, or null
    /// when the quest or the item is missing.
    /// </summary>
    public QUEST_DROP_ITEM GetQuestDropItem(string strQuestUnique, long i64Unique)
    {
        QUEST_DROP_ITEM item = null;

        QUEST_DROP_ITEM_List info = GetQuestDropItemList(strQuestUnique);
        if (info == null)
        {
            return item;
        }

        foreach (QUEST_DROP_ITEM qitem in info.dropItemList)
        {
            if (qitem.i64ItemUnique == i64Unique)
            {
                item = qitem;
                break;
            }
        }

        return item;

    }

    /// <summary>
    /// Checks the loaded quest chain in dictionary order and raises Alerts. A missing prerequisite,
    /// a mismatched prerequisite or a missing next quest ends the whole check at the first hit. A
    /// next-link mismatch and missing rewards only alert and move on. A quest with prerequisite
    /// "0", or with next quest "0", skips every later check, reward slots included.
    /// </summary>
    public void CheckQuestData()
    {
        foreach (CQuest kQuest in m_HashQuest.Values)
        {
            if ("0" == kQuest.GetQuestCommon().strPreQuestUnique)
            {
                continue;
            }

            CQuest cPreQuest = GetQuestByQuestUnique(kQuest.GetQuestCommon().strPreQuestUnique);
            if (null == cPreQuest)
            {
                string strLog = string.Format("{0}의 선행퀘스트 {1}가 없습니다.", kQuest.GetQuestCommon().strQuestUnique, kQuest.GetQuestCommon().strPreQuestUnique);
                GameMessage.MsgHandler.Handle("Alert", strLog);
                return;
            }

            //선행 / 후행 퀘스트 링크 체크
            if (cPreQuest.GetQuestCommon().strQuestUnique != kQuest.GetQuestCommon().strPreQuestUnique)
            {
                string strLog = string.Format("{0}선행 {1}, {2}후행{3}  퀘스트 정보가 다름니다.",
                    kQuest.GetQuestCommon().strQuestUnique,
                    kQuest.GetQuestCommon().strPreQuestUnique,
                    cPreQuest.GetQuestCommon().strQuestUnique,
                    cPreQuest.GetQuestCommon().strNextQuestUnique);
                GameMessage.MsgHandler.Handle("Alert", strLog);
                return;
            }

            if ("0" == kQuest.GetQuestCommon().strNextQuestUnique)
            {
                continue;
            }

            CQuest cNextQuest = GetQuestByQuestUnique(kQuest.GetQuestCommon().strNextQuestUnique);
            if (null == cNextQuest)
            {
                string strLog = string.Format("{0}의 후행퀘스트 {1}가 없습니다.", kQuest.GetQuestCommon().strQuestUnique, kQuest.GetQuestCommon().strNextQuestUnique);
                GameMessage.MsgHandler.Handle("Alert", strLog);
                return;
            }

            //선행 / 후행 퀘스트 링크 체크
            if (kQuest.GetQuestCommon().strNextQuestUnique != cNextQuest.GetQuestCommon().strQuestUnique)
            {
                string strLog = string.Format("{0}후행 {1}, {2}선행{3}  퀘스트 정보가 다름니다.",
                   kQuest.GetQuestCommon().strQuestUnique,
                   kQuest.GetQuestCommon().strNextQuestUnique,
                   cNextQuest.GetQuestCommon().strQuestUnique,
                   cPreQuest.GetQuestCommon().strPreQuestUnique);
                GameMessage.MsgHandler.Handle("Alert", strLog);
            }


            // Slots 0 to 2 hold grades 1 to 3, as filled by AddQuestReward, so the message reports
            // i + 1.
            for (int i = 0; i < 3; ++i)
            {
                if (null == kQuest.GetQuestCommon().cQuestRewardItem[i])
                {
                    string strLog = string.Format("{0}퀘스트의 {1} 난이도 보상이 없습니다.", kQuest.GetQuestCommon().strQuestUnique, i + 1);
                    GameMessage.MsgHandler.Handle("Alert", strLog);
                }
            }

        }
    }

    /// <summary>
    /// Pass to run after all group, quest and limit rows are loaded. It first sorts each group's
    /// quests and applies group limit rows, which can remove quests from m_HashQuest. Next it sorts
    /// each chapter's groups by page. Last it counts the quests still present whose group
    /// importance is not 10, so removed quests are not counted.
    /// </summary>
    public void SortingQuestInGroup()
    {
        foreach (CQuestGroup kGroup in m_HashQuestGroup.Values)
        {
            kGroup.SortingQuestInGroup();

            //limitinfo
            if (IsLimitAllPlatform_QuestGroup(kGroup.GetGroupInfo()))
            {
                AddLimitInfo(kGroup);
            }
               
        }

        foreach (QUEST_CHAPTER kChapter in m_HashQuestChapter.Values)
        {
            kChapter.m_GroupList.Sort(AscendingQuestPage);
        }


        //6-28 전체 퀘스트 수 구하기
        foreach (CQuest kQuest in m_HashQuest.Values)
        {
            CQuestGroup grp = NrTSingleton<CQuestManager>.Instance.GetQuestGroupByGroupID(kQuest.GetQuestGroupID());

            if (null != grp && grp.GetGroupImportant() != 10)
            {
                m_i32QuestCountExceptDay++;
            }
        }
    }

    /// <summary>
    /// Returns null for an unknown group, otherwise the group's own first quest.
    /// </summary>
    public CQuest GetFirstQuestInGroup(int i32GroupUnique)
    {
        CQuestGroup cGroup = GetQuestGroupByGroupID(i32GroupUnique);
        if (cGroup == null)
        {
            return null;
        }
        return cGroup.GetFirstQuest();
    }
    /// <summary>
    /// Returns null for an unknown group, otherwise the group's own last quest.
    /// </summary>
    public CQuest GetLastQuestInGroup(int i32GroupUnique)
    {
        CQuestGroup cGroup = GetQuestGroupByGroupID(i32GroupUnique);
        if (cGroup == null)
        {
            return null;
        }
        return cGroup.GetLastQuest();
    }

    /// <summary>
    /// Ignored when the quest is not loaded.
    /// </summary>
    public void SetQuestTooltipMsg(string strQuestUnique, int Lang_Type_Tooltip, string Lang_Idx_Tooltip)
    {
        if (true == m_HashQuest.ContainsKey(strQuestUnique))
        {
            CQuest cQuest = m_HashQuest[strQuestUnique];
            cQuest.SetToolTipMsg(Lang_Type_Tooltip, Lang_Idx_Tooltip);
        }
    }

    /// <summary>
    /// Precedence: a loaded quest unique limits only that quest; otherwise a page above 0 limits
    /// that chapter page; otherwise a chapter above 0 limits every group of the chapter. An unknown
    /// quest unique falls through to the page and chapter arguments. Example: ("", 4, 2, true)
    /// limits the group at chapter 4, page 2 and each quest in it.
    /// </summary>
    public void SetLimit(string strQuestUnique, short i16QuestChapterUnique, short i16QuestPageUnique, bool bLimit)
    {
        if (strQuestUnique != string.Empty && true == m_HashQuest.ContainsKey(strQuestUnique))
        {
            SetLimit_QuestUnique(strQuestUnique, bLimit);
        }
        else if (i16QuestPageUnique > 0)
        {
            SetLimit_QuestPageUnique(i16QuestChapterUnique, i16QuestPageUnique, bLimit);
        }
        else if (i16QuestChapterUnique > 0)
        {
            SetLimit_QuestChapterUnique(i16QuestChapterUnique, bLimit);
        }
    }

    void SetLimit_QuestUnique(string strQuestUnique, bool bLimit)
    {
        CQuest cQuest = GetQuestByQuestUnique(strQuestUnique);
        if (cQuest != null)
        {
            cQuest.GetQuestCommon().bIsLimit = bLimit;
        }
    }

    /// <summary>
    /// Sets the flag on the group, on its chapter record and on every quest listed in the group.
    /// The chapter flag ends up reflecting the last page changed.
    /// </summary>
    void SetLimit_QuestPageUnique(short i16QuestChapterUnique, short i16QuestPageUnique, bool bLimit)
    {
        CQuestGroup cGroup = GetQuestGroup(i16QuestChapterUnique, i16QuestPageUnique);
        if (cGroup != null)
        {
            cGroup.GetGroupInfo().bIsLimit = bLimit;
            if (m_HashQuestChapter.ContainsKey(cGroup.GetChapterUnique()))
            {
                m_HashQuestChapter[cGroup.GetChapterUnique()].bIsLimit = bLimit;
            }
            foreach (QUEST_SORTID cID in cGroup.m_QuestList)
            {
                SetLimit_QuestUnique(cID.m_strQuestUnique, bLimit);
            }
        }
    }

    /// <summary>
    /// Same as SetLimit_QuestPageUnique, applied to every group whose chapter matches.
    /// </summary>
    void SetLimit_QuestChapterUnique(short i16QuestChapterUnique, bool bLimit)
    {
        foreach (CQuestGroup cGroup in m_HashQuestGroup.Values)
        {
            if (cGroup.GetChapterUnique() == i16QuestChapterUnique)
            {
                cGroup.GetGroupInfo().bIsLimit = bLimit;
                if (m_HashQuestChapter.ContainsKey(cGroup.GetChapterUnique()))
                {
                    m_HashQuestChapter[cGroup.GetChapterUnique()].bIsLimit = bLimit;
                }
                foreach (QUEST_SORTID cID in cGroup.m_QuestList)
                {
                    SetLimit_QuestUnique(cID.m_strQuestUnique, bLimit);
                }
            }
        }

    }


    /// <summary>
    /// Builds a new dictionary of non-main quests (group importance not 1) whose GetQuestLevel(1)
    /// equals the level. Quests whose state from iCreater is complete, ongoing, none or fail are
    /// left out, and quests without a group are skipped.
    /// </summary>
    public System.Collections.Generic.Dictionary<string, CQuest> GetSubQuestListByLevel(int i32Level)
    {
        System.Collections.Generic.Dictionary<string, CQuest> retv = new System.Collections.Generic.Dictionary<string, CQuest>();

        foreach (CQuest kQuest in m_HashQuest.Values)
        {
            CQuestGroup pGroup = GetQuestGroupByGroupID(kQuest.GetQuestGroupID());
            if (null == pGroup)
            {
                continue;
            }

            if (pGroup.GetGroupImportant() == 1)
            {
                continue;
            }

            if( kQuest.GetQuestLevel(1) != i32Level)
            {
                continue;
            }

            QUEST_CONST.eQUESTSTATE eState = NrTSingleton<UnityForms.FormsManager>.Instance.iCreater.GetQuestState(kQuest.GetQuestUnique());
            if (eState == QUEST_CONST.eQUESTSTATE.QUESTSTATE_COMPLETE 
                || eState == QUEST_CONST.eQUESTSTATE.QUESTSTATE_ONGOING
                || eState == QUEST_CONST.eQUESTSTATE.QUESTSTATE_NONE
                || eState == QUEST_CONST.eQUESTSTATE.QUESTSTATE_FAIL)
            {
                continue;
            }

            retv.Add(kQuest.GetQuestUnique(), kQuest);

        }
        return retv;
    }

    /// <summary>
    /// Takes the reset price from the chapter's group with page number 1 and importance 1, the
    /// first such group in key order. Returns 0 when no such group exists.
    /// </summary>
    public long GetChapterResetPrice(short i16ChapterUnique, int i32Grade)
    {
        foreach (CQuestGroup cGroup in m_HashQuestGroup.Values)
        {
            if (cGroup.GetChapterUnique() == i16ChapterUnique && cGroup.GetPageNum() == 1 && cGroup.GetGroupImportant() == 1)
            {
                return cGroup.GetResetCost(i32Grade);
            }
        }

        return 0;
    }

    #region === LimitQuest
    /// <summary>
    /// Rows with a real quest unique (not empty and not "0") go into the per-quest table, where the
    /// first row wins. The others are group rows and are appended to the list, with repeats kept.
    /// </summary>
    public void AddLimitInfo(LIMITINFO_QUEST data)
    {
        if (data.QuestUnique != string.Empty && data.QuestUnique != "0")
        {
            AddLimitQuestUnique(data.QuestUnique, data);
        }
        else
        {
            m_HashLimitQuestGroup.Add(data);
        }
    }

    /// <summary>
    /// Applies whichever group row matches the group's chapter and page number: it records the
    /// group unique and files the row under each quest unique in the group, the first row winning.
    /// Quests are removed from m_HashQuest only when the row is limited on both platforms, after
    /// which GetQuestByQuestUnique returns null for them.
    /// </summary>
    public void AddLimitInfo(CQuestGroup cQuestGroup)
    {
        LIMITINFO_QUEST data = FindGroupLimitInfo((short)cQuestGroup.GetChapterUnique(), (short)cQuestGroup.GetPageNum());
        if (data == null)
            return;
        
        //양플을 제외하는 그룹 리스트 추가.
        AddLimitQuestGroupUnique(cQuestGroup.GetGroupUnique());

        foreach (QUEST_SORTID cID in cQuestGroup.m_QuestList)
        {
            if (cID.m_strQuestUnique != string.Empty && cID.m_strQuestUnique != "0")
            {
                AddLimitQuestUnique(cID.m_strQuestUnique, data);
                //양플 중독이면 해시퀘스트에서 제거
                if (data.IsLimitBoth())
                {
                    // The loop walks the group's m_QuestList, not m_HashQuest, so removing from
                    // m_HashQuest here does not disturb the enumeration.
                    m_HashQuest.Remove(cID.m_strQuestUnique);
                }
            }
        }

    }

    public void AddLimitQuestGroupUnique(int groupunique)
    {
        if (!m_HashLimitQuestGroupUnique.Contains(groupunique))
            m_HashLimitQuestGroupUnique.Add(groupunique);

    }

    public void AddLimitQuestUnique(string szQuestUnique, LIMITINFO_QUEST data)
    {
        if (!m_HashLimitQuestUnique.ContainsKey(szQuestUnique))
        {
            m_HashLimitQuestUnique.Add(szQuestUnique, data);
        }
    }

    /// <summary>
    /// The curtain must match, and a row whose subchapter is 0 covers every page. The first match
    /// in insertion order wins. Example: rows (5, 0) then (5, 3) make a query for (5, 3) return the
    /// (5, 0) row.
    /// </summary>
    public LIMITINFO_QUEST FindGroupLimitInfo(short QuestCurtainup, short QuestSubchapter)
    {
        foreach (LIMITINFO_QUEST data in m_HashLimitQuestGroup)
        {
            if (data.QuestCurtainup == QuestCurtainup)
            {
                if (data.QuestSubchapter == 0 || data.QuestSubchapter == QuestSubchapter)
                {
                    return data;
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Same matching as FindGroupLimitInfo, but true only for a matched row whose MobileClose0 is
    /// 0. It keeps scanning past matched rows that fail that test.
    /// </summary>
    public bool FindGroupLimitInfoByPlatForm(short QuestCurtainup, short QuestSubchapter)
    {
        foreach (LIMITINFO_QUEST data in m_HashLimitQuestGroup)
        {
            if (data.QuestCurtainup == QuestCurtainup)
            {
                if (data.QuestSubchapter == 0 || data.QuestSubchapter == QuestSubchapter)
                {
                    if (data.MobileClose0 == 0)
                        return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Returns false when no group row matches the group's chapter and page unique.
    /// </summary>
    public bool IsLimitAllPlatform_QuestGroup(QUEST_GROUP_INFO QuestGroupInfo)
    {
        LIMITINFO_QUEST data = FindGroupLimitInfo(QuestGroupInfo.m_i16QuestChapterUnique, QuestGroupInfo.m_i16QuestPageUnique);
        if (data != null)
        {
            return data.IsLimitBoth();
        }

        return false;
    }

    /// <summary>
    /// True only for groups that SortingQuestInGroup has already recorded through AddLimitInfo.
    /// </summary>
    public bool IsLimitAllPlatform_QuestGroup(int questgroupunique)
    {
        return m_HashLimitQuestGroupUnique.Contains(questgroupunique);
    }

    /// <summary>
    /// True only when the quest has a per-quest row and that row reports IsLimitBoth; quests with
    /// no row are never limited.
    /// </summary>
    public bool IsLimitAllPlatform(string szQuestUnique)
    {
        if (m_HashLimitQuestUnique.ContainsKey(szQuestUnique))
        {
            return m_HashLimitQuestUnique[szQuestUnique].IsLimitBoth();
        }
        return false;
    }

    /// <summary>
    /// Uses the same per-quest row as IsLimitAllPlatform but a different test: MobileClose0 equal
    /// to 0.
    /// </summary>
    public bool IsLimit(string szQuestUnique)
    {
        if (m_HashLimitQuestUnique.ContainsKey(szQuestUnique))
        {
            return m_HashLimitQuestUnique[szQuestUnique].MobileClose0 == 0;
        }
        return false;
    }

    /// <summary>
    /// Turns a quest result code into a negative system message, then always sends NpcTalkDlgClose.
    /// Most codes use their own notify text. 2007 fills "targetname" with the title of the
    /// sub-character quest's group and shows nothing when either is missing. 2009 and 2084 use
    /// fixed notify keys, 2080 fills "questname" with strTitle, and 1 shows the bare number.
    /// </summary>
    public void QuestErrProcess(int i32Result, string strTitle)
    {
        if (i32Result == 2007)
        {
            string StrMsg = NrTSingleton<TableText>.Instance.GetTextByNotify(i32Result.ToString());

            CQuest cSubQuest = NrTSingleton<UnityForms.FormsManager>.Instance.iCreater.GetSubCharQuest();

            if (null != cSubQuest)
            {
                CQuestGroup cGroup = NrTSingleton<CQuestManager>.Instance.GetQuestGroupByGroupID(cSubQuest.GetQuestGroupID());
                if (null != cGroup)
                {
                    string StrMsg1 = string.Empty;
                    NrTSingleton<CTextParser>.Instance.ReplaceParam(ref StrMsg1, StrMsg, "targetname", cGroup.GetGroupTitle());

                    GameMessage.MsgHandler.Handle("Main_UI_SystemMessage_ADDMessageWithType", StrMsg1, SYSTEM_MESSAGE_TYPE.NEGATIVE_MESSAGE);
                }
            }
        }
        else if (i32Result == 2009)
        {
            string StrMsg = NrTSingleton<TableText>.Instance.GetTextByNotify("392");

            GameMessage.MsgHandler.Handle("Main_UI_SystemMessage_ADDMessageWithType", StrMsg, SYSTEM_MESSAGE_TYPE.NEGATIVE_MESSAGE);
        }
        else if (i32Result == 2080)
        {
            string StrMsg = NrTSingleton<TableText>.Instance.GetTextByNotify("2080");
            string StrMsg1 = string.Empty;
            NrTSingleton<CTextParser>.Instance.ReplaceParam(ref StrMsg1, StrMsg, "questname", strTitle);

            GameMessage.MsgHandler.Handle("Main_UI_SystemMessage_ADDMessageWithType", StrMsg1, SYSTEM_MESSAGE_TYPE.NEGATIVE_MESSAGE);
        }
        else if (i32Result == 2084)
        {
            string StrMsg = NrTSingleton<TableText>.Instance.GetTextByNotify("2192");

            GameMessage.MsgHandler.Handle("Main_UI_SystemMessage_ADDMessageWithType", StrMsg, SYSTEM_MESSAGE_TYPE.NEGATIVE_MESSAGE);
        }
        else if (i32Result == 1)
        {
            GameMessage.MsgHandler.Handle("Main_UI_SystemMessage_ADDMessageWithType", i32Result.ToString(), SYSTEM_MESSAGE_TYPE.NEGATIVE_MESSAGE);
        }
        else
        {
            string StrMsg = NrTSingleton<TableText>.Instance.GetTextByNotify(i32Result.ToString());

            GameMessage.MsgHandler.Handle("Main_UI_SystemMessage_ADDMessageWithType", StrMsg, SYSTEM_MESSAGE_TYPE.NEGATIVE_MESSAGE);
        }

        GameMessage.MsgHandler.Handle("NpcTalkDlgClose");
    }

    /// <summary>
    /// Shows the caution message and returns true when IsLimit holds for the quest; otherwise
    /// returns false without a message.
    /// </summary>
    public bool CheckLimitQuest(string strQuestUnique)
    {
        bool b = IsLimit(strQuestUnique);
        if (b)
        {
            string strMsg = NrTSingleton<TableText>.Instance.GetTextByNotify("2159");

            GameMessage.MsgHandler.Handle("Main_UI_SystemMessage_ADDMessageWithType", strMsg, SYSTEM_MESSAGE_TYPE.CAUTION_MESSAGE);
        }

        return b;
    }

    /// <summary>
    /// Group variant: checks the group's chapter and page number against the group rows through
    /// FindGroupLimitInfoByPlatForm. Returns false for an unknown group.
    /// </summary>
    public bool CheckLimitQuest(int i32QuestGroupUnique)
    {
        CQuestGroup pGroup = GetQuestGroupByGroupID(i32QuestGroupUnique);
        if (pGroup == null)
            return false;
    
        bool b = FindGroupLimitInfoByPlatForm((short)pGroup.GetChapterUnique(), (short)pGroup.GetPageNum());

        if (b)
        {
            string strMsg = NrTSingleton<TableText>.Instance.GetTextByNotify("2159");

            GameMessage.MsgHandler.Handle("Main_UI_SystemMessage_ADDMessageWithType", strMsg, SYSTEM_MESSAGE_TYPE.CAUTION_MESSAGE);
        }

        return b;
    }

    #endregion

    /// <summary>
    /// Returns an empty string for an unknown quest.
    /// </summary>
    public string GetQuestTitle(string a_strQuestUnique)
    {
        CQuest pQuest = GetQuestByQuestUnique(a_strQuestUnique);
        if (null != pQuest)
        {
            return pQuest.GetQuestTitle();
        }

        return string.Empty;
    }

    /// <summary>
    /// Compares only the first required level of each quest with the argument and returns true on
    /// the first match.
    /// </summary>
    public bool CheckAcceptableQuestByLevel(int bLevel)
    {
        foreach (CQuest kQuest in m_HashQuest.Values)
        {
            if (kQuest.GetQuestCommon().i16RequireLevel[0] == bLevel)
            {
                return true;
            }
        }
        return false;
    }

    public System.Collections.Generic.Dictionary<int, CQuestGroup> GetTutorialPageDic()
    {
        return m_Tutorial_Page;
    }

    /// <summary>
    /// True only when the quest is the first quest of the page-1 group of its own chapter. False
    /// when the group, or that first quest, cannot be found.
    /// </summary>
    public bool IsFirstQuestInChapter(CQuest cQuest)
    {
        CQuestGroup cGroup = GetQuestGroupByGroupID(cQuest.GetQuestGroupID());
        if (cGroup == null)
        {
            return false;
        }

        CQuest cFirstQuest = GetFirstQuestInChapter(cGroup.GetChapterUnique());
        if (cFirstQuest == null)
        {
            return false;
        }

        if(!cFirstQuest.GetQuestUnique().Equals(cQuest.GetQuestUnique()))
        {
            return false;
        }

        return true;
    }


    // 다이얼로그 만 로드

    public void LoadQuestDialog(short i16ChapterUnique, int i32Page)
    {
        // Acts as a single-flight gate: while one dialogue load is in progress, further calls are
        // dropped rather than queued. The flag is cleared here and set back to true only when the
        // load finishes, either inline on the VALDATEC path or in CompleteDownloadQuestDialog on the
        // bundle path.
        if (false == m_bLoadCompete)
        {
            return;
        }

        m_bLoadCompete = false;

        // Example: chapter 7, page 3 gives "text_quest_dialog_007_03"; "00#" pads the chapter to
        // at least three digits and "0#" pads the page to two.
        string strPath = string.Format("text_quest_dialog_{0}_{1}",i16ChapterUnique.ToString("00#"),i32Page.ToString("0#"));

        if (NrGlobalReference.Instance.useVALDATECBundle)
        {
            // The VALDATEC path loads synchronously, so the gate reopens right away. The bundle path
            // reopens it in the download callback.
            NrTextTable_ForTsTxtMgr cTextMgr = new NrTextTable_ForTsTxtMgr("Quest_Dialog", string.Format("customserialize/{0}", strPath));
            cTextMgr.LoadFromVALDATEC(cTextMgr.m_strFilePath);
            m_bLoadCompete = true;
        }
        else
        {

            // The bundle path is the XML bundle path plus the name with "_mobile", converted by
            // ConvertToMobileFileName, plus the asset extension.
            string strDataPath = TsPlatform.ConvertToMobileFileName(CDefinePath.XMLBundlePath() + strPath + "_mobile") + TsBundle.Option.extAsset;

            TsBundle.WWWItem item = TsBundle.Holder.TryGetOrCreateBundle(strDataPath, TsBundle.Option.defaultStackName);
            item.SetItemType(TsBundle.ItemType.USER_ASSETB);

            // The gate reopens only when this callback runs, so until then every LoadQuestDialog
            // call returns early.
            item.SetCallback(CompleteDownloadQuestDialog, null);
            TsImmortal.bundleService.RequestDownloadCoroutine(item, TsBundle.DownGroup.RUNTIME, true);
        }
    }


    /// <summary>
    /// Download callback. When the main asset is a GameObject that yields game data, the first
    /// serialized block is parsed into a "Quest_Dialog" text table. Any main asset is marked for
    /// immediate unload. The load gate is reopened in every case, including a download with no
    /// asset.
    /// </summary>
    private void CompleteDownloadQuestDialog(TsBundle.IDownloadedItem wItem, object obj)
    {
        if (wItem.mainAsset != null)
        {
            UnityEngine.GameObject dialogObject = wItem.mainAsset as UnityEngine.GameObject;

            TsGameData cData = null;

            if (dialogObject != null)
            {
                cData = GameMessage.MsgHandler.HandleReturn<TsGameData>("GetGameData", dialogObject);
                // The null check that follows still guards the parse.
                TsLog.Assert(cData != null, "INVALID GetGameData");

                if (cData != null)
                {
                    NrTextTable_ForTsTxtMgr pTextTable = new NrTextTable_ForTsTxtMgr("Quest_Dialog", null);
                    TsGameData pData = cData;
                    ValtaNix.NDataReader pDataReader = new ValtaNix.NDataReader();

                    // Only the first entry of serializeGameDatas is read; parsing is skipped when
                    // the reader cannot load it.
                    if (pDataReader.LoadFrom(pData.serializeGameDatas[0]))
                    {
                        pTextTable.ParseDataFromVALDATEC(pDataReader);
                    }
                }
            }

            wItem.unloadImmediate = true;
        }

        m_bLoadCompete = true;
    }





}
