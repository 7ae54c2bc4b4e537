using PROTOCOL.GAME;
using Teldetec.Framework.Stage;

namespace PROTOCOL
{
	/// <summary>
	/// The game server's answer to the session check (GS_AUTH_SESSION_REQ) that the stage waiting
	/// for the game server sends once the world server has connected the avatar. A good answer is
	/// handed to that stage (its GS_AUTH_SESSION_ACK); the avatar's own data (GS_LOAD_CHAR_NFY)
	/// follows, and GS_CLIENT_INIT_END_NFY ends the first data.
	/// </summary>
	internal partial class NrReceiveGame
	{
		public static void GS_AUTH_SESSION_ACK(NkDeserializePacket kDeserializePacket)
		{
			GS_AUTH_SESSION_ACK packet = kDeserializePacket.GetPacket<GS_AUTH_SESSION_ACK>();
			if (packet.Result != 0)
			{
				TsLog.LogError("[Login] GS_AUTH_SESSION_ACK Fail : {0}", packet.Result);
				return;
			}
			StageSystem.CurrentStageHandleMessage("GS_AUTH_SESSION_ACK");
		}
	}
}
