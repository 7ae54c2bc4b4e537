/*
 * Shows the standby queue for one side of a broadcast battle, plus this player's own wait
 * position. SetShowAlly stores the battle and side and draws the queue, and Refresh redraws it.
 * DrawMain reads the cast data from MilitaryBroadcast and lists up to five standby militaries in
 * three-column rows, or a single placeholder row when none are waiting. SetWaitTurnData takes
 * updates only for the stored battle, recomputes the wait fields and calls DrawWaitTurn to fill
 * the three info labels.
 */
using UnityEngine;
using PROTOCOL;
using PROTOCOL.GAME;

public class DLG_Broadcast_Wait_Military : UnityForms.EzForm
{
	private UnityForms.ListBox m_ListBox_wait_list;
	private UnityForms.Label m_Label_info1;
	private UnityForms.Label m_Label_info2;
	private UnityForms.Label m_Label_info3;
	
	/// <summary>
	/// Set by SetShowAlly; until then the battle id is 0, so SetWaitTurnData ignores updates for
	/// any other battle.
	/// </summary>
	long	m_i64BattleUnique;
	byte 	m_ally;

	/// <summary>
	/// Wait-position state shown by DrawWaitTurn; it is zeroed by init before each update.
	/// </summary>
	private short m_i16WaitTurn;
	private int m_i32LeaderCharKind;
	private byte m_i8GeneralCount;
	public DLG_Broadcast_Wait_Military() : base() 
	{
	}
public override void InitializeComponent() 
{
	UnityForms.EzForm form = this;
	NrTSingleton<UIBaseFileManager>.Instance.LoadFileAll(ref form, "DLG_Broadcast_Wait_Military_mobile", G_ID.BROADCAST_WAIT_MILITARY);
	Draggable = false;
	SetScreenCenter();
}

public override void SetComponent ()
{
	m_ListBox_wait_list = GetControl("ListBox_wait_list") as UnityForms.ListBox;
	m_ListBox_wait_list.ColumnNum = 3;
	m_ListBox_wait_list.LineHeight = 28; 
	
	m_ListBox_wait_list.UseColumnRect = true;
	m_ListBox_wait_list.SelectStyle = "Com_B_ListBtnH2";
	m_ListBox_wait_list.SetColumnRect(0, 0,   0,  29, 28, SpriteText.Anchor_Pos.Middle_Center, 15);
	m_ListBox_wait_list.SetColumnRect(1, 34,  0,  143, 28, SpriteText.Anchor_Pos.Middle_Left, 15);
	m_ListBox_wait_list.SetColumnRect(2, 188, 0,  88, 28, SpriteText.Anchor_Pos.Middle_Left, 15);
	m_ListBox_wait_list.UseSpotLabel = true;

	m_Label_info1 = GetControl("Label_info1") as UnityForms.Label;
	m_Label_info2 = GetControl("Label_info2") as UnityForms.Label;
	m_Label_info3 = GetControl("Label_info3") as UnityForms.Label;
}

	public override void Refresh()
	{
		DrawMain();
	}
    
	public void SetShowAlly(long battleunique, byte ally)
	{
		m_i64BattleUnique = battleunique;
		m_ally = ally;
			
		DrawMain();
	}

	/// <summary>
	/// Zeroing first means a non-positive wait_turn leaves m_i16WaitTurn at 0, so DrawWaitTurn
	/// takes its empty branch.
	/// </summary>
	void init()
	{
		m_i16WaitTurn				= 0;
		m_i32LeaderCharKind			= 0;
		m_i8GeneralCount			= 0;
	}
	
	public void SetWaitTurnData(long battleunique, short wait_turn, int charkind, byte generalcount)
	{
		// Updates for a battle other than the one on show are dropped.
		if(m_i64BattleUnique != battleunique)
		{
			return;
		}

		BATTLE_CAST_DATA.BATTLE_CAST_MAIN_INFO data_main = NrTSingleton<MilitaryBroadcast>.Instance.GetCastInfo(m_i64BattleUnique);
		if(data_main == null)
		{
			return;
		}

		init();
		
		if(wait_turn > 0)
		{
			//부대가 0 일 경우는 대기가 있어도 0으로 출력된다.
			m_i16WaitTurn			= (short)(wait_turn + data_main.GetAlly(m_ally).GetStandbyMilitaryCount());
            m_i32LeaderCharKind		= charkind;
            m_i8GeneralCount		= generalcount;				
		}

		DrawWaitTurn();

	}

