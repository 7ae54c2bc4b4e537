/// <summary>
/// A step that places or moves a named actor of a mini direction.
/// </summary>
public interface IEventTrigger_ActorAction
{
	void SetActorName(string ActorName);
	void SetPosition(float x, float y, float Angle);
	void GetPosition(ref float x, ref float y, ref float Angle);
	void MovePosition(float x, float y, float Angle, float time);
}
