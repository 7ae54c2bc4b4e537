/*
 * Drives a warp portal object: hovering shows a tooltip naming the destination, and the local
 * player's character standing in the trigger sends a warp request. The portal ID is parsed from
 * the GameObject's name. That portal's link ID selects the destination portal, whose dungeon and
 * section IDs form the warp target. m_bTriggered blocks repeat requests and is cleared whenever
 * the refresh timer created in Awake reports an update, so a player who stays inside can retry
 * later.
 */
using UnityEngine;
using Protocol;
using UnityForms;

/// <summary>
/// 워프 포탈
/// </summary>
public class Portal_Warp : MonoBehaviour
{
    /// <summary>
    /// Set after a warp request; while it is true, OnTriggerStay does not call _OnTriggerEnter.
    /// </summary>
    bool m_bTriggered = false;

	private CTimeAnimate _timeRefreshTriggerFlag;
	private string m_strWarpName = string.Empty;

	public void Awake()
	{
		_timeRefreshTriggerFlag = new CTimeAnimate(0.3f);
		_timeRefreshTriggerFlag.SetAnimateStart(true);
	}

    void OnMouseExit()
    {
        NrTSingleton<FormsManager>.Instance.CloseForm(G_ID.PROTOCOL_TOOLTIP);
    }

    void OnMouseEnter()
    {
        m_strWarpName = Warp_Dungen_Name();
        // Null means no destination name could be resolved, and then no tooltip is shown.
        if (m_strWarpName != null)
        {
            Protocol_Tooltip.Show_Tooltip(G_ID.PROTOCOL_TOOLTIP, m_strWarpName);
        }
    }

    void OnMouseOver() 
    {        
    }

    void OnTriggerStay(Collider a_cCollider)
    {
		// Warp handling is skipped until the stage's prework has finished.
		if( StageHelper.CommonTasks.IsEndOfPrework == false )
		{
			return;
		}
		
		// The timer check runs before the flag test, so a reset takes effect in the same call.
		if( _timeRefreshTriggerFlag.AnimateUpdate() )
		{
			m_bTriggered = false;
		}
		
		if( m_bTriggered == false )
		{
			_OnTriggerEnter( a_cCollider );
		}
    }	

