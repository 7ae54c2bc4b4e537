/// <summary>
/// Keys of the player's detail values (NrMyCharInfo.GetCharDetail) about the player's standing,
/// in the unnamed 10 to 15 of eCHAR_DETAIL_INFO after the ones GS_CHARDETAILINFO_TYPE takes.
/// </summary>
public enum ePTYPE_USER_PRESENT_POS
{
	/// <summary>The player's level.</summary>
	UPP_POS_LV = 12,
}
