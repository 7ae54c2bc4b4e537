/*
 * Holds two kinds of gathering data: presentation rows loaded from the table, keyed by character
 * code, and the player's own level and experience per life skill type. Presentation lookups match
 * a stored code as a substring of a full character code, falling back to a default animation when
 * nothing matches. Skill detail is written by SetLifeSkillDetailInfo and read by
 * GetLifeSkillDetailInfo, and LifeSkillIncreaseExpNoty combines it with the skill name and
 * next-level experience to post a system message.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using UnityForms;
/// <summary>
/// 채집 플레이 모습 
/// </summary>
public class NrLifeSkillInfo_Manager : NrTSingleton<NrLifeSkillInfo_Manager>
{
    // Jackpot_Effect
    GameObject _effect = null;

    // key type value
    Dictionary<string, BASE_LIFESKILL_INFO> m_DicCollectAniType = new Dictionary<string, BASE_LIFESKILL_INFO>();

    /// <summary>
    /// Keyed by skill type; entries are created or updated only through SetLifeSkillDetailInfo.
    /// </summary>
    private Dictionary<int, CLifeSkill_Detail> m_DicMyLifeSkillData = new Dictionary<int, CLifeSkill_Detail>();

    private NrLifeSkillInfo_Manager()
    {


    }

    public void Clear()
    {
        // Empties both the table rows and the player's skill data.
        m_DicCollectAniType.Clear();
        m_DicMyLifeSkillData.Clear();
    }
    /// <summary>
    /// 반드시 가지고 있어야 한다
    /// </summary>
    public GameObject GetJackpotGob()
    {
        return _effect;
    }

    //-----------------------------------------------------------------------
    public bool AddLifeSkillInfo(BASE_LIFESKILL_INFO collectAniType)
    {
        // The first row for a code is kept and repeats only log a warning; the method returns
        // false in both cases.
        if (!m_DicCollectAniType.ContainsKey(collectAniType.CharCode))
        {
            m_DicCollectAniType.Add(collectAniType.CharCode, collectAniType);
        }
        else
        {
            TsLog.LogWarning("DEVComment2012/8/7/ : AddRestrictionInfo Already Exist");
        }
        return false;
    }
    /// <summary>
    // 채집 애니 타입을 얻어오는 함수 
    /// </summary>
    public string GetStrPlayAniTypeToCharCode(string CharCode)
    {
        string strAniType = string.Empty;
        bool isFound = false;
        
        // 들어온 캐릭터 코드에서 Dictionary 캐릭터 코드를 찾는다
        // 찾았다면 해당 키에 매칭되는 애니메이션 이름을 뿌린다
        foreach (string strCode in m_DicCollectAniType.Keys)
        {
            // Matches when the stored code is a substring of the given one, so a key "AB" matches
            // "XAB1"; with several matching keys, the one met first in dictionary enumeration
            // order wins.
            if (CharCode.Contains(strCode))
            {
                strAniType = m_DicCollectAniType[strCode].AniName;
                isFound = true;
                break;
            }
        }
        // 못찾았다면
        // 일단 처음에 발견된 값으로 결정
        if (!isFound)
        {
            // With no match, the animation of the first entry in enumeration order is used; an
            // empty table falls back to "collect02".
            if (0 < m_DicCollectAniType.Count)
            {
                foreach (BASE_LIFESKILL_INFO liteObject in m_DicCollectAniType.Values)
                {
                    strAniType = liteObject.AniName;
                    break;
                }
            }
            else
            {
                TsLog.LogWarning("DEVComment2012/8/23/ : m_DicCollectAniType is Count 0");
                strAniType = "collect02";
            }
        }

        return strAniType;
    }

    public BASE_LIFESKILL_INFO GetLifeSkillInfoContains(string CHARCODE)
    {
        BASE_LIFESKILL_INFO Collect_AniType = null;
        foreach (string strCode in m_DicCollectAniType.Keys)
        {
            // No break here, so when several keys match, the last one in enumeration order is
            // returned, unlike GetStrPlayAniTypeToCharCode which takes the first.
            if (CHARCODE.Contains(strCode))
            {
                Collect_AniType = m_DicCollectAniType[strCode];
            }
        }

        return Collect_AniType;
    }

    public BASE_LIFESKILL_INFO GetLifeSkillInfo(string strType)
    {
        // Exact key match only, unlike the substring lookups above.
        if (!m_DicCollectAniType.ContainsKey(strType))
        {
            return null;
        }

        return m_DicCollectAniType[strType];
    }

    #region LifeSkillInfo
    public CLifeSkill_Detail GetLifeSkillDetailInfo(int _i32SkillType)
    {
        CLifeSkill_Detail Life_Detail = null;
        // A skill with no stored entry gets a new object at level 1 with 0 experience that is not
        // added to the dictionary, so changes to it are not kept.
        if (m_DicMyLifeSkillData.ContainsKey(_i32SkillType))
        {
            Life_Detail = m_DicMyLifeSkillData[_i32SkillType];
        }
        else
        {
            Life_Detail            = new CLifeSkill_Detail();
            Life_Detail.m_i32SkillLevel  = 1;
            Life_Detail.m_i32SkillType   = _i32SkillType;
            Life_Detail.m_i64SkillExp    = 0;
        }

        return Life_Detail;
    }
	
    public void SetLifeSkillDetailInfo(int _i32SkillType, int _i32SkillLevel, long _i64SkillExp)
    {
        // Adds a new entry the first time, then updates level and experience in place on later
        // calls.
        if (false == m_DicMyLifeSkillData.ContainsKey(_i32SkillType))
        {
            CLifeSkill_Detail skillInfo = new CLifeSkill_Detail();
            skillInfo.m_i32SkillType    = _i32SkillType;
            skillInfo.m_i32SkillLevel   = _i32SkillLevel;
            skillInfo.m_i64SkillExp     = _i64SkillExp;

            m_DicMyLifeSkillData.Add(_i32SkillType, skillInfo);
        }
        else
        {
            m_DicMyLifeSkillData[_i32SkillType].m_i32SkillLevel = _i32SkillLevel;
            m_DicMyLifeSkillData[_i32SkillType].m_i64SkillExp   = _i64SkillExp;
        }
    }

    //_i32SkillType = 스킬 타입
    //BeforeExp     = 증가 전 경험치
    //AfterExp      = 증가 후 경험치(실제 가지고 있는 경험치)
    public void LifeSkillIncreaseExpNoty(int _i32SkillType, long BeforeExp, long AfterExp, int _i32SkillLevel)
    {
        // Experience gained this time, e.g. before 120 and after 150 gives 30.
        long TakeExp = AfterExp - BeforeExp;

        string Increase_Exp_Text = NrTSingleton<TableText>.Instance.GetTextByNotify("651");//"생활스킬 경험치가 {0}만큼 증가했습니다. 현재 가지고 있는 경험치 : {1}";
        string NoticeMsg = string.Empty;

        // Level is narrowed to short for the next-level lookup.
        long Next_Exp = NrTSingleton<Make_Skill_Exp_Manager>.Instance.Get_Next_Exp((short)_i32SkillLevel);

        BASE_LIFESKILL skillData = NrTSingleton<NrLifeSkill_Manager>.Instance.GetLifeSkill(_i32SkillType);

        // No message is posted when the skill unique is not registered.
        if (skillData != null)
        {
            string skillName = NrTSingleton<TableText>.Instance.GetText(skillData.strLifeSkillNameLang_Type, skillData.strLifeSkillNameLang_Idx);
            // The notification text is filled through the named placeholders LifeSkill, TakeExp,
            // CharCollectExp and NextCollectLevelExp.
            NrTSingleton<CTextParser>.Instance.ReplaceParam(ref NoticeMsg,
                                                Increase_Exp_Text,
                                                "LifeSkill",               skillName,
                                                "TakeExp",                 TakeExp,
                                                "CharCollectExp",          AfterExp,
                                                "NextCollectLevelExp",     Next_Exp
                                                );          

            NrTSingleton<FormsManager>.Instance.iCreater.Main_UI_SystemMessage_ADDMessage(NoticeMsg);            
        }
    }
    #endregion
}
