/*
 * Hosts the four main HUD sub-forms (top, bottom, right and left). It opens each one inside its
 * container during initialization and keeps a reference to it. The static GetMenu finds the HUD
 * through UIMgr by G_ID.HUD and returns the sub-form matching a given G_ID. This lets other forms,
 * such as MainBlackBG, reach those menus without holding the HUD themselves.
 */
using UnityEngine;

public class Hud_Dlg : Form
{
    public MainTop_Dlg topMenu;
    public MainBottom_Dlg bottomMenu;
    public MainRight_Dlg rightMenu;
    public MainLeft_Dlg leftMenu;

    #region static static_method

    /// <summary>
    /// Returns default(T) when the HUD is not open, when the sub-form is null, or when the id is
    /// not one of the four. T must match the sub-form type for that id, or the cast throws
    /// InvalidCastException.
    /// </summary>
    public static T GetMenu<T>(G_ID _formId)
    {
        Hud_Dlg dlg = UIMgr.Instance.Get<Hud_Dlg>(G_ID.HUD);
        if (dlg == null)
        {
            return default(T);
        }

        switch (_formId)
        {
            case G_ID.MAINTOP_DLG:
                return dlg.topMenu != null ? (T)(object)dlg.topMenu : default(T);
            case G_ID.MAINBOTTOM_DLG:
                return dlg.bottomMenu != null ? (T)(object)dlg.bottomMenu : default(T);
            case G_ID.MAINRIGHT_DLG:
                return dlg.rightMenu != null ? (T)(object)dlg.rightMenu : default(T);
            case G_ID.MAINLEFT_DLG:
                return dlg.leftMenu != null ? (T)(object)dlg.leftMenu : default(T);
        }

        return default(T);
    }
    #endregion

    public override void OnInitComponent()
    {
        // Static depth with no form background, so the HUD frames the screen instead of covering
        // it.
        container.isFormBg = false;
        uiType = UI_TYPE.DEPTH_STATIC;
        topMenu = container.Open_SubForm<MainTop_Dlg>(G_ID.MAINTOP_DLG);
        bottomMenu = container.Open_SubForm<MainBottom_Dlg>(G_ID.MAINBOTTOM_DLG);
        rightMenu = container.Open_SubForm<MainRight_Dlg>(G_ID.MAINRIGHT_DLG);
        leftMenu = container.Open_SubForm<MainLeft_Dlg>(G_ID.MAINLEFT_DLG);
    }
   

    public override void OnInitData()
    {
		
    }

    public override void OnEnter()
    {
     
    }

    public override void OnClose()
    {
		
    }

    public override void OnRefresh()
    {
		
    }
}
