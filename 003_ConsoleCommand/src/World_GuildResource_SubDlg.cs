/*
 * Shows the map label for a guild resource building: its name, guild, level badge, condition mark
 * and person count, all built from one layout sub-file and parented to a base texture that SetPos
 * moves. The caller tracks which building the label belongs to through unitId, using IsEqualData
 * and IsValidData, and marks it through SetIsAlreadyExist. Effects attached with AddEffect are
 * kept in effectList. UseOff hides the controls, resets the existence flag and removes those
 * effects, so a recycled label starts without its previous building's state.
 */
using UnityEngine;
using UnityForms;
using System.Collections.Generic;

public class World_GuildResource_SubDlg  {

	//길드 건물 (길드 자원)
	public DrawTexture DT_World_User_Base;
	public DrawTexture	DT_ResourceName;
	public Label	La_ResourceName;
	public Label	La_GuildName;
	public DrawTexture DT_Resource;
	public Button BT_Resource;

	public DrawTexture	DT_UserName ;			// 유저 이름 배경	ui_i_bubble.szf를 사용한다
	public DrawTexture	DT_LvPanel ;			// 레벨 있는곳			ui_i_lv.szf 사용
	public DrawTexture	DT_LvC ;				// 레벨				ui_i_lv_c.szf 사용
	public DrawTexture DT_GuildFlag;			// 길드마크 보여주는곳	소유중
	public DrawTexture DT_ResourceCondition;	//공 방 공지 표시

	public Label La_PersonNum;	// 진형중인 원정대원수

	/// <summary>
	/// IsValidData treats values of 0 or below as unset, and IsEqualData compares against this
	/// value. UseOff does not reset it.
	/// </summary>
	public long									unitId;
	/// <summary>
	/// Set to true only by SetIsAlreadyExist and reset to false by UseOff.
	/// </summary>
	public bool									bIsAlreadyExist;

	bool	bUse = new bool();
	public bool IsUse		{	get{ return bUse;}}

	public void UseOn()
	{
		SetAllVisible(true);
	}

	public void UseOff()
	{
		SetAllVisible(false);

		bIsAlreadyExist = false;

		// Each non-null effect's instant effect is removed by its key. The list is then cleared so
		// effects are not removed twice or carried over to the next use.
		for(int i=0; i<effectList.Count; ++i )
		{
			if(effectList[i] != null)
				BaseEffectManager.GetInstance().RemoveInstantEffect(effectList[i].GetInstantEffectKey());
		}
		effectList.Clear();
	}

	public void SetAllVisible(bool a_bIsUse)
	{
		bUse = a_bIsUse;

		DT_World_User_Base.Visible		= a_bIsUse;
		DT_ResourceName.Visible			= a_bIsUse;
		La_ResourceName.Visible			= a_bIsUse;
		La_GuildName.Visible			= a_bIsUse;
		DT_Resource.Visible				= a_bIsUse;
		BT_Resource.Visible				= a_bIsUse;
		DT_UserName.Visible				= a_bIsUse;
		DT_LvPanel.Visible				= a_bIsUse;
		DT_LvC.Visible					= a_bIsUse;
		DT_GuildFlag.Visible			= a_bIsUse;
		DT_ResourceCondition.Visible	= a_bIsUse;
		La_PersonNum.Visible			= a_bIsUse;
	}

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

	public void SetIsAlreadyExist()
	{
		bIsAlreadyExist = true;
	}

	/// <summary>
	/// If the layout file fails to load, this logs and returns before any control is created,
	/// leaving the control fields unassigned.
	/// </summary>
	public void CreateControl()
	{
		UIBaseFileManager instance = NrTSingleton<UIBaseFileManager>.Instance;
		string filepath = "World/DLG_World_Guildbuilding_Resource_mobile";
		if ( !instance.LoadSubFile( filepath ) )
		{
			TsLog.LogError("{0} read fail!!!", filepath);
			return;
		}
		instance.ForceSet_Dlg( G_ID.WORLD_GUILDRESOURCE_SUB_DLG );
		// The base is created first because every other control is reparented under its transform.
		instance.CreateControl( ref DT_World_User_Base, "DT_World_Resource_Base"); 
		instance.CreateControl( ref DT_Resource, "DT_WareHouse");
		DT_Resource.transform.parent 			= DT_World_User_Base.transform;

		instance.CreateControl( ref DT_ResourceName, "DT_ResourceName");
		DT_ResourceName.transform.parent 		= DT_World_User_Base.transform;

		instance.CreateControl( ref DT_ResourceCondition, "DT_ResourceCondition");
		DT_ResourceCondition.transform.parent	= DT_World_User_Base.transform;


		instance.CreateControl( ref La_ResourceName, "La_ResourceName");
		La_ResourceName.transform.parent 		= DT_World_User_Base.transform;

		instance.CreateControl( ref La_GuildName, "La_GuildName");
		La_GuildName.transform.parent 			= DT_World_User_Base.transform;

		instance.CreateControl( ref La_PersonNum, "La_PersonNum");
		La_PersonNum.transform.parent 			= DT_World_User_Base.transform;

		instance.CreateControl( ref DT_UserName, "DT_UserName");
		DT_UserName.transform.parent 			= DT_World_User_Base.transform;

		instance.CreateControl( ref BT_Resource, "BT_WareHouse");
		BT_Resource.transform.parent 			= DT_World_User_Base.transform;

		instance.CreateControl( ref DT_LvPanel, "DT_LvPanel");
		DT_LvPanel.transform.parent 			= DT_World_User_Base.transform;

		instance.CreateControl( ref DT_LvC, "DT_LvC");
		DT_LvC.transform.parent 				= DT_World_User_Base.transform;

		instance.CreateControl( ref DT_GuildFlag, "DT_GuildFlag");
		DT_GuildFlag.transform.parent 			= DT_World_User_Base.transform;

	}

	#region Move Pos

	public void SetPos(Vector2 _pos)
	{
		DT_World_User_Base.SetLocation( _pos.x, _pos.y );
	}

	public void SetPosZ(float _z)
	{
		DT_World_User_Base.SetLocationZ( _z );
	}


	#endregion


	public static World_GuildResource_SubDlg Create()
	{
		World_GuildResource_SubDlg dlg = new World_GuildResource_SubDlg();
		dlg.CreateControl();
		return dlg;
	}

	//길드건축물의 이펙트 도입에 따른 추가
	public List<BaseEffect> effectList = new List<BaseEffect>();
	public void AddEffect(BaseEffect effect)
	{
		if(effect != null)
		{
			effectList.Add(effect);
		}
	}

	/// <summary>
	/// Levels below 1 hide both level images. Otherwise the texture key is "I_Level_" plus the
	/// level, so level 3 gives "I_Level_3".
	/// </summary>
	public void SetBuildingLevelPanel(int level)
	{
		// 레벨 이미지 세팅
		if (level < 1) 
		{
			if (DT_LvPanel != null && DT_LvPanel.Visible )
				DT_LvPanel.Visible = false;
			DT_LvC.Visible = false;
			return;
		}

		// When DT_LvPanel is null, a positive level changes nothing.
		if (DT_LvPanel != null) 
		{
			string levelString	= "I_Level_";
			DT_LvPanel.Visible	= true;
			DT_LvC.Visible	= true;
			string levelSet		= string.Format("{0}{1}", levelString, level);
			DT_LvC.SetTextureKey(levelSet);
		}
	}

}
