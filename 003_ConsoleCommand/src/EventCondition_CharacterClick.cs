/// <summary>
/// Marks this trigger condition met when the shared character-click event carries the configured
/// NPC kind. RegisterEvent hooks IsVerify onto that event and CleanEvent unhooks it. Calls must be
/// paired: registering twice adds two delegates, and each CleanEvent removes only one.
/// </summary>
public class EventCondition_CharacterClick : EventTriggerItem_EventCondition
{
    public string NPCKind = null;

    public override void RegisterEvent()
    {
        NrTSingleton<EventConditionHandler>.Instance.CharacterClick.CharacterClick += IsVerify;
    }

    public override void CleanEvent()
    {
        NrTSingleton<EventConditionHandler>.Instance.CharacterClick.CharacterClick -= IsVerify;
    }

    public override bool IsVaildValue()
    {
        if (string.IsNullOrEmpty(NPCKind))
        {
            return false;
        }
        return true;
    }

    public override void IsVerify(object sender, System.EventArgs e)
    {
        EventArgs_CharacterClick EventArgs = e as EventArgs_CharacterClick;
        
        if (null == EventArgs)
        {
            return;
        }

        // This is a value comparison. Verify is only ever set to true here and is never cleared.
        if (NPCKind == EventArgs.m_NPCKind)
        {
            Verify = true;
        }
    }

    public override string GetComment()
    {
        return NPCKind + " 캐릭터를 클릭 했을 때";
    }
}
