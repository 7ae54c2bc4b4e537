/*
 * Singleton root of the per-user client state. It creates one holder object for each area, such as
 * altar, castle wall, restrictions and events, and exposes them as public fields. Clear resets the
 * user-level fields and calls every holder's Clear. Update is the periodic tick that lets server
 * events, the castle fire check and effect events move forward. The constructor also makes sure a
 * persistent "@GlobalObject" game object exists across scene loads.
 */
using UnityEngine;

public class UserData : NrTSingleton<UserData>
{
    /// <summary>
    /// Static, so it is found or created at most once, even if the constructor runs again.
    /// </summary>
    public static GameObject GlobalObj = null;
    public int lastSelectBuildingCellPos;
    public Protocol.Plugin.Define.WORLDMAP_UNIT_INFO lastSelectWorldmapUnitInfo;
    public bool EnterTerritory;
    public UserAltar                Altar;
    public UserMedi                 Medi;
    public UserVip                  Vip;
    public UserProtectTime          ProtectTime;
    public UserCastleWall           CastleWall;
    public UserRestriction          Restrict;
    public UserNotify               Notify;
    public UserServerEvent          ServerEvent;
    public UserEffectEvent          EffectEvent;
    public UserFirstActingGeneral   FirstActingGeneral;
    public UserEnthrone             Enthrone;

    public bool						bComing_User_Exist = false;

    private UserData()
    {
        this.Altar = new UserAltar();
        this.Medi = new UserMedi();
        this.Vip = new UserVip();
        this.ProtectTime = new UserProtectTime();
        this.CastleWall = new UserCastleWall();
        this.Restrict = new UserRestriction();
        this.Notify = new UserNotify();
        this.ServerEvent = new UserServerEvent();
        this.EffectEvent = new UserEffectEvent();
        this.FirstActingGeneral = new UserFirstActingGeneral();
        this.Enthrone = new UserEnthrone();

        // Reuses an existing scene object of that name before creating one; DontDestroyOnLoad
        // keeps it through scene changes.
        if (GlobalObj == null)
        {
            GlobalObj = GameObject.Find("@GlobalObject");
            if (GlobalObj == null)
            {
                GlobalObj = new GameObject("@GlobalObject");
            }
            if (GlobalObj != null)
            {
                GameObject.DontDestroyOnLoad(GlobalObj);
            }
        }
    }

    public void Clear()
    {
        this.lastSelectBuildingCellPos = 0;
        this.lastSelectWorldmapUnitInfo = null;
        this.EnterTerritory = false;

        this.Altar.Clear();
        this.Medi.Clear();
        this.Vip.Clear();
        this.ProtectTime.Clear();
        this.CastleWall.Clear();
        this.Restrict.Clear();
        this.Notify.Clear();
        this.ServerEvent.Clear();
        this.EffectEvent.Clear();
        this.FirstActingGeneral.Clear();
        this.Enthrone.Clear();
    }

    /// <summary>
    /// Each callee keeps its own Time.time throttle, so calling this often costs only the checks.
    /// </summary>
    public void Update()
    {
        this.ServerEvent.Send();
        this.CastleWall.CheckDestroyCastle();
        this.EffectEvent.CheckEvent();
    }

    /// <summary>
    /// EnterTerritory makes the three packets go out once. Clear resets the flag, so they are sent
    /// again after the next Clear.
    /// </summary>
    public void SendLoginEnter()
    {
        if (this.EnterTerritory == false)
        {
            this.EnterTerritory = true;

            PROTOCOL.GAME.GS_ENTER_TERRITORY_NFY enterPacket = new PROTOCOL.GAME.GS_ENTER_TERRITORY_NFY();
            PROTOCOL.SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GAME_GS_ENTER_TERRITORY_NFY, enterPacket);

            PROTOCOL.GAME.GS_EVENT_RANKING_DATA_GET_REQ rankPacket = new PROTOCOL.GAME.GS_EVENT_RANKING_DATA_GET_REQ();
            PROTOCOL.SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GAME_GS_EVENT_RANKING_DATA_GET_REQ, rankPacket);

            PROTOCOL.GAME.GS_EVENT_RANKING_RANK_REWARD_GET_NFY rewardPacket = new PROTOCOL.GAME.GS_EVENT_RANKING_RANK_REWARD_GET_NFY();
            PROTOCOL.SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GAME_GS_EVENT_RANKING_RANK_REWARD_GET_NFY, rewardPacket);
        }
    }


    /// <summary>
    /// Maps Unity's system language enum, cast to int, to a type from TableCountryLanguage.
    /// </summary>
    public int GetCountryLanguageType()
    {
        SystemLanguage systemlanguage = Application.systemLanguage;

        int iCountryLanguage = NrTSingleton<TableCountryLanguage>.Instance.GetType((int)systemlanguage);

        return iCountryLanguage;
    }
}
