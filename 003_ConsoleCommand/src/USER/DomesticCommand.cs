namespace USER
{
	/// <summary>
	/// The one-shot flags of a building command in the territory, which DomesticMainInput takes
	/// each frame: a building made ready on a cell (it then gets its start time), a building torn
	/// down, and the command done (the flags all go back to their start).
	/// </summary>
	public class DomesticCommand
	{
		public bool CreateReady;
		public bool DestroyBuild;
		public bool DestroyReady;
		public byte i8BuildCellPos;

		private static DomesticCommand s_kInstance;

		public static DomesticCommand GetInstance()
		{
			if (s_kInstance == null)
				s_kInstance = new DomesticCommand();
			return s_kInstance;
		}

		public void init()
		{
			CreateReady = false;
			DestroyBuild = false;
			DestroyReady = false;
			i8BuildCellPos = 0;
		}
	}
}
