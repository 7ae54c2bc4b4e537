/*
 * Guild military support list dialog. SetType and the target setters choose a mode, and a request
 * method sends that mode's packet. InitSupportNlb, AddSupportNlb and SetSupportNlb then fill a
 * scroll view whose OnChange handler SetNlbItem draws each row. A null row appended last becomes
 * an add button whose action depends on the mode, while return buttons on the rows send recall
 * requests. Because SetNlbItem reads m_Type, SetType must run before rows arrive. Update keeps a
 * countdown label current in the ally and individual battle modes.
 */
using System;
using System.Collections.Generic;
using PROTOCOL.GAME;
using UnityEngine;
using Teldetec.Memory;
using Protocol.Plugin.Define;
using ID = PROTOCOL.GAME.ID;

public class DLG_Guild_Military_Info : Form, IUpdateable
{
    //-------------------------------------------------------
    // Member Values
    //-------------------------------------------------------
    const int ShowMaxSolNum = 7;	// 유닛최대표시갯수
    
    // Control
    private UITextButton BT_Close;				//닫기
    private UITextButton Button_Ally_Call_Info;	//길드전
    private UILabel La_TotalNum;				//유닛수
    private BindScrollView NLB_MilitaryInfo;	//Nlb
    private UILabel La_Time;					//접속시간
    
    private string DT_GenIMG = "DT_GenIMG";
    private string La_TotalSolNum = "La_TotalSolNum";
    private string La_General = "La_General";
    
    private string BT_ArrowL = "BT_ArrowL";
    private string BT_ArrowR = "BT_ArrowR";
    private string BT_Return = "BT_Return";
    
    private string Label_Gname = "Label_Gname";			// 각성포함 명장 레벨 출력
    private string DrawTexture_Grade01 = "DrawTexture_Grade01";	// 명장 등급
    private string DrawTexture_Grade02 = "DrawTexture_Grade02";	// 명장 등급
    private string DrawTexture_Grade03 = "DrawTexture_Grade03";	// 명장 등급
    private string DrawTexture_Grade04 = "DrawTexture_Grade04";	// 명장 등급
    private string DrawTexture_Grade05 = "DrawTexture_Grade05";	// 명장 등급
    
    // sol info
    private string DT_SolBG = "DT_SolBG";				// 유닛 정보 창
    private string DT_SolIMG = "DT_SolIMG";				// 유닛 이미지
    private string La_SolName = "La_SolName";			// 유닛 이름
    private string La_SolNum = "La_SolNum";				// 유닛 수
    
    private string DT_TierBG = "DT_TierBG";
    private string La_Tier = "La_Tier";					// 유닛 Tier
    
    // UI
    private int maxSolNum;								// 필요유닛
    
    private string Button_Add = "Button_Add";

    /// <summary>
    /// Stays NONE until SetType runs. It selects the total label format, the add-row rule, the add
    /// and return button behaviour, and the refresh packet sent after a recall.
    /// </summary>
    private eType m_Type = eType.NONE;

    /// <summary>
    /// Zero means no target. SetSupport, SetGuildBuildingSupport and SetScoutSupportHistory send
    /// nothing while it is zero or negative.
    /// </summary>
    private long targetID = 0;								// 대상 ID
    /// <summary>
    /// Set only by req_GS_ALLYBATTLE_GATHER_MEMBER. Update's countdown and the ally add button both
    /// look battles up by it.
    /// </summary>
    private long m_allybattle_id = 0;						// 동맹전 ID
    /// <summary>
    /// Stored as int after casting from long in SetEnthroneBuildingKind. SetEnthroneSupport sends
    /// nothing while it is zero or less.
    /// </summary>
    private int m_EnthroneBuildingKind = 0;					// 옥좌	BuildingKind

    private long m_EnthroneUnitID = 0;						// 옥좌	UnitId
    /// <summary>
    /// Set true once any added row belongs to the local character, and cleared again by
    /// InitSupportNlb before each fresh batch.
    /// </summary>
    private bool m_alreadySupportEnthrone = false;			// 옥좌	이미 지원유무

    private List<BATTLE_INFO> supportList = new List<BATTLE_INFO>();	// 리스트 저장
    /// <summary>
    /// Reset by InitSupportNlb and accumulated per row in AddSupportNlb. SetSupportNlb prints it.
    /// </summary>
    private int totalSolNum = 0;									// 총유닛수 누적

    private delegate string SlotChk(string parser);

