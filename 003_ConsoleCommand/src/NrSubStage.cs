/// <summary>
<<<<<<< HEAD
/// One part of a stage that runs its own flow inside it (the avatar stage's select and create
/// parts): the stage starts a sub-stage when it moves to it and updates the current one every
/// frame.
=======
/// A step of a stage that runs a screen of its own (the avatar select stage's select and make
/// steps): the stage starts the step it moves to and runs the current step's frame.
>>>>>>> area/world
/// </summary>
public abstract class NrSubStage
{
	public abstract void Start();

	public abstract void Update();
}
