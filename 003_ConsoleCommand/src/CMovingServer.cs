using UnityEngine;
using PROTOCOL;

/// <summary>
/// A move to another world server or channel: the move's information is kept when the server
/// grants it; once the game connection has been closed, Update connects to the target and logs
/// in there (a world move with its moving key, a channel move with the character).
/// </summary>
public class CMovingServer : NrTSingleton<CMovingServer>
{
	private enum EState
	{
		NONE,
		WAIT_DISCONNECT,
	}

	private EState m_eState = EState.NONE;
	private bool m_bChannelMove = false;
	private long m_i64UID = 0;
	private long m_i64CID = 0;
	private int m_i32WorldID = 0;
	private long m_i64MovingWorldKey = 0;
	private byte m_i8LeagueApply = 0;
	private bool m_bMoveToUnionWorld = false;
	private string m_strUnionWorldServerIP = string.Empty;
	private int m_i32MatchUnique = 0;
	private int m_i32TeamUnique = 0;
	private long m_i64StateAtb = 0;
	private string m_strChannelIP = string.Empty;
	private int m_iChannelPort = 0;

	private CMovingServer()
	{
	}

	public void SetMovingWorldInfo(long uid, int worldID, long movingWorldKey, byte leagueApply, bool bMoveToUnionWorld, string unionWorldServerIP, int matchUnique, int teamUnique, long stateAtb)
	{
		m_bChannelMove = false;
		m_i64UID = uid;
		m_i32WorldID = worldID;
		m_i64MovingWorldKey = movingWorldKey;
		m_i8LeagueApply = leagueApply;
		m_bMoveToUnionWorld = bMoveToUnionWorld;
		m_strUnionWorldServerIP = unionWorldServerIP;
		m_i32MatchUnique = matchUnique;
		m_i32TeamUnique = teamUnique;
		m_i64StateAtb = stateAtb;
		m_eState = EState.WAIT_DISCONNECT;
	}

	/// <summary>A move to another channel of the same world server.</summary>
	public void SetMovingChannelInfo(long uid, long cid)
	{
		m_bChannelMove = true;
		m_i64UID = uid;
		m_i64CID = cid;
		m_strChannelIP = BaseNet_Game.GetInstance().IP;
		m_iChannelPort = BaseNet_Game.GetInstance().Port;
		m_eState = EState.WAIT_DISCONNECT;
	}

	public void Update()
	{
		if (m_eState == EState.NONE || BaseNet_Game.GetInstance().IsConnected())
			return;

		m_eState = EState.NONE;

		string ip;
		ushort port;
		if (!_GetTarget(out ip, out port))
		{
			TsLog.LogError("CMovingServer: no address for world {0}", m_i32WorldID);
			return;
		}
		if (!NrTSingleton<NrNetProcess>.Instance.RequestToGameServer(ip, port))
			return;

		if (m_bChannelMove)
		{
			GameMessage.Private.FacadeHandler.Req_CONNECT_GAMESERVER_REQ(m_i64CID, NrGlobalReference.Instance.CURRENT_COUNTRY_CODE);
			return;
		}

		PROTOCOL.WORLD.WS_USER_LOGIN_MOVING_WORLD_REQ kPacket = new PROTOCOL.WORLD.WS_USER_LOGIN_MOVING_WORLD_REQ();
		kPacket.UID = m_i64UID;
		kPacket.i32WorldID = m_i32WorldID;
		kPacket.i64MovingWorld_KEY = m_i64MovingWorldKey;
		kPacket.i8LeagueApply = m_i8LeagueApply;
		kPacket.i32MatchUnique = m_i32MatchUnique;
		kPacket.i32TeamUnique = m_i32TeamUnique;
		kPacket.i64StateAtb = m_i64StateAtb;
		if (!TsPlatform.IsEditor)
		{
			TKString.StringChar(TsPlatform.Operator.GetMobileDeviceId(), ref kPacket.szDeviceToken);
			TKString.StringChar(SystemInfo.deviceModel, ref kPacket.szDeviceProductCode);
			TKString.StringChar(TsPlatform.Operator.GetOSVersion(), ref kPacket.szDeviceOSVersion);
		}
		SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.WS_USER_LOGIN_MOVING_WORLD_REQ, kPacket);
	}

	/// <summary>
	/// The channel's own server; the union world's address ("ip" or "ip:port", on the port of
	/// the current server when none is given); else the world server of the id in the config.
	/// </summary>
	private bool _GetTarget(out string ip, out ushort port)
	{
		ip = string.Empty;
		port = 0;

		if (m_bChannelMove)
		{
			ip = m_strChannelIP;
			port = (ushort)m_iChannelPort;
			return !string.IsNullOrEmpty(ip);
		}

		if (m_bMoveToUnionWorld)
		{
			string[] parts = m_strUnionWorldServerIP.Split(':');
			ip = parts[0];
			if (parts.Length < 2 || !ushort.TryParse(parts[1], out port))
				port = (ushort)BaseNet_Game.GetInstance().Port;
			return !string.IsNullOrEmpty(ip);
		}

		if (TKConfig.I.WorldServers == null)
			return false;
		foreach (TKConfig.WorldServerInfo world in TKConfig.I.WorldServers)
		{
			if (world.Id == m_i32WorldID)
			{
				ip = world.Ip;
				return ushort.TryParse(world.Port, out port);
			}
		}
		return false;
	}
}
