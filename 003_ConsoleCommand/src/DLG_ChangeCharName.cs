using UnityEngine;
using Teldetec.Framework.Stage;
using UnityForms;
using UIWidgets;
using PROTOCOL.WORLD;
using PROTOCOL.GAME;
using ID = PROTOCOL.GAME.ID;

public class DLG_ChangeCharName : EzForm
{
	TextField m_tfCharName;
	Button m_btChangeNameCheck;
	Button m_btChangeCharName;
		
	public override void InitializeComponent()
	{		
		UIBaseFileManager uiBaseFileManager = NrTSingleton<UIBaseFileManager>.Instance;
		EzForm form = this;
		TopMost = true;
		uiBaseFileManager.LoadFileAll(eUIOsType.CURRENT_ALL, ref form, "ChangeCharName/DLG_ChangeCharName_mobile", G_ID.DLG_CHAGEHERNAME, true);
		SetPosition();
	}
	
	public override void SetComponent()
	{
		m_tfCharName = GetControl("TextField_change") as TextField;
		m_tfCharName.maxLength = 11;
		m_tfCharName.Text = string.Empty;
		m_tfCharName.SetFocus();
		
		m_btChangeNameCheck = GetControl ("Button_change2") as Button;
		m_btChangeNameCheck.Click += OnClickChangeCharNameCheck;
		
		m_btChangeCharName = GetControl("Button_change1") as Button;
		m_btChangeCharName.Click += new EZValueChangedDelegate(OnClickClose);
		m_btChangeCharName.SetEnabled (false);
	}
	
	public void SetPosition()
	{
		SetLocation((int)((NrScreen.width - GetSize().x) / 2.0f),
		            (int)((NrScreen.height - GetSize().y) / 2.0f));
	}

	public void OnClickChangeCharNameCheck(IUIObject obj)
	{
		bool bCheck = true;
		
#if UNITY_ANDROID || UNITY_IOS
		if (string.Empty == m_tfCharName.GetText() )
		{
			bCheck = false;
		}
#else
		if (string.Empty == m_tfCharName.GetText() || string.Empty == m_tfCharName.GetText().Trim())
		{
			bCheck = false;
		}
#endif

		if (Plugin_Common.IsFilterSpecialCharacters(m_tfCharName.GetText()))
		{
			bCheck = false;
		}
		
		if (bCheck == false)
		{
			string strMsgKeyword = NrTSingleton<TableText>.Instance.GetText("Notify", "79");
			
			Main_UI_SystemMessage.ADDMessage(strMsgKeyword);
			m_tfCharName.SetFocus();
			return;
		}
		
		NrNetworkCustomizing	n			= (NrNetworkCustomizing)NrTSingleton<NrNetworkSystem>.Instance.GetNetworkComponent();
		n.SendPacket_CheckUserName(m_tfCharName.GetText());
		SetEnable(false);
	}

	public void OnClickClose(IUIObject obj)
	{

		NrTSingleton<FormsManager>.Instance.CloseForm(G_ID.DLG_CHAGEHERNAME);

		GS_CHANGECHARNAME_REQ	info = new GS_CHANGECHARNAME_REQ();
		TKString.StringChar(m_tfCharName.GetText(), ref info.strcharname);
		PROTOCOL.SendPacket.GetInstance().SendObject(ID.ePACKET_ID.GS_CHANGECHARNAME_REQ, info);
		NrTSingleton<FormsManager>.Instance.CloseForm(G_ID.DLG_CHAGEHERNAME);
	}

	public void SetEnable(bool bEnable)
	{
		m_btChangeNameCheck.SetEnabled(bEnable);
		m_btChangeCharName.SetEnabled(bEnable);
	}



	public void CharNameCheck(WS_NAME_DUPLICATION_CHECK_ACK ACK)
	{
		m_btChangeNameCheck.SetEnabled(true);
		if (ACK.Result == (int)ID.eUNIQUE_CHANGENAME_MSG.UserName_CAN_USE)
		{
			string	message	= NrTSingleton<TableText>.Instance.GetText("Notify", "1");
			Main_UI_SystemMessage.ADDMessage(message);
			TLCustomizingStateManager.Instance.isCharNameOverlapMessage	= true;
			SetEnable(true);
		}
		else if (ACK.Result == (int)ID.eUNIQUE_CHANGENAME_MSG.UserName_DoesExist)
		{
			string message = string.Empty;
			string messageFormat = NrTSingleton<TableText>.Instance.GetText("MessageBox", "50");
			
			NrTSingleton<CTextParser>.Instance.ReplaceParam(ref message, new object[] { messageFormat,
			                                                                    "Char_Name", TKString.NEWString(ACK.szCharName) });
			Main_UI_SystemMessage.ADDMessage(message);
		}
		else if (ACK.Result == (int)ID.eUNIQUE_CHANGENAME_MSG.UserName_IsProhibited)
		{
			string	strMsgKeyword	= NrTSingleton<TableText>.Instance.GetText("Notify", "470");
			Main_UI_SystemMessage.ADDMessage(strMsgKeyword);
		}
		else if (ACK.Result == (int)ID.eUNIQUE_CHANGENAME_MSG.UserName_IPHONE_SPACE)
		{
			string	strMsgKeyword	= NrTSingleton<TableText>.Instance.GetText("Notify", "470");
			Main_UI_SystemMessage.ADDMessage(strMsgKeyword);
		}
		
	}
}
