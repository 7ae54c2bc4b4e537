using System;

/// <summary>
/// The common message box: a title, a message and OK / cancel buttons whose handlers get the box
/// and the object given with them. Create opens a new box each time; CreateOnce reuses the one box
/// of its form id. eMsgType decides the buttons: MB_OK and MB_ASSERT show OK alone.
/// </summary>
public class MsgBoxUI : Form
{
	private static int s_CreateCount = 0;

	UILabel		m_LbTitle;
	UILabel		m_LbNote;
	UILabel		m_LbNote2;
	UITextButton m_BtOK;
	UITextButton m_BtCancel;

	Action<MsgBoxUI, object> m_OkAction;
	Action<MsgBoxUI, object> m_CancelAction;
	object m_OkObject;
	object m_CancelObject;

	eMsgType		m_eMsgType = eMsgType.MB_OK;
	eMsgBoxUsedType	m_eUsedType = eMsgBoxUsedType.eNORMAL;
	string			m_strTitle = string.Empty;
	string			m_strMessage = string.Empty;
	string			m_strSubMessage = string.Empty;
	string			m_strOKText = string.Empty;
	string			m_strCancelText = string.Empty;

	public MsgBoxUI()
	{
	}

	public override void OnInitComponent()
	{
		m_LbTitle	= GetControl<UILabel>("Label_title");
		m_LbNote	= GetControl<UILabel>("Label_Note");
		m_LbNote2	= GetControl<UILabel>("Label_Note2");
		m_BtOK		= GetControl<UITextButton>("Button_OK");
		m_BtCancel	= GetControl<UITextButton>("Button_Cancel");

		if (m_BtOK != null)
			m_BtOK.Click = OnClickOK;
		if (m_BtCancel != null)
			m_BtCancel.Click = OnClickCancel;

		Apply();
	}

	public eMsgType MsgType
	{
		get { return m_eMsgType; }
	}

	public eMsgBoxUsedType UsedType
	{
		get { return m_eUsedType; }
	}

	public void SetMsgBoxUsedType(eMsgBoxUsedType usedType)
	{
		m_eUsedType = usedType;
	}

	public void SetMsg(Action<MsgBoxUI, object> okAction, object okObject, Action<MsgBoxUI, object> cancelAction, object cancelObject, string title, string message, eMsgType msgType)
	{
		SetMsg(okAction, okObject, cancelAction, cancelObject, title, message, string.Empty, msgType);
	}

	/// <summary>
	/// subMessage goes under the message, on the second note line.
	/// </summary>
	public void SetMsg(Action<MsgBoxUI, object> okAction, object okObject, Action<MsgBoxUI, object> cancelAction, object cancelObject, string title, string message, string subMessage, eMsgType msgType)
	{
		m_OkAction = okAction;
		m_OkObject = okObject;
		m_CancelAction = cancelAction;
		m_CancelObject = cancelObject;
		m_eMsgType = msgType;
		m_strTitle = title ?? string.Empty;
		m_strMessage = message ?? string.Empty;
		m_strSubMessage = subMessage ?? string.Empty;

		Apply();
	}

	public void SetButtonOKText(string text)
	{
		m_strOKText = text ?? string.Empty;
		Apply();
	}

	public void SetButtonCancelText(string text)
	{
		m_strCancelText = text ?? string.Empty;
		Apply();
	}

