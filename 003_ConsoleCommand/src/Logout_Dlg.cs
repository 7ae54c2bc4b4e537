/*
 * Centered, top-most logout menu over a black background, with close, logout and delete-character
 * buttons. SetComponent appends each handler to its button's Click delegate. Logout resets player
 * preferences and then asks NrMainSystem to log in again. Delete sends a world-server request for
 * the player's own character.
 */
using PROTOCOL;
using PROTOCOL.WORLD;
using UnityForms;

public class Logout_Dlg : EzForm
{
	private Button m_Btn_Close;

	private Button m_Btn_Logout;

	private Button m_Btn_DeleteCharacter;

	public override void InitializeComponent()
	{
		EzForm form = this;
		NrTSingleton<UIBaseFileManager>.Instance.LoadFileAll(eUIOsType.MOBILE, ref form, "Login/Dlg_Logout_Mobile", G_ID.LOGOUT_MAINDLG, false);
		base.TopMost = true;
		SetScreenCenter();
		ShowBlackBG();
	}

	public override void SetComponent()
	{
		m_Btn_Close = (GetControl("BT_Close") as Button);
		Button btn_Close = m_Btn_Close;
		// Delegate.Combine keeps any handler already on Click and adds this one after it, so
		// calling SetComponent twice would attach the handler twice.
		btn_Close.Click = (EZValueChangedDelegate)System.Delegate.Combine(btn_Close.Click, new EZValueChangedDelegate(OnClick_Close));
		m_Btn_Logout = (GetControl("BT_Logout") as Button);
		Button btn_Logout = m_Btn_Logout;
		btn_Logout.Click = (EZValueChangedDelegate)System.Delegate.Combine(btn_Logout.Click, new EZValueChangedDelegate(OnClick_Logout));
		m_Btn_DeleteCharacter = (GetControl("BT_ChDelete") as Button);
		Button btn_DeleteCharacter = m_Btn_DeleteCharacter;
		btn_DeleteCharacter.Click = (EZValueChangedDelegate)System.Delegate.Combine(btn_DeleteCharacter.Click, new EZValueChangedDelegate(OnClick_DeleteCharacter));
	}

	public override void InitData()
	{
		base.InitData();
	}

	private void OnClick_Close(IUIObject obj)
	{
		Close();
	}

	private void OnClick_Logout(IUIObject a_cUIObject)
	{
		TsLog.LogError("OnClick_Logout");
		// Player preferences are reset before ReLogin runs.
		NrTSingleton<NrMainSystem>.Instance.Init_PlayerPrefInfo();
		NrTSingleton<NrMainSystem>.Instance.ReLogin(true, true);
	}

	private void OnClick_DeleteCharacter(IUIObject a_cUIObject)
	{
		TsLog.LogError("OnClick_DeleteCharacter");
		RequestDeleteChar();
	}

	public void RequestDeleteChar()
	{
		// The request carries the CID from the player's MyCharInfo and RequireType 1, and is sent
		// under the message id given to SendObject.
		WS_DELETE_CHAR_REQ request = new WS_DELETE_CHAR_REQ();
		request.i64Cid = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.m_CID;
		request.RequireType = 1;
		SendPacket.GetInstance().SendObject(268435484, request);
	}
}
