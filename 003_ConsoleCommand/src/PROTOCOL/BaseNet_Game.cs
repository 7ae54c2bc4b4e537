namespace PROTOCOL
{
	/// <summary>
	/// The connection to the world/game server; what it receives goes to the receive functions of
	/// NrReceiveGame.
	/// </summary>
	public class BaseNet_Game : NrNetBase
	{
		private static BaseNet_Game s_Instance = null;

		private BaseNet_Game()
		{
		}

		public static BaseNet_Game GetInstance()
		{
			if (s_Instance == null)
				s_Instance = new BaseNet_Game();
			return s_Instance;
		}

		public bool ConnectGameServer(string strIP, int iPort)
		{
			return Connect(strIP, iPort);
		}

		public override void Dispatch(int iPacketID, byte[] body)
		{
			NrReceiveGame.Dispatch(iPacketID, new NkDeserializePacket(iPacketID, body));
		}
	}
}
