/*
 * Builds a black backdrop made of four strips laid around the HUD menus. InitializeComponent first
 * reads the top menu's local position and the bottom, left and right menus' positions through
 * Hud_Dlg.GetMenu. Any menu that is not open leaves its values at 0. It then creates a centered
 * panel at Z 0 and sizes the four strips from those positions and the GUICamera width and height.
 */
using UnityEngine;
using System;
using UnityForms;
public class MainBlackBG : EzForm
{
	private float top_X=0f;
	private float top_Y=0f;
	private float bottom_X=0f;
	private float bottom_Y=0f;
	private float left_X=0f;
	private float right_X=0f;
	public MainBlackBG(){}
	
	public override void InitializeComponent ()
	{
		MainTop_Dlg top_dlg = Hud_Dlg.GetMenu<MainTop_Dlg>(G_ID.MAINTOP_DLG);
        if (top_dlg != null)
        {
            top_X = top_dlg.container.formUI.transform.localPosition.x;
            top_Y = top_dlg.container.formUI.transform.localPosition.y;
        }
		
		MainBottom_Dlg bottom_dlg = Hud_Dlg.GetMenu<MainBottom_Dlg>(G_ID.MAINBOTTOM_DLG);
        if (bottom_dlg != null)
        {
			bottom_X = bottom_dlg.GetPositionX();
			bottom_Y = bottom_dlg.GetPositionY();
        }

        MainLeft_Dlg left_dlg = Hud_Dlg.GetMenu<MainLeft_Dlg>(G_ID.MAINLEFT_DLG);
        if (left_dlg != null)
        {
            left_X = left_dlg.GetPositionX();
        }

        MainRight_Dlg right_dlg = Hud_Dlg.GetMenu<MainRight_Dlg>(G_ID.MAINRIGHT_DLG);
        if (right_dlg != null)
        {
            right_X = right_dlg.GetPositionX();
        }
        
		Vector3 vec = new Vector3(0, 0, 0);
		this.CreateInteractivePanel(G_ID.MAINBLACK_DLG, vec,false,true);
        this.SetScreenCenter();
        this.SetLocationZ(0f);
		// Every strip is shown at -5. For example, with top_X = -10 and left_X = 0, the upper
		// strip gets -10 as its second argument and 10 + GUICamera.width as its fourth.
		this.ShowUpperBG(-5f,top_X-left_X,-top_Y,Math.Abs(top_X)+GUICamera.width,top_Y);
		// The bottom strip's last argument adds 5 to bottom_Y. The left and right strips both take
		// -top_Y as their third argument and the full screen height as their last.
		this.ShowBottomBG(-5f,bottom_X,-(GUICamera.height-bottom_Y),Math.Abs(bottom_X)+GUICamera.width,bottom_Y + 5f);
        this.ShowLeftBG(-5f, left_X, -top_Y, left_X, GUICamera.height);
        this.ShowRightBG(-5f, GUICamera.width - right_X, -top_Y, right_X, GUICamera.height);

    }
	
	public override void SetComponent ()
	{
	}
}
