/// <summary>
/// Asks whether to pay gunballs (the cash currency) for something, in the form of MsgBox_Buy_Dlg:
/// a title, a message and the gunballs it costs. OK closes the box and runs the caller's action
/// with its object; the server checks the gunballs held. Cancel only closes it (CloseEvent hears
/// of either).
/// </summary>
public class DLG_MsgBox_Lack_Gunball : Form
{
	public delegate void FUNC_ACT(object obj);

	private UILabel m_Label_Title;
	private UILabel m_La_TextArea;
	private UILabel m_La_Gunballnum;
	private FUNC_ACT m_OkEvent;
	private object m_OkObject;

	public override void OnInitComponent()
	{
		m_Label_Title = GetControl<UILabel>("Label_Title");
		m_La_TextArea = GetControl<UILabel>("La_TextArea");
		m_La_Gunballnum = GetControl<UILabel>("La_Gunballnum");
		GetControl<UITextButton>("BT_OK").Click = OnClickOK;
		SetCloseButton(GetControl<UITextButton>("BT_Cancel"));
	}

	public void Set_TextMessage(string title, string message, int price)
	{
		m_Label_Title.text = title;
		m_La_TextArea.text = message;
		m_La_Gunballnum.text = price.ToString("n0");
	}

	public void Set_BtnOkEvent(FUNC_ACT okEvent, object obj)
	{
		m_OkEvent = okEvent;
		m_OkObject = obj;
	}

	private void OnClickOK(UITextButton obj)
	{
		base.Close();
		if (m_OkEvent != null)
		{
			m_OkEvent(m_OkObject);
		}
	}
}
