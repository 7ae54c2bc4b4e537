/*
 * Implements the Google provider in two stages. Login asks a Java helper class through Unity's
 * Android JNI bridge to sign in. YUI._OnReceiveGooglePlusID then stores the ID, reports success
 * and calls Login_GPGS for Google Play Games sign-in through Unity's Social API. AuthCallback
 * handles the Play Games result both for login and for a deferred achievements request, told apart
 * by isTryShowArchievement. isTryLinking marks a sign-in meant to link an account rather than log
 * in.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using System.Runtime.InteropServices;

public class YUI_Google: YUI_BASE
{
	[DllImport ("__Internal", EntryPoint="_GoogleSignInLogIn")]
	extern static private System.IntPtr _GoogleSignInLogIn();

	[DllImport ("__Internal", EntryPoint="_GoogleSignInLogOut")]
	extern static private System.IntPtr _GoogleSignInLogOut();
	
	public string googlePlusID = string.Empty;
	public string googlePlusEmail = string.Empty;
	public bool isTryLinking = false;
	public bool isTryShowArchievement = false;
	public bool isButtonClicked = false;

	AndroidJavaClass cls_UnityPlayer;
	AndroidJavaObject obj_Activity;
	AndroidJavaClass _pushObject;	

	/// <summary>
	/// Must run before Login or Logout, both of which call statics on _pushObject. Activate makes
	/// Play Games the Social.Active platform, which Logout's cast relies on.
	/// </summary>
	public override void Initialize()
	{
		googlePlusID		= string.Empty;
		googlePlusEmail		= string.Empty;
		isTryLinking		= false;
		cls_UnityPlayer = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		cls_UnityPlayer.GetStatic<AndroidJavaObject> ("currentActivity");
		_pushObject			= new AndroidJavaClass ("com.teldetec.yui.GooglePlusManager");
		GooglePlayGames.PlayGamesPlatform.Activate();
	}

	public override void Login()
	{
		YUI.Instance.SetAuthType(YUI.eAUTHTYPE.eAUTHTYPE_GOOGLE);
		YUI.Instance.SetAuthCheckEnd(false);
		ClearLinkedUserID();
		_pushObject.CallStatic("Login");
	}

	// USE_GOOGLE +++++++++
	// 2014/07/24 구글 로그인 정책 변경(CAT 못 드가게)
	public void AccountLink()
	{
		// The flag is set before Login so the ID handler skips the normal login steps and resets
		// the flag.
		isTryLinking = true;
		Login();
	}
	
	public void Login_GPGS()
	{
		// When already signed in, success is reported without a new prompt.
		if (!Social.localUser.authenticated)
		{
			Social.localUser.Authenticate(AuthCallback);
		}
		else
		{
			YUI.Instance.SetAuthCheckEnd(true, YUI.eAUTHTYPE.eAUTHTYPE_GOOGLE);
		}
	}
	// USE_GOOGLE --------

	public override void Logout()
	{
		// The cast of Social.Active throws InvalidCastException unless Initialize's Activate has
		// made it the Play Games platform.
		ClearLinkedUserID();
		googlePlusID = string.Empty;
		_pushObject.CallStatic("Logout");
		((GooglePlayGames.PlayGamesPlatform)Social.Active).SignOut();
	}

	public override string GetUserID()
	{
		if(!string.IsNullOrEmpty(linkedUserID))
		{
			return linkedUserID;
		}
		return googlePlusID;
	}
	
	public void ShowAchievements()
	{
		TsLog.LogError("YUI_Google.ShowAchievements() - Social.localUser.authenticated?: " + Social.localUser.authenticated);
		// Without a Play Games sign-in, a guest or empty login gets a message chosen by which
		// provider holds an ID, checking Google before Facebook. A Google login retries sign-in,
		// and AuthCallback then shows the achievements. Any other login type gets a refusal
		// message.
		if ( !Social.localUser.authenticated )
		{		
			string typeName = YUI.Instance.GetAuthType().ToString();
			TsLog.LogError("YUI_Google.ShowAchievements() - AuthType?: " + typeName);
			
			if(YUI.Instance.GetAuthType() == YUI.eAUTHTYPE.eAUTHTYPE_GUEST
				|| YUI.Instance.GetAuthType() == YUI.eAUTHTYPE.eAUTHTYPE_NONE)
			{
				if(string.IsNullOrEmpty(YUI.Instance.Google.GetUserID()) == false)
				{
					// 2015/08/03 - Guest 상태에서 GooglePlus ID는 가질 수 있는데 여러번 누르면 인증 창이 나왔다가 계속 사라짐..
					Main_UI_SystemMessage.ADDMessage( NrTSingleton<TableText>.Instance.GetTextByNotify("2539"), SYSTEM_MESSAGE_TYPE.EXCLAMATION_1 );
				}
				else if(string.IsNullOrEmpty(YUI.Instance.Facebook.GetUserID()) == false)
				{
					// 2015/08/03 - Facebook으로 연동된 유저가 계속 Login하려니..
					Main_UI_SystemMessage.ADDMessage( "구글이 아닌 다른 소셜 플랫폼과 연동된 계정으로는 구글 플레이 업적 기능을 사용하실 수 없습니다.", SYSTEM_MESSAGE_TYPE.EXCLAMATION_1 );
				}
				else
				{
					Main_UI_SystemMessage.ADDMessage( "구글 계정이 연동되어 있지 않습니다. 기능>계정창에서 먼저 구글 계정과 연동을 해주세요.", SYSTEM_MESSAGE_TYPE.EXCLAMATION_1 );
				}
			}
			else if(YUI.Instance.GetAuthType() == YUI.eAUTHTYPE.eAUTHTYPE_GOOGLE)
			{
				// Set before Authenticate so AuthCallback shows achievements instead of reporting
				// a login result.
				isTryShowArchievement = true;
				Social.localUser.Authenticate(AuthCallback);
			}
			else
			{
				Main_UI_SystemMessage.ADDMessage( "다른 소셜 플랫폼 계정으로는 구글 플레이 업적 기능을 사용하실 수 없습니다.", SYSTEM_MESSAGE_TYPE.EXCLAMATION_1 );
			}			
		}
		else
		{
			Social.ShowAchievementsUI();
		}
	}
	
	public void SetAchievements( string achievementsKey)
	{
		if ( Social.localUser.authenticated )
		{
			// Reports 100 percent progress. Without a Play Games sign-in nothing is sent and only
			// a log line is written.
			Social.ReportProgress(achievementsKey, 100.0f, null);
		}
		else
		{
			TsLog.LogError("YUI_Google: Social Login is not authenticated. Will not report progress for achievement id: " + achievementsKey);
		}
	}
	
	void AuthCallback(bool success)
	{
		// Set on every result, success or failure.
		isButtonClicked = true;
		if (success) 
		{
			if (isTryShowArchievement)
			{
				isTryShowArchievement = false;
				Social.ShowAchievementsUI();
			}
			else
			{
				YUI.Instance.SetAuthCheckEnd(true, YUI.eAUTHTYPE.eAUTHTYPE_GOOGLE);
				Social.LoadAchievements(AchievementsCallback);
			}
		} 
		else
		{
			// A failed achievements sign-in is not reported to YUI as a login failure.
			if(isTryShowArchievement)
			{
				isTryShowArchievement = false;
			}
			else
			{
				YUI.Instance.SetAuthCheckEnd(false, YUI.eAUTHTYPE.eAUTHTYPE_GOOGLE);
			}
		}
	}
	
	void AchievementsCallback(IAchievement[] achievements)
	{
	}
}
