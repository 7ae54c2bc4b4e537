/*
 * Keeps soldier research table data in one singleton and answers queries on it. Kind rows are
 * stored by research index, and detail rows sit in a nested map of research index, then level. The
 * table loaders fill both maps through Add and AddDetailInfo. GetInfo joins the two maps: for a
 * building index and level, it finds the highest detail level per research whose building
 * requirement matches exactly, then builds display entries from the kind's text and icon fields.
 * Lookups give null or 0 for unknown keys instead of throwing.
 */
using System.Collections.Generic;

public class NrSoldierResearchInfoManager : NrTSingleton<NrSoldierResearchInfoManager>
{
    /// <summary>
    /// Kind rows by RESEARCH_IDX; the first row loaded for an index is kept and later ones are
    /// dropped.
    /// </summary>
    Dictionary<long, SOLDIER_RESEARCH_KIND>                 m_soldierResearchKindInfo = new Dictionary<long, SOLDIER_RESEARCH_KIND>();
    /// <summary>
    /// Detail rows grouped by RESEARCH_IDX, then by LEVEL within each group; a repeated index and
    /// level pair keeps the first row.
    /// </summary>
    Dictionary<long, Dictionary<int, SOLDIER_RESEARCH_DETAIL>> m_soldierResearchDetailInfo = new Dictionary<long, Dictionary<int, SOLDIER_RESEARCH_DETAIL>>();

    /// <summary>
    /// Result buffer reused by GetInfo, which clears it at the start of every call, so a list
    /// returned earlier changes under its holder.
    /// </summary>
    List<SoldierResearchInfo>                               m_soldierResearchInfo = new List<SoldierResearchInfo>();

    private NrSoldierResearchInfoManager()
    {
    }

    public bool Initialize()
    {
        return true;
    }

    /// <summary>
    /// Empties both lookup maps, clearing each inner level map before dropping the outer map.
    /// </summary>
    public void Clear()
    {
        m_soldierResearchKindInfo.Clear();

        foreach (long i64ResearchIdx in m_soldierResearchDetailInfo.Keys)
        {
            m_soldierResearchDetailInfo[i64ResearchIdx].Clear();
        }

        m_soldierResearchDetailInfo.Clear();
    }

    /// <summary>
    /// Returns true even when the index was already present and the row was ignored.
    /// </summary>
    public bool Add(SOLDIER_RESEARCH_KIND cSOLDIER_RESEARCH_KIND)
    {
        if (false == m_soldierResearchKindInfo.ContainsKey(cSOLDIER_RESEARCH_KIND.RESEARCH_IDX))
        {
            m_soldierResearchKindInfo.Add(cSOLDIER_RESEARCH_KIND.RESEARCH_IDX, cSOLDIER_RESEARCH_KIND);
        }

        return true;
    }

    public SOLDIER_RESEARCH_KIND Get(long i64ResearchIdx)
    {
        if (m_soldierResearchKindInfo.ContainsKey(i64ResearchIdx))
        {
            return m_soldierResearchKindInfo[i64ResearchIdx];
        }

        return null;
    }

    public Dictionary<long, SOLDIER_RESEARCH_KIND>.ValueCollection GetList()
    {
        return m_soldierResearchKindInfo.Values;
    }

    /// <summary>
    /// Creates the inner level map the first time a research index appears, then inserts the row
    /// under its LEVEL; the result is always true.
    /// </summary>
    public bool AddDetailInfo(SOLDIER_RESEARCH_DETAIL cSOLDIER_RESEARCH_DETAIL)
    { 
        if (false == m_soldierResearchDetailInfo.ContainsKey(cSOLDIER_RESEARCH_DETAIL.RESEARCH_IDX))
        {
            m_soldierResearchDetailInfo.Add(cSOLDIER_RESEARCH_DETAIL.RESEARCH_IDX, new Dictionary<int, SOLDIER_RESEARCH_DETAIL>());
        }

        if (false == m_soldierResearchDetailInfo[cSOLDIER_RESEARCH_DETAIL.RESEARCH_IDX].ContainsKey(cSOLDIER_RESEARCH_DETAIL.LEVEL))
        {
            m_soldierResearchDetailInfo[cSOLDIER_RESEARCH_DETAIL.RESEARCH_IDX].Add(cSOLDIER_RESEARCH_DETAIL.LEVEL, cSOLDIER_RESEARCH_DETAIL);
        }

        return true;
    }

    /// <summary>
    /// Gives null when either the research index or the level is missing.
    /// </summary>
    public SOLDIER_RESEARCH_DETAIL GetDetailInfo(long i64ResearchIdx, int i32Level)
    {
        if (m_soldierResearchDetailInfo.ContainsKey(i64ResearchIdx) && m_soldierResearchDetailInfo[i64ResearchIdx].ContainsKey(i32Level))
        {
            return m_soldierResearchDetailInfo[i64ResearchIdx][i32Level];
        }

        return null;
    }

