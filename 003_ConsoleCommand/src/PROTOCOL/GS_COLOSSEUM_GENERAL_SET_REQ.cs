/*
 * Request carrying a fixed array of five 64-bit general IDs.
 */
namespace PROTOCOL
{
	public class GS_COLOSSEUM_GENERAL_SET_REQ
	{
		public long[] i64GeneralID = new long[5];
	}
}
