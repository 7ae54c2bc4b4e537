/*
 * Loads the character-creation backdrop, which has a black background and two mask textures cut
 * from fixed atlas offsets. On resize it stretches the black layer to the full form and pins the
 * second mask to the bottom edge.
 */
using UnityEngine;
using UnityForms;

public class CDLG_CreateCharBG : EzForm
{
	private DrawTexture DrawTexture_blackbg;

	private DrawTexture DrawTexture_mask1;

	private DrawTexture DrawTexture_mask2;

	public CDLG_CreateCharBG()
	{
	}

	public override void InitializeComponent()
	{
		UIBaseFileManager instance = NrTSingleton<UIBaseFileManager>.Instance;
		EzForm form = this;
		instance.LoadFileAll(eUIOsType.IOS, ref form, "SelectChar/DLG_CreateCharBG", G_ID.CREATECHARBG_DLG, false);
	}

	public override void SetComponent()
	{
		this.DrawTexture_blackbg = (base.GetControl("DrawTexture_blackbg") as DrawTexture);
		this.DrawTexture_mask1 = (base.GetControl("DrawTexture_mask1") as DrawTexture);
		this.DrawTexture_mask1.SetTextureUVs(new Vector2(224f, 1964f), new Vector2(this.DrawTexture_mask1.width, this.DrawTexture_mask1.height));
		this.DrawTexture_mask2 = (base.GetControl("DrawTexture_mask2") as DrawTexture);
		this.DrawTexture_mask2.SetTextureUVs(new Vector2(0f, 1948f), new Vector2(this.DrawTexture_mask2.width, this.DrawTexture_mask2.height));
	}

	/// <summary>
	/// Returns with a warning when SetComponent has not yet bound the controls. Otherwise mask2
	/// keeps its x and gets y = height minus its own height, for example 720 − 100 = 620.
	/// </summary>
	public override void SetSize(float width, float height)
	{
		base.SetSize(width, height);
		if (null == this.DrawTexture_blackbg)
		{
			TsLog.LogWarning("XYZComment2011/9/7/ : DrawTexture_blackbg == null ", new object[0]);
			return;
		}
		this.DrawTexture_blackbg.SetSize(width, height);
		this.DrawTexture_mask2.SetLocation(this.DrawTexture_mask2.GetLocation().x, height - this.DrawTexture_mask2.GetSize().y);
	}
}
