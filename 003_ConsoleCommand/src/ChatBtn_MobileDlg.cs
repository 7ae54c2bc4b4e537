/*
 * Mobile chat button dialog: loading its layout also hides the main chat dialog, and clicking
 * Button_Chat opens the main chat dialog and shows the chat balloon form.
 */
using UnityEngine;

public class ChatBtn_MobileDlg : UnityForms.EzForm {
	UnityForms.Button m_btChatShow;

	public ChatBtn_MobileDlg()
	{

	}

	public override void InitializeComponent()
	{


		UIBaseFileManager ObjectFileManager = NrTSingleton<UIBaseFileManager>.Instance;
		UnityForms.EzForm pRootform = this;
		this.TopMost = true;
		ObjectFileManager.LoadFileAll(eUIOsType._2DUI,ref pRootform,@"Chat/DLG_ChatBtn_mobile",G_ID.CHAT_MOBILE_BTN_DLG,false);

		MonoBehaviour_Singleton<UIMgr>.Instance.Hide(G_ID.CHAT_MAIN_DLG,string.Empty);
		
		this.SetLocation( 0 , GUICamera.height - GetSize().y , G_UI_LAYER.DLG ) ;
	}

	public override void SetComponent()
	{
		m_btChatShow = GetControl("Button_Chat") as UnityForms.Button ;
		m_btChatShow.Click = OnShowSimpleChat ;
	}
	public override void InitData()
	{
		base.InitData ();
	}


	void OnShowSimpleChat( IUIObject obj)
	{
		MonoBehaviour_Singleton<UIMgr>.Instance.Open<MainChatDlg>(G_ID.CHAT_MAIN_DLG, string.Empty);
        NrTSingleton<UnityForms.FormsManager>.Instance.ShowForm(G_ID.CHATBALLOON_DLG);
	}
}
