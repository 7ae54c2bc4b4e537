namespace Protocol.Plugin.Define
{
	/// <summary>
	/// A troop in a plunder: its owner, its number, the owner's name, the leading general's kind
	/// and how many generals (their PLUNDER_GENERAL_SIMPLEINFO records follow in the packet).
	/// </summary>
	public class TERRITORY_PLUNDER_MILITARYINFO
	{
		public long CID;
		public byte MilitaryUniq;
		public char[] UserName = new char[21];
		public int MilitaryLeaderKind;
		public int GeneralCount;
	}
}
