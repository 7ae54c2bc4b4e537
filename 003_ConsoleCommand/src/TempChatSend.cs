/*
 * Provides a one-line chat input form; committed text is sent to the server as a chat request and
 * echoed locally through NrChatManager. InitializeComponent and Show place the form depending on
 * whether it runs in the editor.
 */
using System;
using UnityEngine;
using UnityForms;

public class TempChatSend : EzForm
{
	TextField m_tfChat;

	public override void InitializeComponent()
	{
		TopMost = true;
		EzForm self = this;
		NrTSingleton<UIBaseFileManager>.Instance.LoadFileAll(eUIOsType._3D, ref self, "Chat/TempChatSend", G_ID.TUTORIAL_UI_DLG, false);

		if(TsPlatform.IsEditor )
			SetLocation((GUICamera.width - GetSize().x ) / 2.0f, GUICamera.height - (108 + GetSize().y ));
		else
			SetLocation(0, 2000);
	}

	public override void SetComponent()
	{
		m_tfChat = GetControl("TextField_TextField0") as TextField;
		m_tfChat.maxLength = 30;
		m_tfChat.CommitDelegate = OnInputText;	
	}

	 public void SetFocusInput()
	{
		m_tfChat.SetFocus();
	}
	
	public bool GottfChatText()
	{
		return m_tfChat.GetText()==string.Empty?false:true;
	}
	
	public override void Show()
	{
	   // In the editor the form is centered and sits 108 units above the bottom edge, so a
	   // 1280-wide camera and a 400-wide form give x 440. Elsewhere the form goes to (0, 2000).
	   if(TsPlatform.IsEditor )
			SetLocation((GUICamera.width - GetSize().x ) / 2.0f, GUICamera.height - (108 + GetSize().y ));
		else
			SetLocation(0, 2000);
	}
	
	void OnInputText( IKeyFocusable obj )
	{
		// Empty input and input that NrChatManager rejects are dropped before any packet is built.
		if(m_tfChat.Text.Length <= 0)
			return;
			
		if(!NrTSingleton<NrChatManager>.Instance.IsInputText(m_tfChat))
			return;
		
		// Push_Text
		PROTOCOL.GAME.GS_CHAT_REQ kNetData = new PROTOCOL.GAME.GS_CHAT_REQ();

		kNetData.i64RoomUnique = 0;
		// The selected tab sets the chat type, and that type also picks the color of the local
		// echo.
		kNetData.byChatType = (byte)NrTSingleton<NrChatManager>.Instance.m_SelectTab;
		kNetData.LinkItem = new Plugin_Item.GameItem();
		
		if ( kNetData.i64RoomUnique < 0)
			return ;
		
		TKMarshal.StringChar(m_tfChat.Text, ref kNetData.szChatStr );
		
		PROTOCOL.SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_CHAT_REQ, kNetData);
		NrTSingleton<NrChatManager>.Instance.ShowPushText(m_tfChat.Text, kNetData.byChatType, kNetData.i64RoomUnique, NrTSingleton<NrChatManager>.Instance.GetChatDlgColor((CHAT_TYPE)kNetData.byChatType), kNetData.LinkItem );
		
		if(NrTSingleton<NrChatManager>.Instance.IsBlockMsg()){
			m_tfChat.Text = string.Empty ;
			return;
		}
	
		m_tfChat.Text = string.Empty;
		m_tfChat.ClearText();
	}
	
	/// <summary>
	/// Strips 11-character tokens that start with "[#" and end with "]", then any span from
	/// "{&amp;" to the next "}". Replace removes every copy of each matched token, and scanning
	/// resumes one past the match position.
	/// </summary>
	private string CheckNoUserString(string str)
	{
		int nCount1 = 0;
		int nCount2 = 0;
		
		do
		{
			if(nCount1 >= str.Length)
				break;
			
			nCount1 = str.IndexOf("[",nCount1);
			if(nCount1 != -1)
			{
				if(nCount1+11 <= str.Length && string.Compare(str,nCount1,"[#",0,2) == 0 &&
							  str[nCount1 + 10] == ']')
				str = str.Replace(str.Substring(nCount1,11), string.Empty);
					
				nCount1 ++;
			}
		
		}while(nCount1 != -1);
		
		nCount1 = 0;
		nCount2 = 0;
		
		do
		{
			if(nCount1 >= str.Length)
				break;
			
			nCount1 = str.IndexOf("{&",nCount1);
			if(nCount1 != -1)
			{
				nCount2 = str.IndexOf('}',nCount1);
	
				if(nCount2 != -1 && nCount2 + 1 <= str.Length && string.Compare(str, nCount1, "{&", 0, 2) == 0 &&
					str[nCount2] == '}') 
					str = str.Replace(str.Substring(nCount1,nCount2-nCount1+1), string.Empty);
				
				nCount1 ++;
			}
		}while(nCount1 != -1);
		
		return str;
	}
}
