namespace PROTOCOL.GAME.ID
{
	/// <summary>
	/// The answer to a name check (WS_NAME_DUPLICATION_CHECK_ACK.Result) as the rename window reads
	/// it: the values of the answer's own eRESULT, a free name, one in use, one with a forbidden
	/// word and a forbidden name.
	/// </summary>
	public enum eUNIQUE_CHANGENAME_MSG
	{
		UserName_CAN_USE = (int)PROTOCOL.WORLD.WS_NAME_DUPLICATION_CHECK_ACK.eRESULT.R_OK,
		UserName_DoesExist = (int)PROTOCOL.WORLD.WS_NAME_DUPLICATION_CHECK_ACK.eRESULT.R_CHARMAKE_DUPLICATION_NAME,
		UserName_IsProhibited = (int)PROTOCOL.WORLD.WS_NAME_DUPLICATION_CHECK_ACK.eRESULT.R_CHARMAKE_FORBID_WORD,
		UserName_IPHONE_SPACE = (int)PROTOCOL.WORLD.WS_NAME_DUPLICATION_CHECK_ACK.eRESULT.R_CHARMAKE_FORBID_NAME,
	}
}
