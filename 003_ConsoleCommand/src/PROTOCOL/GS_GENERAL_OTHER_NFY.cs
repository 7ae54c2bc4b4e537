/*
 * Notice carrying only a short character unique value.
 */
namespace PROTOCOL
{
	public class GS_GENERAL_OTHER_NFY
	{
		public short i16CharUnique;
	}
}
