namespace NewResource
{
	/// <summary>
	/// An icon window and the main window it stands for (IconUIManager's list); two records of
	/// the same pair are equal, so a pair is listed once.
	/// </summary>
	public class IconData
	{
		public readonly G_ID ICONWINID;
		public readonly G_ID MAINWINID;

		public IconData(G_ID iconWinID, G_ID mainWinID)
		{
			ICONWINID = iconWinID;
			MAINWINID = mainWinID;
		}

		public override bool Equals(object obj)
		{
			IconData other = obj as IconData;
			return other != null && other.ICONWINID == ICONWINID && other.MAINWINID == MAINWINID;
		}

		public override int GetHashCode()
		{
			return ((int)ICONWINID * 397) ^ (int)MAINWINID;
		}
	}
}
