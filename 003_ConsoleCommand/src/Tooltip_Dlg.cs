using UnityEngine;
using UnityForms;

/// <summary>
/// The tooltip beside a window: an item's tooltip (by unique or a held item), a battle skill's
/// (kind and level) or a plain text, laid out by Protocol_Tooltip, which sizes the window to it.
/// </summary>
public class Tooltip_Dlg : EzForm
{
	public const float TEXT_WIDTH = 230f;
	public const float TEXT_FONT_SIZE = 14f;
	public const float TEXT_OFFSET = 13f;
	public const string TEXT_COLOR = "1101";

	public override void InitializeComponent()
	{
		EzForm form = this;
		TopMost = true;
		NrTSingleton<UIBaseFileManager>.Instance.LoadFileAll(eUIOsType._2DUI, ref form, "Tooltip/DLG_Tooltip", G_ID.TOOLTIP_DLG, false);
	}

	public void Set_Tooltip(G_ID eWindowID, string strText)
	{
		Rect rect = new Rect(TEXT_OFFSET, TEXT_OFFSET, TEXT_WIDTH - TEXT_OFFSET * 2f, TEXT_FONT_SIZE);
		Label label = Protocol_Tooltip.Create_Text(this, "Tooltip_Text", strText, rect, TEXT_FONT_SIZE, SpriteText.Anchor_Pos.Upper_Left, true, TEXT_COLOR);
		SetSize(TEXT_WIDTH, label.height + TEXT_OFFSET * 2f);
		ShowBeside(eWindowID);
	}

	public void Set_Tooltip(G_ID eWindowID, long lItemUnique)
	{
		Protocol_Tooltip.Item_Tooltip(this, lItemUnique, eWindowID);
		ShowBeside(eWindowID);
	}

	public void Set_Tooltip(G_ID eWindowID, Plugin_Item.GameItem kItem)
	{
		Protocol_Tooltip.Item_Tooltip(this, kItem, eWindowID);
		ShowBeside(eWindowID);
	}

	/// <summary>
	/// A battle skill's tooltip; a soldier kind with its weapon comes the same way.
	/// </summary>
	public void Set_Tooltip(G_ID eWindowID, short shKind, short shLevel)
	{
		Protocol_Tooltip.Battle_Tooltip(this, shKind, shLevel, eWindowID, 1);
		ShowBeside(eWindowID);
	}

	public void Set_Tooltip(G_ID eWindowID, int nKind, int nLevel)
	{
		Set_Tooltip(eWindowID, (short)nKind, (short)nLevel);
	}

	/// <summary>
	/// Shows the tooltip to the right of the window it describes, or to its left when it would
	/// leave the screen; on its own, at the middle of the screen.
	/// </summary>
	protected void ShowBeside(G_ID eWindowID)
	{
		EzForm owner = NrTSingleton<FormsManager>.Instance.GetForm(eWindowID);
		if (owner == null)
		{
			SetScreenCenter();
		}
		else
		{
			Vector3 location = owner.GetLocation();
			float x = location.x + owner.GetSize().x;
			if (x + GetSize().x > GUICamera.width)
			{
				x = location.x - GetSize().x;
			}
			SetLocation(Mathf.Max(0f, x), location.y);
		}
		Show();
	}
}
