using PROTOCOL;

/// <summary>
/// Asks whether to take back this player's gift toward a guildmate's material request (the cancel
/// button of DLG_Guild_Assist_Info); OK sends the cancel request for it, with the request's assist
/// type, and closes.
/// </summary>
public class DLG_MsgBox_CureAssistCancel : Form
{
	private UILabel			m_Label_title;
	private UITextButton	m_BT_OK;
	private UITextButton	m_BT_Cancel;

	/// <summary>
	/// The request (NEWGUILD_ASSIST_INFO.i64InfoID) whose gift is taken back; 0 until SetData.
	/// </summary>
	private long			m_i64InfoID = 0;

	public override void OnInitComponent()
	{
		m_Label_title = GetControl<UILabel>("Label_title");
		m_Label_title.text = NrTSingleton<TableText>.Instance.GetTextByInterface("2847");		// 도움 취소

		m_BT_OK = GetControl<UITextButton>("BT_OK");
		m_BT_OK.Click = OnClickOK;

		m_BT_Cancel = GetControl<UITextButton>("BT_Cancel");
		m_BT_Cancel.Click = (UITextButton obj) => { Close(); };
	}

	public override void OnInitData() { }
	public override void OnShow() { }
	public override void OnHide() { }
	public override void OnEnter() { }
	public override void OnClose() { }
	public override void OnRefresh() { }

	public void SetData(long i64InfoID)
	{
		m_i64InfoID = i64InfoID;
	}

	/// <summary>
	/// Sends nothing when the gift is no longer among this player's (the list changed meanwhile).
	/// </summary>
	private void OnClickOK(UITextButton obj)
	{
		Protocol.Plugin.Define.NEWGUILD_ASSIST_INFO info = NrTSingleton<NewGuildAssistManager>.Instance.GetMyInfo(m_i64InfoID);
		if (info != null)
		{
			PROTOCOL.GAME.GS_NEWGUILD_ASSIST_CANCEL_REQ req = new PROTOCOL.GAME.GS_NEWGUILD_ASSIST_CANCEL_REQ();
			req.i64InfoID = info.i64InfoID;
			req.i32AssistType = info.i32AssistType;
			SendPacket.GetInstance().SendObject((ushort)PROTOCOL.GAME.ID.ePACKET_ID.GS_NEWGUILD_ASSIST_CANCEL_REQ, req);
		}

		Close();
	}
}
