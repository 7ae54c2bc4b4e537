/*
 * Places an animated flag beside a world-map flag sprite when the form is entered. The flag is
 * anchored to the sprite, faces north-west, plays its idle state and takes the sprite's alpha.
 * SetCoord converts a center coordinate from server scale to client scale.
 */
using UnityEngine;
using GAME;
using PROTOCOL;
using PROTOCOL.GAME;

public class DLG_World_Flag : Form
{
	private UISprite		DT_World_Flag;

	public DLG_World_Flag()
	{
	}
	
	public override void OnInitComponent()
	{		
		DT_World_Flag 				= 	dataBindContext.Get<UISprite> ("DT_World_Flag");
	}
	
	public override void OnInitData()
	{
	}
	
	public override void OnShow()
	{
	}
	
	public override void OnHide()
	{
	}
	
	/// <summary>
	/// The offset sits half the sprite's size from its origin and 50 more units down; for example,
	/// width 100 and height 60 give (50, -80).
	/// </summary>
	public override void OnEnter()
	{		
		Vector3 pos			= DT_World_Flag.transform.localPosition;
		pos.x				= DT_World_Flag.width	*	0.5f;
		pos.y				= -(DT_World_Flag.height *	0.5f) - 50;

		long tk2DMine 		= NrTSingleton<tk2dManager>.Instance.GetTk2dObjectID(new  tk2dManager.Tk2dOption(tk2dManager.eTK2D_TYPE.FLAG_HAN,DT_World_Flag.transform,pos,12));
		
		NrTSingleton<tk2dManager>.Instance.SetDirection(tk2DMine, tk2dManager.Tk2dObject.eDirection.NorthWest);
		NrTSingleton<tk2dManager>.Instance.SetState(tk2DMine, tk2dManager.Tk2dObject.eState.idle,true);

		tk2dManager.Tk2dObject ca = NrTSingleton<tk2dManager>.Instance.GetTk2Obj(tk2DMine);
		if(ca != null)
		{
			ca.SetAlpha(DT_World_Flag.alpha);
		}
	}
	
	public override void OnClose()
	{
	}
	
	public override void OnRefresh()
	{
	}
	
	/// <summary>
	/// Each component is truncated and then raised by one, so a center of (12.7, 3.2) becomes (13,
	/// 4) before conversion.
	/// </summary>
	public void SetCoord(Vector2 _center)
	{
		Vector2 v2Size = Vector2.zero;
		v2Size.x = (int)System.Math.Truncate(_center.x) + 1;
		v2Size.y = (int)System.Math.Truncate(_center.y) + 1;
		
		Vector2	v2Convert = NrTSingleton<WorldCellManager>.Instance.Convert_Scale_Server_ToClient(v2Size.x, v2Size.y );
	}
}
