/*
 * Request pairing a general's 64-bit ID with a work index.
 */
namespace PROTOCOL
{
	public class GS_CHAR_FORGE_PIECE_CANCEL_REQ
	{
		public long GeneralID;
		public int workIndex;
	}
}
