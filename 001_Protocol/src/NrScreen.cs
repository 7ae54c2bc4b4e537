/// <summary>
/// Static helpers giving GUICamera's screen size, a percentage of its width or height (50 gives
/// half), and the centre coordinates.
/// </summary>
public class NrScreen
{
	public static float height
	{
		get
		{
			return GUICamera.height;
		}
	}

	public static float width
	{
		get
		{
			return GUICamera.width;
		}
	}

	public static float GetPerWindth(float Percent)
	{
		return width * (Percent / 100);
	}

	public static float GetPerHeight(float Percent)
	{
		return height * (Percent / 100);
	}

	public static float GetCenterPosX()
	{
		return width / 2;
	}

	public static float GetCenterPosY()
	{
		return height / 2;
	}
}
