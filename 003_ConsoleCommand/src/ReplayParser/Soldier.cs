using System;

namespace ReplayParser
{
	/// <summary>
	/// A squad of soldiers of a user: kind, squad, count and each soldier's HP, attack and defence.
	/// </summary>
	public class Soldier : MSG, ICloneable
	{
		public long CID;
		public int Kind;
		public int squad;
		public int Num;
		public int Hp;
		public int Atk;
		public int Def;

		public override void Init(RePlaymode_Battle_Dlg a_kDlg)
		{
			a_kDlg.SetSoldier(this);
		}

		public object Clone()
		{
			return MemberwiseClone();
		}
	}
}
