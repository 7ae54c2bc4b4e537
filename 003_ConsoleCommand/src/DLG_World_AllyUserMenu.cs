using System.Collections.Generic;
using UnityEngine;
using GAME;

/// <summary>
/// Pooled action menu for a guild mate's territory on the world map (World_Main_Dlg.Click_Castle):
/// user info, military support for the mate and support of the ally battles the mate leads, plus
/// the tile's coordinates. Built like the other user's menu (World_UserMenu_SubDlg); the world map
/// attaches the button handlers each time it opens the menu.
/// </summary>
public class DLG_World_AllyUserMenu
{
	public UIWidget rootContainer;
	public UITexture DT_World_UserMenu_Base;
	public UISprite DrawTexture_CoordinateBG;
	public UISprite DT_World_UserMenu_Focus;
	public UITextButton BT_UserInfo;
	public UITextButton BT_MilitarySupport;
	public UITextButton BT_AttackSupport;
	public UILabel La_UserInfo;
	public UILabel La_MilitarySupport;
	public UILabel La_AttackSupport;
	public UILabel Label_Coordinate;

	/// <summary>
	/// The unit the menu is open for; UseOff clears it, and the click handlers then do nothing.
	/// </summary>
	Protocol.Plugin.Define.WORLDMAP_UNIT_INFO m_unit_info = null;

	/// <summary>
	/// The ally battles (gatherings) the mate leads, found by SetAllyBattleList.
	/// </summary>
	List<long> m_AllyBattleIDs = new List<long>();

	bool bUse = false;
	public bool IsUse { get { return bUse; } }

	public DataBindContext dataBindContext;
	public GameObject goDlg;

	public void UseOn()
	{
		bUse = true;
		SetActive(true);
	}

	public void UseOff()
	{
		bUse = false;
		SetActive(false);
		m_unit_info = null;
		m_AllyBattleIDs.Clear();
	}

	void SetActive(bool active)
	{
		DT_World_UserMenu_Base.gameObject.SetActive(active);
		DrawTexture_CoordinateBG.gameObject.SetActive(active);
		DT_World_UserMenu_Focus.gameObject.SetActive(active);
		BT_UserInfo.gameObject.SetActive(active);
		BT_MilitarySupport.gameObject.SetActive(active);
		BT_AttackSupport.gameObject.SetActive(active);
		La_UserInfo.gameObject.SetActive(active);
		La_MilitarySupport.gameObject.SetActive(active);
		La_AttackSupport.gameObject.SetActive(active);
		Label_Coordinate.gameObject.SetActive(active);
	}

	public void CreateControl()
	{
		string strControlName = "World/DLG_World_AllyUserMenu_mobile";

		GameObject goControl = Resources.Load(string.Format("UI/{0}", strControlName)) as GameObject;
		goDlg = UnityEngine.Object.Instantiate(goControl, Vector3.zero, Quaternion.identity) as GameObject;
		World_Main_Dlg worldMain_dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<World_Main_Dlg>(G_ID.WORLD_MAIN_DLG, string.Empty);
		goDlg.transform.SetParent(worldMain_dlg.transform, false);
		goDlg.transform.localScale = Vector3.one;
		dataBindContext = goDlg.GetComponent<DataBindContext>();
		rootContainer = goDlg.GetComponent<UIWidget>();

		DT_World_UserMenu_Base = dataBindContext.Get<UITexture>("DT_World_UserMenu_Base");
		// Every control hangs under the base texture, so SetPos moves the whole menu.
		DrawTexture_CoordinateBG = dataBindContext.Get<UISprite>("DrawTexture_CoordinateBG");
		DrawTexture_CoordinateBG.transform.parent = DT_World_UserMenu_Base.transform;
		DT_World_UserMenu_Focus = dataBindContext.Get<UISprite>("DT_World_UserMenu_Focus");
		DT_World_UserMenu_Focus.transform.parent = DT_World_UserMenu_Base.transform;
		BT_UserInfo = dataBindContext.Get<UITextButton>("BT_UserInfo");
		BT_UserInfo.transform.parent = DT_World_UserMenu_Base.transform;
		BT_MilitarySupport = dataBindContext.Get<UITextButton>("BT_MilitarySupport");
		BT_MilitarySupport.transform.parent = DT_World_UserMenu_Base.transform;
		BT_AttackSupport = dataBindContext.Get<UITextButton>("BT_AttackSupport");
		BT_AttackSupport.transform.parent = DT_World_UserMenu_Base.transform;
		La_UserInfo = dataBindContext.Get<UILabel>("La_UserInfo");
		La_UserInfo.text = NrTSingleton<TableText>.Instance.GetTextByInterface("733");
		La_UserInfo.transform.parent = DT_World_UserMenu_Base.transform;
		La_MilitarySupport = dataBindContext.Get<UILabel>("La_MilitarySupport");
		La_MilitarySupport.text = NrTSingleton<TableText>.Instance.GetTextByInterface("1561");
		La_MilitarySupport.transform.parent = DT_World_UserMenu_Base.transform;
		La_AttackSupport = dataBindContext.Get<UILabel>("La_AttackSupport");
		La_AttackSupport.text = NrTSingleton<TableText>.Instance.GetTextByInterface("730");
		La_AttackSupport.transform.parent = DT_World_UserMenu_Base.transform;
		Label_Coordinate = dataBindContext.Get<UILabel>("Label_Coordinate");
		Label_Coordinate.transform.parent = DT_World_UserMenu_Base.transform;

		DT_World_UserMenu_Base.transform.localPosition = new Vector3(-100, 100);
	}

