/*
 * Notice with a 50-slot index array, its count and an open flag.
 */
namespace PROTOCOL
{
	public class GS_GROWTHEVENT_DATA_NFY
	{
		public int[] checkEndIDX = new int[50];
		public int checkEndIDXCount;
		public byte isOpen;
	}
}
