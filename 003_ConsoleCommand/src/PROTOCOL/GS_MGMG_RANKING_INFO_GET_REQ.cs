/*
 * Request carrying only the seller kind, as a short.
 */
namespace PROTOCOL
{
	public class GS_MGMG_RANKING_INFO_GET_REQ
	{
		public short sellerKind;
	}
}
