/// <summary>
/// What a building's guild-support request button carries: the territory main dialog puts it in
/// the button's data when it shows the button, and sends it in the support request on a click.
/// </summary>
public struct stSupportReqInfo
{
	public long i64BuildingID;
	public byte bySupportType;
}
