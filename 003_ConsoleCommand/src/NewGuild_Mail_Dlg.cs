/*
 * A small form for writing and sending guild mail: the text area is capped at MAX_CONTENT_VALUE
 * characters, the Finish button passes the current text to MailBoxManager for sending, and the
 * close button closes the form, with UI sounds played when it opens and closes.
 */
using UnityEngine;
using TsBundle;
using static TsPlatform;

public class NewGuild_Mail_Dlg : Form
{
	/// <summary>
	/// Applied to the text area's characterLimit, so typing stops at 127 characters.
	/// </summary>
	private const int MAX_CONTENT_VALUE	        = 127;  
	
	private UITextButton m_BT_Close;
	private UITextButton m_BT_Finish;
	private UIInput m_TA_Text;

	public NewGuild_Mail_Dlg()
	{
	}

     public override void OnInitComponent()
	{
		m_BT_Close = GetControl<UITextButton>("BT_Write_Close");
        m_BT_Finish = GetControl<UITextButton>("BT_Finish");
		m_TA_Text = GetControl<UIInput>("TA_Text");
        m_TA_Text.characterLimit = MAX_CONTENT_VALUE;
        
        Bind_Event();
	}

	public override void OnInitData()
    {

    }

	public override void OnShow()
	{        
		TsAudioManager.Container.RequestAudioClip("UI_SFX", "ETC", "UI_OPEN", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
	}

    public override void OnHide() { }
    public override void OnEnter() { }      

 	public override void OnClose()
	{
		TsAudioManager.Instance.AudioContainer.RequestAudioClip("UI_SFX", "ETC", "UI_CLOSE", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);

	}

    public override void OnRefresh() { }

    void Bind_Event()
    {
        m_BT_Close.Click = OnClick_Close;
        m_BT_Finish.Click = OnClick_SendGuildMail;
    }
    
	#region OnClick
    void OnClick_Close(UITextButton obj)
    {
        TsLog.LogError("OnClick_Close");
        Close();
    }

    /// <summary>
    /// Sends the text exactly as typed, even when empty, and leaves the form open.
    /// </summary>
    void OnClick_SendGuildMail(UITextButton obj)
    {
        TsLog.LogError("OnClick_SendGuildMail");

        NrTSingleton<MailBoxManager>.Instance.Send_GS_NEWGUILD_MAILBOX_SEND_REQ(m_TA_Text.value);
    }
    #endregion
}
