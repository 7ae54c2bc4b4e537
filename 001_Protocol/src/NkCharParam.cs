/*
 * Loads several tab-style data tables (learn costs, learn rewards, text messages, level
 * experience, skill kinds and details, guild store and guild levels) and keeps them for lookup by
 * key, level or index. Each NrTableBase subclass names its XML tag, and its ParseRowData builds
 * one NrTableData row object per row. The row object fills itself with SetData by reading fixed
 * column numbers, then hands itself to a process-wide manager singleton. Lookups later go through
 * those managers, which return 0, null or a clamped entry when a key is absent. Managers differ on
 * duplicate keys: some keep the first row, some replace it, some simply append.
 */
using System.Xml.Schema;
using System.Collections;
using System.Collections.Generic;
using System;
using TsLibs;
using UnityEngine;
using ValtaNix;

/// <summary>
/// One row of learn costs for one level, with a separate value per grade C, B, A and S for each of
/// two cost kinds.
/// </summary>
public class Ganeral_Learn_Cost : NrTableData
{
    /// <summary>
    /// Key used by NrTable_Learn_Cost_Manager; a later row with the same Level replaces an earlier
    /// one.
    /// </summary>
    public int          Level                   = 0;
    public long         Grade_C                 = 0;
    public long         Grade_B                 = 0;
    public long         Grade_A                 = 0;
    public long         Grade_S                 = 0;
    public long         SameKind_C              = 0;
    public long         SameKind_B              = 0;
    public long         SameKind_A              = 0;
    public long         SameKind_S              = 0;

    public Ganeral_Learn_Cost() { Init(); }

    public void Init()
    {
        Level                   = 0;
        Grade_C                 = 0;
        Grade_B                 = 0;
        Grade_A                 = 0;
        Grade_S                 = 0;
        SameKind_C              = 0;
        SameKind_B              = 0;
        SameKind_A              = 0;
        SameKind_S              = 0;
    }

    /// <summary>
    /// Columns are read in order 0 to 8 with a running index, so the field order here must match
    /// the table's column order exactly.
    /// </summary>
    public override void SetData(ValtaNix.NDataReader.Row tsRow)
    {
        Init();
        int i = 0;
        tsRow.GetColumn(i++, out Level);
        tsRow.GetColumn(i++, out Grade_C);
        tsRow.GetColumn(i++, out Grade_B);
        tsRow.GetColumn(i++, out Grade_A);
        tsRow.GetColumn(i++, out Grade_S);
        tsRow.GetColumn(i++, out SameKind_C);
        tsRow.GetColumn(i++, out SameKind_B);
        tsRow.GetColumn(i++, out SameKind_A);
        tsRow.GetColumn(i++, out SameKind_S);
    }
}

public class NrTable_Learn_Cost : NrTableBase 
{
    public NrTable_Learn_Cost(string a_strFilePath) : base(a_strFilePath, false, NrTableBase.DEFAULT_USE_VALDATEC_FROM_DBTABLE)
	{
        XMLTagName = "general_learn_cost";
	}
    
    /// <summary>
    /// Each parsed row goes straight into the shared manager, so the table object itself holds no
    /// data after parsing.
    /// </summary>
    public override void ParseRowData(ValtaNix.NDataReader.Row tsRow)
    {
        Ganeral_Learn_Cost cGanaral_Learn_Cost  = new Ganeral_Learn_Cost();
        cGanaral_Learn_Cost.SetData(tsRow);
        NrTable_Learn_Cost_Manager.Get_Instance().SetValue(cGanaral_Learn_Cost);
    }
}

public class NrTable_Learn_Cost_Manager : NrTSingleton<NrTable_Learn_Cost_Manager>
{
    /// <summary>
    /// Maps a level to its cost row.
    /// </summary>
    Dictionary<int, Ganeral_Learn_Cost> m_diCollection;
    /// <summary>
    /// Filled lazily by Get_Instance; both ParseRowData and callers reach the manager through it.
    /// </summary>
    static NrTable_Learn_Cost_Manager m_cInstance = null;
    private NrTable_Learn_Cost_Manager()
    {
        m_diCollection = new Dictionary<int,Ganeral_Learn_Cost>();
    }

    public void Clear()
    {
        m_diCollection.Clear();
    }

    public static NrTable_Learn_Cost_Manager Get_Instance()
    {
        if (m_cInstance == null)
        {
            m_cInstance = new NrTable_Learn_Cost_Manager();
        }

        return m_cInstance;
    }
    /// <summary>
    /// Overwrites on a duplicate level, so the last row loaded for a level wins.
    /// </summary>
    public void SetValue(Ganeral_Learn_Cost a_cValue)
    {
        if (m_diCollection.ContainsKey(a_cValue.Level))
        {
            m_diCollection[a_cValue.Level] = a_cValue;
        }
        else
        {
            m_diCollection.Add(a_cValue.Level, a_cValue);
        }
    }

    public bool ContainKey(int level)
    {
        if ( m_diCollection.ContainsKey(level) )
            return true;
        else
            return false;
    }