    /// <summary>
    /// Gives null, not an empty collection, for an unknown index, so callers must check before
    /// iterating.
    /// </summary>
    public Dictionary<int, SOLDIER_RESEARCH_DETAIL>.ValueCollection GetDetailList(long i64ResearchIdx)
    {
        if (m_soldierResearchDetailInfo.ContainsKey(i64ResearchIdx))
        {
            return m_soldierResearchDetailInfo[i64ResearchIdx].Values;
        }

        return null;
    }

    /// <summary>
    /// Counts the stored detail rows for the index; with levels 1, 2 and 3 loaded it gives 3, and
    /// an unknown index gives 0.
    /// </summary>
    public int GetMaxLevel(long i64ResearchIdx)
    {
        if (m_soldierResearchDetailInfo.ContainsKey(i64ResearchIdx))
        {
            return m_soldierResearchDetailInfo[i64ResearchIdx].Count;
        }

        return 0;
    }

    /// <summary>
    /// Builds display entries for the research that a building at exactly the given index and level
    /// unlocks.
    /// </summary>
    public List<SoldierResearchInfo> GetInfo(long i64BuildingUnique, int i32BuildingLevel)
    {
        m_soldierResearchInfo.Clear();

        int i32CurrResearchLevel = 0;

        Dictionary<long, int> Research_Info = new Dictionary<long, int>();

        foreach (SOLDIER_RESEARCH_KIND cSoldierResearchKind in GetList())
        {
            if (null == cSoldierResearchKind)
                continue;

            // Kinds with no detail rows are skipped.
            if (null == GetDetailList(cSoldierResearchKind.RESEARCH_IDX))
                continue;

            // Reset per kind so the highest matching level is tracked separately for each
            // research.
            i32CurrResearchLevel = 0;
            foreach (SOLDIER_RESEARCH_DETAIL cSoldierResearchDetail in GetDetailList(cSoldierResearchKind.RESEARCH_IDX))
            {
                // A detail counts only when both building index and level match exactly, and the
                // level check keeps the highest. Example: rows at levels 1 and 3 that both need
                // building 10 at level 5 leave 3 for that research.
                if (cSoldierResearchDetail.NEED_BUILDING_IDX == i64BuildingUnique && cSoldierResearchDetail.NEED_BUILDING_LEVEL == i32BuildingLevel && i32CurrResearchLevel < cSoldierResearchDetail.LEVEL)
                {
                    i32CurrResearchLevel = cSoldierResearchDetail.LEVEL;

                    if (!Research_Info.ContainsKey(cSoldierResearchKind.RESEARCH_IDX))
                        Research_Info.Add(cSoldierResearchKind.RESEARCH_IDX, i32CurrResearchLevel);
                    else
                        Research_Info[cSoldierResearchKind.RESEARCH_IDX] = i32CurrResearchLevel;
                }
            }
        }

        // The second pass turns each research index and its chosen level into an entry, copying
        // the kind's text keys and icon and the detail's level.
        foreach (long i64ResearchIdx in Research_Info.Keys)
        {
            SOLDIER_RESEARCH_KIND cSoldierResearchKind = NrTSingleton<NrSoldierResearchInfoManager>.Instance.Get(i64ResearchIdx);
            if (null == cSoldierResearchKind)
                continue;

            SOLDIER_RESEARCH_DETAIL cSoldierResearchDetail = GetDetailInfo(i64ResearchIdx, Research_Info[i64ResearchIdx]);
            if (null == cSoldierResearchDetail)
                continue;

            SoldierResearchInfo cSoldierInfo = new SoldierResearchInfo();

            cSoldierInfo.LANG_TYPE = cSoldierResearchKind.LANG_TYPE;
            cSoldierInfo.LANG_IDX = cSoldierResearchKind.LANG_IDX;
            cSoldierInfo.LANG_TYPE_EXPLAIN = cSoldierResearchKind.LANG_TYPE_EXPLAIN;
            cSoldierInfo.LANG_IDX_EXPLAIN = cSoldierResearchKind.LANG_IDX_EXPLAIN;

            cSoldierInfo.ICON_NAME = cSoldierResearchKind.ICON_NAME;

            cSoldierInfo.RESEARCH_IDX = cSoldierResearchKind.RESEARCH_IDX;
            cSoldierInfo.RESEARCH_LEVEL = cSoldierResearchDetail.LEVEL;

            m_soldierResearchInfo.Add(cSoldierInfo);
        }

        // Returns the shared buffer itself, not a copy.
        return m_soldierResearchInfo;
    }
}