	/// <summary>
	/// Stores the unit and fills the coordinate label from the text template (X and Y).
	/// </summary>
	public void SetUnitInfo(Protocol.Plugin.Define.WORLDMAP_UNIT_INFO _data)
	{
		m_unit_info = _data;

		string strPos = NrTSingleton<TableText>.Instance.GetTextByInterface("1149");
		NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strPos, new object[]{
			strPos, "x", m_unit_info.pos.m_iPosX, "y", m_unit_info.pos.m_iPosY});
		Label_Coordinate.text = strPos;
	}

	/// <summary>
	/// Collects the ally battles the mate leads among the marches the map knows of, so attack
	/// support can join one. Must follow SetUnitInfo.
	/// </summary>
	public void SetAllyBattleList()
	{
		m_AllyBattleIDs.Clear();
		if (m_unit_info == null)
			return;

		List<OthersWarInfoClient> wars = NrTSingleton<OthersWarManager>.Instance.GetOthersWarList();
		for (int i = 0; i < wars.Count; ++i)
		{
			Protocol.Plugin.Define.WAR_OTHERS_INFO info = wars[i].battle_info;
			if (info == null || info.allybattleID <= 0 || info.char_id != m_unit_info.unit_id || info.isLeader == 0)
				continue;
			if (!m_AllyBattleIDs.Contains(info.allybattleID))
				m_AllyBattleIDs.Add(info.allybattleID);
		}
	}

	public void SetPos(Vector2 _pos)
	{
		rootContainer.transform.localPosition = new Vector3(_pos.x, _pos.y);
	}

	public void SetPosZ(float _z)
	{
	}

	public static DLG_World_AllyUserMenu Create()
	{
		DLG_World_AllyUserMenu menu = new DLG_World_AllyUserMenu();
		menu.CreateControl();
		return menu;
	}

	public void Click_BT_UserInfo(UITextButton obj)
	{
		if (m_unit_info == null)
			return;

		PROTOCOL.GAME.GS_OTHER_GOONZU_INFO_REQ req = new PROTOCOL.GAME.GS_OTHER_GOONZU_INFO_REQ();
		req.i64OtherCharID = m_unit_info.unit_id;
		PROTOCOL.SendPacket.GetInstance().SendObject((ushort)PROTOCOL.GAME.ID.ePACKET_ID.GS_OTHER_GOONZU_INFO_REQ, req);
	}

	/// <summary>
	/// Opens the mate's support list (the military info window asks the server for it), where a
	/// support can be sent unless one is already on its way.
	/// </summary>
	public void OnClickMilitarySupport(UITextButton obj)
	{
		if (m_unit_info == null)
			return;

		DLG_Guild_Military_Info dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<DLG_Guild_Military_Info>(G_ID.GUILD_MILITARY_INFO);
		if (dlg != null)
		{
			dlg.SetTargetID(m_unit_info.unit_id);
			dlg.SetType(DLG_Guild_Military_Info.eType.Support);
			dlg.SetSupport();
		}
	}

	/// <summary>
	/// Opens the members of the first ally battle the mate leads; with none, nothing opens.
	/// </summary>
	public void OnClickMilitaryAttackSupport(UITextButton obj)
	{
		if (m_unit_info == null || m_AllyBattleIDs.Count == 0)
			return;

		DLG_Guild_Military_Info dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<DLG_Guild_Military_Info>(G_ID.GUILD_MILITARY_INFO);
		if (dlg != null)
		{
			dlg.SetTargetID(m_unit_info.unit_id);
			dlg.SetType(DLG_Guild_Military_Info.eType.AllyBattle);
			dlg.req_GS_ALLYBATTLE_GATHER_MEMBER(m_AllyBattleIDs[0]);
		}
	}
}
