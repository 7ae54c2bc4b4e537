/*
 * Small map dialog that reads integer X/Y values and moves the world map view to that cell, then
 * closes itself.
 */
using UnityForms;
using Protocol.Plugin.Define;
using UnityEngine;

public class World_Gps_Dlg : Form {

    private UITextButton m_BT_Move;

    private UIInput m_TF_X;
    private UIInput m_TF_Y;

    public override void OnInitComponent()
    {
        var tempDrawTexutre = GetControl<UISprite>("DT_BG");

        // The background sprite gets a collider and a button so that tapping outside the fields
        // closes the dialog.
        NGUITools.AddWidgetCollider(tempDrawTexutre.gameObject);
        var _btnClose = tempDrawTexutre.gameObject.AddComponent<UITextButton>();
        _btnClose.tweenTarget = tempDrawTexutre.gameObject;
        _btnClose.onClick.Add(new EventDelegate(() => { Close(); }));

        m_BT_Move = GetControl<UITextButton>("BT_Move");
        m_BT_Move.Click = ClickMove;

        m_TF_X = GetControl<UIInput>("TF_X");
        m_TF_X.validation = UIInput.Validation.Integer;

        m_TF_Y = GetControl<UIInput>("TF_Y");
        m_TF_Y.validation = UIInput.Validation.Integer;

        SetShowLayer(2, false);
    }

    public override void OnInitData() { }
    public override void OnShow() { }
    public override void OnHide() { }
    public override void OnEnter() { }
    public override void OnClose() { }
    public override void OnRefresh() { }

    private void ClickMove(UITextButton _obj)
    {
        // Either field left empty cancels the move and keeps the dialog open.
        if (m_TF_X.value == string.Empty || m_TF_Y.value == string.Empty)
            return;

        NrTSingleton<WorldCellManager>.Instance.Init();

        float posx = float.Parse(m_TF_X.value.Trim());
        float posy = float.Parse(m_TF_Y.value.Trim());

        // Both coordinates are clamped to 0..1200 before scaling; for example an input of 1500
        // becomes 1200 and -5 becomes 0.
        if (posx < 0)
            posx = 0;

        if (posy < 0)
            posy = 0;

        if (posx > 1200)
            posx = 1200;

        if (posy > 1200)
            posy = 1200;

        // Cell indices become pixel offsets, so X=10 lands at 10 * CELL_WIDTH on the map.
        posx *= WorldCellManager.CELL_WIDTH;
        posy *= WorldCellManager.CELL_HEIGHT;

        World_Main_Dlg w_dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<World_Main_Dlg>(G_ID.WORLD_MAIN_DLG, string.Empty);

        if (w_dlg != null)
        {
            // Only an open world main dialog is moved; the dialog closes either way.
            w_dlg.move_view_tween(posx, posy, true);
        }

        Close();
    }
}
