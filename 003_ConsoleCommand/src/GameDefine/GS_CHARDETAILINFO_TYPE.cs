namespace GameDefine
{
	/// <summary>
	/// Character detail keys (NrMyCharInfo.GetCharDetail) beside those of eCHAR_DETAIL_INFO: they
	/// use its unnamed slots below eCHAR_DETAIL_INFO_MAX (10 to 15).
	/// </summary>
	public static class GS_CHARDETAILINFO_TYPE
	{
		/// <summary>1 once the first active skill's story effect has been shown.</summary>
		public const int CD_PLOT_EFFECT_ACTIVE_SKILL_1 = 10;
		/// <summary>1 once the second active skill's story effect has been shown.</summary>
		public const int CD_PLOT_EFFECT_ACTIVE_SKILL_2 = 11;
	}
}
