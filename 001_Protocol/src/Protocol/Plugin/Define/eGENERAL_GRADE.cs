namespace Protocol.Plugin.Define
{
	/// <summary>
	/// The eGENERAL_GRADE values that packets and tables carry; each member has a value of its own.
	/// </summary>
	public enum eGENERAL_GRADE
	{
		eGENERAL_GRADE_C = 0,
		eGENERAL_GRADE_B = 1,
		eGENERAL_GRADE_A = 2,
		eGENERAL_GRADE_S = 3,
		LV_GOD = 4,
		LV_GODGOD = 5,
	}
}
