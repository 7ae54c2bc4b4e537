/// <summary>
/// An operator between state conditions (AND, OR, brackets). The trigger sets lItem and rItem to
/// the operands before it asks Verify.
/// </summary>
public abstract class EventTriggerItem_StateConditionOperation : EventTriggerItem_StateCondition
{
	public EventTriggerItem_StateCondition lItem = null;
	public EventTriggerItem_StateCondition rItem = null;
}
