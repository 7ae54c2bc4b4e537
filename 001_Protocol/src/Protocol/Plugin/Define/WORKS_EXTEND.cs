namespace Protocol.Plugin.Define
{
	/// <summary>
	/// A work under way in a territory as the work history keeps it: the territory and building
	/// cell, the general doing it, the kind of work (eCOMMAND_TYPE), what it works on and how
	/// many, when it ends and the time it has left.
	/// </summary>
	public class WORKS_EXTEND
	{
		public long TID;
		public int BuildCellPos;
		public int GID;
		public byte CommandType;
		public int ObjIdx;
		public int ObjCnt;
		public long CompleteTime;
		public long LeftTime;
	}
}
