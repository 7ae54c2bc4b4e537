using PROTOCOL;

/// <summary>
/// Opens the connection to the world/game server whose address the login or the server list
/// gave; a failed connect tells the player with the MSGBOX_NOCLOSE box.
/// </summary>
public class NrNetProcess
{
	private NrNetProcess()
	{
	}

	public bool RequestToGameServer(string strIP, ushort ui16Port)
	{
		TsLog.Log("[Net] RequestToGameServer {0}:{1}", strIP, ui16Port);
		if (BaseNet_Game.GetInstance().ConnectGameServer(strIP, ui16Port))
			return true;

		GameMessage.MsgHandler.Handle("Show_MSGBOX_NOCLOSE_DLG", BaseNet_Game.GetInstance());
		return false;
	}
}