    //-------------------------------------------------------
    public enum eType
    {
        /// <summary>
        /// NONE sits outside every branch, so neither Update nor SetSupportNlb's mode checks act on
        /// it.
        /// </summary>
        NONE = -1,
        Support = 0, 			// 일반지원
        AllyBattle,				// 동맹지원    	
        IndividualBattle,		// 개인전/공성전 지원
        ScoutHistory,			// 정찰/지원 내역
        EnthroneSupport,		// 옥좌	지원
        GuildBuildingSupport,	// 건물지원
    }

    //-------------------------------------------------------
    public DLG_Guild_Military_Info() {}

    public override void OnInitComponent()
    {
        // Only the background is set here. Controls are looked up in OnInitData.
        SetBackGround();
    }

    public override void OnInitData()
    {
        BT_Close = GetControl<UITextButton>("BT_Close");
        BT_Close.Click = (UITextButton obj) =>
        {
            Close();
        };

        Button_Ally_Call_Info = GetControl<UITextButton>("Button_Ally_Call_Info");
        Button_Ally_Call_Info.Click = OnClickGuildWar;

        La_TotalNum = GetControl<UILabel>("La_TotalNum");

        NLB_MilitaryInfo = GetControl<BindScrollView>("NLB_MilitaryInfo");
        // The list is initialised with the container's current depth and the GUI layer.
        NLB_MilitaryInfo.Init((int)container.depth, (int)UnityDefine.TsLayer.GUI);
        // SetNlbItem receives each list item together with the object passed to AddItem, including
        // the null used for the add row.
        NLB_MilitaryInfo.OnChange += SetNlbItem;

        La_Time = GetControl<UILabel>("La_Time");

        // Form layer 1 starts hidden. SetNlbItem shows it again for ally and individual battle
        // rows and hides it for support and enthrone rows.
        SetShowLayer(1, false);
    }

    public override void OnShow()
    {
        // The list depth is resynced to the container each time the form is shown.
        NLB_MilitaryInfo.depth = container.depth;
    }

    public override void OnHide()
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

    void SetBackGround()
    {
        string resFolder = "Texture/Territory/";
        
        Texture2D pubBG = ResourceCache.LoadFromResources(resFolder + "territory_general_bg") as Texture2D;
        UITexture pubBGUT = GetControl<UITexture>("DT_PubBG");
        // If the texture is missing from Resources, DT_PubBG keeps its current texture and only a
        // warning is logged.
        if (pubBG != null)
        {
            pubBGUT.mainTexture = pubBG;
        }
        else
        {
            Debug.LogWarning(resFolder + "territory_general_bg.png load fail~~!!!");
        }
        
    }

    //-------------------------------------------------------
    public void Update()
    {
        long RemainTime = 0;
        MyWarInfoClient warinfoclient;
        OthersWarInfoClient othersInfoClient;

        // Any mode other than AllyBattle and IndividualBattle leaves La_Time untouched.
        switch (m_Type)
        {
            // The battle is looked up among the player's own wars first, then among other players'
            // wars. If neither has it, RemainTime stays 0.
            case eType.AllyBattle:	// 동맹지원
                // 시간 표시
                warinfoclient = NrTSingleton<WarManager>.Instance.GetFindByAllyBattleID(m_allybattle_id);
                if (null != warinfoclient)
                {
                    // Seconds left until arrival, clamped at zero. With arrive_time 1000 and a
                    // current time of 940 this gives 60, which is formatted into the label.
                    RemainTime = warinfoclient.battle_info.arrive_time - Plugin_Common.GetCurTime();
                    RemainTime = Math.Max(0, RemainTime);
                }
                else
                {
                    othersInfoClient = NrTSingleton<OthersWarManager>.Instance.GetFindByAllyBattleID(m_allybattle_id);
                    if (othersInfoClient != null)
                    {
                        RemainTime = othersInfoClient.battle_info.arrive_time - Plugin_Common.GetCurTime();
                        RemainTime = Math.Max(0, RemainTime);
                    }
                }
                if (RemainTime < 0)
                {
                    RemainTime = 0;
                }
                if (RemainTime > 0)
                {
                    La_Time.text = Plugin_Common.CustomConvertTime_Ing(RemainTime);
                }
                else
                {
                    // Once arrival time is reached, or the battle is not found, the label is
                    // cleared.
                    La_Time.text = string.Empty;
                }
                break;

            case eType.IndividualBattle:	// 개인전/공성전 지원
                // 시간 표시
                othersInfoClient = NrTSingleton<OthersWarManager>.Instance.GetFindByAllyBattleID(m_allybattle_id);
                if (null != othersInfoClient)
                {
                    RemainTime = othersInfoClient.battle_info.arrive_time - Plugin_Common.GetCurTime();
                    RemainTime = Math.Max(0, RemainTime);
                }
                if (RemainTime < 0)
                {
                    RemainTime = 0;
                }
                if (RemainTime > 0)
                {
                    La_Time.text = Plugin_Common.CustomConvertTime_Ing(RemainTime);
                }
                else
                {
                    La_Time.text = string.Empty;
                }
                break;
        }
    }

