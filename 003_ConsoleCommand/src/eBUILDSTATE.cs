/// <summary>
/// Building.BuildingStatus of a forge whose work waits to be collected while its build timer
/// runs: the only state whose working general the forge cell shows then. A value of its own, apart
/// from the work statuses 1-3 (eBUILDSTATUS).
/// </summary>
public enum eBUILDSTATE
{
	COLLECT_WAIT = 5,
}
