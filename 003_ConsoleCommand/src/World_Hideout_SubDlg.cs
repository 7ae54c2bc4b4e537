/*
 * Builds and drives one raid-hideout marker on the world map: a prefab with a building image, a
 * level badge, an HP bar, an optional boss portrait and shield effects. Create instantiates the
 * prefab under the world main dialog, binds its controls through DataBindContext, and registers
 * the instance as a RaidSystem observer, so that UpdateHP calls reach it. UseOn and UseOff switch
 * the marker between shown and hidden. UseOff also releases the shield effects and resets the
 * monster animation. SetMonsterImage stores the map cell, which InitMotion and SetMonsterState
 * later need to address the monster sprite.
 */
using UnityEngine;
using System.Collections.Generic;
using PROTOCOL.GAME;
using System;

public class World_Hideout_SubDlg : RAID.IObserver
{
	public UIWidget WorldHideoutRoot;

	public UITexture HideoutBuildingImage;
	public UISprite HideoutNameBackImage;
	public UILabel HideoutNameLabel;
	public UISprite LvPanelImage;
	public UITexture LvCenterImage;
	public UITexture LvLeftImage;
	public UITexture LvRightImage;
	public UITextButton HideoutButton;
	public UISprite HpBackImage;
	public UIProgressBar HpProgressBar;
	/// <summary>
	/// Denominator for the HP bar; it keeps its last positive value because SetHp only overwrites
	/// it when given a maxHp above zero.
	/// </summary>
	public int MaxHp;

	public DataBindContext	dataBindContext = null;
	public GameObject		goDlg = null;
	/// <summary>
	/// Opened lazily by DrawPortrait and reused afterwards, so later calls do not replace its
	/// texture.
	/// </summary>
	private World_RaidPortrait_Dlg m_portrait;

	/// <summary>
	/// Null until SetMonsterImage runs; InitMotion returns early while it is null.
	/// </summary>
	private CELL_POS cellPos;
	private bool IsAlreadyExist = false;

	/// <summary>
	/// Shield effects registered through AddEffect; UseOff removes each from BaseEffectManager by
	/// its instant-effect key and then empties the list.
	/// </summary>
	public List<BaseEffect> ProtectShieldEffects = new List<BaseEffect>();

	public long UnitId = -1;
	public long UniqueId = -1;

	/// <summary>
	/// UnitId is assigned after the prefab is built, and it is the id UpdateHP compares against
	/// raid notifications.
	/// </summary>
	public static World_Hideout_SubDlg Create(long unitId)
	{
		World_Hideout_SubDlg ret = new World_Hideout_SubDlg();
		ret.CreateControl();

		ret.UnitId = unitId;

		RaidSystem.Instance.AddObserver(ret);
		return ret;
	}

	void CreateControl()
	{
		string dlg = "World/DLG_World_hideout_mobile";

		GameObject prefab = Resources.Load(string.Format("UI/{0}", dlg)) as GameObject;

		goDlg = GameObject.Instantiate(prefab, Vector3.zero, Quaternion.identity) as GameObject;

		World_Main_Dlg Parent = MonoBehaviour_Singleton<UIMgr>.Instance.Get<World_Main_Dlg>(G_ID.WORLD_MAIN_DLG);
		goDlg.transform.SetParent(Parent.transform,false);
		goDlg.transform.localScale = Vector3.one;
		dataBindContext = goDlg.GetComponent<DataBindContext>();

		WorldHideoutRoot = goDlg.GetComponent<UIWidget>();

		HideoutBuildingImage = dataBindContext.Get<UITexture>("DT_Hideout");

		HideoutNameBackImage = dataBindContext.Get<UISprite>("DT_HideoutName");

		HideoutNameLabel = dataBindContext.Get<UILabel>("La_HideoutName");

		LvPanelImage = dataBindContext.Get<UISprite>("DT_LvPanel");

		LvCenterImage = dataBindContext.Get<UITexture>("DT_LvC");

		LvLeftImage = dataBindContext.Get<UITexture>("DT_LvL");

		LvRightImage = dataBindContext.Get<UITexture>("DT_LvR");

		HideoutButton = dataBindContext.Get<UITextButton>("BT_Hideout");

		HpBackImage = dataBindContext.Get<UISprite>("DT_HP_BG");
		HpProgressBar = dataBindContext.Get<UIProgressBar>("ProgressBar_ProgressBar18");
	}

