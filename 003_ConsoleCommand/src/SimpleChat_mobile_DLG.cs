/*
 * Shows a bottom-anchored strip that scrolls queued notices one at a time beside recent user chat,
 * and fades both after a timer runs out. AddRunNotiMessage and the Set_ChatLabelText overloads
 * feed the strip and restore full opacity. Update runs each frame. It takes the next notice once
 * the box reports enough scroll passes, and after the timer expires it lowers alpha by 0.01 per
 * frame. The notice box's scroll count is the shared state that gates both the queue and the fade.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using static Plugin_Item;
using UnityForms;

public class SimpleChat_mobile_DLG : EzForm
{
	ChatLabel m_clUseChatLabel;
	Box m_bxNotice;
	Button m_btChatOpen;
	DrawTexture m_dtNoticeBG;
	DrawTexture m_dtChatBG;
	long m_TextTimer = 0;
	long m_NormalChatTimer = 0;
	float m_fAlpha = 1.0f;
	float m_fChatAlpha = 1.0f;
	/// <summary>
	/// Notices waiting for the box; the next one is taken only after the current one has scrolled
	/// through.
	/// </summary>
	Queue<string> m_queNoti = new Queue<string>();
	
	public override void InitializeComponent()
	{
		TopMost = true;
		EzForm self = this;
		NrTSingleton<UIBaseFileManager>.Instance.LoadFileAll(eUIOsType._3D, ref self, "Chat/DLG_SimpleChat_mobile", G_ID.CHATBALLOON_DLG, false);
		NrTSingleton<FormsManager>.Instance.ShowForm( G_ID.TUTORIAL_UI_DLG	);
	}

	public override void SetComponent()
	{
		m_clUseChatLabel = GetControl("Label_UserChat") as ChatLabel;
		m_clUseChatLabel.SetBoxColliderVisible(false);

		m_bxNotice = GetControl("Box_Text") as Box;
		m_bxNotice.HorizontalScrollText = false;
		// Starting at 3 makes Update treat the box as finished, so the first queued notice appears
		// on the next frame.
		m_bxNotice.I32HorizontalScrollCount = 3;
		m_bxNotice.Text = string.Empty;
		m_bxNotice.Addx = 3;
		m_bxNotice.spriteText.maxWidth = 0;
		
		m_btChatOpen = GetControl("Button_Chat") as Button;
		m_btChatOpen.Click = OnShowChat;
		
		m_dtNoticeBG = GetControl("DrawTexture_Notice") as DrawTexture;
		m_dtChatBG = GetControl("DrawTexture_UserChat") as DrawTexture;

		m_clUseChatLabel.SetBoxColliderVisible(false);
		m_bxNotice.SetUseBoxCollider(false);
		// Anchors the form to the bottom-left corner of the GUI camera.
		SetLocation(0,GUICamera.height - GetSize().y);

	}

	public void AddRunNotiMessage(string a_strMessage)
	{
		m_queNoti.Enqueue(a_strMessage);

		m_bxNotice.Visible = true;
		m_bxNotice.HorizontalScrollText = true;
		// Restores full opacity and restarts the 10-second hold before fading begins.
		ResetTextTimer();

	}
	
	public void Set_ChatLabelText(string _msg, GameItem _linkItem)
	{
		m_clUseChatLabel.PushText(_msg, _linkItem);
		ResetNormalChatTimer();
	}
	
	public void Set_ChatLabelText(string _Name, string _text, GameItem _linkItem)
	{
		m_clUseChatLabel.PushText(_Name, _text, _linkItem);
		ResetNormalChatTimer();
	}
	
	public void Set_ChatLabelText(string _Name, string _text, string _color, GameItem _linkItem)
	{
		m_clUseChatLabel.PushText(_Name, _text, _color, _linkItem);
		ResetNormalChatTimer();
	}
	
	public void Set_ChatLabelText(UIListItemContainer _item, string _msg, GameItem _linkItem)
	{
		m_clUseChatLabel.PushText(_item, _msg, _linkItem);
		ResetNormalChatTimer();
	}

	void ResetTextTimer()
	{
		m_TextTimer = Plugin_Common.LossSecond_To_Ticks(10);
		
		m_fAlpha = 1.0f;
		TransparencyControl(m_fAlpha);
	}

	void ResetNormalChatTimer()
	{
		m_TextTimer = Plugin_Common.LossSecond_To_Ticks(10);
		
		m_fChatAlpha = 1.0f;
		TransparencyChatControl(m_fChatAlpha);
	}

	void OnShowChat(IUIObject obj)
	{ 
	}
	
	void TransparencyControl( float a_fAlpha)
	{
		if(m_clUseChatLabel.Count > 0)
		{
			m_clUseChatLabel.SetAlpha(a_fAlpha);
		}
		   
		m_dtChatBG.SetAlpha(a_fAlpha);
		m_bxNotice.SetAlpha(a_fAlpha);
		m_dtNoticeBG.SetAlpha(a_fAlpha);
		m_dtChatBG.SetAlpha(a_fAlpha);
	}
	
	void TransparencyChatControl( float a_fAlpha)
	{
		if(m_clUseChatLabel.Count > 0)
		{
			m_clUseChatLabel.SetAlpha(a_fAlpha);
		}
		
		m_dtChatBG.SetAlpha(a_fAlpha);
	}
		
	public override void Update()
	{
		// Below two passes nothing else in Update runs, so a notice on its early passes is neither
		// replaced nor faded.
		if(2 > m_bxNotice.I32HorizontalScrollCount)
			return;
		// 스크롤이 한퀴 이상 돌고나면 다음으로 넘어간다.
		if(0 < m_queNoti.Count)
		{
			if(3 <= m_bxNotice.I32HorizontalScrollCount)
			{
				m_bxNotice.HorizontalScrollText = true;
				m_bxNotice.Text = m_queNoti.Dequeue();
				// Resetting the offset and pass count restarts scrolling from the beginning for
				// the new text.
				m_bxNotice.TotalAdd = 0;
				m_bxNotice.I32HorizontalScrollCount = 0;
			}
		}
		else
		{
			if(3 <= m_bxNotice.I32HorizontalScrollCount)
			{
				m_bxNotice.HorizontalScrollText = false;
				m_bxNotice.Text = string.Empty;
			}
		}
		

		if(Plugin_Common.Is_End_Time(m_TextTimer))
		{
			// The value is applied before it is lowered, so a fade from 1.0 takes about 100
			// frames; it snaps to 0 once it drops under 0.01.
			if(m_fAlpha > 0.0f && 3 <= m_bxNotice.I32HorizontalScrollCount)
			{
				TransparencyControl(m_fAlpha);
				m_fAlpha = m_fAlpha - 0.01f;
				
				if(m_fAlpha < 0.01f)
				{
					m_fAlpha = 0.0f;
				}
			}
			
			if(m_fChatAlpha > 0.0f&& 3 <= m_bxNotice.I32HorizontalScrollCount)
			{
				TransparencyChatControl(m_fChatAlpha);
				m_fChatAlpha = m_fChatAlpha - 0.01f;
			}
			
			if(m_fChatAlpha < 0.01f)
			{
				m_fChatAlpha = 0.0f;
			}
		}
	}
}
