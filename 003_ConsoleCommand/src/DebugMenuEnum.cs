/// <summary>
/// The debug menu's log switches, as debug levels for NrDebugInspector.IsAuthLevel. The network
/// log is the packet log's level, 31, the one the packet handlers check literally.
/// </summary>
public enum DebugMenuEnum : ushort
{
	E_DebugMenuEnum_Network_Log = 31,
}
