/*
 * Request giving a magic kind, a button index and a button byte.
 */
namespace PROTOCOL
{
	public class GS_NEWGUILD_SKILL_SET_REQ
	{
		public byte byBtnValue;
		public int i32ButtonIndex;
		public int i32MagicKind;
	}
}
