/*
 * Shows a general message box built on Form; OnInitComponent binds its controls by name through
 * dataBindContext, and the other lifecycle hooks do nothing. OK-type buttons invoke an optional OK
 * callback with objDataOK, cancel-type buttons invoke an optional cancel callback with
 * objDataCancel, and every click then closes the form. Static helpers open the dialog through
 * UIMgr under G_ID.MSGBOX_LADDER_DLG, switch layers 0 to 5 on or off to pick a layout, fill in
 * text and register callbacks; each helper sets all six layers explicitly.
 */
using System;

public class MsgBox_Dlg : Form
{
	public delegate void FUNC_ACT(object obj);
	public delegate void FUNC_CANCEL(object obj);


	UILabel LbTitle;
	UILabel LbNote;
	UITextButton BtOK;
	UITextButton BtCancel;
	UITextButton BtCancel2;
	UITextButton BT_ChangeSeason;

	UILabel Label_Note2;
	UILabel La_Timename1;
	UILabel La_Time1;
	UILabel La_Timename2;
	UILabel La_Time2;

	FUNC_ACT	funcAction;
	FUNC_CANCEL funcAction_Cancel;
	/// <summary>
	/// Kept apart from objDataCancel, so each button passes the object registered with its own
	/// setter.
	/// </summary>
	object		objDataOK;
	object		objDataCancel;

	public MsgBox_Dlg(){}
	
	public override void	OnInitComponent()
	{
		LbTitle = dataBindContext.Get<UILabel>("Label_title");
		LbNote = dataBindContext.Get<UILabel>("Label_Note");
		BtOK = dataBindContext.Get<UITextButton>("Button_ok");
		BtOK.Click = new System.Action<UITextButton>(OnClickOk);

        // Clears any OK callback when the controls are bound, before a helper registers one.
        funcAction = null;

        BtCancel = dataBindContext.Get<UITextButton>("Button_cancel");
		BtCancel.Click = new System.Action<UITextButton>(OnClickCancel);

		BtCancel2 = dataBindContext.Get<UITextButton>("Button_cancel2");
		BtCancel2.Click = new System.Action<UITextButton>(OnClickCancel);

		BT_ChangeSeason = dataBindContext.Get<UITextButton>("BT_ChangeSeason");
		// BT_ChangeSeason reuses the OK handler, so it runs funcAction with objDataOK exactly like
		// Button_ok.
		BT_ChangeSeason.Click = new System.Action<UITextButton>(OnClickOk);


		Label_Note2 = dataBindContext.Get<UILabel>("Label_Note2");
		La_Timename1 = dataBindContext.Get<UILabel>("La_Timename1");
		La_Time1 = dataBindContext.Get<UILabel>("La_Time1");
		La_Timename2 = dataBindContext.Get<UILabel>("La_Timename2");
		La_Time2 = dataBindContext.Get<UILabel>("La_Time2");
	}

	public override	void OnInitData()
	{
	}

	public override	void OnShow()
	{
	}

	public override	void OnHide()
	{
	}

	public override	void OnEnter()
	{
	}

	public override	void OnClose()
	{
	}

	public override	void OnRefresh()
	{
	}

	void OnClickOk(UITextButton obj)
	{
		if(funcAction != null)
		{
			// A null OK callback is skipped, and the form still goes straight to Close.
			funcAction.Invoke(objDataOK);
		}
		Close();
	}

	void OnClickCancel(UITextButton obj)
	{
		if(funcAction_Cancel != null)
		{
			funcAction_Cancel.Invoke(objDataCancel);
		}
		Close();
	}
	
	public void Set_TextMessage(string strTitle, string strMsg)
	{
		LbTitle .text = strTitle;
		LbNote.text = strMsg;
	}

	public void Set_TextMessage2(string strMsg)
	{
		// Writes Label_Note2, not the LbNote used by Set_TextMessage; SetMsgBuffActive uses this
		// one, and it leaves the title untouched.
		Label_Note2 .text = strMsg;
	}

	public void SetBuffTime(string strTimeName1, string strTimeName2, long leftTime, long newTime)
	{
		La_Timename1.text = strTimeName1;
		La_Timename2.text = strTimeName2;

		// Both times arrive as longs and are turned to text by Plugin_Common.TimeToText_Normal.
		La_Time1.text = Plugin_Common.TimeToText_Normal(leftTime);
		La_Time2.text = Plugin_Common.TimeToText_Normal(newTime);
	}

