/// <summary>
/// The avatar select stage's state under the mouse: the inner objects of the scene (named by
/// E_CONTROL_GAMEOBJECT) that a stage shows, hides or animates through ISubStageNeedSelect.
/// </summary>
public class CMouseOverState
{
	/// <summary>
	/// The inner objects a request names; the stages that use them add them here.
	/// </summary>
	public enum E_CONTROL_GAMEOBJECT
	{
	}
}
