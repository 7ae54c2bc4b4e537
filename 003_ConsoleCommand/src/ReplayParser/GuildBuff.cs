namespace ReplayParser
{
	/// <summary>
	/// One value of a user's guild buffs.
	/// </summary>
	public class GuildBuff : MSG
	{
		public long CID;
		public float value;

		public override void Init(RePlaymode_Battle_Dlg a_kDlg)
		{
			a_kDlg.SetGuildBuff(this);
		}
	}
}
