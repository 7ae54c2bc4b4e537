/*
 * Answer carrying only an int result code, m_nResult.
 */
namespace PROTOCOL
{
	public class GS_GENERAL_BATTLEPOS_ACK
	{
		public int m_nResult;
	}
}
