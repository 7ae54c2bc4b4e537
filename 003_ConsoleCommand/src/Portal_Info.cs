/*
 * Links a portal's unique ID, dungeon, section and warp pair to a position and scene object.
 */
using UnityEngine;

public struct Portal_Info
{
    public int m_iPortalUnique;

    public int m_iDungenID;
    public int m_iSectionID;

    public int m_iCurrentWarpID;
    public int m_iLinkWarpID;

    public Vector3 m_vPosition;
    public GameObject m_goPortal;
}
