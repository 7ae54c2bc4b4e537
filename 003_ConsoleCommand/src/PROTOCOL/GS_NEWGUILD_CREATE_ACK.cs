namespace PROTOCOL
{
	public class GS_NEWGUILD_CREATE_ACK
	{
		// NewGuildDefine.eNEWGUILD_RESULT
		public int i32Result;
	}
}
