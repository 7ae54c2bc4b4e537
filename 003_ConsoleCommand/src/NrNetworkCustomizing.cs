using PROTOCOL;
using PROTOCOL.GAME.ID;
using PROTOCOL.WORLD;

/// <summary>
/// The network component of the avatar select stage: the requests of making, naming and
/// deleting a character, sent to the world server.
/// </summary>
public class NrNetworkCustomizing : NrNetworkBase
{
	public NrNetworkCustomizing()
	{
	}

	public bool SendPacket_CheckUserName(string strName)
	{
		WS_NAME_DUPLICATION_CHECK_REQ kPacket = new WS_NAME_DUPLICATION_CHECK_REQ();
		TKString.StringChar(strName, ref kPacket.szCharName);
		return SendPacket.GetInstance().SendObject(ePACKET_ID.WS_NAME_DUPLICATION_CHECK_REQ, kPacket);
	}

	/// <summary>
	/// The request carries the country and the language; the name is the one the server has
	/// just checked.
	/// </summary>
	public bool SendPacket_CreateAvatar(CreateAvatarInfo kInfo)
	{
		WS_CREATE_CHAR_REQ kPacket = new WS_CREATE_CHAR_REQ();
		kPacket.ui8Country = kInfo.country;
		TKString.StringChar(TKConfig.I.CountryCode, ref kPacket.szLang);
		return SendPacket.GetInstance().SendObject(ePACKET_ID.WS_CREATE_CHAR_REQ, kPacket);
	}

	public bool SendPacket_DeleteAvatar(long lCharID, WS_DELETE_CHAR_REQ.eRequireType eType)
	{
		WS_DELETE_CHAR_REQ kPacket = new WS_DELETE_CHAR_REQ();
		kPacket.i64Cid = lCharID;
		kPacket.RequireType = (int)eType;
		return SendPacket.GetInstance().SendObject(ePACKET_ID.WS_DELETE_CHAR_REQ, kPacket);
	}
}