	/// <summary>
	/// Looks up the hideout row by UniqueId, not UnitId, and builds the boss portrait from that
	/// row's EnemyBossCharKind. Nothing happens when the row is missing. The portrait dialog is
	/// parented under goDlg and placed at (-45, 100) only on the first successful call.
	/// </summary>
	public void DrawPortrait()
	{
		DataWorldHideout data = NrTSingleton<TableWorldHideout>.Instance.GetWorldHideout(UniqueId);

		if (data != null)
		{
			long charkindID = data.EnemyBossCharKind;
			
			Texture2D portraitTexture = NrTSingleton<NrCharKindInfoManager>.Instance.Get_Portrait((int)charkindID, eCHAR_IMG_TYPE.REAL);

			if (m_portrait == null)
			{
				m_portrait = MonoBehaviour_Singleton<UIMgr>.Instance.Open<World_RaidPortrait_Dlg>(G_ID.PORTRAIT_RAID);
				m_portrait.layer = (int)UnityDefine.TsLayer.NPC;
				m_portrait.container.formUI.transform.parent = goDlg.transform;
				m_portrait.MoveOff();

				m_portrait.gameobject.transform.localPosition = new Vector2(-45, 100);

				m_portrait.SetRaidTexture(portraitTexture);
			}
		}
	}

	public bool IsUse { get; private set; }

	public void SetIsAlreadyExist()
	{
		IsAlreadyExist = true;
	}
	/// <summary>
	/// Shows Layer_0 and the portrait and hides Layer_1, so the two layers are never both on after
	/// this call.
	/// </summary>
	public  void UseOn()
	{
		IsUse = true;
		SetLayer(0, IsUse);

		if (m_portrait != null) {
			m_portrait.gameobject.SetActive(true);
		}

		SetLayer(1, false);
	}

	/// <summary>
	/// newPosX is always the current X plus one, so the comparison holds and the idle state is set
	/// facing SouthEast.
	/// </summary>
	public void InitMotion ()
	{
		if (cellPos == null) {
			return;
		}
		int newPosX = cellPos.m_iPosX + 1;
		int oldPosX = cellPos.m_iPosX;

		tk2dManager.Tk2dObject.eDirection direction = tk2dManager.Tk2dObject.eDirection.SouthWest;
		if ( newPosX >oldPosX) {
			direction = tk2dManager.Tk2dObject.eDirection.SouthEast;
		}

		NrTSingleton<WorldMonsterTk2dIssuer>.Instance.SetMonsterState (cellPos,tk2dManager.Tk2dObject.eState.idle,true, direction);
	}

	/// <summary>
	/// Hides both layers and the portrait, then releases the shield effects before resetting the
	/// monster to idle through InitMotion.
	/// </summary>
	public void UseOff()
	{
		Debug.LogError("Raid UseOff");


		IsUse = false;
		IsAlreadyExist = false;
		SetLayer(0, IsUse);
		SetLayer(1, IsUse);

		if (m_portrait != null && m_portrait.gameobject.activeInHierarchy) {
			m_portrait.gameobject.SetActive(IsUse);
		}
		for (int loop = 0; loop < ProtectShieldEffects.Count; ++loop)
		{
			if (ProtectShieldEffects[loop] != null) {

				BaseEffectManager.GetInstance().RemoveInstantEffect(ProtectShieldEffects[loop].GetInstantEffectKey());
			}
		}
		ProtectShieldEffects.Clear();

		InitMotion();
	}

	/// <summary>
	/// Finds a BindLinkComp named "Layer_" plus the index, e.g. 0 gives "Layer_0"; a missing
	/// binding is ignored.
	/// </summary>
	public void SetLayer(int _layer, bool _isVisible)
	{
		BindLinkComp linkGameObject = dataBindContext.Get<BindLinkComp>(string.Format("Layer_{0}", _layer));

		if (linkGameObject != null)
		{
			linkGameObject.linkGameObject.SetActive(_isVisible);
		}
    }

