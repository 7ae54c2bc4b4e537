/*
 * Replays a recorded battle as text lines in a chat-style dialog. SetSoldier fills per-CID soldier
 * lists for the attack and defend sides. SetReplayInfo clears the chat, stores the attacking CIDs
 * and both user names, then calls Action(this) on each replay message in list order, which reaches
 * SetTurn, SetAttack and SetResult. SetAttack takes each hit's losses off the tracked counts and
 * pushes a line built from a text template. SetResult adds the closing win line. The
 * single-soldier SetSoldier sorts by m_AttackCids, so it can only pick the attack side after
 * SetReplayInfo has stored those CIDs.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using UnityForms;

public class BattleChat_Dlg : EzForm
{
    Toolbar m_TB_ToolBar;

    ChatLabel m_ChatLabel_Chat0;

    Box m_Box_Notice;

    /// <summary>
    /// SetTurn writes the current turn here, and it fills the turnNum field of the prefix. m_ExTurn
    /// keeps the last turn whose first normal attack got the turn-opening template, so each turn
    /// gets that template once.
    /// </summary>
    int m_CurTurn = 0;
    int m_ExTurn = 0;

    // 공격유저 솔져
    Dictionary<long, List<ReplayParser.Soldier>> m_AttackSoldier = new Dictionary<long, List<ReplayParser.Soldier>>();
    /// <summary>
    /// SetReplayInfo replaces this with the caller's set itself, not a copy. Any CID not in it
    /// counts as the defend side.
    /// </summary>
    HashSet<long>	m_AttackCids = new HashSet<long>();

    // 수비유저 솔져
    Dictionary<long, List<ReplayParser.Soldier>> m_DefendSoldier = new Dictionary<long, List<ReplayParser.Soldier>>();

    string m_AttackUserName = string.Empty;
    string m_DefendUserName = string.Empty;

    // 공격자, 수비자 구분이 필요없음.
    Dictionary<long, List<ReplayParser.Soldier>> m_Soldier = new Dictionary<long, List<ReplayParser.Soldier>>();

    public BattleChat_Dlg()
    {
    }

    // 채팅 다이얼로그는 위치를 조절해야해서 InitializeComponent를 재정의한다.
    public override void InitializeComponent()
    {
        EzForm form = this;
        NrTSingleton<UIBaseFileManager>.Instance.LoadFileAll( eUIOsType.WIN, ref form, "Replay/DLG_BattleChat_mobile", G_ID.BATTLECHAT_DLG, true );
		this.Draggable = false;
		this.SetScreenCenter();
        this.ShowBlackBG();
    }

    /// <summary>
    /// Finds the controls by name and casts them with as. A name the layout lacks leaves a null
    /// field, which fails at its first use below.
    /// </summary>
    public override void SetComponent()
    {
        // 닫기 버튼 Event 설정
        UnityForms.Button closeBtn = GetControl("BT_Close") as UnityForms.Button;
        SetCloseButton(closeBtn);

        m_TB_ToolBar = GetControl("TB_ToolBar") as Toolbar;
        (m_TB_ToolBar.Control_Tab[0] as UIRadioBtn).Text = NrTSingleton<TableText>.Instance.GetTextByInterface("658");        
        m_TB_ToolBar.FirstSetting();

        m_ChatLabel_Chat0 = GetControl("ChatLabel_Chat0") as ChatLabel;
        // Gives the slider and its knob the texture named Win_T_Transparant.
        m_ChatLabel_Chat0.slider.SetTexture("Win_T_Transparant");
        m_ChatLabel_Chat0.slider.GetKnob().SetTexture("Win_T_Transparant");
        m_ChatLabel_Chat0.itemSpacing = 5.0f;
        m_ChatLabel_Chat0.CHATLABELTYPE = ChatLabel.ChatLabel_Type.Battle_Replay;

        m_Box_Notice = GetControl("Box_Notice") as Box;
        // Hides the notice box at setup.
        m_Box_Notice.Visible = false;

    }

    public override void AfterShow()
    {
        RePlaymode_Battle_Dlg replayBattleDlg = NrTSingleton<FormsManager>.Instance.GetForm(G_ID.REPLAYMODE_BATTLE_DLG) as RePlaymode_Battle_Dlg;
        
        if( replayBattleDlg != null )
        {
            // Puts this dialog 200 below the replay battle dialog on z so the two sit on separate
            // layers. This is skipped when that form isn't open.
            SetLocationZ(replayBattleDlg.GetLocation().z - 200);
        }

        base.AfterShow();
    }

    /// <summary>
    /// Any CID not in m_AttackCids goes to the defend side. That includes every CID while the set
    /// is still empty.
    /// </summary>
    public void SetSoldier( ReplayParser.Soldier soldier )
    {
        if (m_AttackCids.Contains(soldier.CID))
        {
            AddAttackSoldier( soldier );
        }
        else
        {
            AddDefendSoldier( soldier );
        }
    }

    // 공격자 병력을 추가한다.
    private void AddAttackSoldier( ReplayParser.Soldier soldier )
    {
        // Makes the list for a CID on first use. A second soldier with the same kind and squad is
        // added as its own entry rather than merged.
        if (!m_AttackSoldier.ContainsKey(soldier.CID))
        {
            m_AttackSoldier[soldier.CID] = new List<ReplayParser.Soldier>();
        }

        m_AttackSoldier[soldier.CID].Add( soldier );
    }

    // 수비자 병력을 추가한다.
    private void AddDefendSoldier( ReplayParser.Soldier soldier )
    {
        // Same lazy list creation as the attack side, on the defend dictionary.
        if (!m_DefendSoldier.ContainsKey(soldier.CID))
        {
            m_DefendSoldier[soldier.CID] = new List<ReplayParser.Soldier>();
        }

        m_DefendSoldier[soldier.CID].Add( soldier );
    }

    /// <summary>
    /// Merges into the lists already held and does not replace them. It adds Clone() of each entry
    /// rather than the passed entry, so the counts lowered later are kept in the Clone results.
    /// </summary>
    public void SetSoldier(Dictionary<long, List<ReplayParser.Soldier>> attackSoldier,
        Dictionary<long, List<ReplayParser.Soldier>> defendSoldier )
    {
        foreach( KeyValuePair<long, List<ReplayParser.Soldier>> pair in attackSoldier )
        {
            if (!m_AttackSoldier.ContainsKey(pair.Key))
            {
                m_AttackSoldier[pair.Key] = new List<ReplayParser.Soldier>();
            }

            for(int i = 0; i < pair.Value.Count; i++)
            {
                m_AttackSoldier[pair.Key].Add((ReplayParser.Soldier)pair.Value[i].Clone());
            }
        }

		foreach (KeyValuePair<long, List<ReplayParser.Soldier>> pair in defendSoldier)
		{
			if (!m_DefendSoldier.ContainsKey(pair.Key))
			{
				m_DefendSoldier[pair.Key] = new List<ReplayParser.Soldier>();
			}

			for( int i = 0; i < pair.Value.Count; i++ )
            {
                m_DefendSoldier[pair.Key].Add((ReplayParser.Soldier)pair.Value[i].Clone());
            }
        }
    }

    /// <summary>
    /// m_AttackCids and the names must be set before the loop, because SetAttack and SetResult read
    /// them while the messages run. The chat is cleared first, so calling this again starts a fresh
    /// log. The soldier counts are not reset.
    /// </summary>
    public void SetReplayInfo(List<ReplayParser.MSG> replay, HashSet<long> attackCids, string attackUserName, string defendUserName )
    {
        m_ChatLabel_Chat0.ClearList(true);

        m_AttackCids = attackCids;
        m_AttackUserName = attackUserName;
        m_DefendUserName = defendUserName;

        for (int i = 0; i < replay.Count; i++)
        {
            replay[i].Action(this);
        }
    }

	public void SetTurn( ReplayParser.Turn _turn )
	{
		// Only the count is kept. Later SetAttack lines show it through the prefix.
		m_CurTurn = _turn.Count;
	}

    /// <summary>
    /// DefNum[0] and DefNum[1] give the loss as their difference. For example, DefNum {10, 7} takes
    /// 3 off the matching entry, and the line shows beforeunitnum 3 and afterunitnum 7.
    /// </summary>
    public void SetAttack( ReplayParser.Attack _attack )
    {
        string textString = string.Empty;
        string prefixString = string.Empty;

        // The turn prefix is built for every attack, but the Counter branches don't add it.
        NrTSingleton<CTextParser>.Instance.ReplaceParam(ref prefixString, new object[]{ NrTSingleton<TableText>.Instance.GetTextByInterface("2464"),
		"turnNum", m_CurTurn });

        int soldierNum = _attack.DefNum[0];
        int beforeNum = _attack.DefNum[1];
        int afterNum = 0;

		// 공격자
        if (m_AttackCids.Contains(_attack.AtkCID))
        {
            // The attacker is on the attack side, so the loss is taken from the defender's list
            // under DefCID.
            beforeNum = soldierNum - beforeNum;

            // A Counter line uses template 2732 on its own, with no turn prefix.
            if (_attack.TYPE == "Counter")
            {
                SetDefSolNum(_attack.DefCID, _attack.DefKind, _attack.DefSquad, beforeNum);

                afterNum = GetSoldierNumByKind(_attack.DefCID, _attack.DefKind, _attack.DefSquad, false);

                // 덕지전의 공격자와 수비자 반대.(공격지 수비자 이름으로 위치)
                // 공격자는 어그로타겟에서 가져오기 때문에 _attack.AtkSquad는 넣어도 상관없다.
                NrTSingleton<CTextParser>.Instance.ReplaceParam(ref textString, new object[]{ NrTSingleton<TableText>.Instance.GetTextByInterface("2732"),
				"armynum", Plugin_Common.Number_Format((long)_attack.AtkSquad),
                "attunitname", Base_Soldier_Manager.Get_Instance().Get_SolName( _attack.AtkKind ),
                "defunitname", Base_Soldier_Manager.Get_Instance().Get_SolName( _attack.DefKind ),
                "defunitname", Base_Soldier_Manager.Get_Instance().Get_SolName( _attack.DefKind ),
                "beforeunitnum", Plugin_Common.Number_Format((long)beforeNum),
                "afterunitnum", Plugin_Common.Number_Format((long)_attack.DefNum[1]) });
            }
            else
            {
                SetDefSolNum(_attack.DefCID, _attack.DefKind, _attack.DefSquad, beforeNum);

                afterNum = GetSoldierNumByKind(_attack.DefCID, _attack.DefKind, _attack.DefSquad, false);

                // The first normal attack of a new turn uses template 2730 and marks the turn as
                // seen. Later attacks in the same turn use 2708.
                if (m_CurTurn != m_ExTurn)
                {
                    m_ExTurn = m_CurTurn;

					NrTSingleton<CTextParser>.Instance.ReplaceParam(ref textString, new object[]{ NrTSingleton<TableText>.Instance.GetTextByInterface( "2730" ), 
				"armynum", Plugin_Common.Number_Format((long)_attack.AtkSquad),
				"attunitname", Base_Soldier_Manager.Get_Instance().Get_SolName( _attack.AtkKind ),
				"defunitname", Base_Soldier_Manager.Get_Instance().Get_SolName( _attack.DefKind ),
				"defunitname", Base_Soldier_Manager.Get_Instance().Get_SolName( _attack.DefKind ),
				"beforeunitnum", Plugin_Common.Number_Format((long)beforeNum),
				"afterunitnum", Plugin_Common.Number_Format((long)_attack.DefNum[1]) });
                }
                else
                {
					NrTSingleton<CTextParser>.Instance.ReplaceParam(ref textString, new object[]{ NrTSingleton<TableText>.Instance.GetTextByInterface( "2708" ),	//2708
				"armynum", Plugin_Common.Number_Format((long)_attack.AtkSquad),
				"attunitname", Base_Soldier_Manager.Get_Instance().Get_SolName( _attack.AtkKind ),
				"defunitname", Base_Soldier_Manager.Get_Instance().Get_SolName( _attack.DefKind ),
				"defunitname", Base_Soldier_Manager.Get_Instance().Get_SolName( _attack.DefKind ),
				"beforeunitnum", Plugin_Common.Number_Format((long)beforeNum),
				"afterunitnum", Plugin_Common.Number_Format((long)_attack.DefNum[1]) });
                }

                // The prefix is added before either template, so every normal attack line carries
                // the turn number.
                textString = prefixString + textString;
            }
        }
        else
        {
            // The attacker is not on the attack side, so the target is looked up in the
            // attack-side lists under DefCID.
            beforeNum = soldierNum - beforeNum;

            // For Tower, the attacker name comes from the building kind table, not the soldier
            // table, and there is no armynum field.
            if (_attack.TYPE == "Tower")
            {
                SetAtkSolNum(_attack.DefCID, _attack.DefKind, _attack.DefSquad, beforeNum);

                afterNum = GetSoldierNumByKind(_attack.DefCID, _attack.DefKind, _attack.DefSquad, true);

				NrTSingleton<CTextParser>.Instance.ReplaceParam(ref textString, new object[]{ NrTSingleton<TableText>.Instance.GetTextByInterface("2463"),
					"attunitname", Territory_Total_Manager.Get_Instance().Get_Building_Kind_Name( _attack.AtkKind ),
					"defunitname", Base_Soldier_Manager.Get_Instance().Get_SolName( _attack.DefKind ),
					"defunitname", Base_Soldier_Manager.Get_Instance().Get_SolName( _attack.DefKind ),
					"beforeunitnum", Plugin_Common.Number_Format((long)beforeNum),
					"afterunitnum", Plugin_Common.Number_Format((long)_attack.DefNum[1]) });

                textString = prefixString + textString;
            }
            else if (_attack.TYPE == "Counter")
            {
                // Counter on this side uses template 2733, again with no turn prefix.
                SetAtkSolNum(_attack.DefCID, _attack.DefKind, _attack.DefSquad, beforeNum);

                afterNum = GetSoldierNumByKind(_attack.DefCID, _attack.DefKind, _attack.DefSquad, true);

				NrTSingleton<CTextParser>.Instance.ReplaceParam( ref textString, new object[]{ NrTSingleton<TableText>.Instance.GetTextByInterface( "2733" ),
				"armynum",Plugin_Common.Number_Format( (long)_attack.AtkSquad ),
				"attunitname", Base_Soldier_Manager.Get_Instance().Get_SolName( _attack.AtkKind ),
				"defunitname", Base_Soldier_Manager.Get_Instance().Get_SolName( _attack.DefKind ),
				"defunitname", Base_Soldier_Manager.Get_Instance().Get_SolName( _attack.DefKind ),
				"beforeunitnum", Plugin_Common.Number_Format((long)beforeNum),
				"afterunitnum",Plugin_Common.Number_Format( (long)_attack.DefNum[1] ) });
            }
            else
            {
                SetAtkSolNum(_attack.DefCID, _attack.DefKind, _attack.DefSquad, beforeNum);

                afterNum = GetSoldierNumByKind(_attack.DefCID, _attack.DefKind, _attack.DefSquad, true);

                // Same once-per-turn choice as the other side: 2731 for the first normal attack of
                // a turn, 2735 after that.
                if (m_CurTurn != m_ExTurn)
                {
                    m_ExTurn = m_CurTurn;

					NrTSingleton<CTextParser>.Instance.ReplaceParam( ref textString, new object[]{ NrTSingleton<TableText>.Instance.GetTextByInterface( "2731" ),	//2731
				"armynum", Plugin_Common.Number_Format( (long)_attack.AtkSquad ),
				"attunitname", Base_Soldier_Manager.Get_Instance().Get_SolName( _attack.AtkKind ),
				"defunitname", Base_Soldier_Manager.Get_Instance().Get_SolName( _attack.DefKind ),
				"defunitname", Base_Soldier_Manager.Get_Instance().Get_SolName( _attack.DefKind ),
				"beforeunitnum",Plugin_Common.Number_Format(  (long)beforeNum ),
				"afterunitnum", Plugin_Common.Number_Format( (long)_attack.DefNum[1] ) });
                }
                else
                {
					NrTSingleton<CTextParser>.Instance.ReplaceParam( ref textString, new object[]{ NrTSingleton<TableText>.Instance.GetTextByInterface( "2735" ),
				"armynum", Plugin_Common.Number_Format( (long)_attack.AtkSquad ),
				"attunitname", Base_Soldier_Manager.Get_Instance().Get_SolName( _attack.AtkKind ),
				"defunitname", Base_Soldier_Manager.Get_Instance().Get_SolName( _attack.DefKind ),
				"defunitname", Base_Soldier_Manager.Get_Instance().Get_SolName( _attack.DefKind ),
				"beforeunitnum", Plugin_Common.Number_Format((long)beforeNum),
				"afterunitnum", Plugin_Common.Number_Format( (long)_attack.DefNum[1] ) });
                }

                textString = prefixString + textString;
            }
        }

        // Each pushed line gets a new, empty GameItem.
        Plugin_Item.GameItem item = new Plugin_Item.GameItem();

        m_ChatLabel_Chat0.PushText( textString, item );
        // Asks the chat to scroll after each attack line. SetResult does not ask.
        m_ChatLabel_Chat0.Wait_ScrollListTo(1.0f);
    }

    public void SetResult( ReplayParser.Result _result )
    {
        Plugin_Item.GameItem item = new Plugin_Item.GameItem();
        string textString = string.Empty;

        // Only Win == 1 names the attacking user, with template 2667. Any other value names the
        // defending user, with 2668.
        if (_result.Win == 1)
        {
            NrTSingleton<CTextParser>.Instance.ReplaceParam(ref textString, new object[]{ NrTSingleton<TableText>.Instance.GetTextByInterface( "2667" ),
			"username", m_AttackUserName }); 
        }
        else
        {
            NrTSingleton<CTextParser>.Instance.ReplaceParam(ref textString, new object[]{ NrTSingleton<TableText>.Instance.GetTextByInterface( "2668" ),
			"username", m_DefendUserName }); 
        }

        m_ChatLabel_Chat0.PushText( textString, item );
    }

    /// <summary>
    /// Takes solNum off every entry with a matching kind and squad, not only the first, and stops
    /// at zero. For example, Num 2 minus 3 gives 0. A CID with no list makes the dictionary indexer
    /// throw KeyNotFoundException.
    /// </summary>
    void SetAtkSolNum( long cid, int solKind, int squad, int solNum)
    {
		for(int i = 0; i < m_AttackSoldier[cid].Count; i++)
		{
			if( m_AttackSoldier[cid][i].Kind == solKind && m_AttackSoldier[cid][i].squad == squad )
			{
				m_AttackSoldier[cid][i].Num = m_AttackSoldier[cid][i].Num - solNum;

				if( m_AttackSoldier[cid][i].Num < 0 )
				{
					m_AttackSoldier[cid][i].Num = 0;
				}
			}
		}
    }

    /// <summary>
    /// The defend-side twin of SetAtkSolNum, with the same subtraction on every match, the zero
    /// floor and the throw for an unknown CID.
    /// </summary>
    void SetDefSolNum( long cid, int solKind, int squad, int solNum)
    {
		for( int i = 0; i < m_DefendSoldier[cid].Count; i++)
		{
			if( m_DefendSoldier[cid][i].Kind == solKind && m_DefendSoldier[cid][i].squad == squad )
			{
				m_DefendSoldier[cid][i].Num = m_DefendSoldier[cid][i].Num - solNum;

				if( m_DefendSoldier[cid][i].Num < 0 )
				{
					m_DefendSoldier[cid][i].Num = 0;
				}
			}
		}
    }

    /// <summary>
    /// Returns the Num of the first entry matching kind and squad, or 0 when none match. An unknown
    /// CID on the chosen side throws KeyNotFoundException.
    /// </summary>
    int GetSoldierNumByKind( long cid, int solKind, int squad, bool bAttackSoldier )
    {
        int solNum = 0;

       if( bAttackSoldier )
       {
        for( int i = 0; i < m_AttackSoldier[cid].Count; i++)
        {
            if( m_AttackSoldier[cid][i].Kind == solKind && m_AttackSoldier[cid][i].squad == squad )
			{
				solNum = m_AttackSoldier[cid][i].Num;
				break;
			}
        }
       }
       else
       {
        for( int i = 0; i < m_DefendSoldier[cid].Count; i++)
        {
			if( m_DefendSoldier[cid][i].Kind == solKind && m_DefendSoldier[cid][i].squad == squad )
            {
				solNum = m_DefendSoldier[cid][i].Num;
                break;
            }
        }
       }

        return solNum;
    }
}
