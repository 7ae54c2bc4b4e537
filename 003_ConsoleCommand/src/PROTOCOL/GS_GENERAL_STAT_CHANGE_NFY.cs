/*
 * Notice wrapping one pre-allocated STAT: a general's ID, four float stats and item option power.
 */
namespace PROTOCOL
{
	public class GS_GENERAL_STAT_CHANGE_NFY
	{
		public class STAT
		{
			public long generalId;
			public float generalCmd;
			public float generalStr;
			public float generalInt;
			public float generalPol;
			public float itemOptionPower;
		}

		public STAT m_Stat = new STAT();
	}
}
