/// <summary>
/// One part of a stage that runs its own flow inside it (the avatar stage's select and create
/// parts): the stage starts a sub-stage when it moves to it and updates the current one every
/// frame.
/// </summary>
public abstract class NrSubStage
{
	public abstract void Start();

	public abstract void Update();
}
