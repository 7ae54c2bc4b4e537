namespace Protocol.Plugin.Define
{
	/// <summary>
	/// A troop of the player's territory as GS_MYTERRITORY_MILITARYINFO_ACK lists it; no caller reads a field of it yet.
	/// </summary>
	public class TERRITORY_MILITARYINFO
	{
	}
}