    // 목표ID 받아오기
    public void SetTargetID(long targetID)
    {
        this.targetID = targetID;
    }

    // 타입 받아오기
    public void SetType(eType type)
    {
        m_Type = type;
    }

    // 최대 유닛 갯수 받아오기
    public void SetMaxSolNum(int solNum)
    {
        maxSolNum = solNum;
    }

    // 현재 옥좌UnitID 받아오기
    public void SetEnthroneUnit_ID(long unit_id)
    {
        m_EnthroneUnitID = unit_id;
    }

    // 현재 옥좌 BuildingKind 받아오기
    public void SetEnthroneBuildingKind(long buildingKind)
    {
        // The long is truncated to int, so kinds outside the int range wrap.
        m_EnthroneBuildingKind = (int)buildingKind;
    }

    // 옥좌	지원 유무
    public void SetEnthroneSupport()
    {
        // The request waits until a positive building kind has been set through
        // SetEnthroneBuildingKind.
        if (m_EnthroneBuildingKind > 0)
        {
            GS_ENTHRONE_SUPPORT_GEQ packet = new GS_ENTHRONE_SUPPORT_GEQ();
            packet.buildingKind = (int)m_EnthroneBuildingKind;
            PROTOCOL.SendPacket.GetInstance().SendObject(ID.ePACKET_ID.GS_ENTHRONE_SUPPORT_GEQ, packet);
        }
    }

    public void OnClickGuildWar(UITextButton obj)
    {
        // Does nothing when the player has no guild id. Otherwise it opens the guild battle info
        // dialog and then closes this one.
        if (NrTSingleton<NewGuildManager>.Instance.GetGuildID() > 0)
        {
            MonoBehaviour_Singleton<UIMgr>.Instance.Open<NewGuild_Battle_Info_DLG>(G_ID.NEWGUILD_BATTLE_INFO_DLG, string.Empty);
            Close();
        }
    }

    // 일반지원
    public void SetSupport()
    {
        if (targetID > 0)
        {
            GS_BATTLE_SUPPORT_GET_REQ packet = new GS_BATTLE_SUPPORT_GET_REQ();
            packet.targetID = targetID;
            PROTOCOL.SendPacket.GetInstance().SendObject(ID.ePACKET_ID.GS_BATTLE_SUPPORT_GET_REQ, packet);
        }
    }

    // 건물지원 (6510)
    public void SetGuildBuildingSupport()
    {
        if (targetID > 0)
        {
            GS_GUILDBUILDING_BATTLEINFO_GET_REQ packet = new GS_GUILDBUILDING_BATTLEINFO_GET_REQ();
            packet.i64TargetID = targetID;
            PROTOCOL.SendPacket.GetInstance().SendObject(ID.ePACKET_ID.GS_GUILDBUILDING_BATTLEINFO_GET_REQ, packet);
        }
    }

    // 정찰/응원 내역 조회
    public void SetScoutSupportHistory()
    {
        if (targetID > 0)
        {
            GS_SCOUT_SUPPORT_HISTORY_GET_REQ packet = new GS_SCOUT_SUPPORT_HISTORY_GET_REQ();
            packet.warHistoryID = targetID;
            PROTOCOL.SendPacket.GetInstance().SendObject(ID.ePACKET_ID.GS_SCOUT_SUPPORT_HISTORY_GET_REQ, packet);
        }
    }

    public void req_GS_ALLYBATTLE_GATHER_MEMBER(long _allybattle_id)
    {
        // The id is stored before sending so that Update and the ally add button can find the
        // battle when rows arrive.
        m_allybattle_id = _allybattle_id;

        GS_ALLYBATTLE_GATHER_MEMBER_REQ packet = new GS_ALLYBATTLE_GATHER_MEMBER_REQ();
        packet.AllyBattleID = _allybattle_id;
        PROTOCOL.SendPacket.GetInstance().SendObject(ID.ePACKET_ID.GS_ALLYBATTLE_GATHER_MEMBER_REQ, packet);
        
		// 로딩 스핀 활성화
        LoadingSpin_Dlg.Show_LoadingSpin(true);
    }

