namespace ReplayParser
{
	/// <summary>
	/// A new turn begins (Count from 1).
	/// </summary>
	public class Turn : MSG
	{
		public int Count;

		public override void Init(RePlaymode_Battle_Dlg a_kDlg)
		{
			a_kDlg.SetTurn(this);
		}

		public override void Action(RePlaymode_Battle_Dlg a_kDlg)
		{
			a_kDlg.SetCurTurnInfo(this);
		}

		public override void Action(BattleChat_Dlg a_kDlg)
		{
			a_kDlg.SetTurn(this);
		}
	}
}