    /// <summary>
    /// Returns the grade cost for a level, or 0 when the level has no row or a_nGrade casts to none
    /// of the four handled grades; for example a level with a row and grade S returns that row's
    /// Grade_S.
    /// </summary>
    public long Get_Cost(int a_nLevel, int a_nGrade)
    {
        long lCost = 0;
        if (m_diCollection.ContainsKey(a_nLevel))
        {
            switch ((Protocol.Plugin.Define.eGENERAL_GRADE)a_nGrade)
            {
                case Protocol.Plugin.Define.eGENERAL_GRADE.eGENERAL_GRADE_C:
                    lCost = m_diCollection[a_nLevel].Grade_C;
                    break;
                case Protocol.Plugin.Define.eGENERAL_GRADE.eGENERAL_GRADE_B:
                    lCost = m_diCollection[a_nLevel].Grade_B;
                    break;
                case Protocol.Plugin.Define.eGENERAL_GRADE.eGENERAL_GRADE_A:
                    lCost = m_diCollection[a_nLevel].Grade_A;
                    break;
                case Protocol.Plugin.Define.eGENERAL_GRADE.eGENERAL_GRADE_S:
                    lCost = m_diCollection[a_nLevel].Grade_S;
                    break;
                    
            }
        }

        return lCost;
    }

    /// <summary>
    /// Same lookup as Get_Cost but over the SameKind_* columns, with the same 0 result for an
    /// unknown level or grade.
    /// </summary>
    public long Get_SameKind_Cost(int a_nLevel, int a_nGrade)
    {
        long lCost = 0;
        if (m_diCollection.ContainsKey(a_nLevel))
        {
            switch ((Protocol.Plugin.Define.eGENERAL_GRADE)a_nGrade)
            {
                case Protocol.Plugin.Define.eGENERAL_GRADE.eGENERAL_GRADE_C:
                    lCost = m_diCollection[a_nLevel].SameKind_C;
                    break;
                case Protocol.Plugin.Define.eGENERAL_GRADE.eGENERAL_GRADE_B:
                    lCost = m_diCollection[a_nLevel].SameKind_B;
                    break;
                case Protocol.Plugin.Define.eGENERAL_GRADE.eGENERAL_GRADE_A:
                    lCost = m_diCollection[a_nLevel].SameKind_A;
                    break;
                case Protocol.Plugin.Define.eGENERAL_GRADE.eGENERAL_GRADE_S:
                    lCost = m_diCollection[a_nLevel].SameKind_S;
                    break;
            }
        }

        return lCost;
    }
}
/// <summary>
/// One learn-reward row per character kind and grade: money needed, learn experience and rank
/// points to add.
/// </summary>
public class Ganeral_Learn_Info : NrTableData
{
    public int CharKind = 0;
    public string CharCode = string.Empty;
    public short LearnType = 0;
    public long ItemUnique = 0;
    public long BaseExp_Min = 0;
    public long BaseExp_Max = 0;
    public byte Grade = 0;
    public long NeedMoney = 0;
    public long Add_LearnEXP = 0;
    public int Add_RankPoint = 0;

    public Ganeral_Learn_Info() { Init(); }

    public void Init()
    {
        CharKind = 0;
        CharCode = string.Empty;
        LearnType = 0;
        ItemUnique = 0;
        BaseExp_Min = 0;
        BaseExp_Max = 0;
        Grade = 0;
        NeedMoney = 0;
        Add_LearnEXP = 0;
        Add_RankPoint = 0;
    }

    /// <summary>
    /// Column 2 is skipped by the bare increment, so LearnType comes from column 3 and every later
    /// field is one column further on.
    /// </summary>
    public override void SetData(ValtaNix.NDataReader.Row tsRow)
    {
        Init();
        int i = 0;
        tsRow.GetColumn(i++, out CharKind);
        tsRow.GetColumn(i++, out CharCode);
        i++;
        tsRow.GetColumn(i++, out LearnType);
        tsRow.GetColumn(i++, out ItemUnique);
        tsRow.GetColumn(i++, out BaseExp_Min);
        tsRow.GetColumn(i++, out BaseExp_Max);
        tsRow.GetColumn(i++, out Grade);
        tsRow.GetColumn(i++, out NeedMoney);
        tsRow.GetColumn(i++, out Add_LearnEXP);
        tsRow.GetColumn(i++, out Add_RankPoint);
    }
}

public class NrTable_Ganeral_Learn_Info : NrTableBase
{
    public NrTable_Ganeral_Learn_Info(string a_strFilePath) : base(a_strFilePath, false, NrTableBase.DEFAULT_USE_VALDATEC_FROM_DBTABLE)
    {
        XMLTagName = "general_learn_info_new";
    }

    public override void ParseRowData(ValtaNix.NDataReader.Row tsRow)
    {
        Ganeral_Learn_Info cLearn_Info = new Ganeral_Learn_Info();
        cLearn_Info.SetData(tsRow);
        NrTable_Learn_Info_Manager.Get_Instance().SetValue(cLearn_Info);
    }
}

public class NrTable_Learn_Info_Manager : NrTSingleton<NrTable_Learn_Info_Manager>
{
    /// <summary>
    /// Rows are kept in load order; duplicates are not merged, and lookups return the first match.
    /// </summary>
    List<Ganeral_Learn_Info> m_liCollection;
    static NrTable_Learn_Info_Manager m_cInstance = null;
    private NrTable_Learn_Info_Manager()
    {
        m_liCollection = new List<Ganeral_Learn_Info>();
    }

