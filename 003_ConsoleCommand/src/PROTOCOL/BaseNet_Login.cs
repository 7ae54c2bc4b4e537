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
		/// The login server of the client's settings (SetServerAddress).
		/// </summary>
		public bool ConnectLoginServer()
		{
			if (string.IsNullOrEmpty(m_strIP))
			{
				TsLog.LogError("[Net] no login server address set");
				return false;
			}
			return Connect(m_strIP, m_iPort);
		}

		public void SetServerAddress(string strIP, int iPort)
		{
			m_strIP = strIP;
			m_iPort = iPort;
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