	/// <summary>
	/// Puts the texts and the buttons the message type asks for on the box; before the box is
	/// first opened its controls are not looked up yet, and OnInitComponent applies them.
	/// </summary>
	void Apply()
	{
		if (m_LbTitle != null)
			m_LbTitle.text = m_strTitle;
		if (m_LbNote != null)
			m_LbNote.text = m_strMessage;
		if (m_LbNote2 != null)
			m_LbNote2.text = m_strSubMessage;
		if (m_BtOK != null && !string.IsNullOrEmpty(m_strOKText))
			m_BtOK.text = m_strOKText;
		if (m_BtCancel != null)
		{
			if (!string.IsNullOrEmpty(m_strCancelText))
				m_BtCancel.text = m_strCancelText;
			bool withCancel = m_eMsgType != eMsgType.MB_OK && m_eMsgType != eMsgType.MB_ASSERT;
			m_BtCancel.gameObject.SetActive(withCancel);
		}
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

	#region Create

	public static MsgBoxUI Create(string title, string message)
	{
		return Create(null, null, null, null, title, message, eMsgType.MB_OK);
	}

	/// <summary>
	/// A new box of the given form id (its view) with OK alone.
	/// </summary>
	public static MsgBoxUI Create(string title, string message, G_ID formID)
	{
		return Create(null, null, title, message, eMsgType.MB_OK, formID);
	}

	/// <summary>
	/// A new box of the given form id (its view).
	/// </summary>
	public static MsgBoxUI Create(Action<MsgBoxUI, object> okAction, object okObject, string title, string message, eMsgType msgType, G_ID formID)
	{
		s_CreateCount++;
		MsgBoxUI msgBox = MonoBehaviour_Singleton<UIMgr>.Instance.Load<MsgBoxUI>(formID, "MsgBoxUI" + s_CreateCount);
		return Open(msgBox, okAction, okObject, null, null, title, message, msgType);
	}

	public static MsgBoxUI Create(Action<MsgBoxUI, object> okAction, object okObject, string title, string message)
	{
		return Create(okAction, okObject, null, null, title, message, eMsgType.MB_OK);
	}

	public static MsgBoxUI Create(Action<MsgBoxUI, object> okAction, object okObject, string title, string message, eMsgType msgType)
	{
		return Create(okAction, okObject, null, null, title, message, msgType);
	}

	public static MsgBoxUI Create(Action<MsgBoxUI, object> okAction, object okObject, Action<MsgBoxUI, object> cancelAction, object cancelObject, string title, string message)
	{
		return Create(okAction, okObject, cancelAction, cancelObject, title, message, eMsgType.MB_OK_CANCEL);
	}

	/// <summary>
	/// Opens a new box (a new tag of MSGBOXUI_DLG), so boxes opened one after another stand
	/// together.
	/// </summary>
	public static MsgBoxUI Create(Action<MsgBoxUI, object> okAction, object okObject, Action<MsgBoxUI, object> cancelAction, object cancelObject, string title, string message, eMsgType msgType)
	{
		s_CreateCount++;
		MsgBoxUI msgBox = MonoBehaviour_Singleton<UIMgr>.Instance.Load<MsgBoxUI>(G_ID.MSGBOXUI_DLG, "MsgBoxUI" + s_CreateCount);
		return Open(msgBox, okAction, okObject, cancelAction, cancelObject, title, message, msgType);
	}

	public static MsgBoxUI CreateOnce(Action<MsgBoxUI, object> okAction, object okObject, string title, string message)
	{
		return CreateOnce(okAction, okObject, title, message, eMsgType.MB_OK, G_ID.MSGBOXUI_DLG);
	}

	public static MsgBoxUI CreateOnce(string title, string message)
	{
		return CreateOnce(null, null, title, message, eMsgType.MB_OK, G_ID.MSGBOXUI_DLG);
	}

	public static MsgBoxUI CreateOnce(string title, string message, G_ID formID)
	{
		return CreateOnce(null, null, title, message, eMsgType.MB_OK, formID);
	}

	public static MsgBoxUI CreateOnce(Action<MsgBoxUI, object> okAction, object okObject, string title, string message, eMsgType msgType)
	{
		return CreateOnce(okAction, okObject, title, message, msgType, G_ID.MSGBOXUI_DLG);
	}

	/// <summary>
	/// Uses the one box of the form id: a second call while it is open rewrites it.
	/// </summary>
	public static MsgBoxUI CreateOnce(Action<MsgBoxUI, object> okAction, object okObject, string title, string message, eMsgType msgType, G_ID formID)
	{
		MsgBoxUI msgBox = MonoBehaviour_Singleton<UIMgr>.Instance.Load<MsgBoxUI>(formID, string.Empty);
		return Open(msgBox, okAction, okObject, null, null, title, message, msgType);
	}

	static MsgBoxUI Open(MsgBoxUI msgBox, Action<MsgBoxUI, object> okAction, object okObject, Action<MsgBoxUI, object> cancelAction, object cancelObject, string title, string message, eMsgType msgType)
	{
		if (msgBox == null)
		{
			TsLog.LogWarning("MsgBoxUI: no box for " + title + " / " + message);
			return null;
		}
		msgBox.SetMsg(okAction, okObject, cancelAction, cancelObject, title, message, msgType);
		msgBox.Open<MsgBoxUI>();
		return msgBox;
	}

	#endregion
}
