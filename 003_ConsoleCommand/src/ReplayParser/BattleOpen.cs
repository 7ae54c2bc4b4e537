namespace ReplayParser
{
	/// <summary>
	/// The battle starts: its type (e.g. Castle, NpcCastle) and season.
	/// </summary>
	public class BattleOpen : MSG
	{
		public string Type = string.Empty;
		public int Season;

		public override void Init(RePlaymode_Battle_Dlg a_kDlg)
		{
			a_kDlg.SetBattleOpen(this);
		}
	}
}
