/// <summary>
/// A step of a stage that runs a screen of its own (the avatar select stage's select and make
/// steps): the stage starts the step it moves to and runs the current step's frame.
/// </summary>
public abstract class NrSubStage
{
	public abstract void Start();

	public abstract void Update();
}
