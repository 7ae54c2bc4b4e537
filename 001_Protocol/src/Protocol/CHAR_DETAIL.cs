namespace Protocol
{
	/// <summary>
	/// Character detail keys (NrMyCharInfo.GetCharDetail) the server sends beside those of
	/// eCHAR_DETAIL_INFO, in its unnamed slots below eCHAR_DETAIL_INFO.MAX (10 and 11 are taken by
	/// GameDefine.GS_CHARDETAILINFO_TYPE).
	/// </summary>
	public enum CHAR_DETAIL
	{
		/// <summary>The insignia points a general's class-up spends (the game guide's ABILITYUP text).</summary>
		noReplaceSoldierPoint = 12,
	}
}
