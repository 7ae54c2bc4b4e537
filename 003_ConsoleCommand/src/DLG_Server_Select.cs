using UnityEngine;
using GameMessage;

/// <summary>
/// The world servers of the config (TKConfig.WorldServers), one row each. At login a pick sets
/// the world server to connect to and starts the login; in game a pick of another server sets it
/// and goes back to the login stage to enter it.
/// </summary>
public class DLG_Server_Select : Form
{
    public enum State
    {
        Login,
        Game,
    }

    private State m_eState = State.Game;
    private UILabel m_Label_CurServer;
    private BindScrollView m_NLB_ServerList;

    /// <summary>
    /// The world server the game connects to next (NrMainSystem), kept in PlayerPrefs where the
    /// login stage reads it back.
    /// </summary>
    public static void SetConnetServer(string strIP, string strPort)
    {
        NrTSingleton<NrMainSystem>.Instance.m_strWorldServerIP = strIP.Trim();
        NrTSingleton<NrMainSystem>.Instance.m_strWorldServerPort = strPort.Trim();
        PlayerPrefs.SetString("WS_ServerIP", strIP.Trim());
        PlayerPrefs.SetString("WS_ServerPort", strPort.Trim());
        PlayerPrefs.Save();
    }

    public override void OnInitComponent()
    {
        base.dataBindContext.Get<UITextButton>("BT_Close").Click = (UITextButton obj) => base.Close();
        m_Label_CurServer = base.dataBindContext.Get<UILabel>("Label_CurServer");
        m_NLB_ServerList = base.dataBindContext.Get<BindScrollView>("NLB_ServerList");
        m_NLB_ServerList.Init(base.container.depth, (int)UnityDefine.TsLayer.GUI);
        m_NLB_ServerList.OnChange += SetServerItem;
    }

    public override void OnInitData()
    {
        // Opened as the login's server choice (after the first start's language), a pick logs in.
        if (formId == G_ID.LOGIN_SERVER_SELECT_DLG)
            m_eState = State.Login;
        SetServerList();
    }

    public void SetData(State eState)
    {
        m_eState = eState;
        SetServerList();
    }

    private void SetServerList()
    {
        m_Label_CurServer.text = NrTSingleton<NrMainSystem>.Instance.m_strWorldServerIP + ":" + NrTSingleton<NrMainSystem>.Instance.m_strWorldServerPort;
        m_NLB_ServerList.Clear();
        for (int i = 0; i < TKConfig.I.WorldServers.Count; i++)
        {
            m_NLB_ServerList.AddItem(TKConfig.I.WorldServers[i]);
        }
        m_NLB_ServerList.Repostiion();
    }

    private void SetServerItem(LoopBaseItem item, object data)
    {
        TKConfig.WorldServerInfo info = (TKConfig.WorldServerInfo)data;
        item.Get<UILabel>("Label_ServerName").text = info.Name;
        item.Get<UITextButton>("BT_Server", info, OnClickServer);
    }

    private void OnClickServer(UITextButton obj)
    {
        TKConfig.WorldServerInfo info = (TKConfig.WorldServerInfo)obj.data;
        bool bSame = info.Ip == NrTSingleton<NrMainSystem>.Instance.m_strWorldServerIP && info.Port == NrTSingleton<NrMainSystem>.Instance.m_strWorldServerPort;
        NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.m_szServerName = info.Name;
        NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.m_szChannel = info.Port;
        SetConnetServer(info.Ip, info.Port);
        base.Close();
        if (m_eState == State.Login)
        {
            MsgHandler.Handle("LoginMobileGUI");
        }
        else if (!bSame)
        {
            NrTSingleton<NrMainSystem>.Instance.ReLogin(false, true);
        }
    }
}