    public void req_GS_INDIVIDUALBATTLE_INFO(long warid)
    {
        GS_INDIVIDUALBATTLE_GET_REQ packet = new GS_INDIVIDUALBATTLE_GET_REQ();
        packet.warID = warid;
        PROTOCOL.SendPacket.GetInstance().SendObject(ID.ePACKET_ID.GS_INDIVIDUALBATTLE_GET_REQ, packet);
        
        // 로딩 스핀 활성화
        LoadingSpin_Dlg.Show_LoadingSpin(true);
    }

    /// <summary>
    /// Call this before each new batch of AddSupportNlb. It clears the scroll view, the stored
    /// list, the unit total and the own-row flag together.
    /// </summary>
    public void InitSupportNlb()
    {
        totalSolNum = 0;
        m_alreadySupportEnthrone = false;
        NLB_MilitaryInfo.Clear();
        supportList.Clear();
    }

    public void AddSupportNlb(BATTLE_INFO data)
    {
        // Marks a row sent by the local character. In enthrone mode this suppresses the add row.
        if(data.char_id == NrTSingleton<NrCharacterManager>.Instance.GetCharID() )
        {
            m_alreadySupportEnthrone = true;
        }

        int myTotalSolNum = 0;

        // Entries with a kind of zero or less are skipped even if they have a count. Kinds 3, 0
        // and 7 with counts 100, 50 and 20 add 120 to the total.
        for (int j = 0; j < 55; ++j)
        {
            if (data.soldiers[j].solkind > 0)
            {
                myTotalSolNum += data.soldiers[j].solnum;
            }
        }
        totalSolNum += myTotalSolNum;

        // The row goes to the scroll view for drawing and is also kept in supportList.
        NLB_MilitaryInfo.AddItem(data);
        supportList.Add(data);		//리스트 저장
    }

    /// <summary>
    /// Call after the last AddSupportNlb of a batch. It writes the total label, appends the null
    /// add row when the mode allows it, and repositions the list.
    /// </summary>
    public void SetSupportNlb()
    {
        // 건물 지원일 경우 최대 치 변경.
        if (m_Type == eType.Support || m_Type == eType.AllyBattle || m_Type == eType.GuildBuildingSupport)
        {
            string tempText = string.Empty;
            // Interface text 423 is filled with the current total and the maximum from
            // SetMaxSolNum, both formatted by Number_Format.
            NrTSingleton<CTextParser>.Instance.ReplaceParam(ref tempText, NrTSingleton<TableText>.Instance.GetTextByInterface("423"),
            "solnum", Plugin_Common.Number_Format((long)totalSolNum), "maxsolnum", Plugin_Common.Number_Format((long)maxSolNum));
            La_TotalNum.text = tempText;

            if (m_Type == eType.AllyBattle)
            {
                // In ally mode, the add row is offered only when bAllyBattleCheck returns false
                // for this battle.
                if (false == NrTSingleton<WarManager>.Instance.bAllyBattleCheck(m_allybattle_id))
                {
                    NLB_MilitaryInfo.AddItem(null);
                }
            }
            else
            {
                // For support and guild building modes, the add row needs SupportCheck to be false
                // for the target and the target must not be the local character.
                if (false == NrTSingleton<WarManager>.Instance.SupportCheck(targetID) && (targetID != NrTSingleton<NrCharacterManager>.Instance.GetCharID()))
                {
                    NLB_MilitaryInfo.AddItem(null);
                }
            }
        }
        else if (m_Type == eType.EnthroneSupport)
        {
            string tempText = string.Empty;
            NrTSingleton<CTextParser>.Instance.ReplaceParam(ref tempText, NrTSingleton<TableText>.Instance.GetTextByInterface("423"),
                "solnum", Plugin_Common.Number_Format((long)totalSolNum), "maxsolnum", Plugin_Common.Number_Format((long)maxSolNum));
            La_TotalNum.text = tempText;

            // In enthrone mode, the add row appears only if no row belonged to the local
            // character.
            if (false == m_alreadySupportEnthrone)
            {
                NLB_MilitaryInfo.AddItem(null);
            }
        }
        else
        {
            // Individual battle, siege and history modes show just the total, with no maximum and
            // no add row.
            La_TotalNum.text = Plugin_Common.Number_Format((long)totalSolNum);	// 개인전, 공성전
        }

        // 재정렬
        NLB_MilitaryInfo.Repostiion();
    }