    void _OnTriggerEnter(Collider a_cCollider)
    {
        int iPortalUnique = NrUtil.Portal_Name_Parsing(this.gameObject.name);
        // Parsing yields -1 or less when no portal ID is found, and then nothing happens.
        if (iPortalUnique > -1)
        {
            DUNGEON_PORTAL dungeonportal = DUNGEON_PORTAL_Manager.Get_Instance().Get_Value(iPortalUnique);	
            if (dungeonportal != null)
            {
                DUNGEON_PORTAL Enddungeonportal = DUNGEON_PORTAL_Manager.Get_Instance().Get_Value(dungeonportal.WARP_LINK_WARP_ID);
				if (Enddungeonportal != null)
				{
	                short CastleID = Enddungeonportal.DUN_ID;
	                byte SectionID = Enddungeonportal.SEC_ID;
                    int nWarpPortalUnique = dungeonportal.WARP_LINK_WARP_ID;

                    bool Is_Me = false;

                    NrCharUser user = NrTSingleton<NrCharacterManager>.Instance.GetChar(NrCharKindInfo.USER) as NrCharUser;

                    // Only the local user's character counts: the collider's name is compared with
                    // the name of the user's root graphic object, so other objects entering the
                    // trigger do nothing.
                    if( user != null  && user.Get3DGraphicData().GetRootGameObject().name == a_cCollider.name )
                    {
                        Is_Me = true;
                    }

                    if( Is_Me == true )
                    {
                        // While the mobile keyboard is open, the destination is handed to the chat
                        // manager instead of a warp being requested.
                        if (UIManager.instance.IsMobileKeyboard())
                        {
                            TsLog.LogWarning("DevB : IsMobileKeyboard true");
                            NrTSingleton<NrChatManager>.Instance.MobileWarpDataSet(CastleID, SectionID, nWarpPortalUnique);
                        }
                        else
						{
                            
                            NrCharBase charInfo = NrTSingleton<NrCharacterManager>.Instance.GetChar(NrCharKindInfo.USER);
                            // Warping is refused while the user has the WARP_FAIL state attribute
                            // or while m_bTriggered is already set.
                            if (false == m_bTriggered && charInfo != null && false == charInfo.IsCharStateAtb(NrCharState.AttrbuteState.WARP_FAIL))
                            {
								
								// If a follow target is found for the stored follow CID, the
								// portal is ignored and nothing is sent.
								if( null != charInfo.m_kCharMove.GetFollowChar(NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.m_nFollowCharCID))
								{
									TsLog.LogWarning("[fail Portal_Warp] Follow_Target Here");				
									return;
								}
					
                                // 월드맵에서 자동이동을 할 수 있는 타입이면 바로 자동이동
                                if (NrTSingleton<Warp>.Instance.is_type_warp_need(Enddungeonportal.IsWorldMap()) == true)
                                {
                                    // In this branch the destination comes from the auto-path's
                                    // destination, not from the linked portal's IDs.
                                    CastleID = NrTSingleton<NrAutoPath>.Instance.DestCastleID;
                                    SectionID = NrTSingleton<NrAutoPath>.Instance.DestSectionID;

                                    WarpPosition DestPos = new WarpPosition(CastleID, SectionID);
                                    NrTSingleton<Warp>.Instance.TYPE_WARP_REQ(Protocol.Plugin.Define.eWARP_TYPE.WARP_TYPE_AUTOMOVE, DestPos, nWarpPortalUnique);
                                }
                                else
                                {
                                    WarpPosition Dest_pos = new WarpPosition(CastleID, SectionID);
                                    NrTSingleton<Warp>.Instance.WARP_REQ(Dest_pos, nWarpPortalUnique);
                                }

                                // Set after either request so the warp is not sent again until the
                                // timer clears the flag.
                                m_bTriggered = true;

                                // Extra warning logs for one specific castle, section and link
                                // combination; they do not change the warp.
                                if (CastleID == 7 && SectionID == 2 && nWarpPortalUnique == 0)
                                {
                                    TsLog.LogWarning("<<debug>>  --------7,2,0 warpLog 1 --------OnTriggerEnter  _iPortalUnique {0} , WARP_LINK_WARP_ID {1}  ", iPortalUnique, dungeonportal.WARP_LINK_WARP_ID);
                                    
                                    TsLog.LogWarning("<<debug>>  --------7,2,0 warpLog 2--------OnTriggerEnter  dungeonportal = PORTAL_UNIQUE {0} , DUN_ID {1} ,SEC_ID {2} ,WARP_OBJ_X {3} ,WARP_OBJ_Y {4} ,WARP_OBJ_Z {5} ,WARP_X {6} ,WARP_Y {7} ,WARP_LINK_WARP_ID {8}", 
                                                            dungeonportal.PORTAL_UNIQUE, dungeonportal.DUN_ID, dungeonportal.SEC_ID, dungeonportal.WARP_OBJ_X, dungeonportal.WARP_OBJ_Y, dungeonportal.WARP_OBJ_Z, dungeonportal.WARP_X, dungeonportal.WARP_Y, dungeonportal.WARP_LINK_WARP_ID);

                                    TsLog.LogWarning("<<debug>>  --------7,2,0 warpLog 3--------OnTriggerEnter  enddungeonportal = PORTAL_UNIQUE {0} , DUN_ID {1} ,SEC_ID {2} ,WARP_OBJ_X {3} ,WARP_OBJ_Y {4} ,WARP_OBJ_Z {5} ,WARP_X {6} ,WARP_Y {7} ,WARP_LINK_WARP_ID {8}", 
                                                            Enddungeonportal.PORTAL_UNIQUE, Enddungeonportal.DUN_ID, Enddungeonportal.SEC_ID, Enddungeonportal.WARP_OBJ_X, Enddungeonportal.WARP_OBJ_Y, Enddungeonportal.WARP_OBJ_Z, Enddungeonportal.WARP_X, Enddungeonportal.WARP_Y, Enddungeonportal.WARP_LINK_WARP_ID);
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    string Warp_Dungen_Name()
    {
        int iPortalUnique = NrUtil.Portal_Name_Parsing(this.gameObject.name);
        if (iPortalUnique > -1)
        {
            DUNGEON_PORTAL dungeonportal = DUNGEON_PORTAL_Manager.Get_Instance().Get_Value(iPortalUnique);			
			if (dungeonportal != null)
			{
                 DUNGEON_PORTAL Enddungeonportal = DUNGEON_PORTAL_Manager.Get_Instance().Get_Value(dungeonportal.WARP_LINK_WARP_ID);
				if (Enddungeonportal != null)
				{
					short CastleID = Enddungeonportal.DUN_ID;
					byte SectionID = Enddungeonportal.SEC_ID;
					// Section 0 uses a fixed text entry from the Map table. Other sections look up
					// their text by the section's language type and index.
					if (SectionID == 0)
					{
						return NrTSingleton<TableText>.Instance.GetText("Map", "93");
					}
					else
					{
                        DUNGEON_SECTION m_Dungeon_Section = DUNGEON_SECTION_Manager.Get_Instance().Get_Value(CastleID, SectionID);					
					
						if (m_Dungeon_Section != null)
						{
							return NrTSingleton<TableText>.Instance.GetText(m_Dungeon_Section.LANG_TYPE, m_Dungeon_Section.LANG_IDX);
						}
					}
				}
            }
        }

        // Any failed lookup along the chain ends here with null.
        return null;
    }
}
