/// <summary>
/// Marks this trigger condition met when the shared character-talk event carries the configured NPC
/// kind. IsVerify is hooked by RegisterEvent and removed by CleanEvent.
/// </summary>
public class EventCondition_CharacterTalk : EventTriggerItem_EventCondition
{
    public string NPCKind = null;

    public override void RegisterEvent()
    {
        NrTSingleton<EventConditionHandler>.Instance.CharacterTalk.CharacterTalk += IsVerify;
    }

    public override void CleanEvent()
    {
        NrTSingleton<EventConditionHandler>.Instance.CharacterTalk.CharacterTalk -= IsVerify;
    }

    public override bool IsVaildValue()
    {
        // A null NPCKind (the default) or an empty one marks the condition invalid.
        if (string.IsNullOrEmpty(NPCKind))
        {
            return false;
        }
        return true;
    }

    public override void IsVerify(object sender, System.EventArgs e)
    {
        EventArgs_CharacterTalk EventArgs = e as EventArgs_CharacterTalk;

        if (null == EventArgs)
        {
            return;
        }

        // A non-matching event leaves Verify unchanged rather than clearing it.
        if (NPCKind == EventArgs.m_NPCKind)
        {
            Verify = true;
        }
    }

    public override string GetComment()
    {
        return NPCKind + " 캐릭터와 대화를 할 때";
    }
}
