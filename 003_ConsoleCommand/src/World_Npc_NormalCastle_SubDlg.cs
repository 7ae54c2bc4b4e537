/*
 * Shows an NPC castle marker on the world map and keeps it in step with server unit data.
 * CreateControl must run first: it builds the widget hierarchy that every other method
 * dereferences. SetData stores the unit, looks up the castle's table row and, only while bUse is
 * set, refreshes the name, guild, level digits, protection and fire effects, then the position.
 * UseOn sets bUse, so SetData draws nothing until it has run. Each effect drawn is kept in
 * effectList, and UseOff removes all of them through BaseEffectManager when the marker is switched
 * off.
 */
using System.Collections.Generic;
using UnityEngine;

public class World_Npc_NormalCastle_SubDlg : World_Npc_Castle_SubDlg
{
	private UISprite DT_UserName;

	private UISprite DT_UserName_MG;

	private UITexture DT_MG;

	private UILabel La_UserName;

	private UILabel La_UserName_MG;

	private UILabel La_MG;

	public UILabel La_GuildName;


	public UISprite DT_LvPanel;

	public UITexture DT_LvC;

	public UITexture DT_LvL;

	public UITexture DT_LvR;


	public UITexture DT_GuildFlag;


	public UITexture DT_BuffIcon;

	/// <summary>
	/// Collects the protection and fire effects drawn for this marker so that UseOff can remove
	/// them by their instant-effect keys.
	/// </summary>
	public List<BaseEffect> effectList = new List<BaseEffect>();

	public override void UseOn()
	{
		bUse = true;
		DT_World_User_Base.gameObject.SetActive(true);
		La_GuildName.gameObject.SetActive(true);
		DT_Castle.gameObject.SetActive(true);
		BT_Castle.gameObject.SetActive(true);
		DT_LvPanel.gameObject.SetActive(true);
		DT_LvC.gameObject.SetActive(true);
		DT_LvL.gameObject.SetActive(true);
		DT_LvR.gameObject.SetActive(true);
		DT_GuildFlag.gameObject.SetActive(true);
		DT_UserName.gameObject.SetActive(true);
		DT_UserName_MG.gameObject.SetActive(true);
		La_UserName.gameObject.SetActive(true);
		La_UserName_MG.gameObject.SetActive(true);
	}

	public override void UseOff()
	{
		bUse = false;
		// Clearing bIsAlreadyExist together with bUse marks the marker as free to be reused for
		// another unit.
		bIsAlreadyExist = false;
		DT_World_User_Base.gameObject.SetActive(false);
		DT_UserName.gameObject.SetActive(false);
		DT_UserName_MG.gameObject.SetActive(false);
		La_UserName.gameObject.SetActive(false);
		La_UserName_MG.gameObject.SetActive(false);
		La_GuildName.gameObject.SetActive(false);
		DT_Castle.gameObject.SetActive(false);
		BT_Castle.gameObject.SetActive(false);
		DT_LvPanel.gameObject.SetActive(false);
		DT_LvC.gameObject.SetActive(false);
		DT_LvL.gameObject.SetActive(false);
		DT_LvR.gameObject.SetActive(false);
		DT_GuildFlag.gameObject.SetActive(false);
		// Null entries are skipped, but Clear below still drops them, so no effect key outlives a
		// UseOff call.
		for (int i = 0; i < effectList.Count; i++)
		{
			if (effectList[i] != null)
			{
				BaseEffectManager.GetInstance().RemoveInstantEffect(effectList[i].GetInstantEffectKey());
			}
		}
		effectList.Clear();
	}

