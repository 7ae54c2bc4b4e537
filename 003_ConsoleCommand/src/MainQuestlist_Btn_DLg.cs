/*
 * Loads a top-most quest-menu button layout and docks it to the top-right edge. It reapplies that
 * placement in InitData.
 */
using UnityForms;

public class MainQuestlist_Btn_DLG : EzForm
{
	public MainQuestlist_Btn_DLG()
	{
	}

	public override void InitializeComponent()
	{
		UIBaseFileManager instance = NrTSingleton<UIBaseFileManager>.Instance;
		EzForm form = this;
		base.TopMost = true;
		instance.LoadFileAll(eUIOsType.ADNDROID, ref form, "Main/DLG_MainRightQuestMenu_Btn_mobile", G_ID.QUESTLISTBTNDLA, false);
		float x = GUICamera.width - base.GetSize().x;
		base.SetLocation(x + 1f, 0f, G_UI_LAYER.NONE);
	}

	public override void SetComponent()
	{
	}

	public override void InitData()
	{
		float x = GUICamera.width - base.GetSize().x;
		base.SetLocation(x + 1f, 0f, G_UI_LAYER.NONE);
	}
}
