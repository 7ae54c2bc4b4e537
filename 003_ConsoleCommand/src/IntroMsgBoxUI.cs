using System;

/// <summary>
/// The message box of the first screens (before the tables are patched in): a title, a message
/// and OK / cancel buttons whose handlers get the box and the object given with them.
/// </summary>
public class IntroMsgBoxUI : Form
{
	UILabel		m_LbTitle;
	UILabel		m_LbNote;
	UITextButton m_BtOK;
	UITextButton m_BtCancel;

	Action<IntroMsgBoxUI, object> m_OkAction;
	Action<IntroMsgBoxUI, object> m_CancelAction;
	object m_OkObject;
	object m_CancelObject;

	eMsgType	m_eMsgType = eMsgType.MB_OK;
	string		m_strTitle = string.Empty;
	string		m_strMessage = string.Empty;
	string		m_strOKText = string.Empty;

	public IntroMsgBoxUI()
	{
	}

	public override void OnInitComponent()
	{
		m_LbTitle	= GetControl<UILabel>("Label_title");
		m_LbNote	= GetControl<UILabel>("Label_Note");
		m_BtOK		= GetControl<UITextButton>("Button_OK");
		m_BtCancel	= GetControl<UITextButton>("Button_Cancel");

		if (m_BtOK != null)
			m_BtOK.Click = OnClickOK;
		if (m_BtCancel != null)
			m_BtCancel.Click = OnClickCancel;

		Apply();
	}

	/// <summary>
	/// The OK button's text.
	/// </summary>
	public void SetBtnChangeName(string text)
	{
		m_strOKText = text ?? string.Empty;
		Apply();
	}

	public void SetMsg(Action<IntroMsgBoxUI, object> okAction, object okObject, Action<IntroMsgBoxUI, object> cancelAction, object cancelObject, string title, string message, eMsgType msgType)
	{
		m_OkAction = okAction;
		m_OkObject = okObject;
		m_CancelAction = cancelAction;
		m_CancelObject = cancelObject;
		m_eMsgType = msgType;
		m_strTitle = title ?? string.Empty;
		m_strMessage = message ?? string.Empty;
		Apply();
	}

	/// <summary>
	/// Puts the texts and the buttons the message type asks for on the box once its controls are
	/// looked up (OnInitComponent, at the first open).
	/// </summary>
	void Apply()
	{
		if (m_LbTitle != null)
			m_LbTitle.text = m_strTitle;
		if (m_LbNote != null)
			m_LbNote.text = m_strMessage;
		if (m_BtOK != null && !string.IsNullOrEmpty(m_strOKText))
			m_BtOK.text = m_strOKText;
		if (m_BtCancel != null)
			m_BtCancel.gameObject.SetActive(m_eMsgType != eMsgType.MB_OK && m_eMsgType != eMsgType.MB_ASSERT);
	}

	/// <summary>
	/// The handler runs first; a box whose handler did not close it closes afterwards.
	/// </summary>
	void OnClickOK(UITextButton button)
	{
		if (m_OkAction != null)
			m_OkAction(this, m_OkObject);
		if (!isDestory)
			Close();
	}

	void OnClickCancel(UITextButton button)
	{
		if (m_CancelAction != null)
			m_CancelAction(this, m_CancelObject);
		if (!isDestory)
			Close();
	}
}