    public void Clear()
    {
        m_liCollection.Clear();
    }

    public static NrTable_Learn_Info_Manager Get_Instance()
    {
        if (m_cInstance == null)
        {
            m_cInstance = new NrTable_Learn_Info_Manager();
        }

        return m_cInstance;
    }
    /// <summary>
    /// Appends without any key check.
    /// </summary>
    public void SetValue(Ganeral_Learn_Info a_cValue)
    {
        m_liCollection.Add(a_cValue);
    }

    /// <summary>
    /// Linear scan for the first row whose CharKind and Grade both match; 0 when none does, so a
    /// missing row and a zero reward look the same.
    /// </summary>
    public long Get_AddEXP(int _CharKind, int _Grade)
    {
        foreach (var table in m_liCollection)
        {
            if(table.CharKind == _CharKind && table.Grade == _Grade)
                return table.Add_LearnEXP;
        }

        return 0;
    }

    /// <summary>
    /// Same scan as Get_AddEXP but returns Add_RankPoint.
    /// </summary>
    public long Get_AddRankEXP(int _CharKind, int _Grade)
    {
        foreach (var table in m_liCollection)
        {
            if (table.CharKind == _CharKind && table.Grade == _Grade)
                return table.Add_RankPoint;
        }

        return 0;
    }
}

/// <summary>
/// One text message row: its index, a personality type and the message text.
/// </summary>
public class TEXT_MESSAGE : NrTableData
{
    public int              TM_IDX                  = 0;
    public int              PERSONALITY_TYPE        = 0;
    public string           MESSAGE                 = string.Empty;

    public TEXT_MESSAGE() { Init(); }

    public void Init()
    {
        TM_IDX = 0;
        PERSONALITY_TYPE = 0;
        MESSAGE = string.Empty;
    }

    public override void SetData(ValtaNix.NDataReader.Row tsRow)
    {
        Init();
        tsRow.GetColumn(0, out TM_IDX);
        tsRow.GetColumn(1, out PERSONALITY_TYPE);
        tsRow.GetColumn(2, out MESSAGE);
    }
}

public class NrTableTextMessage : NrTableBase
{
    public NrTableTextMessage(string strFilePath) : base(strFilePath, false, true)
    {
        XMLTagName = "TEXT_MESSAGE";
    }

    /// <summary>
    /// Rows go to GeneralMsgManager.GetInstance(), which is the same instance Load waits on.
    /// </summary>
    public override void ParseRowData(ValtaNix.NDataReader.Row tsRow)
    {
        TEXT_MESSAGE data = new TEXT_MESSAGE();
        data.SetData(tsRow);
        GeneralMsgManager.GetInstance().SetInfo(data);
    }
}

public class GeneralMsgManager
{
    /// <summary>
    /// Keyed by TM_IDX as a boxed int; values are TEXT_MESSAGE.
    /// </summary>
    Hashtable InfoHash = new Hashtable();
    /// <summary>
    /// Set false when a download starts and true when its callback runs, whether it succeeded or
    /// failed.
    /// </summary>
    bool m_bLoadComplete;

    public GeneralMsgManager() { }

    static GeneralMsgManager Instance = null;


    public static GeneralMsgManager GetInstance()
    {
        if (Instance == null)
        {
            Instance = new GeneralMsgManager();
        }
        return Instance;
    }

    /// <summary>
    /// Returns null when no message has that index.
    /// </summary>
    public TEXT_MESSAGE GetInfo(int idx)
    {
        if (InfoHash.ContainsKey(idx))
        {
            return (TEXT_MESSAGE)InfoHash[idx];
        }
        return null;
    }

    /// <summary>
    /// On success the downloaded text is parsed through a fresh NrTableTextMessage, whose rows land
    /// in this manager via SetInfo.
    /// </summary>
    void _DownlaodCompleteCallbak(TsBundle.IDownloadedItem wItem, System.Object obj)
    {
        if (wItem.isSuccess)
        {
            NrTableBase cNrNkDataTableAssetBundle = new NrTableTextMessage(null);
            NrTableBase cTable = cNrNkDataTableAssetBundle;

            cTable.ParseWWWItem(ref wItem);

            m_bLoadComplete = true;
            return;
        }
        else
        {
            // A failed download still marks loading complete so the Load coroutine stops waiting.
            TsLog.Log("WWWInfo.error => {0}", GetType());
            m_bLoadComplete = true;
        }
    }
    /// <summary>
    /// Coroutine that starts the download and then yields once per step until the callback sets
    /// m_bLoadComplete.
    /// </summary>
    [System.Obsolete]
	public IEnumerator Load(string _URLPath)
    {
        TsBundle.WWWItem item = TsBundle.Holder.TryGetOrCreateBundle(_URLPath, null);
        if (item == null)
        {
            // No bundle item means nothing to wait for, so the coroutine ends at once and
            // m_bLoadComplete keeps its previous value.
            yield break;
        }
        item.SetItemType(TsBundle.ItemType.USER_STRING);
        item.SetCallback(_DownlaodCompleteCallbak, null);
        // Reset before the request is issued so the wait loop below cannot finish early on a flag
        // left over from an earlier load.
        m_bLoadComplete = false;
        TsImmortal.bundleService.RequestDownloadCoroutine(item, TsBundle.DownGroup.RUNTIME, true);

        while (!m_bLoadComplete)
        {
            yield return true;
        }
    }