    // 지원 리스트 Part
    void SetNlbItem(LoopBaseItem _item, object _data)
    {
        // A null data object marks the add row appended by SetSupportNlb.
        BATTLE_INFO battlInfo = _data as BATTLE_INFO;
        int index = _item.index;

        // null data
        if (battlInfo == null)
        {
            // Layer 0 holds the row content and layer 8 the add button. Layers 1 to 7, the unit
            // slots, are hidden for this row.
            _item.SetShowLayer(0, false);
            _item.SetShowLayer(8, true);

            // null data 일 경우 모든 유닛 숨김
            for (int i = 1; i <= ShowMaxSolNum; i++)
            {
                _item.SetShowLayer(i, false);
            }

            UITextButton Button_Add = _item.Get<UITextButton>("Button_Add");
            
            //	동맹 지원
            if (m_Type == eType.AllyBattle)
            {
                // The button's data is the gather info taken from the open guild battle dialog. If
                // that dialog is not open, the button keeps whatever data and click handler it had
                // before.
                NewGuild_Battle_Info_DLG guildBattleInfoDlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<NewGuild_Battle_Info_DLG>(G_ID.NEWGUILD_BATTLE_INFO_DLG, string.Empty);
                if (null != guildBattleInfoDlg)
                {
                    ALLYBATTLE_GATHER_GS attackAllybattleInfo = guildBattleInfoDlg.GetAttackAllyBattleInfo(m_allybattle_id);
                    Button_Add.data = attackAllybattleInfo;
                    Button_Add.Click = Click_BT_Join;
                }
            }
            else if (m_Type == eType.Support)
            {
					// The support, building and enthrone handlers read targetID or the enthrone
					// fields directly, so the button data is not passed on.
					Button_Add.data = targetID;
					Button_Add.Click = OnClickMilitarySupport;
            }
            else if (m_Type == eType.GuildBuildingSupport)
            {
					Button_Add.data = targetID;
				Button_Add.Click = OnClickGuildBuildingSupport;
			}
			else if (m_Type == eType.EnthroneSupport)
			{
					Button_Add.data = targetID;
					Button_Add.Click = OnClickEnthroneSupport;
			}
        	return;
        }
    	
        // count
        _item.SetShowLayer(0, true);
        _item.SetShowLayer(8, false);
    	
        int count = 0;
        string tempText = string.Empty;
        
        // 명장 기본 정보 Setting
        CHARKIND_INFO charkindData = NrTSingleton<NrCharKindInfoManager>.Instance.GetCHARKIND_INFO(battlInfo.general_kind);
        // The row's general portrait and names come from the general_kind entry in the character
        // kind table.
        _item.Get<UITexture>("DT_GenIMG").mainTexture = charkindData.GetCharImg();	// 명장 이미지
    	
        tempText = NrTSingleton<TableText>.Instance.GetTextByInterface("1569");	// 팀원: [GName]    username
        NrTSingleton<CTextParser>.Instance.ReplaceParam(ref tempText, tempText,
            "GName", charkindData.GetName(), "username", TKString.NEWString(battlInfo.user_name));
        _item.Get<UILabel>("La_General").text = tempText;

        // Interface text 378 gets the general's level and name, for example a name with Lv.40.
        tempText = NrTSingleton<TableText>.Instance.GetTextByInterface("378");	// [GName] Lv.[GLV]
        NrTSingleton<CTextParser>.Instance.ReplaceParam(ref tempText, tempText, 
            "GLV", battlInfo.general_level, "GName", charkindData.GetName());
        _item.Get<UILabel>("Label_Gname").text = tempText;

        // 단계별은 총 5개 등급
        for (int i = 0; i < 5; ++i)
        {
            UISprite DrawTexture_Grade = _item.Get<UISprite>(string.Format("DrawTexture_Grade0{0}", i));
            DrawTexture_Grade.spriteName = Common_General.GetGeneralStarSpriteName(i, battlInfo.general_grade);
        }

        // 최종각성 마크
        UISprite DrawTexture_Grade06 = _item.Get<UISprite>("DrawTexture_Grade05");
        DrawTexture_Grade06.spriteName = Common_General.GetGeneralStarSpriteName(0, battlInfo.general_grade);
        UISprite DrawTexture_Grade07 = _item.Get<UISprite>("DrawTexture_Grade06");
        DrawTexture_Grade07.spriteName = Common_General.GetGeneralStarSpriteName(0, battlInfo.general_grade);

        UISprite dtAwakeningIcon = _item.Get<UISprite>("DT_Awakening_Icon");
        // A units digit of grade above 5 selects an awakening icon level. Digit 7 gives
        // icon_awakening_lv2, and a digit of 5 or less hides the icon.
        if (5 < Common_General.GetGeneralUnitsDigit(battlInfo.general_grade))
        {
            dtAwakeningIcon.gameObject.SetActive(true);
            dtAwakeningIcon.spriteName = string.Format("icon_awakening_lv{0}", 
                Common_General.GetGeneralUnitsDigit(battlInfo.general_grade) - 5);
        }
        else
        {
            dtAwakeningIcon.gameObject.SetActive(false);
        }
    	
        int slot = 0;

        SlotChk SlotText = (string name) => { return name + (slot + 1).ToString(); };

        // 유닛 정보 Setting
        for (slot = 0; slot < ShowMaxSolNum; ++slot)
        {
            if (battlInfo.soldiers[slot].solkind > 0)
            {
                _item.SetShowLayer(slot + 1, true);
                Protocol.Plugin.Define.BATTLE_SOL_INFO sol_data = battlInfo.soldiers[slot];

                UITexture DT_SolIMG = _item.Get<UITexture>(string.Format("DT_SolIMG{0}", slot + 1));
                DT_SolIMG.mainTexture = Base_Soldier_Manager.Get_Instance().Get_Sol_ImagePath_128_Texture(sol_data.solkind);
                _item.Get<UILabel>(string.Format("La_Tier{0}", slot + 1)).text = Base_Soldier_Manager.Get_Instance().Get_Tier(sol_data.solkind).ToString();
                _item.Get<UILabel>(string.Format("La_SolName{0}", slot + 1)).text = Base_Soldier_Manager.Get_Instance().Get_SolName(sol_data.solkind);
                _item.Get<UILabel>(string.Format("La_SolNum{0}", slot + 1)).text = Plugin_Common.Number_Format((long)sol_data.solnum);

                ++count;
            }
            else
            {
                _item.SetShowLayer(slot + 1, false);
            }
        }

        // 반환 버튼 Part
        UITextButton BT_Return = _item.Get<UITextButton>("BT_Return");
        // The return button defaults to label 1613 with the SupportReturn confirmation. The mode
        // branches below adjust its label, visibility and handler.
        BT_Return.Init_Label(NrTSingleton<TableText>.Instance.GetTextByInterface("1613"), 0);	// 반환
        BT_Return.data = battlInfo;
        BT_Return.Click = SupportReturn;

        // In support and building modes, the local character's own row shows a withdraw button
        // (label 1623). Rows targeting the local character show return. All other rows hide the
        // button.
        if (m_Type == eType.Support || m_Type == eType.GuildBuildingSupport)
        {
            SetShowLayer(1, false);
            if (battlInfo.char_id == NrTSingleton<NrCharacterManager>.Instance.GetCharID())
            {
                BT_Return.Init_Label(NrTSingleton<TableText>.Instance.GetTextByInterface("1623"), 0);	// 철수
                BT_Return.gameObject.SetActive(true);
            }
            else if (battlInfo.target_id == NrTSingleton<NrCharacterManager>.Instance.GetCharID())
            {
                BT_Return.gameObject.SetActive(true);
            }
            else
            {
                BT_Return.gameObject.SetActive(false);
            }
        }
        else if (m_Type == eType.EnthroneSupport)
        {
            SetShowLayer(1, false);
            if (battlInfo.char_id == NrTSingleton<NrCharacterManager>.Instance.GetCharID())
            {
                BT_Return.Init_Label(NrTSingleton<TableText>.Instance.GetTextByInterface("1623"), 0);	// 철수
                BT_Return.gameObject.SetActive(true);
            }
            else if (NrTSingleton<NewGuildManager>.Instance.IsMaster(NrTSingleton<NrCharacterManager>.Instance.GetCharID()))
            {
                BT_Return.gameObject.SetActive(true);
            }
            else
            {
                BT_Return.gameObject.SetActive(false);
            }
        }
        else if (m_Type == eType.AllyBattle)
        {
            SetShowLayer(1, true);
            BT_Return.Init_Label(NrTSingleton<TableText>.Instance.GetTextByInterface("1623"), 0);	// 철수

            if (battlInfo.char_id != NrTSingleton<NrCharacterManager>.Instance.GetCharID())
            {
                BT_Return.gameObject.SetActive(false);
            }
            else if (battlInfo.leader_id == NrTSingleton<NrCharacterManager>.Instance.GetCharID())
            {
                BT_Return.gameObject.SetActive(false);
            }
            else
            {
                BT_Return.gameObject.SetActive(true);
                BT_Return.Click = Click_BT_Return;
            }
        }
        else if (m_Type == eType.IndividualBattle)
        {
            SetShowLayer(1, true);
            BT_Return.Init_Label(NrTSingleton<TableText>.Instance.GetTextByInterface("1623"), 0);	// 철수
            // Individual battle rows never show the button.
            BT_Return.gameObject.SetActive(false);
        }
        else
        {
            BT_Return.gameObject.SetActive(false);
        }
    	
        // 충원할 유닛 개수
        int needSolCount = 0;
        // The row's total uses the same rule as AddSupportNlb: every one of the 55 entries with a
        // positive kind is counted.
        for (int i = 0; i < 55; ++i)
        {
            if (battlInfo.soldiers[i].solkind > 0)
            {
                needSolCount += battlInfo.soldiers[i].solnum;
            }
        }
        _item.Get<UILabel>("La_TotalSolNum").text = Plugin_Common.Number_Format((long)needSolCount);
        totalSolNum += needSolCount;
    }    
    

