/// <summary>
/// What every behaviour of an event trigger is: an item with a kind, by which the trigger lists
/// group them.
/// </summary>
public abstract class Behavior : EventTriggerItem
{
	public enum _BEHAVIORTYPE
	{
		CAMERA,
		OBJECT,
		DRAMA,
		SOUND,
		ETC,
	}

	public abstract _BEHAVIORTYPE GetBehaviorType();
}