    /// <summary>
    /// Keeps the first message for a given TM_IDX; later rows with the same index are dropped.
    /// </summary>
    public void SetInfo(TEXT_MESSAGE data)
    {
        if (!InfoHash.ContainsKey(data.TM_IDX))
        {
            InfoHash.Add(data.TM_IDX, data);
        }
    }

    public bool ISLoadComplete()
    {
        return m_bLoadComplete;
    }
}

/// <summary>
/// Experience needed at one level, plus the skill points and ALTAR_FREE value read for that level.
/// </summary>
public class GOONZU_EXP : NrTableData
{
    public int LEVEL            ;
    public long EXP              ;
    public int SKILL_POINT      ;
    public short ALTAR_FREE     ;

	public GOONZU_EXP()
	{
        Init();
    }

    public void Init()
    {
        LEVEL = 0;
        EXP = 0;
        SKILL_POINT = 0;
        ALTAR_FREE = 0;
    }

    public override void SetData(ValtaNix.NDataReader.Row tsRow)
    {
        Init();
        tsRow.GetColumn(0, out LEVEL);
        tsRow.GetColumn(1, out EXP);
        tsRow.GetColumn(2, out SKILL_POINT);
        tsRow.GetColumn(3, out ALTAR_FREE);
    }
}

public class NrGOONZU_EXPTable : NrTableBase
{
    public NrGOONZU_EXPTable(string strFilePath) : base(strFilePath, false, NrTableBase.DEFAULT_USE_VALDATEC_FROM_DBTABLE)
    {
        XMLTagName = "goonzu_exp";
    }

    public override void ParseRowData(ValtaNix.NDataReader.Row tsRow)
    {
        GOONZU_EXP cGOONZU_EXP = new GOONZU_EXP();
        cGOONZU_EXP.SetData(tsRow);
        NrGoonzuExpMgr.Instance.Add(cGOONZU_EXP);
    }
}

public class NrGoonzuExpMgr : NrTSingleton<NrGoonzuExpMgr>
{
    /// <summary>
    /// Sorted by level; GetMaxLevel counts entries, so it matches the highest level only when
    /// levels run 1, 2, 3... without gaps.
    /// </summary>
    SortedDictionary<int, GOONZU_EXP> m_goonzuExpInfo;

    private NrGoonzuExpMgr()
    {
        m_goonzuExpInfo = new SortedDictionary<int, GOONZU_EXP>();
    }

    public bool Initialize()
    {
        return true;
    }

    public void Clear()
    {
        m_goonzuExpInfo.Clear();
    }

    /// <summary>
    /// Keeps the first row for a level; always returns true.
    /// </summary>
    public bool Add(GOONZU_EXP cGOONZU_EXP)
    {
        if (m_goonzuExpInfo.ContainsKey(cGOONZU_EXP.LEVEL) == false)
            m_goonzuExpInfo.Add(cGOONZU_EXP.LEVEL, cGOONZU_EXP);

        return true;
    }
    /// <summary>
    /// Clamps the level down to i32MaxLevel before lookup, so with max 80 a request for level 81
    /// returns level 80's EXP; with the default 0 any positive level is looked up as 0. Returns 0
    /// when that level has no row.
    /// </summary>
    public long GetExpByLevel(int i32Level, int i32MaxLevel = 0)
    {
        if (i32Level > i32MaxLevel)
            i32Level = i32MaxLevel;

        if (m_goonzuExpInfo.ContainsKey(i32Level) == false)
            return 0;

        return m_goonzuExpInfo[i32Level].EXP;
    }
    /// <summary>
    /// Number of loaded levels, capped at i32MaxLevel; for example 100 rows with a cap of 80 gives
    /// 80, and the default cap of 0 gives 0.
    /// </summary>
    public int GetMaxLevel(int i32MaxLevel = 0)
    {
        int i32GoonzuMaxLevel = m_goonzuExpInfo.Count;

        if (i32GoonzuMaxLevel > i32MaxLevel)
            i32GoonzuMaxLevel = i32MaxLevel;

        return i32GoonzuMaxLevel;
    }
    /// <summary>
    /// True only when the level has reached the cap and the experience for level + 1 (clamped to
    /// the cap) minus i64Exp is not positive. Example: cap 80, level 80, and level 80 EXP of 5000
    /// give true for an exp of 5000 or more.
    /// </summary>
    public bool IsMaxLevelExp(int i32Level, long i64Exp, int i32MaxLevel = 0)
    {
        if (i32Level < GetMaxLevel(i32MaxLevel))
            return false;

        // Because GetExpByLevel clamps, at the cap this reads the cap level's own EXP; if that
        // level has no row it reads 0, and any non-negative exp then counts as max.
        long i64NextExp = GetExpByLevel(i32Level + 1, i32MaxLevel);

        if ((i64NextExp - i64Exp) > 0)
            return false;

        return true;
    }
}

