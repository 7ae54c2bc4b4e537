/*
 * Relays web-view URL calls to the registered listener; when it declines one, the URL is kept and
 * the next Update reopens it exactly once.
 */
using UnityEngine;
using System.Collections;		// Coroutine 때문에...

public class NrPlatformListener : MonoBehaviour
{
	bool m_bRefreshWebCall = true;
	string tempLoadURL = string.Empty;

	public void Update()
	{
		if (!m_bRefreshWebCall)
		{
			NrWebViewManager.I.OpenURL(tempLoadURL,
					                   NrWebViewManager.I.WebListener,
					                   true,
					                   true,
					                   false,
					                   true);
			m_bRefreshWebCall = true;
		}
	}

	public void OnWebCall(string loadurl)
	{
		if (NrWebViewManager.I.WebListener != null && loadurl.Length > 0)
		{
			m_bRefreshWebCall = NrWebViewManager.I.WebListener.OnWebCall(loadurl);
			if (!m_bRefreshWebCall)
				tempLoadURL = loadurl;
			else
				tempLoadURL = string.Empty;
		}
		else
		{
			// With no listener or an empty URL, any pending reload is cleared and a login-failure
			// message is posted.
			m_bRefreshWebCall = true;
			tempLoadURL = string.Empty;
			GameMessage.MsgHandler.Handle("FacebookLoginFailed", "WebListenerError");
		}
	}
}
