/*
 * Sits on a trigger object in the world. It logs trigger entries when the debug helper level is
 * active, and while m_bWarp is true it draws a column of warp buttons in OnGUI for the sections of
 * m_cDungeon. Pressing a button sends a GS_WARP_REQ packet for that section, carrying the followed
 * character's CID.
 */
using UnityEngine;
using System;
using PROTOCOL;
using PROTOCOL.GAME;
using PROTOCOL.GAME.ID;

public class World_Model_Picking : MonoBehaviour
{
    private bool m_bWarp = false;
    private DUNGEON m_cDungeon = null;

    void OnTriggerEnter(Collider a_cCollider)
    {
        // Logging is gated on the helper auth level, so otherwise entering the trigger has no
        // effect.
        if (NrDebugInspector.IsAuthLevel(NrDebugInspector.LEVEL_MARK.EM.m_HELPER))
        {
            TsLog.Log("------- World_Model_Picking.cs -- OnTriggerEnter() -- gameObject.name -- " + gameObject.name + " -- " + Environment.TickCount);
            TsLog.Log("------- World_Model_Picking.cs -- OnTriggerEnter() -- a_cCollider.name -- " + a_cCollider.name + " -- " + Environment.TickCount);
        }
    }

    void OnTriggerStay(Collider a_cCollider)
    {

    }

    void GS_WARP_REQ(short DUN_ID, byte bySecID)
    {
        // Builds the same warp request as the OnGUI buttons, but from explicit dungeon and section
        // IDs, with the warp section fixed at 0.
        GS_WARP_REQ l_cWarp = new GS_WARP_REQ();

        l_cWarp.m_shCastleID = DUN_ID;
        l_cWarp.m_bySectionID = bySecID;
        l_cWarp.m_i32WarpSectionID = 0;
        l_cWarp._cid_following = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.m_nFollowCharCID;

        SendPacket.GetInstance().SendObject(ePACKET_ID.GS_WARP_REQ, l_cWarp);

        if (NrDebugInspector.IsAuthLevel(NrDebugInspector.LEVEL_MARK.EM.m_HELPER))
        {
            TsLog.Log("------- World_Model_Picking.cs -- OnTriggerEnter -- l_cWarp.m_shCastleID -- " + l_cWarp.m_shCastleID + " -- " + Environment.TickCount);
            TsLog.Log("------- World_Model_Picking.cs -- OnTriggerEnter -- l_cWarp.m_bySectionID -- " + l_cWarp.m_bySectionID + " -- " + Environment.TickCount);
            TsLog.Log("------- World_Model_Picking.cs -- OnTriggerEnter -- l_cWarp.m_byWarpSectionID -- " + l_cWarp.m_i32WarpSectionID + " -- " + Environment.TickCount);
        }
    }

    void OnTriggerExit(Collider a_cCollider)
    {
        // Leaving the trigger hides the warp buttons from the next OnGUI call on.
        m_bWarp = false;
    }

    void OnGUI()
    {
        if (m_bWarp)
        {
            // Sections come from a SortedDictionary keyed by byte, so the buttons appear in
            // ascending section key order.
            System.Collections.Generic.SortedDictionary<byte, DUNGEON_SECTION> l_cSection = DUNGEON_SECTION_Manager.Get_Instance().Get_Value(m_cDungeon.DUN_ID);

            if (l_cSection != null)
            {
                // The first button's top-left corner sits at the screen center, and each button is
                // 100 by 30 pixels.
                Rect l_cRect = new Rect(Screen.width / 2, Screen.height / 2, 100, 30);

                foreach (DUNGEON_SECTION l_cData in l_cSection.Values)
                {

                    // Only sections whose MENUPOPUP is exactly "YES" get a button, and only those
                    // move the row down.
                    if (l_cData.MENUPOPUP == "YES")
                    {
                        // GUI.Button returns true only in the OnGUI pass that handles the click,
                        // so the request is sent once per click.
                        if (GUI.Button(l_cRect, NrTSingleton<TableText>.Instance.GetText(l_cData.LANG_TYPE, l_cData.LANG_IDX)))
                        {
                            GS_WARP_REQ l_cWarp = new GS_WARP_REQ();

                            l_cWarp.m_shCastleID = l_cData.DUN_ID;
                            l_cWarp.m_bySectionID = l_cData.SEC_ID;
                            l_cWarp.m_i32WarpSectionID = 0;
                            l_cWarp._cid_following = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.m_nFollowCharCID;

                            SendPacket.GetInstance().SendObject(ePACKET_ID.GS_WARP_REQ, l_cWarp);
                            if (l_cData.DUN_ID == 7 && l_cData.SEC_ID == 2)
                            {
                                TsLog.LogWarning("<<debug>>  --------7,2,0 warpLog--------m_cDungeon.DUN_ID {0} , LANG_TYPE {1}, LANG_IDX {2}  ", m_cDungeon.DUN_ID, l_cData.LANG_TYPE, l_cData.LANG_IDX);
                            }
                        }

                        // Each shown button moves the next one 30 pixels down: the center y, then
                        // y + 30, then y + 60.
                        l_cRect.y += l_cRect.height;
                    }
                }
            }
        }
    }
}
