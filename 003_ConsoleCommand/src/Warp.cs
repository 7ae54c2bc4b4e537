using PROTOCOL;
using PROTOCOL.GAME;
using PROTOCOL.GAME.ID;
using Protocol.Plugin.Define;

/// <summary>
/// Asks the server to move the own character to another map section (GS_WARP_REQ): through a
/// portal, by a warp of a kind (eWARP_TYPE in Mode), or straight to a place of a section. A map
/// index sum is dungeon * 100 + section. The own character's follow target goes with each request.
/// </summary>
public class Warp : NrTSingleton<Warp>
{
	private Warp()
	{
	}

	/// <summary>
	/// Whether a portal on the world map should carry the own character's automatic walk on to its
	/// destination (a warp of the auto-move kind) instead of to the portal's own end.
	/// </summary>
	public bool is_type_warp_need(bool a_bWorldMap)
	{
		NrAutoPath kAutoPath = NrTSingleton<NrAutoPath>.Instance;
		return a_bWorldMap && kAutoPath.IsAutoMoving() && kAutoPath.MapPathCount() > 0;
	}

	/// <summary>
	/// Warp through the portal a_nWarpID to the section.
	/// </summary>
	public bool WARP_REQ(WarpPosition a_kDest, int a_nWarpID)
	{
		return Send(0, a_kDest.CastleID, a_kDest.SectionID, a_nWarpID, 0, 0);
	}

	/// <summary>
	/// Warp of a kind through the portal a_nWarpID to the section.
	/// </summary>
	public bool TYPE_WARP_REQ(eWARP_TYPE a_eType, WarpPosition a_kDest, int a_nWarpID)
	{
		return Send((byte)a_eType, a_kDest.CastleID, a_kDest.SectionID, a_nWarpID, 0, 0);
	}

	/// <summary>
	/// Warp of a kind straight to (x, y) of the section a_nMapIndexSum (dungeon * 100 + section).
	/// False when the warp is refused: no such section, or the own character may not warp.
	/// </summary>
	public bool direct_warp_to_dungeon(eWARP_TYPE a_eType, int a_nMapIndexSum, int a_nX, int a_nY)
	{
		short nCastleID = (short)(a_nMapIndexSum / 100);
		byte nSectionID = (byte)(a_nMapIndexSum % 100);
		if (nCastleID <= 0)
			return false;
		return Send((byte)a_eType, nCastleID, nSectionID, 0, (short)a_nX, (short)a_nY);
	}

	private bool Send(byte a_nMode, short a_nCastleID, byte a_nSectionID, int a_nWarpID, short a_nX, short a_nZ)
	{
		NrCharacterManager kCharManager = NrTSingleton<NrCharacterManager>.Instance;
		NrCharBase kMyChar = kCharManager.GetChar(NrCharKindInfo.USER);
		if (kMyChar == null || kMyChar.IsCharStateAtb(NrCharState.AttrbuteState.WARP_FAIL))
			return false;

		GS_WARP_REQ kPacket = new GS_WARP_REQ();
		kPacket.Mode = a_nMode;
		kPacket.m_shCastleID = a_nCastleID;
		kPacket.m_bySectionID = a_nSectionID;
		kPacket.m_i32WarpSectionID = a_nWarpID;
		kPacket.m_PosX = a_nX;
		kPacket.m_PosZ = a_nZ;
		kPacket._cid_following = kCharManager.MyCharInfo.m_nFollowCharCID;
		return SendPacket.GetInstance().SendObject(ePACKET_ID.GS_WARP_REQ, kPacket);
	}
}
