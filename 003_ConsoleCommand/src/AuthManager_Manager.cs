/*
 * Receives the world-ID reply packets from the auth connection, keeps their values in static
 * fields and starts mobile login. AuthManager_Manager is a lazily created GameObject that survives
 * scene loads. Init starts the Connector with an AMHandler. Its per-frame Update pumps that
 * connector, so the handler callbacks run from Update. While Connector.Instance is null, Update
 * does nothing.
 */
using UnityEngine;
using Teldetec.MainMenu;
using ValtaNix.AuthManager;
using ValtaNix.AuthManager.PROTOCOL;
using System;
using Core;
using ValtaNix;

public class AMHandler : ValtaNix.AuthManager.AuthManagerHandler
{
    /// <summary>
    /// These static values stay at their defaults until one of the two handlers runs; after that
    /// they hold the last packet's values.
    /// </summary>
    public static int worldID = 0;
    public static string serverIP = string.Empty;
    public static int serverPort = 0;
    public static bool Isconsent = false;
    public static bool IsTermsConsent = false;
    public override void OnCUM_WorldID_Get_REQ(ValtaNix.AuthManager.PROTOCOL.CUM_WorldID_Get_ACK packet)
    {
        worldID = packet.worldID;
        serverIP = packet.serverIP;
        serverPort = packet.serverPort;
        // Any value above zero counts as consent, so 2 gives true and 0 gives false.
        Isconsent = packet.Isconsent > 0 ? true : false;
        IsTermsConsent = packet.IsTermsConsent > 0 ? true : false;
        // The auth manager is ended only after every field is stored, and the login message is
        // sent last.
        Connector.Instance.AuthManagerEnd();
        GameMessage.MsgHandler.Handle("EnableMobileLogin");
    }
    /// <summary>
    /// This iOS handler repeats the same steps as the one above, reading the iOS acknowledgement
    /// packet.
    /// </summary>
    public override void OnCUM_IOS_WorldID_Get_REQ(ValtaNix.AuthManager.PROTOCOL.CUM_IOS_WorldID_Get_ACK packet)
    {
        worldID = packet.worldID;
        serverIP = packet.serverIP;
        serverPort = packet.serverPort;
        Isconsent = packet.Isconsent > 0 ? true : false;
        IsTermsConsent = packet.IsTermsConsent > 0 ? true : false;
        Connector.Instance.AuthManagerEnd();
        GameMessage.MsgHandler.Handle("EnableMobileLogin");
    }
}
public class AuthManager_Manager : MonoBehaviour
{
    static AuthManager_Manager Inst;

    /// <summary>
    /// Game Object
    /// </summary>
    static GameObject m_GameObj = null;

    #region instance
    /// <summary>
    /// Get AuthManager Manager
    /// </summary>
    public static AuthManager_Manager Instance
    {
        get
        {
            // 인스턴스가 없으면 새로 생성
            if (Inst == null)
            {
                // Instance runs this only on first access or after the instance is gone, so the
                // first caller creates the object.
                m_GameObj = new GameObject("AuthManager_Manager");
                Inst = m_GameObj.AddComponent<AuthManager_Manager>();

                // 새로운 씬이 생겨도 유지되도록 설정
                DontDestroyOnLoad(m_GameObj);
            }

            return Inst;
        }
    }

    public void Init()
    {
        Connector.Start(new AMHandler());
    }

    public void Update()
    {
        if (Connector.Instance != null)
        {
            // Each frame handles incoming packets before outgoing ones.
            Connector.Instance.RecvUpdate();
            Connector.Instance.SendUpdate();
        }
    }
    #endregion
}
