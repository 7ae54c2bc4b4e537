/*
 * Keeps MAKING_SKILL rows in load order, plus two caches built the first time they are asked for.
 * One holds sorted rows per char kind, and the other holds sorted skill uniques for char kind 0.
 * Rows appended after a cache entry is built do not show in it until Clear empties all three
 * collections. Lookups by unique take the first matching row. The sorts put quest-type skills last
 * and order the rest by ascending unique.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class NrTable_Making_Skill_Manager : NrTSingleton<NrTable_Making_Skill_Manager>
{
    //! \brief 정보
    private List<MAKING_SKILL> m_lsCollection = new List<MAKING_SKILL>();
    /// <summary>
    /// Filled by Get_Food_Skill: one sorted row array per char kind.
    /// </summary>
    private Dictionary<int, MAKING_SKILL[]> m_diList = new Dictionary<int, MAKING_SKILL[]>();
    /// <summary>
    /// Filled by Get_Skill, which only ever uses key 0.
    /// </summary>
    private Dictionary<int, int[]> m_diListKey = new Dictionary<int, int[]>();

    private NrTable_Making_Skill_Manager() { }

    //! \brief 초기화
    public void Clear()
    {
        m_lsCollection.Clear();
        m_diList.Clear();
        m_diListKey.Clear();
    }

    public List<MAKING_SKILL> Get_Collection()
    {
        return m_lsCollection;
    }

    //! \brief 정보 저장
    public void Set_Value(MAKING_SKILL a_cValue)
    {
        m_lsCollection.Add(a_cValue);
    }

    /// <summary>
    /// Char kind is ignored here, so the first loaded row with this unique is returned even if
    /// other char kinds share it.
    /// </summary>
    public MAKING_SKILL Get_Value(int a_nSkillUnique)
    {
        foreach(MAKING_SKILL cMAKING_SKILL in m_lsCollection)
        {
            if(cMAKING_SKILL.m_nSkillUnique == a_nSkillUnique)
            {
                return cMAKING_SKILL;
            }
        }

        return null;
    }

    public MAKING_SKILL Get_Value(int a_nSkillUnique, int a_nCharKind)
    {
        foreach(MAKING_SKILL cMAKING_SKILL in m_lsCollection)
        {
            if(cMAKING_SKILL.m_nSkillUnique == a_nSkillUnique && cMAKING_SKILL.m_nCharKind == a_nCharKind)
            {
                return cMAKING_SKILL;
            }
        }

        return null;
    }

    /// <summary>
    /// Char kind is fixed at 0. The cached array is returned directly, so changing its elements
    /// changes the cache.
    /// </summary>
    public int[] Get_Skill()
    {
        int nCharKind = 0;
        if(m_diListKey.ContainsKey(nCharKind) == true)
        {
            return m_diListKey[nCharKind];
        }

        List<int> lstAkillUnique = new List<int>();

        for(int i = 0; i < m_lsCollection.Count; ++i)
        {
            if(m_lsCollection[i].m_nCharKind == nCharKind)
            {
                lstAkillUnique.Add(m_lsCollection[i].m_nSkillUnique);
            }
        }

        // The comparer puts quest skills after the others, then orders by unique. Each
        // comparison also rescans the list through Is_Quest_Skill.
        lstAkillUnique.Sort(delegate (int a_sX, int a_sY)
        {
            // 일반 퀘스트는 맨 뒤로
            bool bQuestX = Is_Quest_Skill(a_sX);
            bool bQuestY = Is_Quest_Skill(a_sY);
            if(bQuestX != bQuestY)
            {
                return bQuestX ? 1 : -1;
            }

            return a_sX.CompareTo(a_sY);
        }
        );

        // The ContainsKey check above keeps this Add from meeting a duplicate key.
        m_diListKey.Add(nCharKind, lstAkillUnique.ToArray());

        return m_diListKey[nCharKind];
    }

    public MAKING_SKILL[] Get_Food_Skill(int a_nCharKind)
    {
        if(m_diList.ContainsKey(a_nCharKind) == true)
        {
            return m_diList[a_nCharKind];
        }

        List<MAKING_SKILL> lstMakingSkill = new List<MAKING_SKILL>();

        for(int i = 0; i < m_lsCollection.Count; ++i)
        {
            if(m_lsCollection[i].m_nCharKind == a_nCharKind)
            {
                lstMakingSkill.Add(m_lsCollection[i]);
            }
        }

        // For example, uniques 5 (quest), 3 and 7 sort to 3, 7, 5. This comparer reads the skill
        // type from each row directly, with no rescan.
        lstMakingSkill.Sort(delegate (MAKING_SKILL a_sX, MAKING_SKILL a_sY)
        {
            // 일반 퀘스트는 맨 뒤로
            bool bQuestX = a_sX.m_bySkillType == (byte)eSKILL_TYPE_TOOLTIP_KIND.TOOLTIP_KIND_QUEST;
            bool bQuestY = a_sY.m_bySkillType == (byte)eSKILL_TYPE_TOOLTIP_KIND.TOOLTIP_KIND_QUEST;
            if(bQuestX != bQuestY)
            {
                return bQuestX ? 1 : -1;
            }

            return a_sX.m_nSkillUnique.CompareTo(a_sY.m_nSkillUnique);
        }
        );

        // The ContainsKey check at the top keeps this Add from meeting a duplicate key.
        m_diList.Add(a_nCharKind, lstMakingSkill.ToArray());

        return m_diList[a_nCharKind];
    }

    public string Get_Skill_Name(int a_nSkillUnique)
    {
        // The name comes from the first loaded row with this unique, resolved through its language
        // type and index.
        MAKING_SKILL cMAKING_SKILL = Get_Value(a_nSkillUnique);
        if(cMAKING_SKILL != null)
        {
            return NrTSingleton<TableText>.Instance.GetText(
                cMAKING_SKILL.m_nLankType,
                cMAKING_SKILL.m_strLangIndex);
        }

        // An unknown unique returns this text with the number appended, not an empty string.
        return "Not Skill Unique == " + a_nSkillUnique;
    }

    public bool Is_Quest_Skill(int a_nSkillUnique)
    {
        // A unique with no row counts as not a quest skill.
        MAKING_SKILL cMAKING_SKILL = Get_Value(a_nSkillUnique);
        if(cMAKING_SKILL != null)
        {
            if(cMAKING_SKILL.m_bySkillType == (byte)eSKILL_TYPE_TOOLTIP_KIND.TOOLTIP_KIND_QUEST)
            {
                return true;
            }
        }

        return false;
    }
}
