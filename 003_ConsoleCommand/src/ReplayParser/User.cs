namespace ReplayParser
{
	/// <summary>
	/// A side's user: CID, side (Attacker, Defender, Monster), leading general and its stats.
	/// </summary>
	public class User : MSG
	{
		public long CID;
		public string Type = string.Empty;
		public long GenID;
		public int GenKind;
		public int Cmd;
		public int Str;
		public int Int;
		public int PassiveLevel;
		public string Name = string.Empty;

		public override void Init(RePlaymode_Battle_Dlg a_kDlg)
		{
			a_kDlg.SetUserInfo(this);
		}
	}
}
