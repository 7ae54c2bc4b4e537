using System;
using ValtaNix.AuthServer;
using ValtaNix.AuthServer.PROTOCOL;
using IgaworksUnityAOS;


/// <summary>
/// Handles replies from the authentication server. One class covers both a normal login and an
/// account link, and YUI link mode decides which branch runs.
/// </summary>
public class AuthHandler : AuthServerHandler
{
	public AuthHandler() : base()
	{
	}

	public override void OnLogin_3P2(CU_3P2_LOGIN_ACK packet )
	{
		// An editor reply carries no real platform, so the auth type selected on the device is
		// used to pick the error texts below.
		YUI.eAUTHTYPE authType = (YUI.eAUTHTYPE)packet.authPlatform;
		if (authType == YUI.eAUTHTYPE.eAUTHTYPE_EDITOR)
			authType = YUI.Instance.GetAuthType();

		// In link mode this reply confirms a link, not a new login, so the user serial is left as
		// it is.
		if(YUI.Instance.GetIsLinkMode())	//계정연동 성공
		{
			// The key and the patch flag are stored before the result code is checked, so a failed
			// reply still overwrites them.
			NrTSingleton<NrCharacterManager>.Instance.CharAccountInfo.m_strSSOKey = packet.authkey;
			NrTSingleton<NrMainSystem>.Instance.IsAlreadyFinalVersion = !packet.needClientPatch;
			
			if ( packet.resultCode != 0 )
			{
				//인증실패 메시지 
				if( TsPlatform.IsEditor )
				{
				}
				else
				{
					string szErr = NrTSingleton<TableTextBeforePatch>.Instance.GetText("46");	//로그인 정보가 유효하지 않습니다.
					string szReason = NrTSingleton<TableTextBeforePatch>.Instance.GetText("69");

					// Codes -100 and -99 share one reason and -1 gets its own. Any other code
					// keeps the default reason from "69".
					if(packet.resultCode == -100 || packet.resultCode == -99)
					{
						szReason = NrTSingleton<TableTextBeforePatch>.Instance.GetText("81");
					}
					else if(packet.resultCode == -1)
					{
						szReason = NrTSingleton<TableTextBeforePatch>.Instance.GetText("65");
					}

					// For these auth types the third-party code decides the reason and replaces
					// the one picked from the result code.
					if(authType == YUI.eAUTHTYPE.eAUTHTYPE_JALVETIX ||
					   authType == YUI.eAUTHTYPE.eAUTHTYPE_JALVETIX_CHECK)
					{
						switch(packet.thirdPartyResultCode)
						{
						case -100:	szReason = NrTSingleton<TableTextBeforePatch>.Instance.GetText("59");	break;	//무료체험 기간이 만료되었습니다. 본 서비스를 이용하기 위해서는 고객센터에서 이메일 인증을 진행하시기 바랍니다.
						case -94:	szReason = NrTSingleton<TableTextBeforePatch>.Instance.GetText("59");	break;	//무료체험 기간이 만료되었습니다. 본 서비스를 이용하기 위해서는 고객센터에서 이메일 인증을 진행하시기 바랍니다.
						case -95:	szReason = NrTSingleton<TableTextBeforePatch>.Instance.GetText("55");	break;	//본 서비스를 이용하시기 위해서는 고객센터에서 기간이 끝난 서비스를 연장 하거나 이메일 인증을 진행하시기 바랍니다.
						case -99:	szReason = NrTSingleton<TableTextBeforePatch>.Instance.GetText("62");	break;	//본 서비스는 고객센터에서 이메일 인증이 완료되어야 시작 합니다.
						case -96:	szReason = NrTSingleton<TableTextBeforePatch>.Instance.GetText("62");	break;	//본 서비스는 고객센터에서 이메일 인증이 완료되어야 시작 합니다.
						case -97:	szReason = NrTSingleton<TableTextBeforePatch>.Instance.GetText("57");	break;	//연동 하려는 서비스의 기간이 종료 되었습니다. 고객센터에서 기간이 끝난 서비스를 연장하시기 바랍니다.
						case -98:	szReason = NrTSingleton<TableTextBeforePatch>.Instance.GetText("50");	break;	//연동 하려는 서비스의 기간이 종료 되었습니다. 웹 사이트에서 기간이 끝난 서비스를 연장하시기 바랍니다.
						// Here an unknown third-party code falls back to "57". The login branch
						// below keeps its default reason instead.
						default:	szReason = NrTSingleton<TableTextBeforePatch>.Instance.GetText("57");	break;	//연동 하려는 서비스의 기간이 종료 되었습니다. 고객센터에서 기간이 끝난 서비스를 연장하시기 바랍니다.
						}
					}	

					MsgBoxUI.Create(szErr, szReason);
					// The failure is reported under the auth type of the pending link, not the
					// type carried in the packet.
					YUI.Instance.SetAuthCheckEnd(false, YUI.Instance.GetLinkModeInformation().authtype);
				}					

				// Returning here means a failed link never replaces the key saved in PlayerPrefs.
				return ;
			}

				
			// 연동에 성공한 계정 정보를 기기에 저장합니다.
			UnityEngine.PlayerPrefs.SetString( "AuthKey", packet.authkey);

			YUI.Instance.SetAuthCheckEnd(true, YUI.Instance.GetLinkModeInformation().authtype);
		}
		else//로긴성공
		{					
			//연동되어 있는 유저라면 연동된 계정을, 아니라면 밑에 두개의 기본값을 받아옴
			NrTSingleton<NrCharacterManager>.Instance.CharAccountInfo.m_strSSOKey = packet.authkey;
			// The serial is stored even when the reply fails, and the failure paths below return
			// without clearing it.
			NrTSingleton<NrCharacterManager>.Instance.CharAccountInfo.m_i64SN = packet.userSN;
			NrTSingleton<NrMainSystem>.Instance.IsAlreadyFinalVersion = !packet.needClientPatch;

			if ( packet.resultCode != 0 )
			{
				//인증실패 메시지 
				if( packet.resultCode == -100 || packet.resultCode == -99 )
				{
					// These two codes close the app without showing any message.
					UnityEngine.Application.Quit();
				}
				else if( packet.resultCode == -1 )
				{
					string szErr = NrTSingleton<TableTextBeforePatch>.Instance.GetText("63");	//계정 확인 불가
					string szReason = NrTSingleton<TableTextBeforePatch>.Instance.GetText("65");	//계정 인증에 실패했습니다.
					
					MsgBoxUI.Create( new System.Action<global::MsgBoxUI, object>(BtnClientLoginFailure), null, szErr, szReason).SetButtonOKText( NrTSingleton<TableTextBeforePatch>.Instance.GetText("23") );	//확인
				}
				else if(authType == YUI.eAUTHTYPE.eAUTHTYPE_JALVETIX ||
					authType == YUI.eAUTHTYPE.eAUTHTYPE_JALVETIX_CHECK)
				{
					//Valofe는 웹에서 에러메시지를 세세하게 받는다
					string szErr = NrTSingleton<TableTextBeforePatch>.Instance.GetText("46");	//로그인 정보가 유효하지 않습니다. 
					// An unknown third-party code keeps this default reason.
					string szReason = NrTSingleton<TableTextBeforePatch>.Instance.GetText("69");	//로그인 인증 오류

					switch(packet.thirdPartyResultCode)
					{
					case -94:	szReason = NrTSingleton<TableTextBeforePatch>.Instance.GetText("59");	break;	//무료체험 기간이 만료되었습니다. 본 서비스를 이용하기 위해서는 고객센터에서 이메일 인증을 진행하시기 바랍니다.
					case -95:	szReason = NrTSingleton<TableTextBeforePatch>.Instance.GetText("55");	break;	//본 서비스를 이용하시기 위해서는 고객센터에서 기간이 끝난 서비스를 연장 하거나 이메일 인증을 진행하시기 바랍니다.
					case -99:	szReason = NrTSingleton<TableTextBeforePatch>.Instance.GetText("62");	break;	//본 서비스는 고객센터에서 이메일 인증이 완료되어야 시작 합니다.
					case -96:	szReason = NrTSingleton<TableTextBeforePatch>.Instance.GetText("62");	break;	//본 서비스는 고객센터에서 이메일 인증이 완료되어야 시작 합니다.
					case -97:	szReason = NrTSingleton<TableTextBeforePatch>.Instance.GetText("57");	break;	//연동 하려는 서비스의 기간이 종료 되었습니다. 고객센터에서 기간이 끝난 서비스를 연장하시기 바랍니다.
					case -98:	szReason = NrTSingleton<TableTextBeforePatch>.Instance.GetText("50");	break;	//연동 하려는 서비스의 기간이 종료 되었습니다. 웹 사이트에서 기간이 끝난 서비스를 연장하시기 바랍니다.
					}	

					MsgBoxUI.Create( new System.Action<global::MsgBoxUI, object>(BtnClientLoginFailure), null, szErr, szReason).SetButtonOKText( NrTSingleton<TableTextBeforePatch>.Instance.GetText("23") );	//확인
				}
				// Any other non-zero code, with an auth type not listed above, returns without
				// showing a prompt.
				return;
			}			

			// 인증에 성공한 계정 정보를 기기에 저장합니다.
			UnityEngine.PlayerPrefs.SetString( "AuthKey", packet.authkey);
			
			// When an update is required the login is not forwarded to the game. The user can only
			// go to the store or quit.
			if( TKConfig.I.IsAppUpdate )
			{					
				MobileLoginDlg dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<MobileLoginDlg>(G_ID.DLG_MOBILE_LOGIN);
				if( dlg != null ) 
					dlg.SetLoginButtonEnable(true);


				MsgBoxUI msgBox = MonoBehaviour_Singleton<UIMgr>.Instance.Load<MsgBoxUI>(G_ID.MSGBOX_DLG, string.Empty);
				if( msgBox != null)
				{
					string szTitle = NrTSingleton<TableTextBeforePatch>.Instance.GetText("100");		//최신 버전으로 업데이트 해주세요
					string szMsg = NrTSingleton<TableTextBeforePatch>.Instance.GetText("39");		//최신 버전이 존재합니다. 스토어 이동하여 업데이트해주세요.
					
					string szBtnMSg = NrTSingleton<TableTextBeforePatch>.Instance.GetText("23");		//[확인]		
					string szBtnCancel = NrTSingleton<TableTextBeforePatch>.Instance.GetText("26");	//[취소]

					msgBox.SetButtonOKText( szBtnMSg );
					msgBox.SetButtonCancelText( szBtnCancel );
					msgBox.SetMsg( new System.Action<global::MsgBoxUI, object>(BtnNeedClientPatch), null, new System.Action<global::MsgBoxUI, object>(BtnClientPatchCancel), null, szTitle, szMsg, string.Empty, eMsgType.MB_OK_CANCEL );

					msgBox.Open<MsgBoxUI>();
				}
			}
			else 
			{
				//AdBrix 팁: 클라이언트 인증이 완료된 단계
				IgaworksUnityPluginAOS.Adbrix.firstTimeExperience ("9_Client auth complete");
				AdBrixPluginIOS.FirstTimeExperience("9_Client auth complete");
				// If the terms are not yet accepted, the agreement dialog opens instead and
				// Rcv_LOGIN_USER_ACK is not sent from here.
				if( AMHandler.IsTermsConsent == false)
				{	
					//정책동의가 안되어있다면 Dlg_Servicd_Agreement 열기
					MonoBehaviour_Singleton<UIMgr>.Instance.Open<DLG_Service_Agreement>(G_ID.SERVICE_AGREEMENT_DLG);
				}
				else
				{
					// This is reached only with a current client and accepted terms.
					GameMessage.MsgHandler.Handle("Rcv_LOGIN_USER_ACK", packet.authkey, packet.userSN );
				}
			}
		}
	}

