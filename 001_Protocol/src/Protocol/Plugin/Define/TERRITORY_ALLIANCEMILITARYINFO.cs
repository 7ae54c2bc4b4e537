namespace Protocol.Plugin.Define
{
	/// <summary>
	/// An allied troop as the defence window (DLG_Basecamp) takes it; no caller reads a field of it yet.
	/// </summary>
	public class TERRITORY_ALLIANCEMILITARYINFO
	{
	}
}
