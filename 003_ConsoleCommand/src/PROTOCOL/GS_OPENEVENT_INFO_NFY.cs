namespace PROTOCOL
{
	/// <summary>
	/// The avatar's opening gift (OpenEventManager), sent when it enters and when the gift is taken:
	/// the seconds until its box opens (0: open now) and the items in it, five slots (0: empty).
	/// </summary>
	public class GS_OPENEVENT_INFO_NFY
	{
		public long i64LeftSecond;
		public long[] i64ItemUnique = new long[5];
		public int[] i32ItemNum = new int[5];
	}
}
