namespace ReplayParser
{
	/// <summary>
	/// A buff on a user's side: the buff, where it came from, the general it is on and its
	/// parameters.
	/// </summary>
	public class Buff : MSG
	{
		public long CID;
		public long GeneralID;
		public int From;
		public long Unique;
		public float[] Param = new float[0];

		public override void Init(RePlaymode_Battle_Dlg a_kDlg)
		{
			a_kDlg.SetBuff(this);
		}
	}
}
