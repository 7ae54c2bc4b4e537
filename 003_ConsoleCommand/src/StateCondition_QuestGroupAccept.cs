/// <summary>
/// Passes when EventTriggerGameHelper.IsQuestState reports QUESTSTATE_ONGOING for the quest unique
/// that Verify passes in. IsVaildValue accepts the condition when either the chapter or the page is
/// nonzero.
/// </summary>
public class StateCondition_QuestGroupAccept : EventTriggerItem_StateCondition
{
    public short        m_QuestChapter = 0;
    public short        m_QuestPage = 0;

    public StateCondition_QuestGroupAccept()
    {
    }

    public override bool IsVaildValue()
    {
        if (0 == m_QuestChapter && 0 == m_QuestPage)
        {
            return false;
        }


        return true;
    }

    public override bool Verify()
    {
        string strQusetUnqiue = string.Empty;

        if (EventTriggerGameHelper.IsQuestState(strQusetUnqiue, QUEST_CONST.eQUESTSTATE.QUESTSTATE_ONGOING))
            return true;

        return false;
    }

    public override string GetComment()
    {
        return "";
    }
}