	void RequestWaitTurn()
	{
	}

	void DrawMain()
	{
		BATTLE_CAST_DATA.BATTLE_CAST_MAIN_INFO data_main = NrTSingleton<MilitaryBroadcast>.Instance.GetCastInfo(m_i64BattleUnique);
		if(data_main == null)
		{
			return;
		}
		
		RequestWaitTurn();

		m_ListBox_wait_list.Clear();
		// The list shows at most five militaries, numbered from 1.
		for(int index = 0; index < 5; ++index)
		{
			//대기가 없다면
			if(data_main.GetAlly(m_ally).GetStandbyMilitaryCount() <= 0)
			{
				UnityForms.ListItem emptyRow = new UnityForms.ListItem();
        		emptyRow.SetColumnStr(1, NrTSingleton<TableText>.Instance.GetTextByInterface("2562"));
        		m_ListBox_wait_list.Add(emptyRow);
				// One placeholder row in column 1 replaces the whole list.
				break;
			}
			
			BATTLE_CAST_MILITARY_INFO data_standy = data_main.GetAlly(m_ally).GetStandbyMilitary(index);
			if(data_standy == null)
			{
				// A missing entry is skipped without a row, so the numbers shown can have gaps.
				continue;
			}

			UnityForms.ListItem standbyRow = new UnityForms.ListItem();
            // Column 0 holds the rank, column 1 the user name and column 2 the leader name with
            // alive and total unit counts.
            standbyRow.SetColumnStr(0, (index + 1).ToString(), NrTSingleton<CTextParser>.Instance.GetTextColor("1204"));
            standbyRow.SetColumnStr(1, TKString.NEWString(data_standy.user_name), NrTSingleton<CTextParser>.Instance.GetTextColor("1201"));
			string szText = string.Empty;
            NrTSingleton<CTextParser>.Instance.ReplaceParam(ref szText, new object[] { NrTSingleton<TableText>.Instance.GetTextByInterface("2370"), "generalname",
                                                            NrTSingleton<NrCharKindInfoManager>.Instance.Get_Char_Name(data_standy.leader_charkind), 
                                                            "nownum", data_standy.GetUnitAliveCount().ToString(), "maxnum", data_standy.GetUnitCount().ToString() });
            standbyRow.SetColumnStr(2, szText);
        	m_ListBox_wait_list.Add(standbyRow);
		}

		m_ListBox_wait_list.RepositionItems();
	}

	void DrawWaitTurn()
	{
		// Only a positive wait turn fills the labels; otherwise a fixed text-table message goes in
		// the middle label and the other two are blanked.
		if(m_i16WaitTurn > 0)
		{
        	m_Label_info1.SetText(m_i16WaitTurn.ToString());
			m_Label_info2.SetText(NrTSingleton<NrCharacterManager>.Instance.Get_Name());
			
			string szText = string.Empty;
            // The same general count fills both "nownum" and "maxnum".
            NrTSingleton<CTextParser>.Instance.ReplaceParam(ref szText, new object[] { NrTSingleton<TableText>.Instance.GetTextByInterface("2370"), "generalname",
                                                            NrTSingleton<NrCharKindInfoManager>.Instance.Get_Char_Name(m_i32LeaderCharKind), 
                                                            "nownum", m_i8GeneralCount.ToString(), "maxnum", m_i8GeneralCount.ToString() });
			m_Label_info3.SetText(szText);			
		}
		else
		{
			m_Label_info1.SetText(string.Empty);
			m_Label_info2.SetText(NrTSingleton<TableText>.Instance.GetTextByInterface("2563"));
			m_Label_info3.SetText(string.Empty);
		}
	}
}
