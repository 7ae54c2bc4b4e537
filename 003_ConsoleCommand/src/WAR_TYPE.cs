/// <summary>
/// March kinds of the tutorial's own armies (DummyMonster, the dummy resource collect,
/// Tutorial_Troop_Dlg), given as unit types to Plugin_Common.get_war_type and read back as war
/// types; each a value of its own past those of eUNIT_TYPE and eWAR_TYPE.
/// </summary>
public static class WAR_TYPE
{
	/// <summary>A hunt on a world monster.</summary>
	public const int WORLDMONSTER = 20;
	/// <summary>Gathering on a resource field.</summary>
	public const int WAR_RESOURCE_DEFEND = 21;
	/// <summary>Holding out against an attack.</summary>
	public const int RESIST = 22;
}
