/// <summary>
/// The user character's definitions: the territories a camp occupation gives, by territory id.
/// </summary>
public class NkUserCharInfo
{
	public enum CAMP_OCCUPY_RESULT
	{
		NONE = 0,
		ONE_KINGDOM_BARRACK_TERRITORY = 1,
		ONE_KINGDOM_CASTLE = 2,
	}
}