	public void Set_BtCancelMsg(string strMsg)
	{
		BtCancel .text = strMsg;
		BtCancel2.text = strMsg;

	}


	public void Set_BtOKMsg(string strMsg)
	{
		BtOK.text = strMsg;
	}

	// ok 누르는 시점에서 데이터 필요한면 넘겨주겠끔.
	public void	Set_BtnOkEvent(FUNC_ACT ClickEvent, object obj)
	{
		funcAction		= ClickEvent;
		objDataOK		= obj;	
	}

	// cancel 누르는 시점에서 데이터 필요한면 넘겨주겠끔.
	public void	Set_BtnCancelEvent(FUNC_CANCEL ClickEvent, object obj)
	{
		funcAction_Cancel	= ClickEvent;
		objDataCancel		= obj;
	}

	public void SetCloseEvent(Form.CLOSE_EVENT closeEvent)
	{
		CloseEvent = closeEvent;
	}

	public static void	SetMsg(string strTitle, string strMsg, FUNC_ACT okEvent, object obj = null)
	{
		MsgBox_Dlg msgbox  = MonoBehaviour_Singleton<UIMgr>.Instance.Open<MsgBox_Dlg>(G_ID.MSGBOX_LADDER_DLG, string.Empty);

		// If Open returns null the helper does nothing, so the OK callback is never kept.
		if (msgbox != null)
		{
			msgbox.SetShowLayer(0, true);
			msgbox.SetShowLayer(1, true);
			msgbox.SetShowLayer(2, false);
			// Layers 3 to 5 are switched off so only layers 0 and 1 show, the same pattern the
			// two-callback overload uses.
			msgbox.SetShowLayer(3, false);
			msgbox.SetShowLayer(4, false);
			msgbox.SetShowLayer(5, false);

			msgbox.Set_TextMessage(strTitle, strMsg);
			msgbox.Set_BtnOkEvent(okEvent, obj);
		}
	}

	public static void	SetMsg(string strTitle, string strMsg, FUNC_ACT okEvent, object OKobj, FUNC_CANCEL CancelEvent, object Cancelobj)
	{
		MsgBox_Dlg msgbox  = MonoBehaviour_Singleton<UIMgr>.Instance.Open<MsgBox_Dlg>(G_ID.MSGBOX_LADDER_DLG, string.Empty);

		if (msgbox != null)
		{
			msgbox.SetShowLayer(0, true);
			msgbox.SetShowLayer(1, true);
			msgbox.SetShowLayer(2, false);
			msgbox.SetShowLayer(3, false);
			msgbox.SetShowLayer(4, false);
			msgbox.SetShowLayer(5, false);

			msgbox.Set_TextMessage(strTitle, strMsg);
			msgbox.Set_BtnOkEvent(okEvent, OKobj);
			msgbox.Set_BtnCancelEvent(CancelEvent, Cancelobj);
		}
	}

	public static void	SetMsgBlackBg(string strTitle, string strMsg, FUNC_ACT okEvent, object obj = null)
	{
		MsgBox_Dlg msgbox  = MonoBehaviour_Singleton<UIMgr>.Instance.Open<MsgBox_Dlg>(G_ID.MSGBOX_LADDER_DLG, string.Empty);

		if (msgbox != null)
		{
			msgbox.SetShowLayer(0, true);
			msgbox.SetShowLayer(1, false);
			msgbox.SetShowLayer(2, false);
			msgbox.SetShowLayer(3, false);
			// Unlike SetMsg, layer 1 stays hidden and layer 4 is shown in its place; button texts
			// are not set by this helper.
			msgbox.SetShowLayer(4, true);
			msgbox.SetShowLayer(5, false);

			msgbox.Set_TextMessage(strTitle, strMsg);
			msgbox.Set_BtnOkEvent(okEvent, obj);
		}
	}


