/*
 * Builds the world-map marker for a guild building. The marker is a name panel, castle button,
 * icon, level badge, guild flag and condition texture, all placed under one base texture. Create
 * loads the layout and builds the controls. UseOn and UseOff toggle every control through
 * SetAllVisible, and UseOff also clears the existence flag and removes the instant effects
 * registered with AddEffect. Callers use unitId to match a marker to a building through
 * IsEqualData and to test it with IsValidData.
 */
using UnityForms;
using UnityEngine;
using System.Collections.Generic;

public class World_GuildCastle_SubDlg
{
	public UnityForms.DrawTexture DT_World_User_Base;
	public UnityForms.DrawTexture DT_UserName;
	public UnityForms.Label La_UserName;
	public UnityForms.Label La_GuildName;
	public UnityForms.DrawTexture DT_Castle;
	public UnityForms.Button BT_Castle;
	public UnityForms.DrawTexture DT_Icon;
	public UnityForms.DrawTexture DT_LvPanel;
	public UnityForms.DrawTexture DT_LvC;

    public UnityForms.DrawTexture DT_GuildFlag;
    public UnityForms.DrawTexture DT_CastleCondition;

    /// <summary>
    /// Set by callers; IsValidData treats zero or a negative value as no building. UseOff does not
    /// reset it.
    /// </summary>
    public long unitId;
    /// <summary>
    /// Raised by SetIsAlreadyExist and lowered only by UseOff.
    /// </summary>
    public bool bIsAlreadyExist = false;

    /// <summary>
    /// Effects attached to this marker; UseOff removes their instant effects and empties the list.
    /// </summary>
    public List<BaseEffect> effectList = new List<BaseEffect>();

    public bool IsEqualData(long i64GBID)
    {
        if (unitId != i64GBID) return false;

        return true;
    }

    public bool IsValidData()
    {
        if (unitId <= 0L) return false;

        return true;
    }

	public bool IsUse
	{
		get
		{
			return bUse;
		}
	}


	private bool bUse = false;
	public void UseOn()
	{
        SetAllVisible(true);
	}

	public void UseOff()
	{
        SetAllVisible(false);
        bIsAlreadyExist = false;

        // Each non-null entry's instant effect is removed by its key. Clearing the list afterwards
        // keeps a later UseOff from removing the same keys again.
        for (int i = 0; i < effectList.Count; i++)
        {
            if (effectList[i] != null)
            {
                BaseEffectManager.GetInstance().RemoveInstantEffect(effectList[i].GetInstantEffectKey());
            }
        }
        effectList.Clear();
    }

    /// <summary>
    /// Also sets bUse, so IsUse always matches the last visibility applied.
    /// </summary>
    public void SetAllVisible(bool a_bIsUse)
    {
        this.bUse = a_bIsUse;

        DT_World_User_Base.Visible = a_bIsUse;
        DT_UserName.Visible = a_bIsUse;
        La_UserName.Visible = a_bIsUse;
        La_GuildName.Visible = a_bIsUse;
        DT_Castle.Visible = a_bIsUse;
        BT_Castle.Visible = a_bIsUse;
        DT_Icon.Visible = a_bIsUse;
        DT_LvPanel.Visible = a_bIsUse;
        DT_LvC.Visible = a_bIsUse;

        DT_GuildFlag.Visible = a_bIsUse;
        DT_CastleCondition.Visible = a_bIsUse;
    }

    
    public void SetIsAlreadyExist()
    {
        bIsAlreadyExist = true;
    }

	public void CreateControl()
	{
		UIBaseFileManager uibaseFileMgr = NrTSingleton<UIBaseFileManager>.Instance;
		string strSubDlgFileName = "World/DLG_World_Guildbuilding_Castle_mobile";
		// If the layout fails to load, the error is logged and the method returns before any
		// control is created.
		if (false == uibaseFileMgr.LoadSubFile(strSubDlgFileName))
		{
			TsLog.LogError("{0} read fail!!!", strSubDlgFileName);
			return;
		}

        uibaseFileMgr.ForceSet_Dlg(G_ID.WORLD_SUBDLG);

		// Created first so that each later control can be reparented to it, which lets SetPos move
		// the whole marker.
		uibaseFileMgr.CreateControl(ref DT_World_User_Base, "DT_World_User_Base");
		uibaseFileMgr.CreateControl(ref DT_Castle, "DT_Castle");
		DT_Castle.transform.parent = DT_World_User_Base.transform;
		uibaseFileMgr.CreateControl(ref DT_UserName, "DT_UserName");
		DT_UserName.transform.parent = DT_World_User_Base.transform;
        uibaseFileMgr.CreateControl(ref DT_CastleCondition, "DT_CastleCondition");
        DT_CastleCondition.transform.parent = DT_World_User_Base.transform;
		uibaseFileMgr.CreateControl(ref La_UserName, "La_UserName");
		La_UserName.transform.parent = DT_World_User_Base.transform;
		uibaseFileMgr.CreateControl(ref La_GuildName, "La_GuildName");
		La_GuildName.transform.parent = DT_World_User_Base.transform;
		uibaseFileMgr.CreateControl(ref DT_Icon, "DT_Icon");
		DT_Icon.transform.parent = DT_World_User_Base.transform;
		uibaseFileMgr.CreateControl(ref BT_Castle, "BT_Castle");
		BT_Castle.transform.parent = DT_World_User_Base.transform;
		uibaseFileMgr.CreateControl(ref DT_LvPanel, "DT_LvPanel");
		DT_LvPanel.transform.parent = DT_World_User_Base.transform;
		uibaseFileMgr.CreateControl(ref DT_LvC, "DT_LvC");
		DT_LvC.transform.parent = DT_World_User_Base.transform;
        uibaseFileMgr.CreateControl(ref DT_GuildFlag, "DT_GuildFlag");
        DT_GuildFlag.transform.parent = DT_World_User_Base.transform;
	}

	public void SetPos( Vector2 _pos)
	{
		DT_World_User_Base.SetLocation(_pos.x, _pos.y);
	}

	public void SetPosZ( float _z )
	{
		DT_World_User_Base.SetLocationZ(_z);
	}

	public static World_GuildCastle_SubDlg Create()
	{
		World_GuildCastle_SubDlg pInstance = new World_GuildCastle_SubDlg();
		pInstance.CreateControl();
		return pInstance;
	}

    /// <summary>
    /// Null effects are ignored, so the list holds only real effects.
    /// </summary>
    public void AddEffect(BaseEffect effect)
    {
        if (effect != null)
        {
            effectList.Add(effect);
        }
    }

    /// <summary>
    /// A level below 1 hides the panel and DT_LvC. For a level of 1 or more, DT_LvPanel and DT_LvC
    /// are shown and the texture of DT_LvC is set.
    /// </summary>
    public void SetBuildingLevelPanel(int level)
    {
        if (level < 1)
        {
            if (this.DT_LvPanel != null)
            {
                if (this.DT_LvPanel.Visible == true)
                {
                    this.DT_LvPanel.Visible = false;
                }
                this.DT_LvC.Visible = false;
            }

            return;
        }


        if (this.DT_LvPanel != null)
        {
            string LevelBaseName = "I_Level_";
            this.DT_LvPanel.Visible = true;
            this.DT_LvC.Visible = true;
            // A level of 3 gives the texture key "I_Level_3".
            string LevelResource = string.Format("{0}{1}", LevelBaseName, level);
            this.DT_LvC.SetTextureKey(LevelResource);
        }
    }
}
