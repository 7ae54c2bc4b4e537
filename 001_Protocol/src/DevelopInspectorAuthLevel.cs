/// <summary>
/// The debug levels of the developer's logs (NrDebugInspector.IsAuthLevel). The item packet log
/// shares the level of the other packet logs, 31.
/// </summary>
public enum DevelopInspectorAuthLevel : ushort
{
	SHOW_ITEM_PACKET = 31,
}
