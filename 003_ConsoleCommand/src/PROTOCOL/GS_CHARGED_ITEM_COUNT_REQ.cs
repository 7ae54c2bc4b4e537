/*
 * Field-less request; the type alone identifies what is asked.
 */
namespace PROTOCOL
{
	public class GS_CHARGED_ITEM_COUNT_REQ
	{
	}
}
