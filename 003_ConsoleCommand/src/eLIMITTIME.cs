/// <summary>
/// The time limits a player's territory keeps (its index in NrMyCharInfo's plunder limit times):
/// the protection the system gives. MAX is their count.
/// </summary>
public enum eLIMITTIME : byte
{
	SYSTEM_PROTECT = 0,
	MAX = 1,
}
