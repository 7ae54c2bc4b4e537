/// <summary>
/// Opening-parenthesis marker for grouping. Its Verify always returns true and performs no check.
/// </summary>
public class StateCondition_BracketOpen : EventTriggerItem_StateConditionOperation
{
    public override string GetComment()
    {
        return "(";
    }

    public override bool Verify()
    {
        return true;
    }
}