	public void SetPos(Vector2 pos)
	{
		WorldHideoutRoot.transform.localPosition = new Vector3(pos.x, pos.y);
	}

	public void SetPosZ(float z)
	{
	}

	public void AddEffect(BaseEffect effect)
	{
		if (effect != null)
		{
			ProtectShieldEffects.Add(effect);
		}
	}

	/// <summary>
	/// Levels 1 to 9 use the centre digit only. From 10 up, the level is split into tens and units,
	/// e.g. 27 loads "I_Level_2" on the left and "I_Level_7" on the right. Levels below 1 hide the
	/// whole badge.
	/// </summary>
	public void SetBuildingLevelPanel(int level)
	{
		if (level < 1)
		{
			if (LvPanelImage != null && LvPanelImage.gameObject.activeSelf)
			{
				LvPanelImage.gameObject.SetActive(false);
            }
			LvCenterImage.gameObject.SetActive(false);
			LvLeftImage.gameObject.SetActive(false);
			LvRightImage.gameObject.SetActive(false);
			return;
        }

		if (LvPanelImage != null)
		{
			LvPanelImage.gameObject.SetActive(true);

			if (level < 10)
			{

				LvCenterImage.gameObject.SetActive(true);
				LvLeftImage.gameObject.SetActive(false);
				LvRightImage.gameObject.SetActive(false);

				LvCenterImage.mainTexture = MonoBehaviour_Singleton<AtlasMgr>.Instance.GetTexture2D(string.Format("I_Level_{0}", level));
            }
			else
			{
				LvCenterImage.gameObject.SetActive(false);
				LvLeftImage.gameObject.SetActive(true);
				LvRightImage.gameObject.SetActive(true);

				LvLeftImage.mainTexture = MonoBehaviour_Singleton<AtlasMgr>.Instance.GetTexture2D(string.Format("I_Level_{0}", level / 10));

				LvRightImage.mainTexture = MonoBehaviour_Singleton<AtlasMgr>.Instance.GetTexture2D(string.Format("I_Level_{0}", level % 10));
            }
        }
    }

	/// <summary>
	/// Fills the bar with hp over MaxHp, e.g. hp 40 with maxHp 100 gives 0.4; a maxHp of 0 reuses
	/// the stored MaxHp.
	/// </summary>
	public void SetHp(int hp, int maxHp = 0)
	{
		if (maxHp > 0) {
			MaxHp = maxHp;
		}
		HpProgressBar.value = (float)hp / (float)MaxHp;
	}

	/// <summary>
	/// cellPos must be stored here first, because SetMonsterState and InitMotion address the sprite
	/// by that cell.
	/// </summary>
	public void SetMonsterImage(CELL_POS cell_pos, tk2dManager.eTK2D_TYPE image_type, tk2dManager.Tk2dObject.eState state = tk2dManager.Tk2dObject.eState.idle)
	{
		this.cellPos = cell_pos;
		HideoutBuildingImage.gameObject.layer =(int)UnityDefine.TsLayer.NPC;
		NrTSingleton<WorldMonsterTk2dIssuer>.Instance.IssueTk2dMonster(cell_pos,image_type,HideoutBuildingImage, 12);
	}
	public void SetMonsterState( tk2dManager.Tk2dObject.eState state,bool loop , tk2dManager.Tk2dObject.eDirection direction = tk2dManager.Tk2dObject.eDirection.SouthWest)
	{
		NrTSingleton<WorldMonsterTk2dIssuer>.Instance.SetMonsterState (cellPos, state, loop,direction);
	}


	/// <summary>
	/// Observer callback; it ignores notifications for other raid ids and always scales hp against
	/// 100.
	/// </summary>
	public void UpdateHP(long raidId, int hp)
	{
		if( UnitId == raidId)
		{
			SetHp(hp, 100);
		}	
	}
	public void UpdateState(CS2C_WORLD_RAID_NFY nfy)
	{

	}
}
