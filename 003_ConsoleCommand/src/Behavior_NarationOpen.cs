/*
 * Init sets the inherited _FormID to the mini-direction narration form and loads that form through
 * the forms manager. IsPopNext and validation both return true.
 */
using UnityEngine;

public class Behavior_NarationOpen : Behavior_FormOpen
{
	#region OverrideMethod
	public override void Init()
	{
		_FormID = G_ID.MINI_DIRECTION_NARATION;
		
		NrTSingleton<UnityForms.FormsManager>.Instance.LoadForm( _FormID );
	}

	public override bool IsPopNext()
	{
		return true;
	}

	public override string GetComment()
	{
		return "나레이션 창을 연다.";
	}

	public override bool IsVaildValue()
	{
		return true;
	}
	#endregion OverrideMethod
}
