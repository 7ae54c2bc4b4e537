namespace Protocol.Plugin.Define
{
	/// <summary>
	/// A general a scenario battle is entered with: its kind, state and type.
	/// </summary>
	public class SCENARIO_GENERAL_INFO
	{
		public int i32Char_kind;
		public byte i8Status;
		public byte i8Type;
	}
}