	public static void	SetMsgBlackBg_OkCancel(string strTitle, string strMsg, string a_strOK, FUNC_ACT okEvent, object OKobj,string a_strCancel, FUNC_CANCEL CancelEvent, object Cancelobj)
	{
		MsgBox_Dlg msgbox  = MonoBehaviour_Singleton<UIMgr>.Instance.Open<MsgBox_Dlg>(G_ID.MSGBOX_LADDER_DLG, string.Empty);

		if (msgbox != null)
		{
			// The layer pattern matches the two-callback SetMsg; what this helper adds is custom
			// text for the OK button and both cancel buttons.
			msgbox.SetShowLayer(0, true);
			msgbox.SetShowLayer(1, true);
			msgbox.SetShowLayer(2, false);
			msgbox.SetShowLayer(3, false);
			msgbox.SetShowLayer(4, false);
			msgbox.SetShowLayer(5, false);

			msgbox.Set_TextMessage(strTitle, strMsg);
			msgbox.Set_BtOKMsg(a_strOK);
			msgbox.Set_BtCancelMsg(a_strCancel);
			msgbox.Set_BtnOkEvent(okEvent, OKobj);
			msgbox.Set_BtnCancelEvent(CancelEvent, Cancelobj);
		}
	}

	public static void CastleDestroyMsg(Form.CLOSE_EVENT closeEvent, long notiID)
	{
		MsgBox_Dlg msgbox = MonoBehaviour_Singleton<UIMgr>.Instance.Open<MsgBox_Dlg>(G_ID.MSGBOX_LADDER_DLG, string.Empty);

		if (msgbox != null)
		{
			msgbox.SetShowLayer(0, true);
			msgbox.SetShowLayer(1, false);
			// Layers 0 and 2 show here, with 1 and 4 hidden, and no OK or cancel callback is
			// registered; what runs on close comes from closeEvent.
			msgbox.SetShowLayer(2, true);
			msgbox.SetShowLayer(3, false);
			msgbox.SetShowLayer(4, false);
			msgbox.SetShowLayer(5, false);

			string title = NrTSingleton<TableText>.Instance.GetTextByMessageBox("40");
			string contents = NrTSingleton<TableText>.Instance.GetTextByMessageBox("41");
			// The cancel button label comes from TableTextBeforePatch, not TableText like the
			// title and body.
			string btnTxt = NrTSingleton<TableTextBeforePatch>.Instance.GetText("14");

			msgbox.Set_TextMessage(title, contents);
			msgbox.Set_BtCancelMsg(btnTxt);
			// Stores notiID in the inherited closeEventObj field alongside closeEvent.
			msgbox.closeEventObj = notiID;
			msgbox.SetCloseEvent(closeEvent);
		}
	}

	public static void SetCloseMsg(string title, string msg)
	{
		MsgBox_Dlg msgbox = MonoBehaviour_Singleton<UIMgr>.Instance.Open<MsgBox_Dlg>(G_ID.MSGBOX_LADDER_DLG, string.Empty);

		if (null != msgbox)
		{
			msgbox.SetShowLayer(0, true);
			msgbox.SetShowLayer(1, false);
			// Same layer layout as CastleDestroyMsg but with caller text, and this helper sets no
			// close event or callbacks.
			msgbox.SetShowLayer(2, true);
			msgbox.SetShowLayer(3, false);
			msgbox.SetShowLayer(4, false);
			msgbox.SetShowLayer(5, false);

			string titleTxt = title;
			string msgTxt = msg;
			msgbox.Set_TextMessage(titleTxt, msgTxt);
		}
	}

	public static void	SetMsgBuffActive(string strMsg, string strTimeName1, string strTimeName2, long leftTime, long newTime, FUNC_ACT okEvent, object OKobj, FUNC_CANCEL CancelEvent, object Cancelobj )
	{
		MsgBox_Dlg msgbox  = MonoBehaviour_Singleton<UIMgr>.Instance.Open<MsgBox_Dlg>(G_ID.MSGBOX_LADDER_DLG, string.Empty);

		if (msgbox != null)
		{
			msgbox.SetShowLayer(0, true);
			msgbox.SetShowLayer(1, true);
			msgbox.SetShowLayer(2, false);
			msgbox.SetShowLayer(3, false);
			msgbox.SetShowLayer(4, false);
			// Layer 5 is shown only by this helper; text goes to Label_Note2 and the two time
			// labels, while LbTitle is not written.
			msgbox.SetShowLayer(5, true);

			msgbox.Set_TextMessage2(strMsg);
			msgbox.SetBuffTime(strTimeName1, strTimeName2, leftTime, newTime);
			msgbox.Set_BtnOkEvent(okEvent, OKobj);
			msgbox.Set_BtnCancelEvent(CancelEvent, Cancelobj);
		}
	}


}