    // 반환 버튼 처리
    void SupportReturn(UITextButton obj)
    {
        
        // Clicks with missing row data or an unknown general kind are ignored. Otherwise a
        // confirmation box built from text 1570 passes the row to OnOkRecall.
        BATTLE_INFO battleinfo = obj.data as BATTLE_INFO;
        if (null == battleinfo)
        {
            return;
        }

        CHARKIND_INFO charKind = NrTSingleton<NrCharKindInfoManager>.Instance.GetCHARKIND_INFO(battleinfo.general_kind);
        if (null == charKind)
        {
            return;
        }

        string _title = NrTSingleton<TableText>.Instance.GetTextByMessageBox("16");		// 알림
        string _desc = NrTSingleton<TableText>.Instance.GetTextByInterface("1570");		// [GName]를 반환하시겠습니까?
        
        NrTSingleton<CTextParser>.Instance.ReplaceParam(ref _desc, _desc,
            "GName", charKind.GetName());

        MsgBox_Dlg.SetMsg(_title, _desc, OnOkRecall, battleinfo);
    }

    public void OnOkRecall(object obj)
    {
        BATTLE_INFO battleinfo = obj as BATTLE_INFO ;
        if (null == battleinfo)
        {
            return;
        }

        // The whole row is sent back as the recall target. A list request for the current mode is
        // sent right after it.
        GS_WORLDMAP_RECALL_REQ recallPacket = new GS_WORLDMAP_RECALL_REQ();
        recallPacket.battle_info = battleinfo;
        PROTOCOL.SendPacket.GetInstance().SendObject(ID.ePACKET_ID.GS_WORLDMAP_RECALL_REQ, recallPacket);

        if (m_Type == eType.EnthroneSupport)
        {
            GS_ENTHRONE_SUPPORT_GEQ refreshPacket = new GS_ENTHRONE_SUPPORT_GEQ();
            refreshPacket.buildingKind = (int)m_EnthroneBuildingKind;
            PROTOCOL.SendPacket.GetInstance().SendObject(ID.ePACKET_ID.GS_ENTHRONE_SUPPORT_GEQ, refreshPacket);
        }
        else if (m_Type == eType.GuildBuildingSupport)
        {
            GS_GUILDBUILDING_BATTLEINFO_GET_REQ refreshPacket = new GS_GUILDBUILDING_BATTLEINFO_GET_REQ();
            refreshPacket.i64TargetID = targetID;
            PROTOCOL.SendPacket.GetInstance().SendObject(ID.ePACKET_ID.GS_GUILDBUILDING_BATTLEINFO_GET_REQ, refreshPacket);
        }
        else
        {
            // Support, scout history and any other mode refresh through the general support
            // request keyed by targetID.
            GS_BATTLE_SUPPORT_GET_REQ refreshPacket = new GS_BATTLE_SUPPORT_GET_REQ();
            refreshPacket.targetID = targetID;
            PROTOCOL.SendPacket.GetInstance().SendObject(ID.ePACKET_ID.GS_BATTLE_SUPPORT_GET_REQ, refreshPacket);
        }
    }


