namespace ReplayParser
{
	/// <summary>
	/// An allied battle starts: its type, season and the CID of the leader who leads it.
	/// </summary>
	public class AllyBattleOpen : MSG
	{
		public string Type = string.Empty;
		public int Season;
		public long Leader;

		public override void Init(RePlaymode_Battle_Dlg a_kDlg)
		{
			a_kDlg.SetAllyBattleOpen(this);
		}
	}
}
