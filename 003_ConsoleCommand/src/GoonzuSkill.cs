/*
 * Holds one skill's kind, level and two completion times. It compares the level with the kind's
 * SKILL_MAX_POINT from NrGoonzuSkillManager to report max level and to pick a color tag.
 */
using UnityEngine;

public class GoonzuSkill
{
    private int m_i32Kind;
    private int m_i32Level;
    private long m_i64CompleteTime;
    private long m_i64WaitCompleteTime;   

    public GoonzuSkill()
    {

    }

    public void Set(int i32SkillKind, int i32SkillLevel)
    {
        m_i32Kind = i32SkillKind;
        m_i32Level = i32SkillLevel;
    }

    public int GetKind()
    {
        return m_i32Kind;
    }

    public int GetLevel()
    {
        return m_i32Level;
    }

    public void SetLevel(int i32Level)
    {
        m_i32Level = i32Level;
    }

    public bool IsMaxLevel()
    {
        GOONZU_SKILL_KIND kind = NrTSingleton<NrGoonzuSkillManager>.Instance.Get(m_i32Kind);
        // An unknown kind is never reported as max level.
        if (kind != null)
        {
            if (kind.SKILL_MAX_POINT <= m_i32Level)
                return true;
        }

        return false;
    }

    public void SetCompleteTime(long i64CompleteTime)
    {
        m_i64CompleteTime = i64CompleteTime;
    }

    public long GetCompleteTime()
    {
        return m_i64CompleteTime;
    }

    public void SetWaitCompleteTime(long i64WaitCompleteTime)
    {
        m_i64WaitCompleteTime = i64WaitCompleteTime;
    }

    public long GetWaitCompleteTime()
    {
        return m_i64WaitCompleteTime;
    }

    public string GetColorString()
    {
        string temp = "[7F7F7F]";

        GOONZU_SKILL_KIND kind = NrTSingleton<NrGoonzuSkillManager>.Instance.Get(m_i32Kind);
        if (kind == null)
            return temp;

        // The max check runs last and overrides the level check. With a max of 10, level 0 gives
        // the first tag, level 3 the second, and level 10 or more the third.
        if (0 < m_i32Level)
            temp = "[99CC00]";

        if (kind.SKILL_MAX_POINT <= m_i32Level)
            temp = "[FBC432]";
        
        return temp;
    }
}
