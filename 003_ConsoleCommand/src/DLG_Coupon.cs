/*
 * Dialog that takes a coupon code typed by the player and sends it to the server as a coupon-use
 * request. OK sends the request but leaves the dialog open, Cancel closes it without sending, and
 * InitTextField clears the input box.
 */
using UnityEngine;
using PROTOCOL.GAME;
using PROTOCOL.GAME.ID;

public class DLG_Coupon : Form
{
    UITextButton BT_OK;
    UITextButton BT_Cancel;

    UIInput TF_Cupon;
    public override void OnInitComponent()
    {
        // Each button's Click is set to a handler here, so OnInitComponent must run before the
        // buttons can respond.
        BT_OK = GetControl<UITextButton>("BT_OK");
        BT_OK.Click = OnClickOK;
        BT_Cancel = GetControl<UITextButton>("BT_Cancel");
        BT_Cancel.Click = OnClickClose;
        TF_Cupon = GetControl<UIInput>("TF_Cupon");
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

    public override void OnEnter()
    {

    }

    public override void OnClose()
    {

    }

    public override void OnRefresh()
    {

    }

    void OnClickClose(UITextButton obj)
    {
        TsLog.Log("OnClickClose");
        Close();
    }

    void OnClickOK(UITextButton obj)
    {
        GS_COUPON_USE_REQ packet = new GS_COUPON_USE_REQ();
        // The typed text is copied into the packet's couponCode character field before sending.
        TKString.StringChar(TF_Cupon.value, ref packet.couponCode);
        PROTOCOL.SendPacket.GetInstance().SendObject(ePACKET_ID.GU_COUPON_USE_REQ, packet);
    }

    public void InitTextField()
    {
        // Empties the input so a new code can be typed.
        TF_Cupon.value = string.Empty;
    }
}
