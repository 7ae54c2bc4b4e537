/*
 * Name plate for a guild watch tower on the world map, made of a base texture with name, guild,
 * flag, condition and level controls. Create loads the layout and builds every control under the
 * base, and SetPos/SetPosZ move them as one. UseOn and UseOff switch visibility through
 * SetAllVisible; UseOff also clears bIsAlreadyExist and removes from BaseEffectManager every
 * effect collected through AddEffect. IsEqualData and IsValidData compare and check unitId.
 */
using System.Collections.Generic;
using Protocol;
using UnityEngine;
using UnityForms;

public class World_GuildAttackTower_SubDlg
{
    public DrawTexture DT_World_User_Base;
    public Label La_BDName;
    public Label La_GuildName;

    public DrawTexture DT_WatchTower;
    public Button BT_WatchTower;
    public DrawTexture DT_UserName;
    public DrawTexture DT_LvPanel;
    public DrawTexture DT_LvC;
    public DrawTexture DT_GuildFlag;
    public DrawTexture DT_WatchTowerCondition;

    /// <summary>
    /// Zero or negative counts as no building for IsValidData, so a new instance starts out
    /// invalid.
    /// </summary>
    public long unitId;

    public bool bIsAlreadyExist;
    bool bUse;

    /// <summary>
    /// Filled by AddEffect; UseOff removes each effect's instant effect from BaseEffectManager and
    /// empties the list.
    /// </summary>
    public List<BaseEffect> effectList = new List<BaseEffect>();

    public bool IsEqualData(long i64GBID)
    {
        if (unitId != i64GBID)
            return false;

        return true;
    }

    public bool IsValidData()
    {
        if (unitId <= 0)
            return false;

        return true;
    }

    public bool IsUse
    {
        get { return bUse; }
    }

    public void UseOn()
    {
        SetAllVisible(true);
    }

    public void UseOff()
    {
        SetAllVisible(false);
        bIsAlreadyExist = false;

        for (int cnt = 0; cnt < effectList.Count; cnt++)
        {
            if (effectList[cnt] != null)
                BaseEffectManager.GetInstance().RemoveInstantEffect(effectList[cnt].GetInstantEffectKey());
        }

        effectList.Clear();
    }

    public void SetAllVisible(bool a_bIsUse)
    {
        // bUse always matches the visibility last applied, so IsUse reflects UseOn and UseOff.
        bUse = a_bIsUse;

        DT_World_User_Base.Visible = a_bIsUse;
        La_BDName.Visible = a_bIsUse;
        La_GuildName.Visible = a_bIsUse;
        DT_WatchTower.Visible = a_bIsUse;
        BT_WatchTower.Visible = a_bIsUse;
        DT_UserName.Visible = a_bIsUse;
        DT_LvPanel.Visible = a_bIsUse;
        DT_LvC.Visible = a_bIsUse;
        DT_GuildFlag.Visible = a_bIsUse;
        DT_WatchTowerCondition.Visible = a_bIsUse;
    }

    public void SetIsAlreadyExist()
    {
        bIsAlreadyExist = true;
    }

    public void CreateControl()
    {
        UIBaseFileManager BaseFileManager = NrTSingleton<UIBaseFileManager>.Instance;
        string strFileName = "World/DLG_World_Guildbuilding_WatchTower_mobile";

        // A failed load returns before any control is created, leaving every control field null.
        if (BaseFileManager.LoadSubFile(strFileName) == false)
        {
            TsLog.LogError("{0} read fail!!!", strFileName);
            return;
        }
        // Controls created below are tied to the world list dialog.
        BaseFileManager.ForceSet_Dlg(G_ID.WORLD_LIST_DLG);

        BaseFileManager.CreateControl(ref DT_World_User_Base, "DT_World_Resource_Base");

        BaseFileManager.CreateControl(ref DT_WatchTower, "DT_WatchTower");
        DT_WatchTower.transform.parent = DT_World_User_Base.transform;

        BaseFileManager.CreateControl(ref DT_UserName, "DT_UserName");
        DT_UserName.transform.parent = DT_World_User_Base.transform;

        BaseFileManager.CreateControl(ref DT_WatchTowerCondition, "DT_WatchTowerCondition");
        DT_WatchTowerCondition.transform.parent = DT_World_User_Base.transform;

        BaseFileManager.CreateControl(ref La_BDName, "La_BDName");
        La_BDName.transform.parent = DT_World_User_Base.transform;
        BaseFileManager.CreateControl(ref La_GuildName, "La_GuildName");
        La_GuildName.transform.parent = DT_World_User_Base.transform;
        BaseFileManager.CreateControl(ref BT_WatchTower, "BT_WatchTower");
        BT_WatchTower.transform.parent = DT_World_User_Base.transform;

        BaseFileManager.CreateControl(ref DT_LvPanel, "DT_LvPanel");
        DT_LvPanel.transform.parent = DT_World_User_Base.transform;

        BaseFileManager.CreateControl(ref DT_LvC, "DT_LvC");
        DT_LvC.transform.parent = DT_World_User_Base.transform;

        BaseFileManager.CreateControl(ref DT_GuildFlag, "DT_GuildFlag");
        DT_GuildFlag.transform.parent = DT_World_User_Base.transform;
    }


    public void SetPos(UnityEngine.Vector2 _pos)
    {
        DT_World_User_Base.SetLocation(_pos.x, _pos.y);
    }

    public void SetPosZ(float _z)
    {
        DT_World_User_Base.SetLocationZ(_z);
    }

    public static World_GuildAttackTower_SubDlg Create()
    {
        World_GuildAttackTower_SubDlg _subDlg = new World_GuildAttackTower_SubDlg();
        _subDlg.CreateControl();

        return _subDlg;
    }

    public void AddEffect(BaseEffect effect)
    {
        if (effect != null)
        {
            effectList.Add(effect);
        }
    }

    public void SetBuildingLevelPanel(int level)
    {
        // Levels below 1 hide both the panel and the level number.
        if (level < 1)
        {
            if (DT_LvPanel != null && DT_LvPanel.Visible == true)
            {
                DT_LvPanel.Visible = false;
            }
            DT_LvC.Visible = false;
            return;
        }

        if (DT_LvPanel != null)
        {
            string strPrefix = "I_Level_";
            DT_LvPanel.Visible = true;

            DT_LvC.Visible = true;

            // The level number sprite key is the prefix plus the level, so level 3 uses
            // "I_Level_3".
            string key = string.Format("{0}{1}", strPrefix, level);
            DT_LvC.SetTextureKey(key);
        }
    }
}