/// <summary>
/// Display and unlock data for one skill kind: text indices, icon, tab, point limit and
/// '+'-separated condition lists.
/// </summary>
public class GOONZU_SKILL_KIND : NrTableData
{
    public int SKILL_KIND                       ;
    public int LANG_TYPE                        ;
    public string LANG_IDX                      = string.Empty;
    public int LANG_TYPE_EXPLAIN                ;
    public string LANG_IDX_EXPLAIN              = string.Empty;
    public string ICON_PATH                     = string.Empty;
    public int ICON_INDEX                       ;
    public byte TAB_IDX                         ;
    public int SKILL_GRADE_DETAIL               ;
    public int SKILL_MAX_POINT                  ;
    /// <summary>
    /// Up to 8 values parsed from column 10; the other two condition arrays hold up to 3.
    /// </summary>
    public int[] SKILL_TREE_CONDITION = new int[8];
    public int[] SKILL_CONDITION = new int[3];
    public byte SKILL_ACTIVE                    ;
    public int[] NEXT_CONDITION = new int[3];
    public string TIER = string.Empty;
    public int GOONZU_LEVEL_LIMIT;
    public string RESOURCE_ICON = string.Empty;

    public GOONZU_SKILL_KIND()
    {
        Init();
    }
    public void Init()
    {
        SKILL_KIND = 0;
        LANG_TYPE = 0;
        LANG_IDX = string.Empty;
        LANG_TYPE_EXPLAIN = 0;
        LANG_IDX_EXPLAIN = string.Empty;
        ICON_PATH = string.Empty;
        ICON_INDEX = 0;
        TAB_IDX = 0;
        SKILL_GRADE_DETAIL = 0;
        SKILL_MAX_POINT = 0;

        int i32Index = 0;
        for (i32Index = 0; i32Index < 3; ++i32Index)
        {
            SKILL_TREE_CONDITION[i32Index] = 0;
            SKILL_CONDITION[i32Index] = 0;
        }

        SKILL_ACTIVE = 0;

        for (i32Index = 0; i32Index < 3; ++i32Index)
            NEXT_CONDITION[i32Index] = 0;

        TIER = string.Empty;
        GOONZU_LEVEL_LIMIT = 0;
        RESOURCE_ICON = string.Empty;
    }

    /// <summary>
    /// Column 5 and column 14 are not read, so ICON_INDEX keeps the 0 set by Init.
    /// </summary>
    public override void SetData(ValtaNix.NDataReader.Row tsRow)
    {
        Init();
        int i32Index = 0;
        string strValue = string.Empty;
        tsRow.GetColumn(0, out SKILL_KIND);
        tsRow.GetColumn(1, out LANG_TYPE);
        tsRow.GetColumn(2, out LANG_IDX);
        tsRow.GetColumn(3, out LANG_TYPE_EXPLAIN);
        tsRow.GetColumn(4, out LANG_IDX_EXPLAIN);
        tsRow.GetColumn(6, out ICON_PATH);
        tsRow.GetColumn(7, out TAB_IDX);
        tsRow.GetColumn(8, out SKILL_GRADE_DETAIL);
        tsRow.GetColumn(9, out SKILL_MAX_POINT);
        tsRow.GetColumn(10, out strValue);

        // The cell must hold integers joined by '+'; for example "3+7" fills index 0 with 3 and
        // index 1 with 7 and leaves the rest 0. A piece int.Parse rejects, such as an empty one,
        // throws.
        string[] buf = strValue.Split('+');
        for (i32Index = 0; i32Index < 8; ++i32Index)
        {
            // Stops once the pieces run out, so a shorter list never reads past the split result;
            // pieces beyond the array size are ignored.
            if (buf.Length == i32Index)
                break;
            SKILL_TREE_CONDITION[i32Index] = int.Parse(buf[i32Index]);
        }

        tsRow.GetColumn(11, out strValue);
        buf = strValue.Split('+');
        for (i32Index = 0; i32Index < 3; ++i32Index)
        {
            if (buf.Length == i32Index)
                break;
            SKILL_CONDITION[i32Index] = int.Parse(buf[i32Index]);
        }

        tsRow.GetColumn(12, out SKILL_ACTIVE);
        tsRow.GetColumn(13, out strValue);

        buf = strValue.Split('+');
        for (i32Index = 0; i32Index < 3; ++i32Index)
        {
            if (buf.Length == i32Index)
                break;
            NEXT_CONDITION[i32Index] = int.Parse(buf[i32Index]);
        }

        tsRow.GetColumn(15, out strValue);
        // A cell of "0" is treated the same as an empty one and leaves TIER empty.
        if (!string.IsNullOrEmpty(strValue) && strValue != "0")
            TIER = strValue;

        tsRow.GetColumn(16, out GOONZU_LEVEL_LIMIT);
        tsRow.GetColumn(17, out strValue);
        // Same rule as TIER: empty or "0" leaves RESOURCE_ICON empty.
        if (!string.IsNullOrEmpty(strValue) && strValue != "0")
            RESOURCE_ICON = strValue;
    }
}

public class NrGOONZU_SKILL_KIND_Table : NrTableBase
{
    public NrGOONZU_SKILL_KIND_Table(string strFilePath) : base(strFilePath, false, NrTableBase.DEFAULT_USE_VALDATEC_FROM_DBTABLE)
    {
        XMLTagName = "goonzu_skill_kind";
    }

