/*
 * Offers to retry a failed quest, using the shared message-box layout. The state it works on is
 * NrQuestSystem.FailQuest. Retry sends a cancel request for that quest, starts auto-pathing to the
 * quest's start place and closes the dialog, while cancel only closes it.
 */
using System;

public class QuestFailAlarm_DLG : UnityForms.EzForm
{
	private UnityForms.Label m_Label_title;

	private UnityForms.CheckBox m_CheckBox_C;

	private UnityForms.Label m_Label_C;

	private UnityForms.Button m_Button_ok;

	private UnityForms.Button m_Button_cancel;

	private UnityForms.Button m_Button_cancel2;

	private UnityForms.Label m_Label_Note;

	private ScrollLabel m_ScrollLabel_Note;

	public override void InitializeComponent()
	{
		UnityForms.EzForm form = this;
		NrTSingleton<UIBaseFileManager>.Instance.LoadFileAll(eUIOsType._MOBILE, ref form, "MsgBox/DLG_MsgBox_mobile", G_ID.QUEST_FAILALARM_DLG, false);
		base.SetScreenCenter();
	}

	public override void SetComponent()
	{
		this.m_Label_title = (base.GetControl("Label_title") as UnityForms.Label);
		this.m_CheckBox_C = (base.GetControl("CheckBox_C") as UnityForms.CheckBox);
		this.m_Label_C = (base.GetControl("Label_C") as UnityForms.Label);
		this.m_Button_ok = (base.GetControl("Button_ok") as UnityForms.Button);
		this.m_Button_cancel = (base.GetControl("Button_cancel") as UnityForms.Button);
		this.m_Button_cancel2 = (base.GetControl("Button_cancel2") as UnityForms.Button);
		this.m_Label_Note = (base.GetControl("Label_Note") as UnityForms.Label);
		this.m_ScrollLabel_Note = (base.GetControl("ScrollLabel_Note") as ScrollLabel);
		// Hides the parts of the shared message-box layout this dialog does not use, leaving the
		// note and the two buttons.
		this.m_ScrollLabel_Note.Visible = false;
		this.m_Label_title.Visible = false;
		this.m_CheckBox_C.Visible = false;
		this.m_Label_C.Visible = false;
		this.m_Button_cancel2.Visible = false;
		// Delegate.Combine appends the handler, so any Click handlers already on the buttons keep
		// running.
		this.m_Button_ok.Click = (EZValueChangedDelegate)Delegate.Combine(this.m_Button_ok.Click, new EZValueChangedDelegate(this.OnReTry));
		this.m_Button_cancel.Click = (EZValueChangedDelegate)Delegate.Combine(this.m_Button_cancel.Click, new EZValueChangedDelegate(this.OnCancle));
		this.m_Label_Note.Text = NrTSingleton<TableText>.Instance.GetText("MessageBox", "148");
		this.m_Button_ok.Text = NrTSingleton<TableText>.Instance.GetText("Interface", "2519");
		this.m_Button_cancel.Text = NrTSingleton<TableText>.Instance.GetText("Interface", "11");
	}

	private void OnReTry(IUIObject obj)
	{
		// With no failed quest recorded, nothing happens and the dialog stays open.
		if (NrTSingleton<NrQuestSystem>.Instance.FailQuest == null)
		{
			return;
		}
		// For the first quest of a chapter, only a notice is shown, no request is sent and the
		// dialog stays open.
		if (NrTSingleton<CQuestManager>.Instance.IsFirstQuestInChapter(NrTSingleton<NrQuestSystem>.Instance.FailQuest))
		{
			string noticeText = NrTSingleton<TableText>.Instance.GetText("Notify", "2394");
			Main_UI_SystemMessage.ADDMessage(noticeText, SYSTEM_MESSAGE_TYPE.NORMAL_SYSTEM);
			return;
		}
		PROTOCOL.GAME.GS_QUEST_CANCLE_REQ req = new PROTOCOL.GAME.GS_QUEST_CANCLE_REQ();
		TKString.StringChar(NrTSingleton<NrQuestSystem>.Instance.FailQuest.GetQuestUnique(), ref req.strQuestUnique);
		// Auto-pathing starts right after the request is sent, without waiting for a reply.
		PROTOCOL.SendPacket.GetInstance().SendObject(14009, req);
		NrTSingleton<NrQuestSystem>.Instance.QuestAutoPathStartPlace(NrTSingleton<NrQuestSystem>.Instance.FailQuest);
		this.Close();
	}

	private void OnCancle(IUIObject obj)
	{
		this.Close();
	}
}
