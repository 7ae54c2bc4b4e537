/// <summary>
/// An event's gift to the player: how it is given and whether its notice is still to be shown.
/// </summary>
public class EventGiveInfo
{
	public byte m_ui8GiveType;
	public bool m_bShow;
}
