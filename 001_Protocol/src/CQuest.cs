using System;
using Protocol;

/// <summary>
/// One quest: its common record and the objective behaviour built for each condition slot.
/// </summary>
public class CQuest
{
    private QUEST_COMMON m_kQuestCommon = new QUEST_COMMON();
    private CQuestCondition[] m_kQuestCondition = new CQuestCondition[QUEST_CONST.QUEST_CONDITION_MAX];
    private int m_i32LangTypeTooltip;
    private string m_strLangIdxTooltip = string.Empty;

    public CQuest()
    {
    }

    public void SetQuestInfo(QUEST_COMMON kQuestCommon)
    {
        m_kQuestCommon = kQuestCommon;
        for (int i = 0; i < m_kQuestCondition.Length; i++)
        {
            QUEST_CONDITION kCondition = kQuestCommon.cQuestCondition[i];
            m_kQuestCondition[i] = (kCondition == null) ? null : CQuestCondition.Create(kCondition, kQuestCommon);
        }
    }

    public QUEST_COMMON GetQuestCommon()
    {
        return m_kQuestCommon;
    }

    public string GetQuestUnique()
    {
        return m_kQuestCommon.strQuestUnique;
    }

    public int GetQuestGroupID()
    {
        return m_kQuestCommon.i32QuestGroupUnique;
    }

    public string GetQuestTitle()
    {
        return NrTSingleton<TableText>.Instance.GetText(m_kQuestCommon.i32LangType, m_kQuestCommon.strLangIdx);
    }

    public void SetToolTipMsg(int i32LangType, string strLangIdx)
    {
        m_i32LangTypeTooltip = i32LangType;
        m_strLangIdxTooltip = strLangIdx;
    }

    public string GetToolTipMsg()
    {
        return NrTSingleton<TableText>.Instance.GetText(m_i32LangTypeTooltip, m_strLangIdxTooltip);
    }

    /// <summary>
    /// The level required at a grade index (0 for grade 1).
    /// </summary>
    public short GetQuestLevel(int i32GradeIndex)
    {
        return m_kQuestCommon.i16RequireLevel[i32GradeIndex];
    }

    public int GetQuestNpcCharKind()
    {
        return m_kQuestCommon.i32QuestCharKind;
    }

    /// <summary>
    /// The NPC the quest is turned in to: the end value for the NPC and trigger end types, the
    /// giving NPC otherwise.
    /// </summary>
    public int GetQuestEndNpcCharKind()
    {
        if (m_kQuestCommon.i32EndType == (int)QUEST_CONST.E_QUEST_END_TYPE.QUEST_END_TYPE_NPC
            || m_kQuestCommon.i32EndType == (int)QUEST_CONST.E_QUEST_END_TYPE.QUEST_END_TYPE_TRIGGER)
        {
            return (int)m_kQuestCommon.i64EndTypeVal;
        }
        return m_kQuestCommon.i32QuestCharKind;
    }

    public string GetGiveQuestNpcName()
    {
        CHARKIND_INFO kInfo = NrTSingleton<NrCharKindInfoManager>.Instance.GetCHARKIND_INFO(m_kQuestCommon.i32QuestCharKind);
        if (kInfo == null)
        {
            return string.Empty;
        }
        return kInfo.GetName();
    }

    public bool CheckCondition(long i64Param, ref long i64ParamVal)
    {
        return CheckCondition(i64Param, ref i64ParamVal, 0);
    }

    public bool CheckCondition(long i64Param, ref long i64ParamVal, int i32Index)
    {
        CQuestCondition cCondition = m_kQuestCondition[i32Index];
        if (cCondition == null)
        {
            return false;
        }
        return cCondition.CheckCondition(i64Param, ref i64ParamVal);
    }

    public string GetConditionText(long i64ParamVal = 0)
    {
        return GetConditionText(i64ParamVal, 0);
    }

    public string GetConditionText(long i64ParamVal, int i32Index)
    {
        CQuestCondition cCondition = m_kQuestCondition[i32Index];
        if (cCondition == null)
        {
            return string.Empty;
        }
        return cCondition.GetConditionText(i64ParamVal);
    }

    public bool IsServerCheck(int i32Index)
    {
        CQuestCondition cCondition = m_kQuestCondition[i32Index];
        return cCondition == null || cCondition.IsServerCheck();
    }

    /// <summary>
    /// True when every condition slot with a code is met by the player's progress; a failed quest
    /// never is.
    /// </summary>
    public bool CheckQuestResult(USER_CURRENT_QUEST_INFO cUserCurrentQuestInfo)
    {
        if (cUserCurrentQuestInfo == null || cUserCurrentQuestInfo.bFailed != 0)
        {
            return false;
        }
        for (int i = 0; i < m_kQuestCondition.Length; i++)
        {
            QUEST_CONDITION kCondition = m_kQuestCommon.cQuestCondition[i];
            if (kCondition == null || kCondition.i32QuestCode <= 0)
            {
                continue;
            }
            if (!CheckCondition(kCondition.i64Param, ref cUserCurrentQuestInfo.i64ParamVal[i], i))
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// True when the quest may be accepted now, level aside (the quest state checks that next):
    /// it is not limited and each acceptance check holds (the item check: the player holds the
    /// count of the item).
    /// </summary>
    public bool PreCheckQuestAccept()
    {
        if (m_kQuestCommon.bIsLimit)
        {
            return false;
        }
        for (int i = 0; i < m_kQuestCommon.i32AcceptCheck.Length; i++)
        {
            if (m_kQuestCommon.i32AcceptCheck[i] == (int)QUEST_CONST.eAcceptCheck.eAcceptCheck_Item)
            {
                if (Common_Item.GetItemNum(m_kQuestCommon.i64AcceptCheckParam[i]) < m_kQuestCommon.i64AcceptCheckVal[i])
                {
                    return false;
                }
            }
        }
        return true;
    }

    /// <summary>
    /// Called when an auto path toward an unmet objective of this quest arrives: the arrival is
    /// reported as an auto-move objective (param 0, one move).
    /// </summary>
    public void AfterAutoPath()
    {
        NrTSingleton<NrQuestSystem>.Instance.IncreaseQuestParamVal((int)QUEST_CONST.eQUESTCODE.QUESTCODE_AUTOMOVE, 0, 1);
    }
}
