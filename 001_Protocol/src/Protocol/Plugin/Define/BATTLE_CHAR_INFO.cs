namespace Protocol.Plugin.Define
{
	/// <summary>
	/// A character as a battle places it, laid out like BATTLE_GENERAL_INFO: who it is (unique,
	/// battle unit id, side, kind; bit 0 of CharType marks the local player), its state, the
	/// position grid it stands in (start place, grid, cell, turn) and where, its name and looks.
	/// </summary>
	public class BATTLE_CHAR_INFO
	{
		public short CharUnique;
		public short BUID;
		public byte Ally;
		public int CharKind;
		public byte CharType;
		public short Level;
		public int HP;
		public int HP_Max;
		public int BattleCharATB;
		public long SolID;
		public short nStartPosIndex;
		public int nGridID;
		public short nGridPos;
		public float nGridRotate;
		public POS3D CharPos = new POS3D();
		public POS3D GridStartPos = new POS3D();
		public char[] CharName = new char[21];
		public NrCharPartInfo kPartInfo = new NrCharPartInfo();
	}
}
