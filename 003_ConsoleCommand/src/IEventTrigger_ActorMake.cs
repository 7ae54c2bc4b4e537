/// <summary>
/// A step that makes actors for a mini direction.
/// </summary>
public interface IEventTrigger_ActorMake
{
	void SetMakeActorCode(string ActorCode);
	string[] GetMakeActorName();
	void MakeActor(string ActorName, float x, float y, float Angle, bool Hide);
}
