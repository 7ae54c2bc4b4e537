using UnityForms;

/// <summary>
/// The battle guess window that stands beside the soldier selection (Select_Sol_Dlg), which
/// closes it together with itself. The files name no more of it than its layout and its close
/// button (the guess itself the selection shows in its own label).
/// </summary>
public class Battle_Guess_Dlg : EzForm
{
	public Battle_Guess_Dlg()
	{
	}

	public override void InitializeComponent()
	{
		EzForm form = this;
		NrTSingleton<UIBaseFileManager>.Instance.LoadFileAll(eUIOsType.MOBILE, ref form, "World/DLG_Battle_Guess_mobile", G_ID.BATTLE_GUESS_DLG, false);
		Draggable = false;
	}

	public override void SetComponent()
	{
		Button closeButton = GetControl("BT_Close") as Button;
		if (closeButton != null)
		{
			SetCloseButton(closeButton);
		}
	}
}
