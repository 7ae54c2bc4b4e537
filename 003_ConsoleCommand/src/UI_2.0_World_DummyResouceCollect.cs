/*
 * Simulates a troop run to a dummy resource point beside the player's territory: a march out, a
 * gathering stay and a return. Each phase is a GS_WAR_START_REQ battle_info record handed to
 * WarManager under the fixed WAR_ID. A lazily created singleton GameObject holds the state.
 * SendToResource starts the run, and Update then moves from LEAVE to COLLECT to RETURN as each
 * wait ends. ReleaseDummy finishes the run: it clears the state, shows a return notice, removes
 * the war and destroys the object. CreateDummyResouce separately draws the matching resource icon
 * on the world map.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using GameMessage;
using Teldetec.Framework.Stage;
using UnityForms;
using Shared;
using PROTOCOL;
using PROTOCOL.GAME;
using Protocol.Plugin.Define;

public class DummyResouceCollect : MonoBehaviour
{
    /// <summary>
    /// Created on first access to Instance and kept across scene loads.
    /// </summary>
    static DummyResouceCollect instance;
    static bool isActive = false;
    public static bool IsActive { get { return isActive; } set { isActive = value; } }

    /// <summary>
    /// NONE is idle, and Update does nothing in it. Each other state waits for nextWaitTime, then
    /// moves on to the next state.
    /// </summary>
    enum eStep { NONE = 0, LEAVE = 1, COLLECT = 2, RETURN = 3 }

    eStep step;
    /// <summary>
    /// An end time in ticks, made by LossSecond_To_Ticks and tested by Is_End_Time.
    /// </summary>
    long  nextWaitTime;
    /// <summary>
    /// The gid of the general sent out. It goes into every record and is used for the return
    /// notice.
    /// </summary>
    long  gid;
    /// <summary>
    /// Read once in SendToResource. For example, a territory at (10, 20) puts the resource cell at
    /// (13, 20).
    /// </summary>
    int   territoryPosX;
    int   territoryPosY;

    /// <summary>
    /// Fixed values: the X offset, the march and gather durations (passed as seconds to
    /// LossSecond_To_Ticks), the displayed resource amount, and the war id used for every record.
    /// </summary>
    readonly int DISTANCE   = 3;
    readonly int MOVE_TIME  = 7;
    readonly int COLLECT_TIME = 5;
    readonly int ITEM_NUM   = 300;
    readonly int WAR_ID     = 999;

    public static DummyResouceCollect Instance
    {
        get 
        {
            // Unity's null check treats a destroyed object as null, so after ReleaseDummy a fresh
            // object is built here.
            if (instance == null)
            {
                GameObject go = new GameObject("@DummyResouceCollect");
                instance = go.AddComponent<DummyResouceCollect>();
                DontDestroyOnLoad(go);
            }
            return instance;
        }
    }

    void Update()
    {
        // Whenever DummyMonster.IsActive is set, the run is cut short at any step. The switch
        // below still runs this frame, but with step NONE it does nothing.
        if (DummyMonster.IsActive == true)
        {
            ReleaseDummy();
        }

        switch (step)
        {
            case eStep.LEAVE:
                // Each state returns early until its wait ends. The transition method then sets
                // the next wait time and the next step.
                if (Plugin_Common.Is_End_Time(nextWaitTime) == false)
                    return;

                CollectResource();

                break;
            case eStep.COLLECT:
                if (Plugin_Common.Is_End_Time(nextWaitTime) == false)
                    return;

                ReturnToTerritory();

                break;
            case eStep.RETURN:
                if (Plugin_Common.Is_End_Time(nextWaitTime) == false)
                    return;

                ReleaseDummy();
                break;
        }
    }

    /// <summary>
    /// Needs the world main dialog to read the territory position; without it, the method returns
    /// with nothing changed.
    /// </summary>
    public void SendToResource(long _gid)
    {
        World_Main_Dlg dlgWorld =  MonoBehaviour_Singleton<UIMgr>.Instance.Get
                                                            <World_Main_Dlg>
                                                            (G_ID.WORLD_MAIN_DLG, string.Empty);
        if (dlgWorld == null) 
            return;

        gid             = _gid;
        territoryPosX   = (int)dlgWorld.TerritoryPos.x;
        territoryPosY   = (int)dlgWorld.TerritoryPos.y;

        GS_WAR_START_REQ sendPacket = new GS_WAR_START_REQ();
        sendPacket.battle_info.char_id      = NrTSingleton<NrCharacterManager>.Instance.GetCharID();
        sendPacket.battle_info.target_id    = WAR_ID;
        sendPacket.battle_info.war_type     = Plugin_Common.get_war_type((byte)WAR_TYPE.WAR_RESOURCE_DEFEND);
        // This is the march out. A territory at (10, 20) gives from (10, 20) and to (13, 20), and
        // arrive_time and nextWaitTime both use MOVE_TIME (7).
        sendPacket.battle_info.to_pos.m_iPosX = territoryPosX + DISTANCE;
        sendPacket.battle_info.to_pos.m_iPosY = territoryPosY;
        sendPacket.battle_info.state        = (byte)PLAYER_UNIT_STATE.MOVING;
        sendPacket.battle_info.war_id       = WAR_ID;
        sendPacket.battle_info.gid          = gid;
        sendPacket.battle_info.from_pos.m_iPosX = territoryPosX;
        sendPacket.battle_info.from_pos.m_iPosY = territoryPosY;
        sendPacket.battle_info.start_time   = Plugin_Common.GetCurTime();
        sendPacket.battle_info.arrive_time  = Plugin_Common.GetCurTime() + (long)MOVE_TIME;

        nextWaitTime = Plugin_Common.LossSecond_To_Ticks(MOVE_TIME);


        // Every phase passes a record with the same war_id, and ReleaseDummy later removes it by
        // WAR_ID.
        NrTSingleton<WarManager>.Instance.Set(sendPacket.battle_info);
        MonoBehaviour_Singleton<UIMgr>.Instance.Close(G_ID.WORLD_SUB_RESOURCE_DLG, string.Empty);

        NrTSingleton<FormsManager>.Instance.CloseForm(G_ID.WORLD_WAR_INFO_DLG);
        NrTSingleton<FormsManager>.Instance.CloseForm(G_ID.WORLD_SELECT_DLG);

        // The step is set only after the record is registered, so Update starts timing the march
        // from here on.
        step = eStep.LEAVE;

        // The general's voice plays with OnVoiceDestroy as its callback, which requests a footstep
        // sound. The war start sound is requested here as well.
        int charKind = Common_General.Get_CharKind(_gid);
        NrTSingleton<CharTalkTableInfoManager>.Instance.PlayGeneralVoice(charKind, NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.COUNTRY, CharTalkTable.eTalkType.MILITARY, OnVoiceDestroy);

        TsAudioManager.Container.RequestAudioClip("UI_SFX", "WORLD", "WAR_START", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
    }

    void OnVoiceDestroy()
    {
        MsgHandler.Handle("Sound_RequestAudioClipImmedatePlay", "UI_SFX", "WORLD", "TROOPS_FOOTSTEP");
    }

    /// <summary>
    /// Update calls this when the march ends. Both ends of the record are the resource cell, the
    /// state is GATHERING, and it lasts COLLECT_TIME (5).
    /// </summary>
    public void CollectResource()
    {
        GS_WAR_START_REQ sendPacket = new GS_WAR_START_REQ();
        sendPacket.battle_info.char_id      = NrTSingleton<NrCharacterManager>.Instance.GetCharID();
        sendPacket.battle_info.target_id    = WAR_ID;
        sendPacket.battle_info.war_type     = Plugin_Common.get_war_type((byte)WAR_TYPE.WAR_RESOURCE_DEFEND);
        sendPacket.battle_info.to_pos.m_iPosX = territoryPosX + DISTANCE;
        sendPacket.battle_info.to_pos.m_iPosY = territoryPosY;
        sendPacket.battle_info.state        = (byte)PLAYER_UNIT_STATE.GATHERING;
        sendPacket.battle_info.war_id       = WAR_ID;
        sendPacket.battle_info.gid          = gid;
        sendPacket.battle_info.from_pos.m_iPosX = territoryPosX + DISTANCE;
        sendPacket.battle_info.from_pos.m_iPosY = territoryPosY;
        sendPacket.battle_info.start_time   = Plugin_Common.GetCurTime();
        sendPacket.battle_info.arrive_time  = Plugin_Common.GetCurTime() + (long)COLLECT_TIME;

        nextWaitTime = Plugin_Common.LossSecond_To_Ticks((long)COLLECT_TIME);

        NrTSingleton<WarManager>.Instance.Set(sendPacket.battle_info);

        step = eStep.COLLECT;
    }

    /// <summary>
    /// Reverses the march: the record goes from the resource cell back to the territory with state
    /// RETURN, again over MOVE_TIME.
    /// </summary>
    public void ReturnToTerritory()
    {
        GS_WAR_START_REQ sendPacket = new GS_WAR_START_REQ();
        sendPacket.battle_info.char_id      = NrTSingleton<NrCharacterManager>.Instance.GetCharID();
        sendPacket.battle_info.target_id    = WAR_ID;
        sendPacket.battle_info.war_type     = Plugin_Common.get_war_type((byte)WAR_TYPE.WAR_RESOURCE_DEFEND);
        sendPacket.battle_info.to_pos.m_iPosX = territoryPosX;
        sendPacket.battle_info.to_pos.m_iPosY = territoryPosY;
        sendPacket.battle_info.state        = (byte)PLAYER_UNIT_STATE.RETURN;
        sendPacket.battle_info.war_id       = WAR_ID;
        sendPacket.battle_info.gid          = gid;
        sendPacket.battle_info.from_pos.m_iPosX = territoryPosX + DISTANCE;
        sendPacket.battle_info.from_pos.m_iPosY = territoryPosY;
        sendPacket.battle_info.start_time   = Plugin_Common.GetCurTime();
        sendPacket.battle_info.arrive_time  = Plugin_Common.GetCurTime() + (long)MOVE_TIME;

        nextWaitTime = Plugin_Common.LossSecond_To_Ticks((long)MOVE_TIME);

        NrTSingleton<WarManager>.Instance.Set(sendPacket.battle_info);

        step = eStep.RETURN;
    }

    /// <summary>
    /// Ends the run from any step, including the early cut from Update. Clearing the step first
    /// keeps Update from doing anything more.
    /// </summary>
    public void ReleaseDummy()
    {
        step = eStep.NONE;
        isActive = false;

        //장수 복귀 메세지.
        string generalName = NrTSingleton<NrCharacterManager>.Instance.GetGeneralName(gid);
        int charKind       = NrTSingleton<NrCharacterManager>.Instance.GetCharKind(gid);

        string _msg = string.Empty;
        // Fills the "general" parameter of the interface text with key "410" with the general's
        // name.
        NrTSingleton<CTextParser>.Instance.ReplaceParam(ref _msg,
                                                        NrTSingleton<TableText>.Instance.GetTextByInterface("410"),
                                                        "general", generalName);

        DLG_Notify_Message_mobile.SetNotifyMsg(
            eCOMMON_NOTIFY_MESSAGE_TYPE.eIMGTYPE,
            _msg,
            eCOMMON_NOTIFY_IMAGE_TYPE.ePORTRAIT_SMALL,
            charKind
            );

        TsLog.LogWarning("장수 복귀 메세지. {0}: ReleaseDummy()", generalName);

        NrTSingleton<WarManager>.Instance.Remove(WAR_ID);

        // The world map units are redrawn only while the world scene is current, and after the war
        // record has been removed.
        if (Scene.CurScene == Scene.Type.WORLD)
        {
            World_Main_Dlg dlgWorld =  MonoBehaviour_Singleton<UIMgr>.Instance.Get
                                        <World_Main_Dlg>(G_ID.WORLD_MAIN_DLG, string.Empty);
            if (dlgWorld != null)
            {
                dlgWorld.DrawUnits(false);
            }
        }

        // A later access to Instance builds a new object whose step starts at NONE.
        DestroyImmediate(this.gameObject);
    }

    #region Dummy Resource Create Function
    /// <summary>
    /// Draws the dummy resource icon on the same cell the march targets: TerritoryPos plus DISTANCE
    /// on X. Its unique, type and level are fixed at 1 and its amount at ITEM_NUM.
    /// </summary>
    public void CreateDummyResouce(World_Main_Dlg dlgWorld)
    {
        if (dlgWorld == null)
            return;

        // This is the subdialog at index 0. If it is missing, no icon is drawn.
        World_Resource_SubDlg dlg_Resource = dlgWorld._get_new_subdlg_resource(0);

        // GameObject 생성 여부 체크.
        if
        (
            dlg_Resource == null
        )
        {
            return;
        }

        WORLDMAP_UNIT_INFO resourceInfo = new WORLDMAP_UNIT_INFO();
        resourceInfo.resource_info = new WORLD_RESOURCE();
        resourceInfo.unique = 1L;
        resourceInfo.resource_info.resource_type = 1;
        resourceInfo.resource_info.level = 1;
        resourceInfo.resource_info.itemnum = ITEM_NUM;
        resourceInfo.pos.m_iPosX = (int)dlgWorld.TerritoryPos.x + DISTANCE;
        resourceInfo.pos.m_iPosY = (int)dlgWorld.TerritoryPos.y;

        dlg_Resource.UseOn();
        dlg_Resource.UserName_Visible(false);

        // The path is the table bundle path for unique 1 and the current season, followed by the
        // platform postfix and the asset extension.
        string strImgPath = string.Format("{0}{1}{2}"
                                    , NrTSingleton<NrTableWorldResource_Manager>.Instance.Get_BundlePath
                                                            (resourceInfo.unique, NrTSingleton<SeasonManager>.Instance.GetSeason())
                                    , TsPlatform.GetPlatformPostfix()
                                    , TsBundle.Option.extAsset);

        BundleLoadManager.Load(dlg_Resource.DT_Resource, strImgPath);

        dlg_Resource.BT_Resource.data = resourceInfo;
        // A click on the icon goes through the world dialog's usual resource handler, with
        // resourceInfo as its data.
        dlg_Resource.BT_Resource.Click = dlgWorld.Click_Resource;

        string resourceName = Plugin_Common.get_resource_name(resourceInfo.resource_info.resource_type);

        // With level 1 and ITEM_NUM 300, the label reads "Lv.1 <name>(300)", with 300 as
        // Number_Format renders it.
        string _name = string.Format("Lv.{0} {1}({2})", resourceInfo.resource_info.level, 
                                                        resourceName,
                                                        Plugin_Common.Number_Format(resourceInfo.resource_info.itemnum));
        dlg_Resource.La_ResourceName.text = _name;

        Vector2 pos = NrTSingleton<WorldCellManager>.Instance.Convert_Scale_Server_ToClient(resourceInfo.pos.m_iPosX,
                                                                                resourceInfo.pos.m_iPosY);

        // Server cell coordinates are scaled to client space, then shifted from top-left to center
        // using a 300x300 size.
        pos = NrTSingleton<WorldCellManager>.Instance.Convert_TopLeft_To_MidCenter(pos, new Vector2(300.0f, 300.0f));

        dlg_Resource.SetPos(pos);
    }

    /// <summary>
    /// A download callback: it sets the texture on a DrawTexture passed as obj and marks the item
    /// to unload at once. If the main asset is null, it only logs a warning.
    /// </summary>
    void _OnImageProcess(TsBundle.IDownloadedItem wItem, object obj)
    {
        Texture2D wTexture2D = null;
        if (wItem.mainAsset == null) 
        {
            TsLog.LogWarning("wItem.mainAsset is null -> Path = {0}", wItem.assetPath);
        }
        else 
        {
            wTexture2D = wItem.mainAsset as Texture2D;

            var image = obj as DrawTexture;
            if (image != null)
                image.SetTexture(wTexture2D);

            wItem.unloadImmediate = true;
        }
    }
    #endregion
}
