/*
 * Loads the customization title layout and exposes its title label for callers to fill. It also
 * points the background at a fixed atlas region the size of the control.
 */
using UnityEngine;
using UnityForms;

public class CDLG_CustomizeTitle : EzForm
{
	public Label m_labelTitleName;

	private DrawTexture DrawTexture_BG;

	public CDLG_CustomizeTitle()
	{
	}

	public override void InitializeComponent()
	{
		UIBaseFileManager instance = NrTSingleton<UIBaseFileManager>.Instance;
		EzForm form = this;
		instance.LoadFileAll(eUIOsType.IOS, ref form, "SelectChar/DLG_CustomizeTitle", G_ID.CUSTOMIZETITLE_DLG, false);
	}

	public override void SetComponent()
	{
		this.m_labelTitleName = (base.GetControl("Label_Label2") as Label);
		this.DrawTexture_BG = (base.GetControl("DrawTexture_DrawTexture1") as DrawTexture);
		this.DrawTexture_BG.SetTextureUVs(new Vector2(141f, 1913f), new Vector2(this.DrawTexture_BG.width, this.DrawTexture_BG.height));
	}
}