	public override void CreateControl()
	{
		// Loads the prefab from Resources at "UI/World/DLG_World_Npc_mobile" and places it under
		// World_Main_Dlg, keeping local coordinates because of the false argument.
		string format = "World/DLG_World_Npc_mobile";
		GameObject original = (Resources.Load(string.Format("UI/{0}", format)) as GameObject);
		goDlg = (UnityEngine.Object.Instantiate(original, Vector3.zero, Quaternion.identity) as GameObject);
		World_Main_Dlg world_Main_Dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<World_Main_Dlg>(G_ID.WORLD_MAIN_DLG, string.Empty);
		goDlg.transform.SetParent(world_Main_Dlg.transform, false);
		goDlg.transform.localScale = Vector3.one;
		dataBindContext = goDlg.GetComponent<DataBindContext>();
		DT_World_User_Base = dataBindContext.Get<UITexture>("DT_World_User_Base");
		DT_Castle = dataBindContext.Get<UITexture>("DT_Castle");
		// Each bound widget is moved under DT_World_User_Base. Deactivating that base in Unity
		// therefore also hides every child widget, whatever their own active flags say.
		DT_Castle.transform.parent = DT_World_User_Base.transform;
		DT_UserName = dataBindContext.Get<UISprite>("DT_NpcName");
		DT_UserName.transform.parent = DT_World_User_Base.transform;
		DT_UserName_MG = dataBindContext.Get<UISprite>("DT_NpcName_MG");
		DT_UserName_MG.transform.parent = DT_World_User_Base.transform;
		DT_MG = dataBindContext.Get<UITexture>("DT_MG");
		DT_MG.transform.parent = DT_World_User_Base.transform;
		La_UserName = dataBindContext.Get<UILabel>("La_NpcName");
		La_UserName.transform.parent = DT_World_User_Base.transform;
		La_UserName_MG = dataBindContext.Get<UILabel>("La_NpcName_MG");
		La_UserName_MG.transform.parent = DT_World_User_Base.transform;
		La_MG = dataBindContext.Get<UILabel>("La_MG");
		La_MG.transform.parent = DT_World_User_Base.transform;
		La_GuildName = dataBindContext.Get<UILabel>("La_GuildName");
		La_GuildName.transform.parent = DT_World_User_Base.transform;
		BT_Castle = dataBindContext.Get<UITextButton>("BT_Castle");
		BT_Castle.transform.parent = DT_World_User_Base.transform;
		DT_LvPanel = dataBindContext.Get<UISprite>("DT_LvPanel");
		DT_LvPanel.transform.parent = DT_World_User_Base.transform;
		DT_LvC = dataBindContext.Get<UITexture>("DT_LvC");
		DT_LvC.transform.parent = DT_World_User_Base.transform;
		DT_LvL = dataBindContext.Get<UITexture>("DT_LvL");
		DT_LvL.transform.parent = DT_World_User_Base.transform;
		DT_LvR = dataBindContext.Get<UITexture>("DT_LvR");
		DT_LvR.transform.parent = DT_World_User_Base.transform;
		DT_GuildFlag = dataBindContext.Get<UITexture>("DT_GuildFlag");
		DT_GuildFlag.transform.parent = DT_World_User_Base.transform;
		// The binding key here is "DT_Bufficon", spelled differently from the field name; the
		// prefab must use that exact key.
		DT_BuffIcon = dataBindContext.Get<UITexture>("DT_Bufficon");
		DT_BuffIcon.transform.parent = DT_World_User_Base.transform;
	}

	public void AddEffect(BaseEffect effect)
	{
		if (effect != null)
		{
			effectList.Add(effect);
		}
	}

	/// <summary>
	/// The fields are assigned before the guard. A SetData call while the marker is off still
	/// records the unit, but draws nothing and does not move the marker.
	/// </summary>
	public override void SetData(World_Main_Dlg _mainDlg, Protocol.Plugin.Define.WORLDMAP_UNIT_INFO _unitInfo)
	{
		unitId = _unitInfo.unit_id;
		worldMainDlg = _mainDlg;
		unitInfo = _unitInfo;
		npcCastleInfo = NrTSingleton<NrTableNpcCastleInfo>.Instance.GetData(unitInfo.npc_info.castleIdx);
		if (!bUse || worldMainDlg == null || unitInfo == null || npcCastleInfo == null)
		{
			return;
		}
		SetCastleImage();
		SetUserName();
		SetBuildingLevelPanel();
		SetProtect();
		SetFire();
		Vector2 pos = NrTSingleton<WorldCellManager>.Instance.Convert_Scale_Server_ToClient(unitInfo.pos.m_iPosX, unitInfo.pos.m_iPosY);
		SetPos(pos);
	}

