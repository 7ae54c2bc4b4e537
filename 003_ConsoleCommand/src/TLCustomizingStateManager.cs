/// <summary>
/// The state of the character name check while a character is made or renamed: whether the
/// server has answered the last check, and whether that answer let the name be used.
/// </summary>
public class TLCustomizingStateManager
{
	private static TLCustomizingStateManager s_Instance = null;

	public static TLCustomizingStateManager Instance
	{
		get
		{
			if (s_Instance == null)
				s_Instance = new TLCustomizingStateManager();
			return s_Instance;
		}
	}

	public bool HasNameCheck = false;

	/// <summary>
	/// True while the checked name may be used.
	/// </summary>
	public bool isCharNameOverlapMessage = false;
}
