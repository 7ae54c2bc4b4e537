/*
 * Stores life-skill table rows by unique id for later lookup by skill. Rows arrive through
 * AddLifeSkill from NrTableLifeSkill, and GetLifeSkill returns them, for example to name a skill
 * in experience notices.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityForms;
/// <summary>
/// 채집 환경 데이터 매니저
/// </summary>
public class NrLifeSkill_Manager : NrTSingleton<NrLifeSkill_Manager>
{
    private Dictionary<int, BASE_LIFESKILL> m_DicLifeSkill = new Dictionary<int, BASE_LIFESKILL>();

    private NrLifeSkill_Manager()
    {
    }

    public void Clear()
    {
        m_DicLifeSkill.Clear();
    }
    //-----------------------------------------------------------------------
    public bool AddLifeSkill(BASE_LIFESKILL _lifeskill)
    {
        // The first row for a unique id is kept and repeats only log a warning; the method returns
        // false either way.
        if (!m_DicLifeSkill.ContainsKey(_lifeskill.i32SkillUnique))
        {
            m_DicLifeSkill.Add(_lifeskill.i32SkillUnique, _lifeskill);
        }
        else
        {
            TsLog.LogWarning("DEVComment2012/8/7/ : AddLifeSkill Already Exist");
        }
        return false;
    }
    //-----------------------------------------------------------------------
    public BASE_LIFESKILL GetLifeSkill(int SkillUnique)
    {
        // A missing id logs a warning and returns null.
        if (m_DicLifeSkill.ContainsKey(SkillUnique))
        {
            return m_DicLifeSkill[SkillUnique];
        }
        else
        {
            TsLog.LogWarning("DEVComment2012/8/7/ : Is Not Exist {0}", SkillUnique);
        }
        return null;
    }
}
