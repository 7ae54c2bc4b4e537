namespace Protocol.Plugin.Define
{
	/// <summary>
	/// A general as a list shows it: kind, level, soldiers (healthy of the most) and combat power.
	/// </summary>
	public class GENERAL_SIMPLE_INFO
	{
		public int CharKind;
		public short Level;
		public int SolMAX;
		public int Sol_Good;
		public long CombatPower;
	}
}