    /// <summary>
    /// Kind rows go to NrGoonzuSkillManager.Add, while detail rows from the other table go to
    /// AddDetailInfo on the same manager.
    /// </summary>
    public override void ParseRowData(ValtaNix.NDataReader.Row tsRow)
    {
        GOONZU_SKILL_KIND cGOONZU_SKILL_KIND = new GOONZU_SKILL_KIND();
        cGOONZU_SKILL_KIND.SetData(tsRow);
        NrGoonzuSkillManager.Instance.Add(cGOONZU_SKILL_KIND);
    }
}

/// <summary>
/// Per-level effect of a skill kind: buff kind and function, cooldown and up to five '+'-separated
/// parameters.
/// </summary>
public class GOONZU_SKILL_DETAIL : NrTableData
{
    public int SKILL_KIND                       ;
    public int BUFF_KIND                       ;
    public int BUFF_FUNCTION                    ;
    public int LEVEL                            ;

    public int[] PARAM                          = new int[5];
    public int COOLTIME                         ;
    public GOONZU_SKILL_DETAIL()
    {
        Init();
    }
    public void Init()
    {
        SKILL_KIND = 0;
        BUFF_KIND = 0;
        BUFF_FUNCTION = 0;
        LEVEL = 0;

        for (int i32Index = 0; i32Index < 5; ++i32Index)
            PARAM[i32Index] = 0;

        COOLTIME = 0;
    }

    /// <summary>
    /// Column 3 is not read; LEVEL comes from column 4 and COOLTIME from column 5.
    /// </summary>
    public override void SetData(ValtaNix.NDataReader.Row tsRow)
    {
        Init();
        int i32Index = 0;
        string strValue = string.Empty;
        tsRow.GetColumn(0, out SKILL_KIND);
        tsRow.GetColumn(1, out BUFF_KIND);
        tsRow.GetColumn(2, out BUFF_FUNCTION);
        tsRow.GetColumn(4, out LEVEL);
        tsRow.GetColumn(5, out COOLTIME);
        tsRow.GetColumn(6, out strValue);

        // Same '+' format as the skill kind conditions; "10+20" fills PARAM[0] and PARAM[1] and
        // leaves the other three 0.
        string[] buf = strValue.Split('+');
        for (i32Index = 0; i32Index < 5; ++i32Index)
        {
            if (buf.Length == i32Index)
                break;
            PARAM[i32Index] = int.Parse(buf[i32Index]);
        }
    }
}

public class NrGOONZU_SKILL_DETAIL_Table : NrTableBase
{
    public NrGOONZU_SKILL_DETAIL_Table(string strFilePath) : base(strFilePath, false, NrTableBase.DEFAULT_USE_VALDATEC_FROM_DBTABLE)
    {
        XMLTagName = "goonzu_skill_detail";
    }

    public override void ParseRowData(ValtaNix.NDataReader.Row tsRow)
    {
        GOONZU_SKILL_DETAIL cGOONZU_SKILL_DETAIL = new GOONZU_SKILL_DETAIL();
        cGOONZU_SKILL_DETAIL.SetData(tsRow);
        NrGoonzuSkillManager.Instance.AddDetailInfo(cGOONZU_SKILL_DETAIL);
    }
}

public class NrGoonzuSkillManager : NrTSingleton<NrGoonzuSkillManager>
{
    /// <summary>
    /// Skill kind rows keyed by SKILL_KIND.
    /// </summary>
    Dictionary<int, GOONZU_SKILL_KIND> m_goonzuSkillKindInfo;
    /// <summary>
    /// Detail rows keyed first by SKILL_KIND and then by LEVEL, so each kind holds one detail per
    /// level.
    /// </summary>
    Dictionary<int, Dictionary<int, GOONZU_SKILL_DETAIL>> m_goonzuSkillDetailInfo;

    private NrGoonzuSkillManager()
    {
        m_goonzuSkillKindInfo = new Dictionary<int, GOONZU_SKILL_KIND>();
        m_goonzuSkillDetailInfo = new Dictionary<int, Dictionary<int, GOONZU_SKILL_DETAIL>>();
    }

    public bool Initialize()
    {
        return true;
    }

    /// <summary>
    /// Empties each inner level dictionary before dropping the outer map.
    /// </summary>
    public void Clear()
    {
        m_goonzuSkillKindInfo.Clear();

        foreach (int i32Index in m_goonzuSkillDetailInfo.Keys)
        {
            m_goonzuSkillDetailInfo[i32Index].Clear();
        }

        m_goonzuSkillDetailInfo.Clear();
    }

