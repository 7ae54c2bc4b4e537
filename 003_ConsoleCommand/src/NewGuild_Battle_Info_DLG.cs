/*
 * OnInitComponent wires the close button, the scroll list and the three tabs. OnInitData asks for
 * the gathering list and draws what is already known. Every change (a tab click, new or changed
 * gatherings, a war update) ends in SetList, which clears the list and refills it from
 * GuildWarManager or m_AllyBattles. The list calls SetBattleItem for each row, and that method
 * tells a war from a gathering by its type.
 */
using System.Collections.Generic;
using Protocol.Plugin.Define;

/// <summary>
/// The guild's battles: the wars it attacks with, the wars against its members and the ally
/// battle gatherings it can join (asked of the server when the window opens). A battle's button
/// takes the world map to its target; a gathering's opens its troops in the military info window,
/// where the player joins it.
/// </summary>
public class NewGuild_Battle_Info_DLG : Form
{
	/// <summary>
	/// The values double as tab indices, so their order must match the tab bar's tabs.
	/// </summary>
	public enum TAB
	{
		ATTACK,
		DEFEND,
		ALLYBATTLE
	}

	private UITabBar m_TB_Type;
	private BindScrollView m_NLB_Battle;
	private TAB m_eTab = TAB.ATTACK;
	/// <summary>
	/// Empty until SetAllyBattleList is called, so the gathering tab shows no rows at first. That
	/// method stores the given list itself, not a copy.
	/// </summary>
	private List<ALLYBATTLE_GATHER_GS> m_AllyBattles = new List<ALLYBATTLE_GATHER_GS>();

	public override void OnInitComponent()
	{
		base.dataBindContext.Get<UITextButton>("BT_Close").Click = (UITextButton obj) => base.Close();
		m_NLB_Battle = GetControl<BindScrollView>("NLB_Battle");
		m_NLB_Battle.Init(base.container.depth, (int)UnityDefine.TsLayer.GUI);
		m_NLB_Battle.OnChange += SetBattleItem;
		m_TB_Type = GetControl<UITabBar>("ToolBar_Type");
		m_TB_Type.GetTabInfo((uint)TAB.ATTACK).tabName = NrTSingleton<TableText>.Instance.GetTextByInterface("731");
		m_TB_Type.GetTabInfo((uint)TAB.DEFEND).tabName = NrTSingleton<TableText>.Instance.GetTextByInterface("1561");
		m_TB_Type.GetTabInfo((uint)TAB.ALLYBATTLE).tabName = NrTSingleton<TableText>.Instance.GetTextByInterface("730");
		// Every tab shares OnClickTab, which receives the tab's index.
		for (int i = 0; i < m_TB_Type.tabInfo_List.Count; i++)
		{
			m_TB_Type.GetTabInfo((uint)i).callback = OnClickTab;
		}
		m_TB_Type.selectIndex = (uint)m_eTab;
		m_TB_Type.UpdateTabMenu();
	}

