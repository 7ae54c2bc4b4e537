/*
 * Closes the world map dialog in Init. Validation always passes.
 */
using UnityEngine;

public class Behavior_WorldMapClose : Behavior_FormClose
{
	#region OverrideMethod
	public override void Init()
	{
		NrTSingleton<UnityForms.FormsManager>.Instance.CloseForm( G_ID.WORLDMAP_DLG );
	}

	public override string GetComment()
	{
		return "월드맵을 닫는다.";
	}

	public override bool IsVaildValue()
	{
		return true;
	}
	#endregion OverrideMethod
}
