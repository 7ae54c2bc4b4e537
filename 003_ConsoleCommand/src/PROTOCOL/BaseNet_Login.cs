using System.Collections.Generic;

namespace PROTOCOL
{
	/// <summary>
	/// The connection to the login server. Its receive functions take the body and the index the
	/// packet starts at, and return the bytes they read.
	/// </summary>
	public class BaseNet_Login : NrNetBase
	{
		public delegate int ReceiveFunction(byte[] btBuffer, int iIndex);

		private static BaseNet_Login s_Instance = null;

		private Dictionary<int, ReceiveFunction> m_ReceiveFunctions = new Dictionary<int, ReceiveFunction>();

		private BaseNet_Login()
		{
		}

		public static BaseNet_Login GetInstance()
		{
			if (s_Instance == null)
				s_Instance = new BaseNet_Login();
			return s_Instance;
		}

		/// <summary>
		/// The settings (NrConfigFile keeps each key=value of the config in PlayerPrefs) that
		/// name the login server.
		/// </summary>
		public const string SETTING_IP = "LS_ServerIP";
		public const string SETTING_PORT = "LS_ServerPort";

		/// <summary>
		/// Connects to the login server of the client's settings.
		/// </summary>
		public bool ConnectLoginServer()
		{
			string strIP = UnityEngine.PlayerPrefs.GetString(SETTING_IP, string.Empty);
			int iPort;
			if (string.IsNullOrEmpty(strIP) || !int.TryParse(UnityEngine.PlayerPrefs.GetString(SETTING_PORT, string.Empty), out iPort))
			{
				TsLog.LogError("[Net] no login server in the settings ({0}, {1})", SETTING_IP, SETTING_PORT);
				return false;
			}
			return Connect(strIP, iPort);
		}

		public void RegisterReceiveFunction(int iPacketID, ReceiveFunction function)
		{
			m_ReceiveFunctions[iPacketID] = function;
		}

		public override void Dispatch(int iPacketID, byte[] body)
		{
			ReceiveFunction function;
			if (!m_ReceiveFunctions.TryGetValue(iPacketID, out function))
			{
				TsLog.LogWarning("[Net] login packet {0} has no receive function", iPacketID);
				return;
			}
			function(body, 0);
		}
	}
}
