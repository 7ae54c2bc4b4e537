/*
 * Keeps the castle wall's HP and its fire and repair timestamps, and switches the
 * burning-territory sound on and off. SetCastleData accepts partial updates, because a negative
 * argument leaves its field unchanged. CheckDestroyCastle is polled from UserData.Update and runs
 * at most once per 0.3 seconds. On each pass it refreshes the territory dialog's destroy effect
 * and swaps between the fire BGM and effect sound and the normal season or world BGM.
 * destroyCastleBgmID records which of the two is currently playing.
 */
using UnityEngine;
using System;
using GameStructType;
using GAME;
using PROTOCOL;
using PROTOCOL.GAME;
using PROTOCOL.GAME.ID;
using PROTOCOL.WORLD;
using Teldetec.Framework.Stage;
using Protocol.Plugin.Define;


public class UserCastleWall
{
    int hp = 0;
    long fireStartTime = 0;
    long fireEndTime = 0;
    long lastRepairTime = 0;

    /// <summary>
    /// Nonzero while the fire BGM is registered; CheckDestroyCastle compares it with the fire state
    /// to detect a change.
    /// </summary>
    long destroyCastleBgmID = 0;
    int destroyCastleSeID = 0;
    /// <summary>
    /// Earliest Time.time at which CheckDestroyCastle may run again.
    /// </summary>
    float lastCastleEffectCheckTime = 0;

    public UserCastleWall()
    {

    }

    public void Clear()
    {
        hp = 0;		//HP
        fireEndTime = 0;	//Fire가 끝나는 시간(Fire는 Hp가 Min상태일 경우 광고하는 것, 특정상태를 나타내기 위해 Hp에 섞지 않음)
        lastRepairTime = 0;	//마지막으로 수리했던 시간
        destroyCastleBgmID = 0;
        destroyCastleSeID = 0;
    }

    /// <summary>
    /// A negative value means no change, so a caller can pass -1 for fields it does not update;
    /// zero is stored.
    /// </summary>
    public void SetCastleData(int hp, long fireStartTime, long fireEndTime, long lastRepairTime)
    {
        if (hp >= 0)
        {
            this.hp = hp;
        }

        if (fireStartTime >= 0)
        {
            this.fireStartTime = fireStartTime;
        }

        if (fireEndTime >= 0)
        {
            this.fireEndTime = fireEndTime;
        }

        if (lastRepairTime >= 0)
        {
            this.lastRepairTime = lastRepairTime;
        }
    }

    public int GetHp()
    {
        return this.hp;
    }

    /// <summary>
    /// Fire is active while the end timestamp is later than Plugin_Common's current time. The end
    /// time is read through the UserData singleton's CastleWall.
    /// </summary>
    public bool IsDuringFire()
    {
        return NrTSingleton<UserData>.Instance.CastleWall.GetFireEndTime() > Plugin_Common.GetCurTime();
    }
    
    public long GetFireEndTime()
    {
        return this.fireEndTime;
    }

    public long GetLastRepairTime()
    {
        return this.lastRepairTime;
    }

    public long GetFireStartTime()
    {
        return this.fireStartTime;
    }

    /// <summary>
    /// Remaining cooldown is CASTLE_REPAIR_PERIOD minus the time since the last repair. For
    /// example, period 3600 and elapsed 1000 give 2600; a negative result means the period has
    /// passed.
    /// </summary>
    public long GetLeftRepairTime()
    {
        long leftTime = Plugin_Common.GetCurTime() - NrTSingleton<UserData>.Instance.CastleWall.GetLastRepairTime();

        leftTime = COMMON_CONSTANT_Manager.GetInstance().GetValue(eCOMMON_CONSTANT.CASTLE_REPAIR_PERIOD) - leftTime;

        return leftTime;
    }

    /// <summary>
    /// Cached territory main dialog, looked up again when it is null or its formUI is gone.
    /// </summary>
    private DLG_TerritoryMain territoryDlg;
    public void CheckDestroyCastle()
    {
        if (this.lastCastleEffectCheckTime > Time.time)
        {
            return;
        }

        this.lastCastleEffectCheckTime = Time.time + 0.3f;

        if (this.territoryDlg == null || this.territoryDlg.container.formUI == null)
        {
            this.territoryDlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<DLG_TerritoryMain>(G_ID.TERRITORY_MAIN_DLG);
            if (this.territoryDlg == null)
            {
                return;
            }
        }

        this.territoryDlg.CheckDestroyCastleEffect();

        // The ID check starts the fire BGM and effect sound only once per fire.
        if (NrTSingleton<UserData>.Instance.CastleWall.IsDuringFire() == true && this.destroyCastleBgmID <= 0)
        {
            this.destroyCastleBgmID = NrTSingleton<BGM_Register>.Instance.RegisterBGM("BGM", "DOMESTIC", "DESTROYED-TERRITORY");
            this.destroyCastleSeID = NrSound.PlaySound("UI_SFX", "DIRECTION", "TERRITORY-FIRE");;
        }
        else if (NrTSingleton<UserData>.Instance.CastleWall.IsDuringFire() == false && this.destroyCastleBgmID > 0)
        {
            NrTSingleton<BGM_Register>.Instance.ReleaseBGM(this.destroyCastleBgmID);
            this.destroyCastleBgmID = 0;

            NrSound.ReleaseSound(this.destroyCastleSeID);
            this.destroyCastleSeID = 0;

            if (Scene.CurScene == Scene.Type.TERRITORY)
            {
                string t_Path = NrTSingleton<SeasonManager>.Instance.GetBgmName();

                NrTSingleton<BGM_Register>.Instance.RegisterBGM("BGM", "SEASON", t_Path);
            }
            else
            {
                NrTSingleton<BGM_Register>.Instance.RegisterBGM("BGM", "WORLD", "START");
            }
        }
    }

    /// <summary>
    /// Drops the cached dialog, so the next CheckDestroyCastle looks it up again.
    /// </summary>
    public void ClearTerrotoryMain()
    {
        this.territoryDlg = null;
    }
}
