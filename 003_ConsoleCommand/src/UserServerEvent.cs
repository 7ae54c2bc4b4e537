/*
 * Queues server event IDs and reports them to the server one at a time. Add ignores an ID that is
 * already waiting. Send is ticked from UserData.Update and runs at most every 0.5 seconds, only in
 * the world or territory scene. That scene's main dialog must also have finished initializing.
 * Each run sends the oldest queued ID and then removes it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using GAME;
using PROTOCOL;
using PROTOCOL.GAME;
using PROTOCOL.GAME.ID;
using Teldetec.Framework.Stage;

public class UserServerEvent
{
    private List<long> serverEventList = new List<long>();

    private const float sendInterval = 0.5f;
    private float lastSendTime;

    public UserServerEvent()
    {

    }

    public void Clear()
    {
        serverEventList.Clear();
    }


    public void Add(long eventID)
    {
        for (int i = 0; i < serverEventList.Count; i++)
        {
            if (serverEventList[i] == eventID)
            {
                return;
            }
        }

        this.serverEventList.Add(eventID);
    }

    public void Send()
    {
        if (this.lastSendTime > Time.time)
        {
            return;
        }

        this.lastSendTime = Time.time + sendInterval;

        // 월드 씬 진입
        if (Scene.CurScene == Scene.Type.WORLD)
        {
            World_Main_Dlg dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<World_Main_Dlg>(G_ID.WORLD_MAIN_DLG);
            if (dlg != null)
            {
                // A missing dialog does not block sending; only one that exists but has not
                // finished initializing does.
                if (dlg.WorldInitEnd == false)
                {
                    return;
                }
            }
        }
        // 영지 씬 진입
        else if (Scene.CurScene == Scene.Type.TERRITORY)
        {
            DLG_TerritoryMain dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<DLG_TerritoryMain>(G_ID.TERRITORY_MAIN_DLG);
            if (dlg != null)
            {
                if (dlg.TerritoryInitEnd == false)
                {
                    return;
                }
            }
        }
        else
        {
            return;
        }

        // First in, first out, one ID per tick, so three queued events need three successful
        // ticks.
        if (serverEventList.Count > 0)
        {
            GS_SERVEREVENT_CHECK_ACK ack = new GS_SERVEREVENT_CHECK_ACK();
            ack.eventID = serverEventList[0];
            SendPacket.GetInstance().SendObject(ePACKET_ID.GAME_GS_SERVEREVENT_CHECK_REQ, ack);
            serverEventList.RemoveAt(0);
        }
    }
}
