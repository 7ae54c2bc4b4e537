/*
 * Shows a modal close box that Esc cannot dismiss. Its single button resets saved player
 * preferences, requests a relogin, clears the reconnect flag and logs out through YUI.
 */
using UnityEngine;

public class DlgMsgBoxGameClose : Form
{

    private UITextButton m_BT_Buy; 

    public DlgMsgBoxGameClose()
    { 
    }

    public override void OnInitComponent()
    {
        container.isDontCloseByEsc = true;

        m_BT_Buy = GetControl<UITextButton>("BT_Buy");
        m_BT_Buy.Click = OnClickClose;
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

    private void OnClickClose(UITextButton obj)
    {
        NrTSingleton<NrMainSystem>.Instance.Init_PlayerPrefInfo();

        NrTSingleton<NrMainSystem>.Instance.ReLogin(true, true);
        // The reconnect flag is cleared after ReLogin has been requested, then the UI logout
        // follows.
        NrTSingleton<NrMainSystem>.Instance.m_ReConnect = false;

        YUI.Instance.Logout();
        return;
    }
}
