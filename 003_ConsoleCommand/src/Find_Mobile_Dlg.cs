using UnityEngine;
using Protocol.Plugin.Define;

/// <summary>
/// The hunting-target finder on the world map (DummyMonster.FindMonster): the found monsters in a
/// list, each with its name, level and position; Go moves the map to the monster and opens its
/// info window.
/// </summary>
public class Find_Mobile_Dlg : Form
{
	private BindScrollView m_NLB_Monster;
	private UITextButton m_BT_Close;

	private WORLDMAP_UNIT_INFO[] m_MonsterInfos = new WORLDMAP_UNIT_INFO[0];

	public override void OnInitComponent()
	{
		m_BT_Close = dataBindContext.Get<UITextButton>("BT_Close");
		m_BT_Close.Click = (UITextButton obj) => { Close(); };

		m_NLB_Monster = dataBindContext.Get<BindScrollView>("BindScrollView");
		m_NLB_Monster.Init(container.depth, (int)UnityDefine.TsLayer.GUI);
		m_NLB_Monster.OnChange += SetMonsterItem;
	}

	public override void OnInitData()
	{
	}

	public override void OnEnter()
	{
	}

	public override void OnClose()
	{
	}

	public override void OnRefresh()
	{
	}

	/// <summary>
	/// Keeps the monsters and lists them in the order given; null entries are left out.
	/// </summary>
	public void SetMonsterInfo(WORLDMAP_UNIT_INFO[] infos)
	{
		m_MonsterInfos = (infos != null) ? infos : new WORLDMAP_UNIT_INFO[0];

		m_NLB_Monster.Clear();
		for (int i = 0; i < m_MonsterInfos.Length; ++i)
		{
			if (m_MonsterInfos[i] != null)
				m_NLB_Monster.AddItem(m_MonsterInfos[i]);
		}
		m_NLB_Monster.Repostiion();
	}

	/// <summary>
	/// One row: "Lv. name" by the monster's table char kind, the coordinates, and the Go button.
	/// </summary>
	private void SetMonsterItem(LoopBaseItem _item, object _data)
	{
		WORLDMAP_UNIT_INFO info = _data as WORLDMAP_UNIT_INFO;
		if (info == null)
			return;

		string name = string.Empty;
		WORLD_MONSTER monster = NrTSingleton<NrTableWorldMonster_Manager>.Instance.GetData(info.unique);
		if (monster != null)
		{
			CHARKIND_INFO charKindInfo = NrTSingleton<NrCharKindInfoManager>.Instance.GetCHARKIND_INFO(monster.MonsterKind);
			if (charKindInfo != null)
				name = charKindInfo.GetName();
		}
		string strName = string.Empty;
		NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strName, NrTSingleton<TableText>.Instance.GetTextByInterface("265"), "MonLV", (long)info.mon_info.level,
			"MonName", name);
		_item.dataContext.Get<UILabel>("La_MonName").text = strName;

		string strPos = NrTSingleton<TableText>.Instance.GetTextByInterface("1149");
		NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strPos, new object[]{
			strPos, "x", info.pos.m_iPosX, "y", info.pos.m_iPosY});
		_item.dataContext.Get<UILabel>("La_Pos").text = strPos;

		UITextButton btGo = _item.dataContext.Get<UITextButton>("BT_Go");
		btGo.data = info;
		btGo.Click = OnClickGo;
	}

	/// <summary>
	/// Moves the world map to the monster's cell and opens its info window filled with it, the
	/// way a tap on the monster does; the finder closes.
	/// </summary>
	private void OnClickGo(UITextButton obj)
	{
		WORLDMAP_UNIT_INFO info = obj.data as WORLDMAP_UNIT_INFO;
		if (info == null)
			return;

		World_Main_Dlg world = MonoBehaviour_Singleton<UIMgr>.Instance.Get<World_Main_Dlg>(G_ID.WORLD_MAIN_DLG, string.Empty);
		if (world != null)
		{
			world.move_view_tween(info.pos.m_iPosX * WorldCellManager.CELL_WIDTH, info.pos.m_iPosY * WorldCellManager.CELL_HEIGHT, true);
		}

		NrTSingleton<UserData>.Instance.lastSelectWorldmapUnitInfo = info;
		World_Monster_Info_Dlg infoDlg = MonoBehaviour_Singleton<UIMgr>.Instance.Load<World_Monster_Info_Dlg>(G_ID.WORLD_MONSTER_INFO_DLG, string.Empty);
		if (infoDlg != null)
		{
			infoDlg.SetMonster(info);
			infoDlg.Open<World_Monster_Info_Dlg>();
		}

		Close();
	}
}
