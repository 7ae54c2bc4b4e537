namespace Protocol.Plugin.Define
{
	/// <summary>
	/// A general sent to support work in a territory: the territory, the building cell and the
	/// building kind, the general's kind, the kind of work (eCOMMAND_TYPE) and when it ends.
	/// </summary>
	public class WORKS_SUPPORT
	{
		public long TerritoryID;
		public int BuildCellPos;
		public long ObjectUnique;
		public int GenCharKind;
		public int CommandType;
		public long CompleteTime;
	}
}
