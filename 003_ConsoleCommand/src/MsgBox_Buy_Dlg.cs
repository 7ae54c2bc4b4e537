/// <summary>
/// Asks whether to pay gold for something: a title, a message and the gold it costs. OK runs the
/// caller's action with its object when the player holds the gold; otherwise the gold shortage
/// box opens with the gold missing.
/// </summary>
public class MsgBox_Buy_Dlg : Form
{
	public const long GOLD_ITEM_UNIQUE = 700001L;

	public delegate void FUNC_ACT(object obj);

	private UILabel m_Label_Title;
	private UILabel m_La_TextArea;
	private UILabel m_La_Goldnum;
	private FUNC_ACT m_OkEvent;
	private object m_OkObject;
	private long m_lCost;

	public override void OnInitComponent()
	{
		m_Label_Title = GetControl<UILabel>("Label_Title");
		m_La_TextArea = GetControl<UILabel>("La_TextArea");
		m_La_Goldnum = GetControl<UILabel>("La_Goldnum");
		GetControl<UITextButton>("BT_OK").Click = OnClickOK;
		SetCloseButton(GetControl<UITextButton>("BT_Cancel"));
	}

	public void Set_TextMessage(string title, string message, long cost)
	{
		m_Label_Title.text = title;
		m_La_TextArea.text = message;
		m_lCost = cost;
		m_La_Goldnum.text = cost.ToString("n0");
	}

	public void Set_BtnOkEvent(FUNC_ACT okEvent)
	{
		Set_BtnOkEvent(okEvent, null);
	}

	public void Set_BtnOkEvent(FUNC_ACT okEvent, object obj)
	{
		m_OkEvent = okEvent;
		m_OkObject = obj;
	}

	private void OnClickOK(UITextButton obj)
	{
		long gold = Common_Item.GetItemNum(GOLD_ITEM_UNIQUE);
		base.Close();
		if (gold < m_lCost)
		{
			MsgBox_BuyGold_Dlg.OpenDlg((int)(m_lCost - gold));
			return;
		}
		if (m_OkEvent != null)
		{
			m_OkEvent(m_OkObject);
		}
	}
}