	/// <summary>
	/// A result of 0 means the link succeeded. Any other value undoes the provider sign-in.
	/// </summary>
	public override void OnMemberLink(CU_3P2_MEMBER_LINK_ACK packet)
	{
		UnityEngine.Debug.LogError("OnMemberLink() - Link result : " + packet.result);
		// The spinner is hidden before branching, so it is cleared on both success and failure.
		LoadingSpin_Dlg.Show_LoadingSpin(false);

		if(packet.result == 0)
		{
			//계정 연동 UI 업데이트
			System_Account_Dlg dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Load<System_Account_Dlg>(G_ID.SYSTEM_ACCOUNT_DLG, string.Empty);
			if( dlg != null )
			{
				dlg.SetAccountLabel();
				dlg.Open<System_Account_Dlg>();
			}

			string szTitle = NrTSingleton<TableText>.Instance.GetTextByInterface("478");//	계정 연동
			string szMsg = NrTSingleton<TableText>.Instance.GetTextByInterface("1464");
			MsgBoxUI.Create(szTitle, szMsg);

		}
		else
		{
			// 서버에서 온 타입은 이미 분기처리 되어있기 때문에 원본 타입을 가져와서 연결을 끊는다.
			YUI.eAUTHTYPE type = (YUI.eAUTHTYPE)packet.authPlatformType;
			// Google and Facebook sessions are logged out after a failed link. JALVETIX and the
			// other types need no action.
			switch(type)
			{
			case YUI.eAUTHTYPE.eAUTHTYPE_GOOGLE:		YUI.Instance.Google.Logout();			break;
			case YUI.eAUTHTYPE.eAUTHTYPE_FACEBOOK:		YUI.Instance.Facebook.Logout();			break;
			case YUI.eAUTHTYPE.eAUTHTYPE_JALVETIX:		break;
			}

			//진행중인 계정연동 삭제
			if(packet.result == -20)																		//연동 하려는 계정의 계정명(EA 아이디)을 찾을 수 없음.
			{
				// Code -20 also resets the client to guest auth, on top of the logout above.
				Main_UI_SystemMessage.ADDMessage(NrTSingleton<TableText>.Instance.GetTextByNotify("2537"), SYSTEM_MESSAGE_TYPE.MASTER_MESSAGE );	//연동 해제가 완료되었습니다.

				YUI.Instance.SetAuthType(YUI.eAUTHTYPE.eAUTHTYPE_GUEST);
				YUI.Instance.SetLastAuthType_Guest();
			}
		}
	}

