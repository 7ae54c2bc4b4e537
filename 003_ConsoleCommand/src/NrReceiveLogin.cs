/*
 * Static handlers for login-server replies: each takes the receive buffer and the packet's start
 * index, reads a packet type through ReceivePakcet.DeserializePacket, and returns the byte count
 * it consumed. Results go on to the UI, the channel-list singleton, GameMessage handlers or the
 * game-server connection.
 */
using Protocol;
using Protocol.Plugin;
using PROTOCOL;
using PROTOCOL.LOGIN;

public class NrReceiveLogin
{
	/// <summary>
	/// Reads nothing and returns 0, so no bytes are counted as consumed.
	/// </summary>
	public static int Recv_LS_ENCRYPTKEY_NFY(byte[] btBuffer,int iIndex)
	{
		return 0;
	}

	public static int Recv_LS_AUTO_LOGIN_USER_ACK(byte[] btBuffer, int iIndex)
	{
		int iPacketOffset = 0;
		LS_AUTO_LOGIN_USER_ACK Packet = (LS_AUTO_LOGIN_USER_ACK)ReceivePakcet.DeserializePacket(btBuffer,
																								iIndex,
																								ref iPacketOffset,
																								typeof(LS_AUTO_LOGIN_USER_ACK));

		// The result code is logged only as a failure, and "Failed_Login_Process" is raised
		// whatever its value.
		TsLog.Log("[Login] AutoLogin Failed!! result : {0}", (eRESULT_AUTOLOGIN)Packet.i32Result);

		GameMessage.MsgHandler.Handle("Failed_Login_Process");

		return iPacketOffset;
	}

	public static int Recv_LS_LOGIN_USER_ACK(byte[] btBuffer, int iIndex)
	{
		TsLog.Log("[Login] LS_LOGIN_USER_ACK");
		
		int iPacketOffset = 0;
		LS_LOGIN_USER_ACK Packet = (LS_LOGIN_USER_ACK)ReceivePakcet.DeserializePacket(btBuffer,
																					  iIndex,
																					  ref iPacketOffset,
																					  typeof(LS_LOGIN_USER_ACK));

		// Any nonzero Result means a failed login. Zero carries on to the success path below.
		if (Packet.Result != 0)
		{
			string strTemp = string.Empty;
			// Builds the system message from text entry "83", with the "resultstring" parameter
			// paired with the numeric result code.
			NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strTemp
															, new object[] {NrTSingleton<TableTextBeforePatch>.Instance.GetText("83")
															, "resultstring", Packet.Result });
			Main_UI_SystemMessage.ADDMessage(strTemp);

			// In the editor the starting dialog is swapped for a fresh login dialog. Otherwise an
			// already open login dialog only gets its button back, and nothing happens if it is
			// not open.
			if (TsPlatform.IsEditor == true)
			{
				MonoBehaviour_Singleton<UIMgr>.Instance.Close(G_ID.STARTING_DLG, "");
				MonoBehaviour_Singleton<UIMgr>.Instance.Open<MobileLoginDlg>(G_ID.DLG_MOBILE_LOGIN, "");
			}
			else
			{
				MobileLoginDlg login = MonoBehaviour_Singleton<UIMgr>.Instance.Get<MobileLoginDlg>(G_ID.DLG_MOBILE_LOGIN, "");
				if (login != null)
				{
					login.SetLoginButtonEnable(true);
				}
			}

			TsLog.LogError("[Login] Invalid Logged in from login server!!");
			GameMessage.MsgHandler.Handle("Failed_Login_Process");

			return iPacketOffset;
		}

		TsLog.Log("[Login] ==========Logged in from login server!!==========");
		GameMessage.MsgHandler.Handle("Rcv_LOGIN_USER_ACK", TKString.NEWString(Packet.szAuthKey), Packet.nSerialNumber);

		return iPacketOffset;
	}

	public static int Recv_LS_CHANNEL_LIST_ACK(byte[] btBuffer, int iIndex)
	{
		int iPacketOffset = 0;
		CHANNEL_LIST_ACK Packet = (CHANNEL_LIST_ACK)ReceivePakcet.DeserializePacket(btBuffer,
																					iIndex,
																					ref iPacketOffset,
																					typeof(CHANNEL_LIST_ACK));

		// The list is emptied first, so it holds only this packet's channels. A NumChannels of
		// zero leaves it empty.
		ChannalList_Login.GetInstance().ClearAll();
		// iAddIndex is the running offset from iIndex. Each channel record is read at iIndex +
		// iAddIndex, then whatever iPacketOffset holds is added, and the final sum is returned as
		// the consumed length.
		int iAddIndex = iPacketOffset;
		for (int i = 0; i < Packet.NumChannels; i++)
		{
			CHANNEL_LIST_ACK.CHANNEL Channel = (CHANNEL_LIST_ACK.CHANNEL)ReceivePakcet.DeserializePacket(btBuffer,
																										 iIndex + iAddIndex,
																										 ref iPacketOffset,
																										 typeof(CHANNEL_LIST_ACK.CHANNEL));

			iAddIndex += iPacketOffset;
			ChannalList_Login.GetInstance().SetInfo(Channel);
		}

		return iAddIndex;
	}
		
	public static int Recv_LS_CHANNEL_INFO_ACK(byte[] btBuffer, int iIndex)
	{
		int iPacketOffset = 0;
		CHANNEL_INFO_ACK Packet = (CHANNEL_INFO_ACK)ReceivePakcet.DeserializePacket(btBuffer,
																					iIndex,
																					ref iPacketOffset,
																					typeof(CHANNEL_INFO_ACK));

        // Sent before the game-server request, so it goes out while this connection is still the
        // active one.
        PROTOCOL.SendPacket.GetInstance().SendIDType(33554436);

		string szGSIP = TKString.NEWString(Packet.IP);
		ushort ushGSPort = Packet.Port;

		// The IP arrives as a char array and is turned into a string before being handed over with
		// the port.
		NrTSingleton<NrNetProcess>.Instance.RequestToGameServer(szGSIP, ushGSPort);
		return iPacketOffset;
	}
	
	public static int Recv_LS_LOGOUT_USER_ACK(byte[] btBuffer, int iIndex)
	{
		return 0;
	}
}
