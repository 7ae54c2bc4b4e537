/// <summary>
/// GUI.depth of the things drawn in OnGUI: the lower, the nearer the viewer.
/// </summary>
public static class GUI_DEPTH
{
	/// <summary>
	/// The world cursor, over every other OnGUI drawing.
	/// </summary>
	public const int COUSER = -100;
}
