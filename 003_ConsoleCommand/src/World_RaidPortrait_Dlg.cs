using UnityEngine;

/// <summary>
/// The raid boss's portrait over a hideout marker on the world map (World_Hideout_SubDlg), which
/// parents it under the marker so the two move and hide together. Layer 0 is the portrait, layer
/// 1 its raised look while the marker is touched.
/// </summary>
public class World_RaidPortrait_Dlg : Form
{
	private UITexture m_DT_Portrait;

	public override void OnInitComponent()
	{
		this.uiType = UI_TYPE.UI_MENU;
		container.isFormBg = false;

		m_DT_Portrait = dataBindContext.Get<UITexture>("DT_Portrait");
	}

	public override void OnInitData()
	{
	}

	public override void OnEnter()
	{
	}

	public override void OnClose()
	{
	}

	public override void OnRefresh()
	{
	}

	/// <summary>
	/// Puts the portrait at rest: shown, not raised.
	/// </summary>
	public void MoveOff()
	{
		SetShowLayer(0, true);
		SetShowLayer(1, false);
	}

	public void SetRaidTexture(Texture2D texture)
	{
		m_DT_Portrait.mainTexture = texture;
	}
}
