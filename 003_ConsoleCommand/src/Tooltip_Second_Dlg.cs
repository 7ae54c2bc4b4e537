using UnityForms;

/// <summary>
/// A second tooltip that stays open beside the first, to compare an item or a battle skill with
/// the one the first shows.
/// </summary>
public class Tooltip_Second_Dlg : Tooltip_Dlg
{
	public override void InitializeComponent()
	{
		EzForm form = this;
		TopMost = true;
		NrTSingleton<UIBaseFileManager>.Instance.LoadFileAll(eUIOsType._2DUI, ref form, "Tooltip/DLG_Tooltip", G_ID.TOOLTIP_SECOND_DLG, false);
	}
}
