namespace Protocol.Plugin.Define
{
	/// <summary>
	/// A troop of one soldier kind: the kind, where it is (0 waiting, 1 in treatment...) and how
	/// many.
	/// </summary>
	public class SOLDIER_INFO
	{
		public short Sol_Kind;
		public byte PosType;
		public int Sol_Cnt;
	}
}
