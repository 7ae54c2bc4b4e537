namespace PROTOCOL
{
	/// <summary>
	/// The steps of the second growth event the avatar took (GrowthEvent2Manager), sent when it
	/// enters and when a step is taken, as GS_GROWTHEVENT_DATA_NFY sends the first's.
	/// </summary>
	public class GS_GROWTHEVENT2_DATA_NFY
	{
		public int[] checkEndIDX = new int[50];
		public int checkEndIDXCount;
	}
}
