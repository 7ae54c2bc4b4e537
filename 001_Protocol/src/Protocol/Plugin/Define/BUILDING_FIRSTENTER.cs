namespace Protocol.Plugin.Define
{
	/// <summary>
	/// A building the user has entered once already (by its kind, Building_Unique): its first
	/// visit's guide is not shown again.
	/// </summary>
	public class BUILDING_FIRSTENTER
	{
		public int buildingUnique;
	}
}
