/// <summary>
/// Places on the UI's screen given as parts of it.
/// </summary>
public static class ScreenUtil
{
	/// <summary>
	/// The x that is the given percent of the UI screen's width.
	/// </summary>
	public static float GUIScreenToPercentX(float fPercent)
	{
		return GUICamera.width * fPercent / 100f;
	}

	/// <summary>
	/// The y that is the given percent of the UI screen's height.
	/// </summary>
	public static float GUIScreenToPercentY(float fPercent)
	{
		return GUICamera.height * fPercent / 100f;
	}
}
