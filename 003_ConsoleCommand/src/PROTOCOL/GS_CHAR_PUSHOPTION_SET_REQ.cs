/*
 * Request carrying a fixed array of 14 shorts, pushOption, all zero when built.
 */
namespace PROTOCOL
{
	public class GS_CHAR_PUSHOPTION_SET_REQ
	{
		public short[] pushOption = new short[14];
	}
}
