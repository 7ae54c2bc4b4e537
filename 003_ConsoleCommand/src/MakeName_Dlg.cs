/*
 * Asks for a character name in a centred, top-most form that is kept across scene changes, then
 * sends it as a name-change request. The only check is that the field is not empty.
 */
using UnityForms;

public class MakeName_Dlg : EzForm
{
	private TextField	m_TF_WriteName;
	private Button		m_BT_Enter;
		
	public override void InitializeComponent()
	{
		UIBaseFileManager manager = NrTSingleton<UIBaseFileManager>.Instance;
		EzForm form = this;
		TopMost = true;
		manager.LoadFileAll(eUIOsType._1280x720, ref form, "Login/DLG_MakeName_mobile", G_ID.MAKE_NAME_DLG, true);
		Draggable = false;
		ChangeSceneDestory = false;
		SetScreenCenter();
		
		ShowBlackBG();
	}
	
	public override void SetComponent()
	{
		m_TF_WriteName = GetControl("TF_WriteName") as TextField;
		m_BT_Enter = GetControl("BT_Enter") as Button;
		m_BT_Enter.Click += ClickOK;
	}

	public override void Update()
	{
	}

	public void ClickOK(IUIObject _obj)
	{
		string tempName;

		tempName = m_TF_WriteName.GetText();
		if(tempName == "" || tempName == null)
		{
			Main_UI_SystemMessage.ADDMessage("Fail. TextField is Empty");
			return ;
		}

		PROTOCOL.GAME.GS_CHARNAME_CHANGE_REQ kEvent = new PROTOCOL.GAME.GS_CHARNAME_CHANGE_REQ();
		TKString.StringChar(tempName, ref kEvent.user_name);
		PROTOCOL.SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GU_CHARNAME_CHANGE_REQ, kEvent);
	}
}
