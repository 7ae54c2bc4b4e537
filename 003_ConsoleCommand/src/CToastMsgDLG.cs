/*
 * Shows a top-most note label near the screen bottom and closes itself on its second FrameUpdate.
 */
using UnityEngine;
using UnityForms;


public class CToastMsgDlg : EzForm
{
	private	UnityForms.Label	m_LbNote;

	bool	bFirst = true;

	public CToastMsgDlg() : base()
	{

	}
	
	public override void InitializeComponent()
	{
		UIBaseFileManager FileManager = NrTSingleton<UIBaseFileManager>.Instance;
		
		this.TopMost = true;
		EzForm form = this;
		FileManager.LoadFile(eUIOsType.eUI_FORM_MOBILE, ref form, "DLG_ToastMsg",		G_ID.TOASTMSG_DLG, true);
		
		FileManager.CreateControl(ref m_LbNote, "Label_Note");
		
		this.Draggable	= false;
		this.SetScreenCenter();
		this.SetLocation( this.GetLocation().x, GUICamera.height - this.GetSize().y - 20, G_UI_LAYER.UI_LAYER_TOP);

		this.CheckTimeFrame = 2.0f;
		this.SetTimer( true );

	}

	public override void FrameUpdate()
	{
		if( bFirst == true )
		{
			bFirst = false;
			return;
		}
		
		Close();

	}

}
