/*
 * Shows a large modal message box with a title, a note, an OK button and two cancel buttons; each
 * button runs an optional callback and then closes the form. InitializeComponent loads the layout
 * and puts the form on top at screen center, and SetComponent then looks up the controls by name
 * and hooks their clicks. The static helpers load the form through the forms manager, pick which
 * layers show, fill in text and register callbacks that all receive the single shared objData.
 */
using UnityEngine;
using UnityForms;

public class MsgBox_Big_Dlg :  UnityForms.EzForm
{
	public delegate void FUNC_ACT(object obj);

	UnityForms.Label	Label_title;
	UnityForms.Button	Button_ok;
	UnityForms.Button	Button_cancel;
	UnityForms.Button	Button_cancel2;
	UnityForms.Label	Label_Note;

	FUNC_ACT	funcAction;
	FUNC_ACT	funcAction_Cancel;
	/// <summary>
	/// Both Set_BtnOkEvent and Set_BtnCancelEvent write this field, so whichever ran last decides
	/// what both callbacks get; in the two-callback SetMsg, for instance, OK receives Cancelobj.
	/// </summary>
	object		objData;
	
	public override void	InitializeComponent()
	{
		UIBaseFileManager fileManager = NrTSingleton<UIBaseFileManager>.Instance;
		UnityForms.EzForm form = this;
		fileManager.LoadFileAll((eUIOsType)3, ref form,
			"MsgBox/DLG_MsgBox_Big_mobile", G_ID.MSGBOX_BIG_MOBILE, false);

		TopMost = true;
		SetLocation(0.0f, 0.0f);
		SetScreenCenter();
		base.ShowInvisibleBG_Click_Close();
	}

	public override	void SetComponent()
	{
		Label_title		= GetControl("Label_title") as UnityForms.Label;
		Button_ok		= GetControl("Button_ok") as UnityForms.Button;
		Button_ok.Click = OnClickOk;

		Button_cancel	= GetControl("Button_cancel")	as UnityForms.Button;
		Button_cancel.Click = OnClickCancel;

		// Both cancel buttons share one handler, so they behave the same and Set_BtCancelMsg
		// labels both.
		Button_cancel2	= GetControl("Button_cancel2")	as UnityForms.Button;
		Button_cancel2.Click = OnClickCancel;

		Label_Note		= GetControl("Label_Note") as UnityForms.Label;
	}

	void OnClickOk(IUIObject obj)
	{
		if(funcAction != null)
		{
			funcAction(objData);
		}
		// Close runs whether or not a callback was set, so a box without callbacks still
		// dismisses.
		Close();
	}

	void OnClickCancel(IUIObject obj)
	{
		if(funcAction_Cancel != null)
		{
			funcAction_Cancel(objData);
		}

		Close();
	}
	
	public void Set_TextMessage(string strTitle, string strMsg)
	{
		Label_title.Text = strTitle;
		Label_Note.Text = strMsg;
	}

	public void Set_TextMessage2(string strMsg)
	{
		Label_Note.Text = strMsg;
	}

	public void Set_BtCancelMsg(string strMsg)
	{
		Button_cancel.Text = strMsg;
		Button_cancel2.Text = strMsg;
	}


	public void Set_BtOKMsg(string strMsg)
	{
		Button_ok.Text = strMsg;
	}


	// ok 누르는 시점에서 데이터 필요한면 넘겨주겠끔.
	public void	Set_BtnOkEvent(FUNC_ACT ClickEvent, object obj)
	{
		funcAction	= ClickEvent;
		objData		= obj;	
	}

	// cancel 누르는 시점에서 데이터 필요한면 넘겨주겠끔.
	public void	Set_BtnCancelEvent(FUNC_ACT ClickEvent, object obj)
	{
		funcAction_Cancel	= ClickEvent;
		objData				= obj;
	}

	

	public void SetCloseEvent(UnityForms.EzForm.CLOSE_EVENT closeEvent)
	{
		CloseEvent = closeEvent;
	}


	public static void	SetMsg(string strTitle, string strMsg, FUNC_ACT okEvent, object obj = null)
	{
		MsgBox_Big_Dlg msgbox =NrTSingleton<UnityForms.FormsManager>.Instance.LoadForm(G_ID.MSGBOX_BIG_MOBILE) as MsgBox_Big_Dlg;

		// If the loaded form is missing or is not this type, the call does nothing and no callback
		// is kept.
		if (msgbox != null)
		{
			msgbox.SetShowLayer(0, true);
			msgbox.SetShowLayer(1, true);
			msgbox.SetShowLayer(2, false);
			msgbox.Set_TextMessage(strTitle, strMsg);
			msgbox.Set_BtnOkEvent(okEvent, obj);
		}
	}

	public static void	SetMsg(string strTitle, string strMsg, FUNC_ACT okEvent, object OKobj, FUNC_ACT CancelEvent, object Cancelobj)
	{
		MsgBox_Big_Dlg msgbox = NrTSingleton<UnityForms.FormsManager>.Instance.LoadForm(G_ID.MSGBOX_BIG_MOBILE) as MsgBox_Big_Dlg;

		if (msgbox != null)
		{
			msgbox.SetShowLayer(0, true);
			msgbox.SetShowLayer(1, true);
			msgbox.SetShowLayer(2, false);
			msgbox.Set_TextMessage(strTitle, strMsg);
			msgbox.Set_BtnOkEvent(okEvent, OKobj);
			msgbox.Set_BtnCancelEvent(CancelEvent, Cancelobj);
		}
	}

    public static void DebtAgreeMsg(FUNC_ACT okEvent, FUNC_ACT closeEvent, UserNotify.UserNoti notiInfo)
    {
		MsgBox_Big_Dlg msgbox = NrTSingleton<UnityForms.FormsManager>.Instance.LoadForm(G_ID.MSGBOX_BIG_MOBILE) as MsgBox_Big_Dlg;

		if(msgbox != null)
		{
			msgbox.forceAntiClose = true;
			msgbox.ShowBlackBG();
			// Takes CloseForm off the black background's value-changed delegates, so that control
			// no longer calls it.
			msgbox.BLACK_BG.RemoveValueChangedDelegate(msgbox.CloseForm);
			msgbox.SetShowLayer(0, true);
			msgbox.SetShowLayer(1, true);
			msgbox.SetShowLayer(2, false);

			string title = NrTSingleton<TableText>.Instance.GetTextByMessageBox("40");
			// Body text is looked up by the notification's langIdx turned into a string, while the
			// title uses the fixed message-box key "40".
			string contents = NrTSingleton<TableText>.Instance.GetTextByMessageBox(notiInfo.info.langIdx.ToString());

			msgbox.Set_TextMessage(title, contents);
			msgbox.Set_BtnOkEvent(okEvent, notiInfo);
			msgbox.Set_BtnCancelEvent(closeEvent, notiInfo);
		}
	}

}
