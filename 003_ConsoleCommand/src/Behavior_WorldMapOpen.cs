/*
 * Init sets _FormID to the world map dialog and loads it through the forms manager. It casts the
 * form to UI_WorldMap, turns on operation map mode and shows the operation map. IsPopNext and
 * validation always return true.
 */
using UnityEngine;

public class Behavior_WorldMapOpen : Behavior_FormOpen
{
	private UI_WorldMap	_WorldMap = null;

	#region OverrideMethod
	public override void Init()
	{
		_FormID = G_ID.WORLDMAP_DLG;
		
		_WorldMap = 	NrTSingleton<UnityForms.FormsManager>.Instance.LoadForm( _FormID ) as UI_WorldMap;
		_WorldMap.OperationMapMode = true;
		_WorldMap.ShowOperationMap( true );
	}

	public override bool IsPopNext()
	{
		return true;
	}

	public override string GetComment()
	{
		return "월드맵을 연다.";
	}

	public override bool IsVaildValue()
	{
		return true;
	}
	#endregion OverrideMethod
}