	/// <summary>
	/// Seasons 1, 2 and 3 select the spring, summer and autumn bundles. Any other value falls back
	/// to the winter bundle. The name then gets the platform postfix and the asset extension
	/// appended.
	/// </summary>
	private void SetCastleImage()
	{
		int season = NrTSingleton<SeasonManager>.Instance.GetSeason();
		string bundleName = string.Empty;
		if (season == 1)
		{
			bundleName = npcCastleInfo.bundleSpring;
		}
		else if (season == 2)
		{
			bundleName = npcCastleInfo.bundleSummer;
		}
		else if (season == 3)
		{
			bundleName = npcCastleInfo.bundleAutumn;
		}
		else
		{
			bundleName = npcCastleInfo.bundleWinter;
		}
		bundleName = string.Format("{0}{1}{2}", bundleName, TsPlatform.GetPlatformPostfix(), TsBundle.Option.extAsset);
	}

	/// <summary>
	/// Draws the level as digit textures named "I_Level_" plus a digit. For example, lv 7 shows
	/// only DT_LvC with "I_Level_7". lv 23 hides DT_LvC and shows DT_LvL with "I_Level_2" and
	/// DT_LvR with "I_Level_3". A level below 1 hides the whole panel.
	/// </summary>
	public void SetBuildingLevelPanel()
	{
		int lv = npcCastleInfo.lv;
		if (lv < 1)
		{
			if (DT_LvPanel != null && DT_LvPanel.gameObject.activeSelf)
			{
				DT_LvPanel.gameObject.SetActive(false);
			}
			DT_LvC.gameObject.SetActive(false);
			DT_LvL.gameObject.SetActive(false);
			DT_LvR.gameObject.SetActive(false);
		}
		else if (DT_LvPanel != null)
		{
			DT_LvPanel.gameObject.SetActive(true);
			string imagePrefix = "I_Level_";
			if (lv < 10)
			{
				DT_LvC.gameObject.SetActive(true);
				DT_LvL.gameObject.SetActive(false);
				DT_LvR.gameObject.SetActive(false);
				string imageName = string.Format("{0}{1}", imagePrefix, lv);
				DT_LvC.mainTexture = MonoBehaviour_Singleton<AtlasMgr>.Instance.GetTexture2D(imageName);
			}
			else
			{
				DT_LvC.gameObject.SetActive(false);
				DT_LvL.gameObject.SetActive(true);
				DT_LvR.gameObject.SetActive(true);
				string digitImageName = string.Empty;
				digitImageName = string.Format("{0}{1}", imagePrefix, lv / 10);
				DT_LvL.mainTexture = MonoBehaviour_Singleton<AtlasMgr>.Instance.GetTexture2D(digitImageName);
				digitImageName = string.Format("{0}{1}", imagePrefix, lv % 10);
				DT_LvR.mainTexture = MonoBehaviour_Singleton<AtlasMgr>.Instance.GetTexture2D(digitImageName);
			}
		}
	}

