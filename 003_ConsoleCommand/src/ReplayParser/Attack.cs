namespace ReplayParser
{
	/// <summary>
	/// One attack: its type (e.g. Normal, Counter, Tower), the attacking squad (user, kind, level,
	/// squad) and the defending squad with its soldier count before and after the hit (DefNum).
	/// </summary>
	public class Attack : MSG
	{
		public string TYPE = string.Empty;
		public long AtkCID;
		public int AtkKind;
		public int AtkLv;
		public int AtkSquad;
		public long DefCID;
		public int DefKind;
		public int[] DefNum = new int[2];
		public int DefSquad;

		public override void Init(RePlaymode_Battle_Dlg a_kDlg)
		{
			a_kDlg.SetDefInfo(this);
		}

		public override void Action(RePlaymode_Battle_Dlg a_kDlg)
		{
			a_kDlg.SetCurAttackInfo(this);
		}

		public override void Action(BattleChat_Dlg a_kDlg)
		{
			a_kDlg.SetAttack(this);
		}
	}
}
