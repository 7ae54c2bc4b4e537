/*
 * Customer-support menu whose four action buttons each open a web-view flow, plus a close button.
 * Every action handler follows the same two steps: it registers a pending web-view action with
 * NrWebViewManager together with the player's character name, then sends an identical
 * customer-center URL request with an empty GS_WEB_URL_REQ. The only thing that tells the four
 * requests apart is the eWebViewAction (and flag) given to Wait, so Wait has to be called before
 * the packet goes out.
 */
using UnityEngine;
using Protocol.Plugin.Define;
using PROTOCOL.GAME;
using PROTOCOL.GAME.ID;

public class DLG_System_CS : Form {

    UITextButton BT_Close;

    UITextButton BT_1vs1inquiry;

    UITextButton BT_Cashissue;

    UITextButton BT_issuereport;

    UITextButton BT_WebView;

    public override void OnInitComponent()
    {
        // Sets the container's background close flag before the controls are wired.
        base.container.isCloseBg = true;
        BT_Close = GetControl<UITextButton>("BT_Close");
        BT_Close.Click = OnClickClose;

        BT_1vs1inquiry = GetControl<UITextButton>("BT_1vs1inquiry");
        BT_1vs1inquiry.Click = OnClick1vs1;

        BT_Cashissue = GetControl<UITextButton>("BT_Cashissue");
        BT_Cashissue.Click = OnClickCash;

        BT_issuereport = GetControl<UITextButton>("BT_issuereport");
        BT_issuereport.Click = OnClickIssue;

        BT_WebView = GetControl<UITextButton>("BT_WebView");
        BT_WebView.Click = OnClickQaList;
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

    void OnClick1vs1(UITextButton obj)
    {
        // CUSTOMER_CENTER is registered with the flag true.
        NrWebViewManager.I.Wait(eWebViewAction.CUSTOMER_CENTER, true, NrTSingleton<NrCharacterManager>.Instance.Get_Name());
        PROTOCOL.SendPacket.GetInstance().SendObject(ePACKET_ID.GS_CUSTOMER_CENTER_URL_RQ, new GS_WEB_URL_REQ());
    }

    void OnClickCash(UITextButton obj)
    {
        // Same request as the other buttons; only the CASH_CHARGING_AND_GIFT_SUPPORT action
        // differs.
        NrWebViewManager.I.Wait(eWebViewAction.CASH_CHARGING_AND_GIFT_SUPPORT, true, NrTSingleton<NrCharacterManager>.Instance.Get_Name());
        PROTOCOL.SendPacket.GetInstance().SendObject(ePACKET_ID.GS_CUSTOMER_CENTER_URL_RQ, new GS_WEB_URL_REQ());
    }

    void OnClickIssue(UITextButton obj)
    {
        // This button is the only one that passes false as the second argument to Wait.
        NrWebViewManager.I.Wait(eWebViewAction.SUGGESTIONS_AND_ISSUE_REPORT, false, NrTSingleton<NrCharacterManager>.Instance.Get_Name());
        PROTOCOL.SendPacket.GetInstance().SendObject(ePACKET_ID.GS_CUSTOMER_CENTER_URL_RQ, new GS_WEB_URL_REQ());
    }

    void OnClickQaList(UITextButton obj)
    {
        // QA_LIST is registered with the flag true, like the first two buttons.
        NrWebViewManager.I.Wait(eWebViewAction.QA_LIST, true, NrTSingleton<NrCharacterManager>.Instance.Get_Name());
        PROTOCOL.SendPacket.GetInstance().SendObject(ePACKET_ID.GS_CUSTOMER_CENTER_URL_RQ, new GS_WEB_URL_REQ());
    }
}
