/*
 * Collects a new character name for an item-based rename, checks that it is non-empty and 2 to 10
 * characters long, and then sends it together with the stored item kind as a rename request. A tap
 * on the main background sprite closes the dialog.
 */
using PROTOCOL;
using PROTOCOL.GAME;
using PROTOCOL.GAME.ID;

public class ChangeName_Dlg : Form
{
	/// 컨트롤 ////////////////////
	private UIInput					m_TF_WriteName;
	private UITextButton			m_BT_Enter;
	
	/// <summary>
	/// Item kind sent with the request; it stays 0 unless SetItemKind is called before the player
	/// confirms.
	/// </summary>
	private long					itemKind = 0;
	/// 컨트롤 ////////////////////
	
	public ChangeName_Dlg()
	{
	}

	public override void OnInitComponent()
	{
		//고정값
		UISprite mainSprite = GetControl<UISprite>("DT_MainBG");
		// The sprite needs a collider before the UIButton added to it can receive clicks.
		NGUITools.AddWidgetCollider(mainSprite.gameObject);
		UIButton sprteBtn = mainSprite.gameObject.AddComponent<UIButton>();
		sprteBtn.tweenTarget = mainSprite.gameObject;
		sprteBtn.onClick.Add(new EventDelegate(()=>
		{
			Close();
		}));

		//컨트롤
		m_TF_WriteName				= GetControl<UIInput>("TF_WriteName");
		m_TF_WriteName.validation = UIInput.Validation.Username;
		
		m_BT_Enter					= GetControl<UITextButton>("BT_Enter");
		
		
		m_BT_Enter.Click = ClickOK;
	}

	public override void OnInitData()
	{
	}

	public override void OnShow()
	{
	}

	public override void OnHide()
	{
	}

	public override void OnEnter()
	{
	}

	public override void OnClose()
	{
	}

	public override void OnRefresh()
	{
	}

	public void SetItemKind(long itemKind)
	{
		this.itemKind = itemKind;
	}

	public void ClickOK(UITextButton _obj)
	{
		string user_name = m_TF_WriteName.value;

		if(string.IsNullOrEmpty(user_name))
		{
			string noname = NrTSingleton<TableText>.Instance.GetTextByNotify("855");
			DLG_Notify_Message_mobile.SetNotifyMsg(noname);
			return;
		}

		// Length counts UTF-16 chars, so a 5-char name passes, while a 1-char or 11-char name is
		// stopped with its own notice.
		if(user_name.Length < 2)
		{
			string minname = NrTSingleton<TableText>.Instance.GetTextByNotify("788");
			DLG_Notify_Message_mobile.SetNotifyMsg(minname);
			return;
		}

		if(user_name.Length > 10)
		{
			string maxname = NrTSingleton<TableText>.Instance.GetTextByNotify("789");
			DLG_Notify_Message_mobile.SetNotifyMsg(maxname);
			return;
		}

		GS_CHARNAME_CHANGE_USEITEM_REQ kEvent = new GS_CHARNAME_CHANGE_USEITEM_REQ();
		TKString.StringChar(user_name, ref kEvent.user_name);
		kEvent.itemKind = itemKind;
		SendPacket.GetInstance().SendObject(ePACKET_ID.GU_CHARNAME_CHANGE_USEITEM_REQ, kEvent);
	}
	
	private void vb()
	{
		Close();
	}
}
