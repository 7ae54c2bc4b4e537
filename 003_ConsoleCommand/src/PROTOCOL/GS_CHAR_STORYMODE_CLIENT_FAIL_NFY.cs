/*
 * Notice with no fields; its arrival alone carries the meaning.
 */
namespace PROTOCOL
{
	public class GS_CHAR_STORYMODE_CLIENT_FAIL_NFY
	{
	}
}
