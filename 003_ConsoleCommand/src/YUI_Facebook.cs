/*
 * Implements the Facebook provider over the Facebook Unity SDK. Initialize starts the SDK or
 * reactivates it. Login asks for read permissions, or reports success at once when a session
 * exists. AuthCallback feeds the outcome into YUI's shared completion state. On success the SDK
 * user ID becomes the linked ID, which GetUserID prefers over the current access token.
 */
using UnityEngine;
using Facebook.Unity;
using System.Collections.Generic;

public class YUI_Facebook : YUI_BASE
{
	public string accountEmail = string.Empty;

	public override void Initialize()
	{
		if (!FB.IsInitialized) {
			FB.Init(InitCallback, OnHideUnity);
		} else {
			FB.ActivateApp();
		}
	}

	public override void Login()
	{		
		YUI.Instance.SetAuthType(YUI.eAUTHTYPE.eAUTHTYPE_FACEBOOK);
		YUI.Instance.SetAuthCheckEnd(false);
		ClearLinkedUserID();
		accountEmail = string.Empty;
		
		// test only
		TsLog.LogError("Login() : " + FB.IsLoggedIn);
		// With an existing session no dialog opens and the linked ID stays cleared, so GetUserID
		// falls back to the access token's user ID.
		if(!FB.IsLoggedIn)
		{
			// test only
			TsLog.LogError("Login() false : " + FB.IsLoggedIn);
			List<string> permissions = new List<string>() {"public_profile", "email", "user_friends"};
			FB.LogInWithReadPermissions(permissions, AuthCallback);
		}
		else
		{
			// test only
			TsLog.LogError("Login() : True : " + FB.IsLoggedIn);
			YUI.Instance.SetAuthCheckEnd(true, YUI.eAUTHTYPE.eAUTHTYPE_FACEBOOK);
		}
	}

	public override void Logout()
	{
		ClearLinkedUserID(); 
		FB.LogOut();
	}

	public override string GetUserID()
	{
		if(!string.IsNullOrEmpty(linkedUserID))
		{
			return linkedUserID;
		}
		else
		{
			if (AccessToken.CurrentAccessToken == null)
			{
				return string.Empty;
			}
			else
			{
				return AccessToken.CurrentAccessToken.UserId;
			}
		}
	}

	private void InitCallback()
	{
		if (FB.IsInitialized)
		{
			// Signal an app activation App Event
			FB.ActivateApp();
		}
	}

	/// <summary>
	/// Game time is frozen while the SDK covers the game and set back to 1 on return, replacing any
	/// other timeScale that was set before.
	/// </summary>
	private void OnHideUnity(bool isGameShown)
	{
		if (!isGameShown)
		{
			// Pause the game - we will need to hide
			Time.timeScale = 0;
		}
		else
		{
			// Resume the game - we're getting focus again
			Time.timeScale = 1;
		}
	}
	// 서버로 부터의 토큰 처리, 인증 상태 설정
	private void AuthCallback(ILoginResult result) 
	{
		// test only
		TsLog.LogError("AuthCallback() : " + FB.IsLoggedIn);
		if (FB.IsLoggedIn)
		{
			// test only
			TsLog.LogError("AuthCallback() true");
			// The ID is set before success is reported, so success callbacks can read it through
			// GetUserID. The email request is asynchronous and may finish later.
			YUI.Instance.Facebook.SetLinkedUserID(result.AccessToken.UserId);
			RequestEmailAddress();
			YUI.Instance.SetAuthCheckEnd(true, YUI.eAUTHTYPE.eAUTHTYPE_FACEBOOK);
		}
		else
		{
			// test only
			TsLog.LogError("AuthCallback() false");
			YUI.Instance.SetAuthCheckEnd(false, YUI.eAUTHTYPE.eAUTHTYPE_FACEBOOK);
		}
	}

    /// <summary>
    /// Returns accountEmail as it stands when called. The Graph response fills the field
    /// afterwards, once it arrives.
    /// </summary>
    public string RequestEmailAddress()
	{
		Debug.LogError("YUI_Facebook : Requesting Email Address");

		if ( FB.IsLoggedIn )
		{
		    FB.API("/me?fields=email", HttpMethod.GET, (IGraphResult graphResult) => {
		        if ( string.IsNullOrEmpty(graphResult.Error) )
		        {
			        object emailValue;
			        // A missing email key leaves accountEmail unchanged, and a non-string value
			        // sets it to null.
			        if ( graphResult.ResultDictionary != null && graphResult.ResultDictionary.TryGetValue("email", out emailValue) )
			        {
				        string email = emailValue as string;
			            accountEmail = email;
			        }
		        }
		        else
		        {
		            Debug.LogError("YUI_Facebook Error: could not get email address.");
		        }
		    });
		}
		else
		{
			Debug.LogError("YUI_Facebook : FB.IsLoggedIn false");
		}

		return accountEmail;
	}
}