    /// <summary>
    /// Keeps the first row for a skill kind; always returns true.
    /// </summary>
    public bool Add(GOONZU_SKILL_KIND cGOONZU_SKILL_KIND)
    {
        if (m_goonzuSkillKindInfo.ContainsKey(cGOONZU_SKILL_KIND.SKILL_KIND) == false)
            m_goonzuSkillKindInfo.Add(cGOONZU_SKILL_KIND.SKILL_KIND, cGOONZU_SKILL_KIND);

        return true;
    }
    public GOONZU_SKILL_KIND Get(int i32SkillKind)
    {
        if (m_goonzuSkillKindInfo.ContainsKey(i32SkillKind) == false)
            return null;

        return m_goonzuSkillKindInfo[i32SkillKind];
    }
    /// <summary>
    /// Checks the level 1 detail of each kind with details and takes the first whose BUFF_FUNCTION
    /// matches. With no match the kind stays 0, so the result is the kind keyed 0 if one was
    /// loaded, otherwise null.
    /// </summary>
    public GOONZU_SKILL_KIND GetByBuffFunction(int i32Function)
    {
        int i32SkillKind = 0;
        foreach(int i32Index in m_goonzuSkillDetailInfo.Keys)
        {
            GOONZU_SKILL_DETAIL Detail = GetDetailInfo(i32Index, 1);
            if(Detail != null && Detail.BUFF_FUNCTION == i32Function)
            {
                i32SkillKind = i32Index;
                break;
            }
        }

        return Get(i32SkillKind);
    }
    /// <summary>
    /// A live view of the stored kinds, not a copy, so it reflects later Add and Clear calls.
    /// </summary>
    public Dictionary<int, GOONZU_SKILL_KIND>.ValueCollection GetList() { return m_goonzuSkillKindInfo.Values; }

    /// <summary>
    /// Creates the per-kind dictionary on first use, then keeps the first detail for each kind and
    /// level pair.
    /// </summary>
    public bool AddDetailInfo(GOONZU_SKILL_DETAIL cGOONZU_SKILL_DETAIL)
    {
        if (m_goonzuSkillDetailInfo.ContainsKey(cGOONZU_SKILL_DETAIL.SKILL_KIND) == false)
            m_goonzuSkillDetailInfo.Add(cGOONZU_SKILL_DETAIL.SKILL_KIND, new Dictionary<int, GOONZU_SKILL_DETAIL>());

        if (m_goonzuSkillDetailInfo[cGOONZU_SKILL_DETAIL.SKILL_KIND].ContainsKey(cGOONZU_SKILL_DETAIL.LEVEL) == false)
            m_goonzuSkillDetailInfo[cGOONZU_SKILL_DETAIL.SKILL_KIND].Add(cGOONZU_SKILL_DETAIL.LEVEL, cGOONZU_SKILL_DETAIL);
        return false;
    }

    /// <summary>
    /// Null when either the kind or the level under it is absent.
    /// </summary>
    public GOONZU_SKILL_DETAIL GetDetailInfo(int i32SkillKind, int i32Level)
    {
        if (m_goonzuSkillDetailInfo.ContainsKey(i32SkillKind) == false)
            return null;
        if (m_goonzuSkillDetailInfo[i32SkillKind].ContainsKey(i32Level) == false)
            return null;
        return m_goonzuSkillDetailInfo[i32SkillKind][i32Level];
    }
}

public class NrTable_Guild_Contribution_Store : NrTableBase
{
    public NrTable_Guild_Contribution_Store(string a_strFilePath) : base(a_strFilePath, false, NrTableBase.DEFAULT_USE_VALDATEC_FROM_DBTABLE)
    {
        XMLTagName = "guild_contribution";
    }

    public override void ParseRowData(ValtaNix.NDataReader.Row tsRow)
    {
        Guild_Contribution_Store cValue = new Guild_Contribution_Store();
        cValue.SetData(tsRow);
        NrTable_Guild_Contribution_Store_Manager.Instance.Set_Value(cValue);
    }
}

/// <summary>
/// One guild store entry: its ID, the contribution it needs, and the item unique, count and rank it
/// gives.
/// </summary>
public class Guild_Contribution_Store : NrTableData
{
    public long                             m_lID                       = 0;
    public long                             m_lNeedContribution         = 0;

    public long                             m_lItemUnique               = 0;
    public int                              m_nItemNum                  = 0;
    public short                            m_shItemRank                = 0;

    public Guild_Contribution_Store()       { }

    /// <summary>
    /// Has no Init, so fields keep their initialisers before reading; column 3 is skipped and the
    /// item count comes from column 4.
    /// </summary>
    public override void SetData(ValtaNix.NDataReader.Row tsRow)
    {
        tsRow.GetColumn(0, out m_lID);
        tsRow.GetColumn(1, out m_lNeedContribution);

        tsRow.GetColumn(2, out m_lItemUnique);
        tsRow.GetColumn(4, out m_nItemNum);
        tsRow.GetColumn(5, out m_shItemRank);
    }
}

public class NrTable_Guild_Contribution_Store_Manager : NrTSingleton<NrTable_Guild_Contribution_Store_Manager>
{
    /// <summary>
    /// Entries are kept in load order; the int overloads below address this list by position.
    /// </summary>
    private                                 List<Guild_Contribution_Store>              m_lsList                    = new List<Guild_Contribution_Store>() ;

    private                                 NrTable_Guild_Contribution_Store_Manager()  { }

    public                                  void                                        Clear()                     { m_lsList.Clear(); }

    public                                  void                                        Set_Value(Guild_Contribution_Store a_cValue)        { m_lsList.Add(a_cValue); }

    public int Get_Count()
    {
        return m_lsList.Count;
    }

