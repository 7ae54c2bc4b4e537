using System;

/// <summary>
/// The behaviour of one quest objective. A quest builds one per condition slot from the
/// condition's code: the QUESTCODE_ class named after the code (QUEST_CONST.eQUESTCODE) when there
/// is one, this base otherwise. The base counts what the server reports: the objective is met once
/// the reported count reaches the count asked for.
/// </summary>
public class CQuestCondition
{
    private QUEST_CONDITION m_kCondition = new QUEST_CONDITION();

    public CQuestCondition() {}

    public static CQuestCondition Create(QUEST_CONDITION kCondition, Protocol.QUEST_COMMON cQuestCommon)
    {
        CQuestCondition cCondition = null;
        string strName = ((QUEST_CONST.eQUESTCODE)kCondition.i32QuestCode).ToString();
        Type type = typeof(CQuestCondition).Assembly.GetType(strName);
        if (type != null && type.IsSubclassOf(typeof(CQuestCondition)))
        {
            cCondition = (CQuestCondition)Activator.CreateInstance(type);
        }
        else
        {
            cCondition = new CQuestCondition();
        }
        cCondition.m_kCondition = kCondition;
        cCondition.SetExData(cQuestCommon);
        return cCondition;
    }

    public int GetQuestCode()
    {
        return m_kCondition.i32QuestCode;
    }

    /// <summary>
    /// The target the objective names (a char kind, an item unique, a building group...).
    /// </summary>
    public long GetParam()
    {
        return m_kCondition.i64Param;
    }

    /// <summary>
    /// The count the objective asks for.
    /// </summary>
    public long GetParamVal()
    {
        return m_kCondition.i64ParamVal;
    }

    /// <summary>
    /// Reads what the objective needs from the whole quest (the QUESTCODE_ classes that take a
    /// flag from another slot).
    /// </summary>
    public virtual void SetExData(Protocol.QUEST_COMMON cQuestCommon)
    {
    }

    public virtual bool CheckCondition(long i64Param, ref long i64ParamVal)
    {
        return i64Param == GetParam() && i64ParamVal >= GetParamVal();
    }

    /// <summary>
    /// The objective's text from the Quest_Code group under its code, count1 the progress and
    /// count2 the count asked for.
    /// </summary>
    public virtual string GetConditionText(long i64ParamVal)
    {
        string strText = NrTSingleton<TableText>.Instance.GetText("Quest_Code", GetQuestCode().ToString());
        string strResult = string.Empty;
        NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strResult, strText
                                                        , "count1", i64ParamVal.ToString()
                                                        , "count2", GetParamVal().ToString());
        return strResult;
    }

    /// <summary>
    /// True when the server counts the objective; false when the client reports it
    /// (NrQuestSystem.IncreaseQuestParamVal).
    /// </summary>
    public virtual bool IsServerCheck()
    {
        return true;
    }
}
