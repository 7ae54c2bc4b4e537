/*
 * Request pairing a support type byte with a 64-bit building ID.
 */
namespace PROTOCOL.GAME
{
	public class GS_NEWGUILD_SUPPORTREQ_SET_REQ
	{
		public byte bySupportType;
		public long i64BuildingID;
	}
}
