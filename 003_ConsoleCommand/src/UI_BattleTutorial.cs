/*
 * Shows a timed tutorial text screen whose background is stretched to the GUI camera size. SetInfo
 * sets the text and an expiry time, Update resizes whenever the camera size changes and closes the
 * form once that time has passed. m_fEndTime starts at 0, so SetInfo has to be called before the
 * first Update or the form closes at once.
 */
using UnityForms;
using UnityEngine;

public class UI_BattleTutorial : EzForm
{
	private DrawTexture m_dtTotalBG;

	private FlashLabel m_flText;

	private float m_ScreenWidth;

	private float m_ScreenHeight;

	private float m_fEndTime;

	public override void InitializeComponent()
	{
		UIBaseFileManager instance = NrTSingleton<UIBaseFileManager>.Instance;
		EzForm form = this;
		base.TopMost = true;
		instance.LoadFileAll(eUIOsType.MOBILE, ref form, "Tutorial/DLG_Battle_Tutorial_mobile", G_ID.BATTLE_TUTORIAL_TEXT_DLG, false);
		base.Draggable = false;
	}

	public override void SetComponent()
	{
		this.m_dtTotalBG = (base.GetControl("DrawTexture_BG") as DrawTexture);
		this.m_flText = (base.GetControl("label_explain") as FlashLabel);
		this.ResizeDlg();
	}

	public override void InitData()
	{
		base.InitData();
	}

	public void ResizeDlg()
	{
		base.SetLocation(0f, 0f);
		// The camera size is stored so Update can tell when it changes and resize again.
		this.m_ScreenWidth = GUICamera.width;
		this.m_ScreenHeight = GUICamera.height;
		this.m_dtTotalBG.SetLocation(0f, 0f);
		this.m_dtTotalBG.SetSize(this.m_ScreenWidth, this.m_ScreenHeight);
	}

	public override void Update()
	{
		base.Update();
		if (this.m_ScreenWidth != GUICamera.width || this.m_ScreenHeight != GUICamera.height)
		{
			this.ResizeDlg();
		}
		if (Time.time > this.m_fEndTime)
		{
			base.Close();
		}
	}

	public void SetInfo(int nTextKey, float fTime)
	{
		this.m_flText.SetFlashLabel(NrTSingleton<NrTextMgr>.Instance.GetTextGuide(nTextKey.ToString()));
		// The expiry is absolute: with Time.time at 12 and fTime at 3, the form closes on the
		// first Update after 15.
		this.m_fEndTime = Time.time + fTime;
	}
}