	/// <summary>
	/// Only success is handled here. A non-zero result leaves the account dialog unchanged.
	/// </summary>
	public override void OnMemberLinkDelete(CU_3P2_MEMBER_LINK_REMOVE_ACK packet)
	{
		if(packet.i32Result == 0)
		{
			//계정 연동 UI 업데이트
			System_Account_Dlg dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Load<System_Account_Dlg>(G_ID.SYSTEM_ACCOUNT_DLG, string.Empty);
			if( dlg != null )
			{
				dlg.SetAccountLabel();
				dlg.Open<System_Account_Dlg>();
			}
		}
	}

	public override void OnMemberLinkInfo(CU_3P2_MEMBER_LINK_INFO_ACK packet)
	{
		UnityEngine.Debug.LogWarning("Auth_Handler - Selected AuthType : " + YUI.Instance.GetAuthType());
		UnityEngine.Debug.LogWarning("Auth_Handler - LinkInfo : " + packet.authPlatformType + " / " + packet.userID);

		YUI.eAUTHTYPE type = (YUI.eAUTHTYPE)packet.authPlatformType;
		if(type == YUI.eAUTHTYPE.eAUTHTYPE_EDITOR)
			type = YUI.Instance.GetAuthType();
 
		string userID = packet.userID;	
		// This check uses the raw packet type, so an editor reply never takes the fallback. A
		// guest with no saved "UserID" gets an empty string.
		if(string.IsNullOrEmpty(userID) && packet.authPlatformType == (int)YUI.eAUTHTYPE.eAUTHTYPE_GUEST)
			userID = UnityEngine.PlayerPrefs.GetString("UserID", "");

		// Guest and other types are not stored on any provider.
		switch(type)
		{
		case YUI.eAUTHTYPE.eAUTHTYPE_GOOGLE:		YUI.Instance.Google.SetLinkedUserID(userID);		break;
		case YUI.eAUTHTYPE.eAUTHTYPE_FACEBOOK:		YUI.Instance.Facebook.SetLinkedUserID(userID);		break;
		case YUI.eAUTHTYPE.eAUTHTYPE_JALVETIX:		YUI.Instance.Jalvetix.SetLinkedUserID(userID);		break;
		}
	}

