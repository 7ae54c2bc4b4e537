using UnityEngine;

/// <summary>
/// Opens the game's web pages: a help page at once in the in-app web view, and a page the game
/// server hands back with a one-time key (GS_URL_OTP_ACK / GS_URL_OTP_NEW_ACK), which carries the
/// character's CID and the key; an external call opens in the system browser instead.
/// </summary>
public static class NrNewOpenURL
{
	public static void NewOpenHelp_URL(string URL)
	{
		if (string.IsNullOrEmpty(URL))
			return;

		NrWebViewManager.I.OpenURL(URL, true, true);
	}

	public static void OnReceived_URL_OTP(string szURL, long charCID, string strUrlOTP, bool bExternCall, int i32Web_Width, int i32Web_Height)
	{
		if (string.IsNullOrEmpty(szURL))
			return;

		string url = GetURL_OTP(szURL, charCID, strUrlOTP);
		if (bExternCall)
			Application.OpenURL(url);
		else
			NrWebViewManager.I.OpenURL(url, true, true);
	}

	public static void OnReceived_URL_OTP(string szURL, long charCID, string strUrlOTP, byte ui8ExternCall, int i32Web_Width, int i32Web_Height)
	{
		OnReceived_URL_OTP(szURL, charCID, strUrlOTP, ui8ExternCall != 0, i32Web_Width, i32Web_Height);
	}

	/// <summary>
	/// The page's address with the CID and the one-time key added to its query.
	/// </summary>
	public static string GetURL_OTP(string szURL, long charCID, string strUrlOTP)
	{
		string separator = szURL.Contains("?") ? "&" : "?";
		return szURL + separator + "cid=" + charCID + "&otp=" + WWW.EscapeURL(strUrlOTP ?? string.Empty);
	}
}
