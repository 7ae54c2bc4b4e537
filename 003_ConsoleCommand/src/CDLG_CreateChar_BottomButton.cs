/*
 * Loads the bottom button row for character creation and exposes the left, zoom-in, zoom-out and
 * right buttons as public fields. No click handlers are attached here, so callers wire them after
 * SetComponent.
 */
using UnityForms;

public class CDLG_CreateChar_BottomButton : EzForm
{
	public Button m_btn_left;

	public Button m_btn_zoomin;

	public Button m_btn_zoomout;

	public Button m_btn_right;

	public CDLG_CreateChar_BottomButton()
	{
	}

	public override void InitializeComponent()
	{
		UIBaseFileManager instance = NrTSingleton<UIBaseFileManager>.Instance;
		EzForm form = this;
		instance.LoadFileAll(eUIOsType.IOS, ref form, "SelectChar/DLG_CreateChar_BottomButton", G_ID.CREATECHAR_BOTTOMBUTTON_DLG, false);
	}

	public override void SetComponent()
	{
		this.m_btn_left = (base.GetControl("Button_left") as Button);
		this.m_btn_zoomin = (base.GetControl("Button_zoomin") as Button);
		this.m_btn_zoomout = (base.GetControl("Button_zoomout") as Button);
		this.m_btn_right = (base.GetControl("Button_right") as Button);
	}
}