    //	동맹전 철회
    void Click_BT_Return(UITextButton obj)
    {
        BATTLE_INFO battlInfo = obj.data as BATTLE_INFO;
        if (battlInfo == null)
        {
            return;
        }

        // The own-row check is repeated here even though SetNlbItem only binds this handler to the
        // local character's rows.
        if (battlInfo.char_id != NrTSingleton<NrCharacterManager>.Instance.GetCharID())
        {
            return;
        }

        // Only war id, war type and state are copied into the packet's battle info, unlike
        // OnOkRecall, which sends the whole row.
        GS_WORLDMAP_RECALL_REQ packet = new GS_WORLDMAP_RECALL_REQ();
        packet.battle_info.war_id = battlInfo.war_id;
        packet.battle_info.war_type = battlInfo.war_type;
        packet.battle_info.state = battlInfo.state;
        PROTOCOL.SendPacket.GetInstance().SendObject(ID.ePACKET_ID.GS_WORLDMAP_RECALL_REQ, packet);

    }
    

    //	GS_ALLYBATTLE_GATHER_MEMBER_REQ	동맹전 지원 부대 사용.
    void Click_BT_Join(UITextButton button)
    {

        // Both paths pass the button's gather info to OnOkJoin. The protection branch only adds a
        // confirmation step in between.
        if(NrTSingleton<UserData>.Instance.ProtectTime.GetProtectTime() > Plugin_Common.GetCurTime())		// 보호 시간중 출진 경고창 생성
        {
            string title = NrTSingleton<TableText>.Instance.GetTextByInterface("1186");		// 출진 확인
            string Desc = NrTSingleton<TableText>.Instance.GetTextByMessageBox("45");		// 보호시간이 종료됩니다. 계속하시겠습니까?.
            MsgBox_Dlg.SetMsg(title, Desc, OnOkJoin, button.data);
        
        }
        else
        {
            OnOkJoin(button.data);
        }
    }