	public static void BtnNeedClientPatch( MsgBoxUI msg, object oBjData)
	{
		UnityEngine.Application.OpenURL(TKConfig.I.AppDownloadUrl );
	}

	/// <summary>
	/// Cancelling the update prompt quits the game, so an outdated client cannot go on.
	/// </summary>
	public static void BtnClientPatchCancel( MsgBoxUI msg, object oBjData)
	{
		NrTSingleton<NrMainSystem>.Instance.QuitGame();
	}

	/// <summary>
	/// The game is told about the failure first, then the start login screen replaces the login
	/// choice dialog.
	/// </summary>
	public static void BtnClientLoginFailure( MsgBoxUI msg, object oBjData)
	{
		GameMessage.MsgHandler.Handle("Failed_Login_Process");

		MonoBehaviour_Singleton<UIMgr>.Instance.Close( G_ID.LOGIN_CHOCIE_MOBILE_DLG );
		MonoBehaviour_Singleton<UIMgr>.Instance.Open<MobileLoginDlg>(G_ID.DLG_MOBILE_LOGIN);
	}

	public override void OnAuthLogin_3P2( CU_3P2_AUTHKEY_LOGIN_ACK packet )
	{

		if (packet.i32ConfirmCheck != (int)NetAuth.eCONFIRMCHECK.OK)
		{// 다른 계정으로 로그인 시도, 이전 authkey는 초기화
			UnityEngine.PlayerPrefs.SetString( "AuthKey", packet.authkey);	
		}
		else
		{
			UnityEngine.PlayerPrefs.DeleteKey("AuthKey");
		}
	}
}
