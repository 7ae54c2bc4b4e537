/*
 * Shows one confirmation dialog for three actions: a normal character reset, a premium reset that
 * needs an item, or account deletion. SetInitType chooses the action. OnShow calls SetData, which
 * fills the title and note and sets the OK button's click handler for that action. Each OK handler
 * first runs a precondition check that posts a system message and stops on failure. It then
 * compares the typed input with a confirmation phrase from the text table. On a match it sends a
 * request packet and opens a game-close message box.
 */
using System.Collections.Generic;

public class System_CharReset_Dlg  : Form
{
	private UILabel					m_Label_title;
	private UILabel					m_Label_Note;
	private UIInput					m_TextField_NowDelete;

	private UITextButton			m_Button_ok;
	private UITextButton			m_Button_cancel;

	/// <summary>
	/// Chooses which texts and which OK handler SetData installs; stored through SetInitType.
	/// </summary>
	public enum eInitType
	{
		Normal = 0,
		Premium,
		DeleteAccount,
	}

	// init
	eInitType						m_initType = eInitType.Normal;


	public System_CharReset_Dlg()
	{}
	
	/// <summary>
	/// SetLayer1 sets OnClick_OK_Normal as the default OK handler, and SetData may replace it each
	/// time the dialog is shown.
	/// </summary>
	public override void						OnInitComponent()
	{
		SetLayer0();
		SetLayer1();
	}
	public override void						OnInitData()
	{
	}
	/// <summary>
	/// SetData runs on every show, so a type set with SetInitType after a close takes effect the
	/// next time the dialog is shown.
	/// </summary>
	public override void						OnShow(){SetData();}
	public override void						OnHide(){}
	public override void						OnEnter(){}
	public override void						OnClose(){}
	public override void						OnRefresh(){}

	void SetLayer0()
	{
		m_Label_title						= dataBindContext.Get<UILabel>("Label_title");
		m_Label_Note						= dataBindContext.Get<UILabel>("Label_Note");
		m_TextField_NowDelete				= dataBindContext.Get<UIInput>("TextField_NowDelete");
	}
	void SetLayer1()
	{
		m_Button_ok = dataBindContext.Get<UITextButton>("Button_ok");
		m_Button_ok.GetComponentInChildren<UILabel>().text = NrTSingleton<TableText>.Instance.GetTextByInterface("90");
		m_Button_ok.Click = OnClick_OK_Normal;
		m_Button_cancel						= dataBindContext.Get<UITextButton>("Button_cancel");
		m_Button_cancel.GetComponentInChildren<UILabel>().text = NrTSingleton<TableText>.Instance.GetTextByInterface("91");
		// Cancel closes the container and sends nothing.
		m_Button_cancel.Click				= (_button)=>{ base.container.Close(); };
	}

	void SetData()
	{
		// Only the three enum cases are handled; any other value keeps the labels and OK handler
		// left by SetLayer1 or the previous show.
		if (m_initType == eInitType.Normal)
		{
			m_Label_title.text					= NrTSingleton<TableText>.Instance.GetTextByInterface("420");
			
			string	strContents					= string.Empty;
			string strFormat					= NrTSingleton<TableText>.Instance.GetTextByMessageBox("38");
			// ReplaceParam builds strContents from strFormat by putting the current level into
			// "lv" and the character name into "name".
			NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strContents,
			strFormat,
			"lv",	NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.GetLevel(),
			"name",	NrTSingleton<NrCharacterManager>.Instance.Get_Name());
			m_Label_Note.text					= strContents;

			m_Button_ok.Click					= OnClick_OK_Normal;
		}
		else if (m_initType == eInitType.Premium)
		{
			m_Label_title.text					= NrTSingleton<TableText>.Instance.GetTextByInterface("3061");

			string	strContents					= string.Empty;
			string strFormat					= NrTSingleton<TableText>.Instance.GetTextByMessageBox("64");
			NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strContents,
				strFormat,
				"lv", NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.GetLevel(),
				"name", NrTSingleton<NrCharacterManager>.Instance.Get_Name());
			m_Label_Note.text = strContents;