    /// <summary>
    /// Passes the index and list count through Plugin_Common.Array_Clamp before indexing; the other
    /// index-based getters do the same.
    /// </summary>
    public long Get_ID(int a_nIndex)
    {
        int nIndex = Plugin_Common.Array_Clamp(a_nIndex, m_lsList.Count);

        return m_lsList[nIndex].m_lID;
    }

    public long Get_Contribution(int a_nIndex)
    {
        int nIndex = Plugin_Common.Array_Clamp(a_nIndex, m_lsList.Count);
        return m_lsList[nIndex].m_lNeedContribution;
    }

    /// <summary>
    /// Searches by ID instead of position and returns 0 when no entry has it. An int argument
    /// selects the index overload above, so an ID must be passed as long.
    /// </summary>
    public long Get_Contribution(long a_lID)
    {
        for (int i = 0; i < m_lsList.Count; i++)
        {
            if (m_lsList[i].m_lID == a_lID)
                return m_lsList[i].m_lNeedContribution;
        }
        return 0;
    }

    /// <summary>
    /// Takes interface text "2555" as the template and passes it with the tag "count" and the
    /// formatted contribution at that index to CTextParser.ReplaceParam; the result comes back
    /// through strConView.
    /// </summary>
    public string Get_Contribution_String(int a_nIndex)
    {
        string strConView = string.Empty;
        string strContribution_Count = NrTSingleton<TableText>.Instance.GetTextByInterface("2555");
        NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strConView,
                                strContribution_Count,
                                "count",
                                Plugin_Common.Number_Format(Get_Contribution(a_nIndex)));

        return strConView;
    }

    /// <summary>
    /// Unlike the index overload, returns only the formatted number with no surrounding text.
    /// </summary>
    public string Get_Contribution_String(long a_lID)
    {
        return Plugin_Common.Number_Format(Get_Contribution(a_lID));
    }

    public long Get_Item_Unique(int a_nIndex)
    {
        int nIndex = Plugin_Common.Array_Clamp(a_nIndex, m_lsList.Count);
        return m_lsList[nIndex].m_lItemUnique;
    }

    public int Get_Item_Num(int a_nIndex)
    {
        int nIndex = Plugin_Common.Array_Clamp(a_nIndex, m_lsList.Count);
        return m_lsList[nIndex].m_nItemNum;
    }

    public short Get_Item_Rank(int a_nIndex)
    {
        int nIndex = Plugin_Common.Array_Clamp(a_nIndex, m_lsList.Count);
        return m_lsList[nIndex].m_shItemRank;
    }
}


public class NrTable_Guild_Info : NrTableBase
{
    public NrTable_Guild_Info(string a_strFilePath) : base(a_strFilePath, false, NrTableBase.DEFAULT_USE_VALDATEC_FROM_DBTABLE)
    {
        XMLTagName = "Guild_Info";
    }

    public override void ParseRowData(ValtaNix.NDataReader.Row tsRow)
    {
        Guild_Info cValue = new Guild_Info();
        cValue.SetData(tsRow);
        NrTable_Guild_Info_Manager.Instance.Set_Value(cValue);
    }
}

/// <summary>
/// Member limits for one guild level.
/// </summary>
public class Guild_Info : NrTableData
{
    public int                          m_nLevel                = 0;
    public int                          m_nMaxMember            = 0;
    public int                          m_nAutoMember           = 0;

    public Guild_Info()                 { Init(); }

    public void Init()
    {
        m_nLevel                        = 0;
        m_nMaxMember                    = 0;
        m_nAutoMember                   = 0;
    }

    public override void SetData(ValtaNix.NDataReader.Row tsRow)
    {
        Init();

        tsRow.GetColumn(0, out m_nLevel);
        tsRow.GetColumn(1, out m_nMaxMember);
        tsRow.GetColumn(2, out m_nAutoMember);
    }
}

public class NrTable_Guild_Info_Manager : NrTSingleton<NrTable_Guild_Info_Manager>
{
    /// <summary>
    /// Fixed 80 slots, one per level; level n lives at slot n - 1.
    /// </summary>
    Guild_Info[]                        m_caCollection          = new Guild_Info[80];

    private NrTable_Guild_Info_Manager() { }

    /// <summary>
    /// Leaves the array as it is; a reload overwrites slots level by level.
    /// </summary>
    public void Clear() { }

    /// <summary>
    /// Stores the row at slot m_nLevel - 1, so level 1 goes to slot 0 and level 80 to slot 79.
    /// </summary>
    public void Set_Value(Guild_Info a_cValue)
    {
        m_caCollection[a_cValue.m_nLevel - 1] = a_cValue;
    }

    /// <summary>
    /// Clamps the level to 1 through 80 first, so 0 reads level 1 and 95 reads level 80; a slot
    /// with no loaded row gives null.
    /// </summary>
    public Guild_Info Get_Value(int a_nLevel)
    {
        a_nLevel = Mathf.Clamp(a_nLevel, 1, m_caCollection.Length);
        return m_caCollection[a_nLevel - 1];
    }

    /// <summary>
    /// Same clamp as Get_Value, then reads m_nMaxMember from that slot's row.
    /// </summary>
    public int Get_Max_Member(int a_nLevel)
    {
        a_nLevel = Mathf.Clamp(a_nLevel, 1, m_caCollection.Length);
        return m_caCollection[a_nLevel - 1].m_nMaxMember;
    }
}
