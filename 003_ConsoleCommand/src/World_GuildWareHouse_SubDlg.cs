/*
 * Shows a world-map marker for a guild warehouse building. Create loads the layout sub-file and
 * parents each control under one base texture, so SetPos and SetPosZ move the whole marker.
 * SetAllVisible toggles the controls together with the use flag. UseOff also resets the
 * already-exist flag and removes every instant effect registered through AddEffect. unitId
 * identifies the building for IsEqualData and IsValidData, and SetBuildingLevelPanel picks the
 * level texture.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityForms;
using Protocol;
using Protocol.Plugin.Define;
using PROTOCOL.GAME;



public class World_GuildWareHouse_SubDlg
{
	public DrawTexture DT_World_User_Base   = null;
	public DrawTexture DT_ResourceName = null;
	public Label La_BDName     = null;
	public Label La_GuildName     = null;
	public DrawTexture DT_WareHouseName_BG = null;
	public DrawTexture DT_WareHouse = null;
	public Button BT_WareHouse = null;
	
	public DrawTexture DT_UserName = null;
	
	public DrawTexture DT_LvPanel   = null;
	public DrawTexture DT_LvC   = null;

	// 길드
	public DrawTexture DT_GuildFlag   = null;

	// 상태
	public DrawTexture DT_WareHouseCondition   = null;

	/// <summary>
	/// Assigned from outside the shown code. IsValidData treats values of 0 or less as invalid, and
	/// IsEqualData compares against it.
	/// </summary>
	public long unitId;

	/// <summary>
	/// Filled by AddEffect, which skips nulls. UseOff removes each entry's instant effect from
	/// BaseEffectManager by key and then empties the list.
	/// </summary>
	public List<BaseEffect> effectList = new List<BaseEffect>();
	/// <summary>
	/// Set by SetIsAlreadyExist and reset to false by UseOff.
	/// </summary>
	public bool bIsAlreadyExist = false;
	private bool bUse;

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


		// Null entries are skipped. Each remaining effect is removed through the manager by its
		// instant-effect key before the list is cleared.
		for(int i=0;i<effectList.Count;i++)
		{
			if(effectList[i] != null)
			{
				BaseEffectManager.GetInstance().RemoveInstantEffect(effectList[i].GetInstantEffectKey() );
			}
		}
		effectList.Clear();



	}

	public void SetAllVisible(bool a_bIsUse)
	{
		bUse = a_bIsUse;
		DT_World_User_Base.Visible = a_bIsUse;
		DT_ResourceName.Visible = a_bIsUse;
		La_BDName.Visible = a_bIsUse;
		La_GuildName.Visible = a_bIsUse;
		DT_WareHouse.Visible = a_bIsUse;
		BT_WareHouse.Visible = a_bIsUse;
		DT_UserName.Visible = a_bIsUse;
		DT_LvPanel.Visible = a_bIsUse;
		DT_LvC.Visible = a_bIsUse;
		DT_GuildFlag.Visible = a_bIsUse;
		DT_WareHouseCondition.Visible = a_bIsUse;
	}

	public void SetIsAlreadyExist() { bIsAlreadyExist = true; }

	public void CreateControl()
	{
		UIBaseFileManager fileManager = NrTSingleton<UIBaseFileManager>.Instance;

		string fileName = "World/DLG_World_Guildbuilding_WareHouse_mobile";

		// On a load failure, the method logs and returns before any control is created, leaving
		// every control field null.
		if (false == fileManager.LoadSubFile(fileName))
		{
			TsLog.LogError(	"{0} read fail!!!", fileName);
			return;
		}

		fileManager.ForceSet_Dlg(G_ID.WORLD_GUIDLBUILDING_WAREHOUSE_DLG);

		// The base is bound to the layout element "DT_World_Resource_Base".
		fileManager.CreateControl(ref DT_World_User_Base, "DT_World_Resource_Base");
		fileManager.CreateControl(ref DT_WareHouse, "DT_WareHouse");
		DT_WareHouse.transform.parent = DT_World_User_Base.transform;
		fileManager.CreateControl(ref DT_WareHouseName_BG, "DT_WareHouseName_BG");
		DT_WareHouseName_BG.transform.parent = DT_World_User_Base.transform;
		fileManager.CreateControl(ref DT_ResourceName, "DT_ResourceName");
		DT_ResourceName.transform.parent = DT_World_User_Base.transform;
		fileManager.CreateControl(ref DT_WareHouseCondition, "DT_WareHouseCondition");
		DT_WareHouseCondition.transform.parent = DT_World_User_Base.transform;


		fileManager.CreateControl(ref La_BDName, "La_BDName");
		La_BDName.transform.parent = DT_World_User_Base.transform;
		fileManager.CreateControl(ref La_GuildName, "La_GuildName");
		La_GuildName.transform.parent = DT_World_User_Base.transform;

		fileManager.CreateControl(ref DT_UserName, "DT_UserName");
		DT_UserName.transform.parent = DT_World_User_Base.transform;
		fileManager.CreateControl(ref BT_WareHouse, "BT_WareHouse");
		BT_WareHouse.transform.parent = DT_World_User_Base.transform;
		fileManager.CreateControl(ref DT_LvPanel, "DT_LvPanel");
		DT_LvPanel.transform.parent = DT_World_User_Base.transform;
		fileManager.CreateControl(ref DT_LvC, "DT_LvC");
		DT_LvC.transform.parent = DT_World_User_Base.transform;


		fileManager.CreateControl(ref DT_GuildFlag, "DT_GuildFlag");
		DT_GuildFlag.transform.parent = DT_World_User_Base.transform;

	}


	public void SetPos(Vector2 _pos)
	{
		DT_World_User_Base.SetLocation( _pos.x, _pos.y );
	}
	
	public void SetPosZ(float _z)
	{
		DT_World_User_Base.SetLocationZ( _z );
	}

	public static World_GuildWareHouse_SubDlg Create()
	{
		World_GuildWareHouse_SubDlg kPacket = new World_GuildWareHouse_SubDlg();
		kPacket.CreateControl();
		return kPacket;
	}

	public void AddEffect( BaseEffect effect ) { if(effect != null) effectList.Add( effect ); }


	public void SetBuildingLevelPanel( int level )
	{
		// A level below 1 hides the panel and DT_LvC.
		if( level < 1 )
		{
			if( null != DT_LvPanel )
			{
				if( true == DT_LvPanel.Visible )
					DT_LvPanel.Visible = false;
			}
			DT_LvC.Visible = false;
			return;
		}

		// If DT_LvPanel is null, a level of 1 or more changes nothing, and DT_LvC keeps its
		// current texture and visibility.
		if( null != DT_LvPanel )
		{
			string strKey = "I_Level_";
			DT_LvPanel.Visible = true;

			DT_LvC.Visible = true;

			// The texture key is "I_Level_" followed by the level, so level 3 gives "I_Level_3".
			string textureKey = string.Format("{0}{1}", strKey, level);
			DT_LvC.SetTextureKey(textureKey);
		}
	}
}
