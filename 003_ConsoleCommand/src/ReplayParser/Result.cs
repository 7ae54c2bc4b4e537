namespace ReplayParser
{
	/// <summary>
	/// The end of the battle: Win 1 when the attacker won.
	/// </summary>
	public class Result : MSG
	{
		public int Win;

		public override void Action(RePlaymode_Battle_Dlg a_kDlg)
		{
			a_kDlg.SetResult(this);
		}

		public override void Action(BattleChat_Dlg a_kDlg)
		{
			a_kDlg.SetResult(this);
		}
	}
}