    void OnOkJoin(object obj)
    {
        ALLYBATTLE_GATHER_GS alybattleInfo = obj as ALLYBATTLE_GATHER_GS;
        if (alybattleInfo == null)
            return;

        // The cap is the MAX_WAR_COUNT constant plus the war-count buff sum. With 3 plus 1, a
        // player already in 4 wars is refused and shown the result message.
        int WarrCount = COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.MAX_WAR_COUNT);
        WarrCount += (int)NrTSingleton<CharBuffManager>.Instance.GetBuffValueSum(0, (int)BUFF_ETC_TYPE.BUFF_ETC_WARCOUNT);
        if (NrTSingleton<WarManager>.Instance.GetWarCount() >= WarrCount)
        {
            // 918	출진중인 부대수가 최대 출진 횟수에 도달했습니다.
            NrTSingleton<Common_ResultCode>.Instance.show_message(eRESULT.GS_ALLYBATTLE_START_FAIL_AT_ATTACKER_NUM_WAR, 0, 0, 0);
            return;
        }

        // Select_Sol_Dlg is given the gather info, then the capable general list, then InitData,
        // in that order.
        Select_Sol_Dlg selectSol = MonoBehaviour_Singleton<UIMgr>.Instance.Open<Select_Sol_Dlg>(G_ID.SELECT_SOL_DLG, string.Empty);
        if (selectSol != null)
        {
            selectSol.SetAllyBattleGatherJoin(alybattleInfo);
            selectSol.SetMissionCapableGeneralList();
            selectSol.InitData();
        }
    }

    //	일반 지원
    void OnClickMilitarySupport(UITextButton obj)
    {
        GS_BATTLE_SUPPORT_REQ packet = new GS_BATTLE_SUPPORT_REQ();
        // targetID is sent as is here. Unlike SetSupport, there is no positive check.
        packet.targetCID = targetID;
        PROTOCOL.SendPacket.GetInstance().SendObject(ID.ePACKET_ID.GS_BATTLE_SUPPORT_REQ, packet);
    }
	//	건물 지원
	void OnClickGuildBuildingSupport(UITextButton obj)
	{
		GS_GUILDBUILDING_SUPPORT_INFO_REQ packet = new GS_GUILDBUILDING_SUPPORT_INFO_REQ();
		packet.i64TargetID = targetID;
		PROTOCOL.SendPacket.GetInstance().SendObject(ID.ePACKET_ID.GS_GUILDBUILDING_SUPPORT_INFO_REQ, packet);
	}

	// 	옥좌 지원	
	void OnClickEnthroneSupport(UITextButton obj)
	{
		// Sends the enthrone check with the unit id and building kind set by the caller, and
		// closes the dialog without waiting for a reply.
		GS_ENTHRONE_BATTLE_SUPPORT_CHECK_REQ packet = new GS_ENTHRONE_BATTLE_SUPPORT_CHECK_REQ();
			packet.EnthroneID = m_EnthroneUnitID;
			packet.BuildingKind = m_EnthroneBuildingKind;
			PROTOCOL.SendPacket.GetInstance().SendObject(ID.ePACKET_ID.GS_ENTHRONE_BATTLE_SUPPORT_CHECK_REQ, packet);
		
		Close();
	}


}
