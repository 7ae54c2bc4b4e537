/// <summary>
/// Marks this trigger condition met when the quest-talk-complete event reports the configured
/// dialog, order and quest. IsVerify is attached in RegisterEvent and detached in CleanEvent.
/// </summary>
public class EventCondition_QuestTalk_Complete : EventTriggerItem_EventCondition
{
    /// <summary>
    /// Unlike m_QuestUnique, these two fields start at null and 0, which IsVaildValue treats as
    /// unset.
    /// </summary>
    public string m_DialogUnique;
    public int m_OrderUnique;
    public string m_QuestUnique = string.Empty;

    public override void RegisterEvent()
    {
        NrTSingleton<EventConditionHandler>.Instance.QuestTalkComplete.QuestTalkComplete += IsVerify;
    }

    public override void CleanEvent()
    {
        NrTSingleton<EventConditionHandler>.Instance.QuestTalkComplete.QuestTalkComplete -= IsVerify;
    }

    public override bool IsVaildValue()
    {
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
        EventArgs_QuestTalkComplete EventArgs = e as EventArgs_QuestTalkComplete;

        if (null == EventArgs)
        {
            return;
        }

        // The condition matches only when dialog, order and quest are all equal, e.g. configured
        // ("D", 1, "Q") against an event with ("D", 1, "Q"). Any other event leaves Verify
        // unchanged.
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
                " 완료 가능 퀘스트 " + m_DialogUnique +
                " 대화창 " + m_OrderUnique +
                " 번째 대화 후 이벤트를 실행합니다.";
    }
}
