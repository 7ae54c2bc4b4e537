/*
 * Answer whose only field is the int result m_nResult.
 */
namespace PROTOCOL
{
	public class GS_GENERAL_GOTO_ACK
	{
		public int m_nResult;
	}
}
