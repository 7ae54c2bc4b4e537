namespace Protocol.Plugin.Define
{
	/// <summary>
	/// A building of the player's territory: its id and kind (Building_Unique), the cell it stands
	/// on, its level and state, the times of its work (build end, last collect; remaining seconds
	/// as the server sends them), the generals assigned to it and working in it, what it makes and
	/// how many, and a running acceleration (its span and rate).
	/// </summary>
	public class Building
	{
		public long BuildingID;
		public int Building_Unique;
		public int Cellpos;
		public byte Level;
		public byte BuildingStatus;
		public long BuildingTime;
		public long LastCollectTime;
		public long LastCollectTime_Sec;
		public long AssignGeneralID;
		public long AssignTime;
		public long WorkGeneralID;
		public long Make_Unique;
		public int Make_Num;
		public long StartAccelTime;
		public long EndAccelTime;
		public int AccelRate;
	}
}