	public override void OnInitData()
	{
		// The request is sent before SetList, so this first draw uses whatever gatherings are
		// stored now.
		PROTOCOL.SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_ALLYBATTLE_GATHER_LIST_REQ, new PROTOCOL.GAME.GS_ALLYBATTLE_GATHER_LIST_REQ());
		SetList();
	}

	private void OnClickTab(uint idx)
	{
		// An index past ALLYBATTLE matches no case in SetList and leaves the list empty.
		m_eTab = (TAB)idx;
		SetList();
	}

	public void SetAllyBattleList(List<ALLYBATTLE_GATHER_GS> allyBattles)
	{
		m_AllyBattles = allyBattles;
		SetList();
	}

	/// <summary>
	/// A gathering whose state changed takes the place of the one listed.
	/// </summary>
	public void ChangeAllyBattle(ALLYBATTLE_GATHER_GS allyBattle)
	{
		// Gatherings are matched by AllyBattleID. An ID that is not listed is ignored rather than
		// added, and only the first match is replaced.
		int index = m_AllyBattles.FindIndex((ALLYBATTLE_GATHER_GS a) => a.AllyBattleID == allyBattle.AllyBattleID);
		if (index >= 0)
		{
			m_AllyBattles[index] = allyBattle;
			SetList();
		}
	}

	public ALLYBATTLE_GATHER_GS GetAttackAllyBattleInfo(long allyBattleID)
	{
		// Find gives the first match, or the type's default when nothing matches.
		return m_AllyBattles.Find((ALLYBATTLE_GATHER_GS a) => a.AllyBattleID == allyBattleID);
	}

	/// <summary>
	/// A war of the guild changed; the lists of the guild war manager are shown again.
	/// </summary>
	public void ChangeMyGuildInfo(WAR_GUILD_INFO info)
	{
		SetList();
	}

	/// <summary>
	/// A war of the guild ended.
	/// </summary>
	public void SetGuildDisband(long warID)
	{
		SetList();
	}

	private void SetList()
	{
		// Cleared first so that rows from the previous tab never remain.
		m_NLB_Battle.Clear();
		GuildWarManager warManager = NrTSingleton<GuildWarManager>.Instance;
		switch (m_eTab)
		{
		case TAB.ATTACK:
			AddWars(warManager.GetGuildAttackList());
			AddWars(warManager.GetGuildOccuAttackList());
			break;
		case TAB.DEFEND:
			AddWars(warManager.GetGuildDefendList());
			AddWars(warManager.GetGuildOccuDefendList());
			break;
		case TAB.ALLYBATTLE:
			foreach (ALLYBATTLE_GATHER_GS allyBattle in m_AllyBattles)
			{
				m_NLB_Battle.AddItem(allyBattle);
			}
			break;
		}
		m_NLB_Battle.Repostiion();
	}

	private void AddWars(List<WAR_GUILD_INFO> wars)
	{
		foreach (WAR_GUILD_INFO war in wars)
		{
			m_NLB_Battle.AddItem(war);
		}
	}

	private void SetBattleItem(LoopBaseItem item, object data)
	{
		WAR_GUILD_INFO war = data as WAR_GUILD_INFO;
		// The join button is bound with the row's data on every row, but it is shown only on
		// gatherings.
		item.Get<UITextButton>("BT_Join", data, OnClickJoin).gameObject.SetActive(war == null);
		if (war != null)
		{
			SetBattleText(item, war.AttackName, war.AttackGuildSubName, war.TargetName, war.TargetGuildSubName, war.TargetPos_X, war.TargetPos_Y);
			return;
		}
		// A direct cast: SetList adds only wars and gatherings, so anything that is not a war is
		// taken to be a gathering.
		ALLYBATTLE_GATHER_GS allyBattle = (ALLYBATTLE_GATHER_GS)data;
		SetBattleText(item, allyBattle.AttackName, allyBattle.AttackGuildSubName, allyBattle.TargetName, allyBattle.TargetGuildSubName, allyBattle.TargetPos_X, allyBattle.TargetPos_Y);
	}

	private void SetBattleText(LoopBaseItem item, char[] attackName, char[] attackGuild, char[] targetName, char[] targetGuild, int posX, int posY)
	{
		item.Get<UILabel>("La_Attacker").text = NameWithGuild(attackName, attackGuild);
		item.Get<UILabel>("La_Target").text = NameWithGuild(targetName, targetGuild);
		item.Get<UILabel>("La_Pos").text = string.Format("X:{0} Y:{1}", posX, posY);
		// The coordinates travel on the button as an int array, which OnClickMove reads back.
		item.Get<UITextButton>("BT_Move", new int[] { posX, posY }, OnClickMove);
	}

	private static string NameWithGuild(char[] name, char[] guildSubName)
	{
		string guild = TKString.NEWString(guildSubName);
		// Example: guild sub name 'AB' and name 'Hero' give '[AB] Hero'; an empty sub name gives
		// just 'Hero'.
		return string.IsNullOrEmpty(guild) ? TKString.NEWString(name) : string.Format("[{0}] {1}", guild, TKString.NEWString(name));
	}

	private void OnClickJoin(UITextButton obj)
	{
		ALLYBATTLE_GATHER_GS allyBattle = (ALLYBATTLE_GATHER_GS)obj.data;
		DLG_Guild_Military_Info dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<DLG_Guild_Military_Info>(G_ID.GUILD_MILITARY_INFO);
		if (dlg != null)
		{
			// The target and type are set before the member request goes out.
			dlg.SetTargetID(allyBattle.AttackCharID);
			dlg.SetType(DLG_Guild_Military_Info.eType.AllyBattle);
			dlg.req_GS_ALLYBATTLE_GATHER_MEMBER(allyBattle.AllyBattleID);
		}
	}

	private void OnClickMove(UITextButton obj)
	{
		int[] pos = (int[])obj.data;
		BookMarkManager manager = NrTSingleton<BookMarkManager>.Instance;
		manager.POS_X = pos[0];
		manager.POS_Y = pos[1];
		// The window closes only when WorldMapMove reports success; otherwise it stays open.
		if (manager.WorldMapMove())
		{
			base.Close();
		}
	}
}
