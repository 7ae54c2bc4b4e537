namespace Protocol.Plugin.Define
{
	/// <summary>
	/// One of the player's troops as the defence window (DLG_Basecamp) takes it; no caller reads a field of it yet.
	/// </summary>
	public class TERRITORY_MYMILITARYINFO
	{
	}
}
