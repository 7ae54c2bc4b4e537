using System.Runtime.CompilerServices;

namespace Global
{
	/// <summary>
	/// The client's place among the world servers: the world it plays on (m_MyWS), the world its
	/// account belongs to (m_MyOriginWS) and its channel (m_MyCH). A world move goes only to the
	/// union world and back to the account's own (GS_ACCOUNT_WORLD_MOVE_ACK), so any world other
	/// than the account's own is the union world. World names come from the config's server list.
	/// </summary>
	public class Client
	{
		public static int m_MyWS = 0;
		public static int m_MyOriginWS = 0;
		public static int m_MyCH = 0;

		private static Client s_Instance = null;

		private Client()
		{
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		public static Client GetInstance()
		{
			if (s_Instance == null)
				s_Instance = new Client();
			return s_Instance;
		}

		public bool IsUnionWorldServer(int worldServerID)
		{
			return worldServerID != m_MyOriginWS;
		}

		/// <summary>The name the config gives the world server, or an empty string for a world it does not list.</summary>
		public string Get_WorldServerName_InfoFromID(int worldServerID)
		{
			if (TKConfig.I.WorldServers == null)
				return string.Empty;

			foreach (TKConfig.WorldServerInfo world in TKConfig.I.WorldServers)
			{
				if (world.Id == worldServerID)
					return world.Name;
			}
			return string.Empty;
		}
	}
}
