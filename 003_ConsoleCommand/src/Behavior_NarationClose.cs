/*
 * Closes the mini-direction narration form in Init. Validation always passes because there is no
 * field to check.
 */
using UnityEngine;

public class Behavior_NarationClose : Behavior_FormClose
{
	#region OverrideMethod
	public override void Init()
	{
		NrTSingleton<UnityForms.FormsManager>.Instance.CloseForm( G_ID.MINI_DIRECTION_NARATION );
	}

	public override string GetComment()
	{
		return "나레이션 창을 닫는다.";
	}

	public override bool IsVaildValue()
	{
		return true;
	}
	#endregion OverrideMethod
}