			m_Button_ok.Click					= OnClick_OK_Primium;
		}
		else if (m_initType == eInitType.DeleteAccount)
		{
			// The account-deletion note is used as is, with no parameters filled in.
			string _strTitle = NrTSingleton<TableText>.Instance.GetTextByInterface("1323");
			string _strNote = NrTSingleton<TableText>.Instance.GetTextByMessageBox("66");

			m_Label_title.text = _strTitle;
			m_Label_Note.text = _strNote;

			m_Button_ok.Click = OnClick_OK_AccountDelete;
		}
	}


	/// <summary>
	/// Checks run in order and the first failure returns false. The cooldown check applies only at
	/// GM level 0 and fails without a message. For example, a non-GM whose init cool time is later
	/// than the current time is refused without any notice.
	/// </summary>
	private bool ResetCharCheck()
	{
		if (NrGlobalReference.Instance.GetGMLevel() == 0
		   && NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.GetInitCoolTime() > Plugin_Common.GetCurTime())
		{
			return false;
		}


		// 전쟁 중
		List<MyWarInfoClient> _warList = NrTSingleton<WarManager>.Instance.GetWarList();
		if (0 < _warList.Count)
		{
			string strNotify = NrTSingleton<TableText>.Instance.GetTextByNotify("18");
			Main_UI_SystemMessage.ADDMessage(strNotify, SYSTEM_MESSAGE_TYPE.CENTER_3);
			return false;
		}

		// 길드 가입 중일때
		NEWGUILD.NewGuildMember _guildMember = NrTSingleton<NewGuildManager>.Instance.GetMemberInfoFromPersonID(NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.m_CID);
		// A non-null member record for this character's CID means the character is in a guild.
		if (null != _guildMember)
		{
			string strNotify = NrTSingleton<TableText>.Instance.GetTextByNotify("892");
			Main_UI_SystemMessage.ADDMessage(strNotify, SYSTEM_MESSAGE_TYPE.CENTER_3);
			return false;
		}

		// 초기 캐릭터 여부
		string strCharName = string.Format("#KOR#{0}", NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.m_CID);
		if (string.Compare(strCharName, NrTSingleton<NrCharacterManager>.Instance.Get_Name()) == 0)
		{
			Main_UI_SystemMessage.ADDMessage(NrTSingleton<TableText>.Instance.GetTextByNotify("17"), SYSTEM_MESSAGE_TYPE.CENTER_3);
			return false;
		}


		return true;
	}

	/// <summary>
	/// Unlike ResetCharCheck, this has no cooldown or GM check, and it tests guild state with
	/// IsExistGuild instead of a lookup by CID.
	/// </summary>
	private bool DeleteCharCheck()
	{
		// 전쟁 중
		List<MyWarInfoClient> _warList = NrTSingleton<WarManager>.Instance.GetWarList();
		if (0 < _warList.Count)
		{
			string strNotify = NrTSingleton<TableText>.Instance.GetTextByNotify("19");
			Main_UI_SystemMessage.ADDMessage(strNotify, SYSTEM_MESSAGE_TYPE.CENTER_3);
			return false;
		}

		// 길드 가입 중일때
		if (NrTSingleton<NewGuildManager>.Instance.IsExistGuild() == true)
		{
			string strNotify = NrTSingleton<TableText>.Instance.GetTextByNotify("20");
			Main_UI_SystemMessage.ADDMessage(strNotify, SYSTEM_MESSAGE_TYPE.CENTER_3);
			return false;
		}

	
		return true;
	}

	void OnClick_OK_Normal(UITextButton _button)
	{
		if (ResetCharCheck() == false) return;

		// string.Equals is an exact ordinal match, so any difference in case or spacing fails. The
		// request object is sent with no fields set in this code.
		if (NrTSingleton<TableText>.Instance.GetTextByMessageBox("39").Equals(m_TextField_NowDelete.value) == true)
		{
			// sned to Server
			PROTOCOL.GAME.GS_CHARACTER_INIT_REQ reqMsg = new PROTOCOL.GAME.GS_CHARACTER_INIT_REQ();
			PROTOCOL.SendPacket.GetInstance().SendObject(51241, reqMsg);


			// The reset dialog is not closed here; the game-close message box opens on top of it.
			MonoBehaviour_Singleton<UIMgr>.Instance.Open<DlgMsgBoxGameClose>((G_ID)306);
		}
		else
		{
			Main_UI_SystemMessage.ADDMessage(NrTSingleton<TableText>.Instance.GetTextByNotify("845"), SYSTEM_MESSAGE_TYPE.TOP_RIGHT_5);
		}
	}

	void OnClick_OK_Primium(UITextButton _button)
	{
		if (ResetCharCheck() == false) return;

		// The item count is checked only after ResetCharCheck passes, so those messages take
		// priority over the missing-item message.
		if (Common_Item.GetItemNum(700489) <=  0)
		{
			Main_UI_SystemMessage.ADDMessage(NrTSingleton<TableText>.Instance.GetTextByNotify("891"));
			return;
		}

		if (NrTSingleton<TableText>.Instance.GetTextByMessageBox("39").Equals(m_TextField_NowDelete.value) == true)
		{
			// sned to Server
			PROTOCOL.GAME.GS_ITEM_USE_CHAR_INIT_PREMIUM_REQ reqMsg = new PROTOCOL.GAME.GS_ITEM_USE_CHAR_INIT_PREMIUM_REQ();
			PROTOCOL.SendPacket.GetInstance().SendObject(51237, reqMsg);


			MonoBehaviour_Singleton<UIMgr>.Instance.Open<DlgMsgBoxGameClose>((G_ID)306);
		}
		else
		{
			Main_UI_SystemMessage.ADDMessage(NrTSingleton<TableText>.Instance.GetTextByNotify("845"), SYSTEM_MESSAGE_TYPE.TOP_RIGHT_5);
		}
	}

	void OnClick_OK_AccountDelete(UITextButton _button)
	{
		if (DeleteCharCheck() == false) return;

		

		// 입력한 텍스트가 확인 문구와 같은지 체크
		string strInputText = m_TextField_NowDelete.value;

		// Account deletion compares against an interface-table phrase, not the message-box phrase
		// the two reset handlers use.
		string _strCompareContents = NrTSingleton<TableText>.Instance.GetTextByInterface("1525");

		if (_strCompareContents.Equals(strInputText) == false)
		{
			string _strMessage = NrTSingleton<TableText>.Instance.GetTextByNotify("845");
			Main_UI_SystemMessage.ADDMessage(_strMessage, SYSTEM_MESSAGE_TYPE.CENTER_3);

			return;
		}

		TsLog.LogError("OnClick_OK_AccountDelete");

		PROTOCOL.GAME.GS_NEW_CHARACTER_DELETE_NFY reqMsg = new PROTOCOL.GAME.GS_NEW_CHARACTER_DELETE_NFY();
		PROTOCOL.SendPacket.GetInstance().SendObject(51265, reqMsg);


		//close
		Close();

		// Unlike the reset handlers, this one closes its own dialog before opening the game-close
		// box.
		MonoBehaviour_Singleton<UIMgr>.Instance.Open<DlgMsgBoxGameClose>((G_ID)306);
	}


	/// <summary>
	/// Call this before the dialog is opened so that OnShow's SetData reads the chosen type.
	/// </summary>
	public void SetInitType(eInitType initType)
	{
		m_initType = initType;
	}
}
