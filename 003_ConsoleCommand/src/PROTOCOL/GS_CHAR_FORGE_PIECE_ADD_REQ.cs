/*
 * Request carrying only a work index, workIndex, as an int.
 */
namespace PROTOCOL
{
	public class GS_CHAR_FORGE_PIECE_ADD_REQ
	{
		public int workIndex;
	}
}
