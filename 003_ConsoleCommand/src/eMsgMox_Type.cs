/// <summary>
/// Message box purposes. eNull is the zero default, followed by four community add requests.
/// </summary>
public enum eMsgMox_Type
{
	eNull,
	eCommunity_Friend_Add,
	eCommunity_Alliance_Add,
	eCommunity_Mentor_Add,
	eCommunity_Mentee_Add,
}
