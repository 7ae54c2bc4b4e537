/*
 * Base for NPC castle widgets on the world map: it holds the shared widgets, the unit and table
 * data, and the in-use flag, with empty virtual hooks that subclasses fill in. Create picks the
 * subclass from the castle type and calls CreateControl before returning, so callers always get
 * bound widgets.
 */
using UnityEngine;
using Protocol.Plugin.Define;

public class World_Npc_Castle_SubDlg
{
    // 외성
    public UITexture DT_World_User_Base = null;
    public UITexture DT_Castle = null;
    public UITextButton BT_Castle = null;
    /// <summary>
    /// Set by SetIsAlreadyExist and cleared by the capital subclass's UseOff.
    /// </summary>
    public bool bIsAlreadyExist = false;

    public World_Main_Dlg worldMainDlg;
    public WORLDMAP_UNIT_INFO unitInfo;

    /// <summary>
    /// Read through IsUse; the capital SetData stops after storing its data while this is false.
    /// </summary>
    protected bool bUse = false;

    public NrDataNpcCastleInfo npcCastleInfo;

    public DataBindContext dataBindContext;

    public GameObject goDlg;

    public long unitId = -1;

    public World_Npc_Castle_SubDlg()
    {
    }

    public virtual void CreateControl()
    {
    }

    public virtual void UseOn()
    {
    }

    public virtual void UseOff()
    {
    }

    public bool IsUse
    {
        get
        {
            return bUse;
        }
    }

    public virtual void SetData(World_Main_Dlg _mainDlg, WORLDMAP_UNIT_INFO _unitInfo)
    {

    }

    public virtual void UpdateNpcCastle()
    {

    }

    public void SetIsAlreadyExist()
    {
        bIsAlreadyExist = true;
    }

    /// <summary>
    /// Returns 0 when no castle table row is loaded; GetCastleIdx below follows the same rule.
    /// </summary>
    public int GetCastleType
    {
        get
        {
            if (npcCastleInfo != null)
                return npcCastleInfo.castleType;

            return 0;
        }
    }

    public int GetCastleIdx
    {
        get
        {
            if (npcCastleInfo != null)
                return npcCastleInfo.idx;

            return 0;
        }
    }

    /// <summary>
    /// Only x and y are used, so the base's local z becomes 0.
    /// </summary>
    public void SetPos(Vector2 _pos)
    {
        if (DT_World_User_Base != null)
            DT_World_User_Base.transform.localPosition = new Vector3(_pos.x, _pos.y);
    }

    public void SetPosZ(float _z)
    {

    }

    public static World_Npc_Castle_SubDlg Create(int castleType)
    {
        World_Npc_Castle_SubDlg subDlg = null;

        // Only AMALL_CASTLE gets the capital dialog; every other type gets the normal one.
        if (castleType == (int)(eCASTLE_TYPE.AMALL_CASTLE))
        {
            subDlg = new World_Npc_CapitalCastle_SubDlg();
        }
        else
        {
            subDlg = new World_Npc_NormalCastle_SubDlg();
        }

        subDlg.CreateControl();

        return subDlg;
    }

    public bool IsChangeInfo(WORLDMAP_UNIT_INFO _unitInfo)
    {
        if (unitInfo == null)
            return true;

        if (unitInfo.npc_info.protectTime != _unitInfo.npc_info.protectTime
            || unitInfo.npc_info.fireEndTime != _unitInfo.npc_info.fireEndTime)

            return true;

        return false;
    }

    public void SetButtonCastle(System.Action<UITextButton> _func, WORLDMAP_UNIT_INFO _unitInfo)
    {
        if (BT_Castle != null)
        {
            // The unit info rides on the button's data, so the click handler receives it through
            // the button it is given.
            BT_Castle.data = _unitInfo;
            BT_Castle.Click = _func;
        }
    }

    public virtual void SetProtect()
    {
    }

    public void SetProtectTime(long protectTime)
    {
        // Needs unitInfo to have been set by SetData first; it writes straight into the stored
        // npc_info.
        unitInfo.npc_info.protectTime = protectTime;
    }

    /// <summary>
    /// Writes the event and reign end times that the capital UpdateNpcEventTime reads for its
    /// countdown.
    /// </summary>
    public void SetProtectTime(long _eventEndTime, long _reignEndTime)
    {
        unitInfo.npc_info.eventEndTime = _eventEndTime;
        unitInfo.npc_info.reignEndTime = _reignEndTime;
    }
}
