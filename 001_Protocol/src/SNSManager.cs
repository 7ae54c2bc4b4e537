/*
 * Opens a Facebook feed dialog in the browser through Application.OpenURL, with every value placed
 * in the query string.
 */
using UnityEngine;

public class SNSManager : NrTSingleton<SNSManager>
{
	private const string FACEBOOK_APP_ID = "YOUR_FACEBOOK_APP_ID";
	private const string FACEBOOK_URL = "http://www.facebook.com/dialog/feed";
	private const string FACEBOOK_REDIRECT_URL = "http://www.facebook.com";
	private const string FACEBOOK_PICTURE_URL = "";

	private SNSManager()
	{
	}

	/// <summary>
	/// The picture parameter is the picture constant and code joined by an underscore; the caption
	/// is passed empty.
	/// </summary>
	public void ShareToFacebook(string title, string description, string code)
	{
		OpenFacebookpage(title, string.Empty, description, string.Format("{0}_{1}", FACEBOOK_PICTURE_URL, code));
	}

	private void ShareToFacebook_TestCode()
	{
		OpenFacebookpage("title",
						"caption",
						"description",
						"http://www.google.co.kr/images/srpr/logo11w.png");
	}

	private void OpenFacebookpage(string name, string caption, string description, string pictureLink)
	{
		Application.OpenURL(
			FACEBOOK_URL
			+ "?"
			+ "app_id=" + FACEBOOK_APP_ID
			+ "&"
			+ "name=" + WWW.EscapeURL(name)
			+ "&"
			+ "description=" + WWW.EscapeURL(description)
			+ "&"
			+ "picture=" + WWW.EscapeURL(pictureLink)
			+ "&"
			+ "redirect_uri=" + WWW.EscapeURL(FACEBOOK_REDIRECT_URL));
	}
}
