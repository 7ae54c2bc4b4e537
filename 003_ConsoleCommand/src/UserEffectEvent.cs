/*
 * Holds a pending guild teleport and carries it out on the world map once it can be handled.
 * GuildTeleport stores the target and raises a flag. CheckEvent, ticked from UserData.Update,
 * tries at most every 0.5 seconds and clears the flag only when World_Main_Dlg takes the teleport.
 * A later request overwrites the stored position.
 */
using UnityEngine;
using System;
using GAME;
using PROTOCOL;
using PROTOCOL.GAME;

public class UserEffectEvent
{
    bool eventGuildTeleport;
    int eventGuildTeleportPosX;
    int eventGuildTeleportPosY;
    float lastGuildTeleportTime;
    float eventGuildTeleportInterval = 0.5f;

    public UserEffectEvent()
    {

    }

    public void Clear()
    {
        
    }

    public void CheckEvent()
    {
        if (eventGuildTeleport)
        {
            EventGuildTeleport();
        }
    }

    public void GuildTeleport(int posX, int posY)
    {
        eventGuildTeleport = true;
        eventGuildTeleportPosX = posX;
        eventGuildTeleportPosY = posY;
    }

    private void EventGuildTeleport()
    {
        if (lastGuildTeleportTime > Time.time)
        {
            return;
        }

        lastGuildTeleportTime = Time.time + eventGuildTeleportInterval;

        // Outside the world scene the flag is kept, so the teleport runs after the player enters
        // it.
        if (Teldetec.Framework.Stage.Scene.CurScene != Teldetec.Framework.Stage.Scene.Type.WORLD)
        {
            return;
        }

        World_Main_Dlg dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<World_Main_Dlg>(G_ID.WORLD_MAIN_DLG);
        if (dlg != null)
        {
            // While the enthrone display is shown, the request stays pending and is retried on a
            // later tick.
            if(dlg.IsShowEnthroneFlag())
            {
                return;
            }
            eventGuildTeleport = false;
            dlg.GuildTeleport(eventGuildTeleportPosX, eventGuildTeleportPosY);
        }
    }
}
