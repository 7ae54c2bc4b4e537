/// <summary>
/// A state the game must be in for its trigger to start; asked every frame while the trigger
/// waits.
/// </summary>
public abstract class EventTriggerItem_StateCondition : EventTriggerItem
{
	public abstract bool Verify();
}