	private void SetUserName()
	{
		// The localized name may contain a "Lv" parameter, which is replaced with the castle level
		// before the name is shown.
		string castleName = NrTSingleton<TableText>.Instance.GetText(npcCastleInfo.langType, npcCastleInfo.langIdx);
		NrTSingleton<CTextParser>.Instance.ReplaceParam(ref castleName, castleName, "Lv", npcCastleInfo.lv);
		if (DT_UserName != null)
		{
			DT_UserName.gameObject.SetActive(true);
		}
		// NPC castles always use the plain name widgets, so the MG variants are hidden.
		// La_UserName_MG still gets the text, so it is ready if it is shown later.
		if (DT_UserName_MG != null)
		{
			DT_UserName_MG.gameObject.SetActive(false);
		}
		if (La_UserName != null)
		{
			La_UserName.gameObject.SetActive(true);
			La_UserName.text = castleName;
		}
		if (La_UserName_MG != null)
		{
			La_UserName_MG.gameObject.SetActive(false);
			La_UserName_MG.text = castleName;
		}
		if (La_MG != null)
		{
			La_MG.gameObject.SetActive(false);
		}
		if (DT_MG != null)
		{
			DT_MG.gameObject.SetActive(false);
		}
		// Guild name and flag appear only when guildID is positive and the NPC guild table has a
		// row for it. Otherwise both are hidden.
		if (npcCastleInfo.guildID > 0)
		{
			NrDataNpcGuildInfo data = NrTSingleton<NrTableNpcGuildInfo>.Instance.GetData(npcCastleInfo.guildID);
			if (data != null)
			{
				string guildName = NrTSingleton<TableText>.Instance.GetText(data.langType, data.langIdx);
				La_GuildName.text = guildName;
				La_GuildName.gameObject.SetActive(true);
				string textureName = string.Format("{0}{1}{2}", data.guildMark, TsPlatform.GetPlatformPostfix(), TsBundle.Option.extAsset);
				DT_GuildFlag.gameObject.SetActive(true);
			}
			else
			{
				La_GuildName.gameObject.SetActive(false);
				DT_GuildFlag.gameObject.SetActive(false);
			}
		}
		else
		{
			La_GuildName.gameObject.SetActive(false);
			DT_GuildFlag.gameObject.SetActive(false);
		}
	}

	public override void SetProtect()
	{
		// While protectTime is still ahead of the current time, a protection effect lasting for
		// the remaining time is drawn over DT_Castle. Once that time has passed, any protection
		// effect for this unit is removed.
		long protectTime = unitInfo.npc_info.protectTime;
		long curTime = Plugin_Common.GetCurTime();
		if (protectTime > curTime)
		{
			int armorLevel = npcCastleInfo.lv;
			int armorMax = COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.COM_CONST_UNIT_ARMOR_MAX);
			// The castle level is capped at the COM_CONST_UNIT_ARMOR_MAX constant before the size
			// lookup. For example, lv 12 with a cap of 10 looks up the size for level 10.
			if (armorLevel > armorMax)
			{
				armorLevel = armorMax;
			}
			float width;
			float height;
			NrTSingleton<NrTableWorldUserCastle_Manager>.Instance.GetSize(armorLevel, out width, out height);
			// A non-positive width from the size table is replaced by 1.1 for both width and
			// height.
			if (width <= 0f)
			{
				height = (width = 1.1f);
			}
			BaseEffect baseEffect = worldMainDlg.DrawEffect(EffectDefine.eEffectKind.WORLD_CITY_PROTECT_EFFECT, unitId, DT_Castle, (float)(protectTime - curTime), width, height, 1f, false);
			if (baseEffect != null)
			{
				AddEffect(baseEffect);
			}
		}
		else
		{
			worldMainDlg.RemoveEffect(EffectDefine.eEffectKind.WORLD_CITY_PROTECT_EFFECT, unitId, 0);
		}
	}

	private void SetFire()
	{
		long curTime = Plugin_Common.GetCurTime();
		long fireEndTime = unitInfo.npc_info.fireEndTime;
		if (fireEndTime > curTime)
		{
			float width;
			float height;
			// Unlike SetProtect, the level is used here without the armor cap, and the looked-up
			// size is passed on unchanged.
			NrTSingleton<NrTableWorldUserCastle_Manager>.Instance.GetSize(npcCastleInfo.lv, out width, out height);
			BaseEffect baseEffect = worldMainDlg.DrawEffect(EffectDefine.eEffectKind.WORLD_EFFECT_FIRE, unitId, DT_Castle, (float)(fireEndTime - curTime), width, height, 1f, false);
			if (baseEffect != null)
			{
				AddEffect(baseEffect);
			}
		}
		else
		{
			worldMainDlg.RemoveEffect(EffectDefine.eEffectKind.WORLD_EFFECT_FIRE, unitId, 0);
		}
	}

	public override void UpdateNpcCastle()
	{
	}
}
