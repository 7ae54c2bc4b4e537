/// <summary>
/// Marks this trigger condition met when the quest-talk-active event carries the configured dialog,
/// order and quest. RegisterEvent subscribes IsVerify on the shared EventConditionHandler instance
/// and CleanEvent unsubscribes it.
/// </summary>
public class EventCondition_QuestTalk_Active : EventTriggerItem_EventCondition
{
    public string m_DialogUnique = string.Empty;
    public int m_OrderUnique = 0;
    public string m_QuestUnique = string.Empty;

    public override void RegisterEvent()
    {
        NrTSingleton<EventConditionHandler>.Instance.QuestTalkActive.QuestTalkActive += IsVerify;
    }

    public override void CleanEvent()
    {
        NrTSingleton<EventConditionHandler>.Instance.QuestTalkActive.QuestTalkActive -= IsVerify;
    }

    public override bool IsVaildValue()
    {
        // The condition is invalid unless both strings are non-empty and the order is non-zero.
        // Negative orders pass this check.
        if (string.IsNullOrEmpty(m_DialogUnique) ||
            0 == m_OrderUnique ||
            string.IsNullOrEmpty(m_QuestUnique))
        {
            return false;
        }
        return true;
    }

    public override void IsVerify(object sender, System.EventArgs e)
    {
        EventArgs_QuestTalkActive EventArgs = e as EventArgs_QuestTalkActive;

        if (null == EventArgs)
        {
            return;
        }

        // The nested checks amount to an AND of three equalities. Any mismatch returns without
        // touching Verify, so a true set by an earlier matching event persists.
        if (m_DialogUnique == EventArgs.m_DialogUnique)
        {
            if (m_OrderUnique == EventArgs.m_OrderUnique)
            {
                if (m_QuestUnique == EventArgs.m_QuestUnique)
                {
                    Verify = true;
                }
            }
        }
    }

    public override string GetComment()
    {
        return "퀘스트 번호: " + m_QuestUnique +
                " 진행가능 퀘스트 " + m_DialogUnique +
                " 대화창 " + m_OrderUnique +
                " 번째 대화 중 이벤트를 실행합니다.";
    }
}
