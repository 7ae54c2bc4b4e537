/// <summary>
/// Where a warp leads: a dungeon (castle) and a section in it.
/// </summary>
public class WarpPosition
{
	public short CastleID;
	public byte SectionID;

	public WarpPosition(short a_nCastleID, byte a_nSectionID)
	{
		CastleID = a_nCastleID;
		SectionID = a_nSectionID;
	}
}
