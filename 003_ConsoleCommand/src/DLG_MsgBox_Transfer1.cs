/*
 * Asks the player for consent during login. Accepting records consent, reports it for the
 * account's serial number, and then opens the terms agreement or goes straight to the login
 * acknowledgement. Declining clears consent, logs out and returns to the title stage.
 */
using System;
using ICSharpCode.SharpZipLib.Zip;
using ValtaNix.AuthManager;
using PROTOCOL;
using UnityEngine;

public class DLG_MsgBox_Transfer1 : Form
{
    private UITextButton m_BTN_OK;

    private UITextButton m_BTN_NO;

    private UILabel m_LB_TITLE;

    private UILabel m_LB_TEXT;

    public override void OnInitComponent()
	{
		this.m_LB_TITLE = base.dataBindContext.Get<UILabel>("LB_TITLE");
		// Both labels keep their layout text and only gain a leading colour tag.
		this.m_LB_TITLE.text = string.Format("[FBC432]{0}", this.m_LB_TITLE.text);
		this.m_LB_TEXT = base.dataBindContext.Get<UILabel>("LB_TEXT");
		this.m_LB_TEXT.text = string.Format("[FFFFFF]{0}", this.m_LB_TEXT.text);
		this.m_BTN_OK = base.dataBindContext.Get<UITextButton>("BTN_OK");
		this.m_BTN_OK.Click = new Action<UITextButton>(this.OnClickBTN_OK);
		this.m_BTN_NO = base.dataBindContext.Get<UITextButton>("BTN_NO");
		this.m_BTN_NO.Click = new Action<UITextButton>(this.OnClickBTN_NO);
	}

	private void OnClickBTN_OK(UITextButton obj)
	{
		AMHandler.Isconsent = true;
		Connector.Instance.User_Consent_Set(NrTSingleton<NrCharacterManager>.Instance.CharAccountInfo.m_i64SN);
		base.Close();
		// The dialog is closed first, and the next step depends on whether the terms were already
		// accepted.
		if (!AMHandler.IsTermsConsent)
		{
			MonoBehaviour_Singleton<UIMgr>.Instance.Open<DLG_Service_Agreement>(G_ID.SERVICE_AGREEMENT_DLG, string.Empty);
		}
		else
		{
			GameMessage.MsgHandler.Handle("Rcv_LOGIN_USER_ACK", new object[]
			{
				NrTSingleton<NrCharacterManager>.Instance.CharAccountInfo.m_strSSOKey,
				NrTSingleton<NrCharacterManager>.Instance.CharAccountInfo.m_i64SN
			});
		}
	}

	private void OnClickBTN_NO(UITextButton obj)
	{
		AMHandler.Isconsent = false;
		base.Close();
		YUI.Instance.Logout();
		GameMessage.Private.FacadeHandler.MoveStage(Teldetec.Framework.Stage.Scene.Type.TITLE);
	}
}
