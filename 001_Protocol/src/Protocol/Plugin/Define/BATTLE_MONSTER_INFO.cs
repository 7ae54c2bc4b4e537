namespace Protocol.Plugin.Define
{
	/// <summary>
	/// A monster as a battle places it, laid out like BATTLE_GENERAL_INFO: who it is (unique,
	/// battle unit id, side, kind), its level, the cell it starts on, its troops (Sol_Good, its
	/// hit points) and the way it faces.
	/// </summary>
	public class BATTLE_MONSTER_INFO
	{
		public short CharUnique;
		public short BFMON_ID;
		public byte Ally;
		public int i32CHARKIND;
		public short Level;
		public short Pos_x;
		public short Pos_y;
		public int Sol_Good;
		public short LookAngle;
	}
}
