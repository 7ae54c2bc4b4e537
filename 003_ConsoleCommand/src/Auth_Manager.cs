/*
 * Keeps one persistent object that runs the auth server connection. Instance creates it on first
 * access, Init passes the server settings and a new AuthHandler to Connector.Start, and Update
 * then pumps receive and send every frame.
 */
using UnityEngine;
using ValtaNix.AuthServer;

public class Auth_Manager : MonoBehaviour {
	private static Auth_Manager Inst;

	private static GameObject m_GameObj = null;

	public static Auth_Manager Instance
	{
		get
		{
			if( Inst == null )
			{
				m_GameObj = new GameObject("Auth_Manager");
				Inst = m_GameObj.AddComponent<Auth_Manager>();

				DontDestroyOnLoad(m_GameObj);
			}
			
			return Inst;
		}
	}
    
	void Awake( )
    {
	}

	public void Init( string serverName, string serverType, string localRoot, string connectIP, int connectPort)
	{
		Connector.Start( serverName, serverType, connectIP, connectPort, new AuthHandler(), localRoot, false, false, true);
	}

	private void Update()
	{
		if(Connector.Instance != null)
		{
			Connector.Instance.RecvUpdate();
			Connector.Instance.SendUpdate();
		}
	}
}
