/*
 * Shows the details of one world-map monster and routes the player's choice to attack it or look
 * for another target. SetMonster is the entry point: it looks the monster up by the unit's unique
 * and stores the unit in m_monster_info. It then rebuilds the soldier list and battle-point total
 * through SetMonSoldierList, and fills the title, level gate, distance, name, image, coordinates
 * and up to six drop slots. The click handlers read m_monster_info and m_MonsterBattlePoint back,
 * so SetMonster must run before Attack, Next Target or the confirm-box callbacks can act on the
 * right unit.
 */
using Protocol;
using UnityEngine;

public class World_Monster_Info_Dlg : Form
{
    /// <summary>
    /// Sets the size of every per-slot array below; SetMonster shows at most this many drop items.
    /// </summary>
    public const int SHOW_DROP_ITEM_COUNT = 6;
    private UITextButton m_BT_Attack;
    private UILabel m_La_MonInfo;
    private UITexture m_DT_Monster;
    private UITexture m_DT_RaidMonster;
    /// <summary>
    /// The per-slot arrays are indexed 0 to 5, and OnInitComponent binds index i to controls whose
    /// names end in i + 1.
    /// </summary>
    private UITexture[] m_DT_DropItem = new UITexture[6];
    private UISprite[] m_DT_ItemOpBG = new UISprite[6];
    private UILabel[] m_La_ItemOp = new UILabel[6];
    private UITextButton[] m_BT_SelectItem = new UITextButton[6];
    private UILabel[] m_Label_ItemNum = new UILabel[6];
    private UILabel m_La_Impossible;
    private BindScrollView m_NLB_MonList;
    private UISprite[] m_DT_DropItemSlot = new UISprite[6];
    private UITextButton m_BT_NextTarget;
    private UILabel m_Label_Location;
    private UILabel m_Label_Time;
    private UILabel m_La_Start;
    private UITextButton m_BT_Help;
    private UILabel m_Label_BP;
    private UILabel m_Label_Title;
    private UISprite[] m_DT_Piece = new UISprite[6];
    /// <summary>
    /// Holds the id returned by tk2dManager when SetMonster shows an animated image; OnClose
    /// disables it when it is zero or more.
    /// </summary>
    private long tk2dID;

    /// <summary>
    /// Holds the unit last accepted by SetMonster; it starts as a fresh instance, so handlers that
    /// read it before SetMonster find default values rather than null.
    /// </summary>
    private Protocol.Plugin.Define.WORLDMAP_UNIT_INFO m_monster_info = new Protocol.Plugin.Define.WORLDMAP_UNIT_INFO();
    /// <summary>
    /// Holds the total computed by SetMonSoldierList; it is shown in Label_BP and handed to the
    /// soldier-selection dialog.
    /// </summary>
    private double m_MonsterBattlePoint;

    public World_Monster_Info_Dlg()
    {
    }

    /// <summary>
    /// Binds every control by its name in dataBindContext and wires the click handlers; no monster
    /// data exists yet at this point.
    /// </summary>
    public override void OnInitComponent()
    {
        UITextButton ui = dataBindContext.Get<UITextButton>("Button_Close");
        ui.Click = (UITextButton obj) => Close();

        m_BT_Attack = dataBindContext.Get<UITextButton>("BT_Attack");
        m_BT_Attack.Click = Click_Attack;

        m_La_MonInfo = dataBindContext.Get<UILabel>("La_MonInfo");

        m_DT_Monster = dataBindContext.Get<UITexture>("DT_Monster");

        m_DT_RaidMonster = dataBindContext.Get<UITexture>("DT_RaidMonster");

        // The names are 1-based: for i = 0 the loop binds "DT_DropItem1", "DT_ItemOpBG1" and so on
        // up to the sixth slot.
        for (int i = 0; i < SHOW_DROP_ITEM_COUNT; ++i)
        {
            string strName = string.Format("DT_DropItem{0}", i + 1);
            m_DT_DropItem[i] = dataBindContext.Get<UITexture>(strName);

            strName = string.Format("DT_ItemOpBG{0}", i + 1);
            m_DT_ItemOpBG[i] = dataBindContext.Get<UISprite>(strName);

            strName = string.Format("La_ItemOp{0}", i + 1);
            m_La_ItemOp[i] = dataBindContext.Get<UILabel>(strName);

            strName = string.Format("BT_SelectItem{0}", i + 1);
            m_BT_SelectItem[i] = dataBindContext.Get<UITextButton>(strName);

            strName = string.Format("Label_ItemNum{0}", i + 1);
            m_Label_ItemNum[i] = dataBindContext.Get<UILabel>(strName);

            strName = string.Format("DT_DropItemSlot{0}", i + 1);
            m_DT_DropItemSlot[i] = dataBindContext.Get<UISprite>(strName);

            strName = string.Format("DT_Piece{0}", i + 1);
            m_DT_Piece[i] = dataBindContext.Get<UISprite>(strName);
        }

        m_La_Impossible = dataBindContext.Get<UILabel>("La_Impossible");
        // The label starts empty; SetMonster writes text into it only when the monster is above
        // the player's level limit.
        m_La_Impossible.mLocaleGroupKey = string.Empty;
        m_La_Impossible.text = string.Empty;

        m_NLB_MonList = dataBindContext.Get<BindScrollView>("NLB_MonList");
        // The list starts at the form container's depth on the GUI layer; OnShow re-syncs the
        // depth later.
        m_NLB_MonList.Init(container.depth, (int)UnityDefine.TsLayer.GUI);
        // SetScrollItem fills each row with the MONSTER_SOLDIER_DETAIL that SetMonSoldierList
        // adds.
        m_NLB_MonList.OnChange += SetScrollItem;

        m_BT_NextTarget = dataBindContext.Get<UITextButton>("BT_NextTarget");
        m_BT_NextTarget.Click = Click_BT_NextTarget;

        m_Label_Location = dataBindContext.Get<UILabel>("Label_Location");

        m_Label_Time = dataBindContext.Get<UILabel>("Label_Time");

        m_La_Start = dataBindContext.Get<UILabel>("La_Start");

        m_BT_Help = dataBindContext.Get<UITextButton>("Button_Help");
        m_BT_Help.Init_BgSprite("Win_B_Close02");
        m_BT_Help.width = 80;
        m_BT_Help.height = 80;
        // This button gets a close-style sprite at 80 by 80, and its click closes the container in
        // the same way as Button_Close.
        m_BT_Help.Click = obj =>
                          {
                              container.Close();
                          };

        m_Label_BP = dataBindContext.Get<UILabel>("Label_BP");

        m_Label_Title = dataBindContext.Get<UILabel>("Label_Title");
    }

    public override void OnInitData()
    {
    }

    public override void OnShow()
    {
        // The container's depth can differ from the one used in OnInitComponent, so the list
        // follows it each time the form is shown.
        m_NLB_MonList.depth = container.depth;
    }

    public override void OnHide()
    {
    }

    public override void OnEnter()
    {
    }

    public override void OnClose()
    {
        // Releases the animated monster created in SetMonster's tk2d branch.
        if (tk2dID >= 0)
        {
            NrTSingleton<tk2dManager>.Instance.DisableTk2dObj(tk2dID, false);
        }
    }

    public override void OnRefresh()
    {
    }

    /// <summary>
    /// Lists the control names of one NLB_MonList row; SetScrollItem looks controls up by these
    /// same strings.
    /// </summary>
    private enum NLB_MonList_Column
    {
        DT_MailBG = 0,
        DT_SolIcon,
        La_SolName,
        La_SolNum,
        DT_Tier,
        La_Tier
    }

    /// <summary>
    /// _data is cast directly, so any object that is not a MONSTER_SOLDIER_DETAIL throws here. The
    /// icon, name and tier come from the soldier kind, and the count column shows Solnum_Max.
    /// </summary>
    private void SetScrollItem(LoopBaseItem _item, object _data)
    {
        MONSTER_SOLDIER_DETAIL mon_info = (MONSTER_SOLDIER_DETAIL)_data;

        _item.dataContext.Get<UITexture>("DT_SolIcon").mainTexture = Base_Soldier_Manager.Get_Instance().Get_Sol_ImagePath_128_Texture(mon_info.SolKInd);
        _item.dataContext.Get<UILabel>("La_SolName").text = Base_Soldier_Manager.Get_Instance().Get_SolName(mon_info.SolKInd);
        _item.dataContext.Get<UILabel>("La_Tier").text = Base_Soldier_Manager.Get_Instance().Get_Tier(mon_info.SolKInd).ToString();
        _item.dataContext.Get<UILabel>("La_SolNum").text = mon_info.Solnum_Max.ToString();
    }

    /// <summary>
    /// If the world-monster table has no row for _info.unique, the method returns before storing
    /// _info, and the dialog keeps whatever the previous call set.
    /// </summary>
    public void SetMonster(Protocol.Plugin.Define.WORLDMAP_UNIT_INFO _info)
    {
        WORLD_MONSTER monster = NrTSingleton<NrTableWorldMonster_Manager>.Instance.GetData(_info.unique);
        if (monster == null)
            return;

        m_monster_info = _info;

        // Must follow the assignment above, because SetMonSoldierList looks the monster up again
        // through m_monster_info.
        SetMonSoldierList();

        // 攻城戦
        if (monster.IsGuildAttack == 1)
        {
            // Guild-attack monsters hide Next Target, so only the other handlers can act on them.
            m_BT_NextTarget.gameObject.SetActive(false);
            m_Label_Title.text = NrTSingleton<TableText>.Instance.GetTextByInterface("1964");
        }
        else
        {
            m_Label_Title.text = NrTSingleton<TableText>.Instance.GetTextByInterface("247");
        }

        // 공격가능 추벌 LV 제한 체크
        long wLimitLV = 1;
        // The limit is the player's level plus one; for example, a level 20 player can attack
        // monsters up to level 21.
        wLimitLV += NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.GetCharDetail((int)ePTYPE_USER_PRESENT_POS.UPP_POS_LV);

        // 거리 표시
        if (_info.mon_info.level <= wLimitLV || 0 == monster.IsLevelLimit)
        {
            // A monster passes when its level is within the limit or when its IsLevelLimit is 0,
            // which skips the check entirely.
            SetShowLayer(2, true);
            SetShowLayer(3, true);
            m_La_Impossible.gameObject.SetActive(false);

            // 거리체크
            Protocol.Plugin.Define.TERRITORY_INFO stUTinfo = UserTerritroyManager.Get_UserTerritoryInfo();
            // Without territory info no distance is computed, and m_Label_Time keeps its earlier
            // text.
            if (stUTinfo != null)
            {
                float _dis = NrTSingleton<WorldCellManager>.Instance.CalcDistance(stUTinfo.i32PosX, stUTinfo.i32PosY, m_monster_info.pos.m_iPosX,
                    m_monster_info.pos.m_iPosY);
                string temp = string.Empty;
                // The "count" parameter is formatted with one decimal, so a distance of 12.345 is
                // shown as "12.3".
                NrTSingleton<CTextParser>.Instance.ReplaceParam(ref temp, NrTSingleton<TableText>.Instance.GetTextByInterface("1268"), "count",
                    string.Format("{0:f1}", _dis));
                m_Label_Time.text = temp;
            }
            
        }
        else
        {
            // Failing the level check hides layer 2 and shows the limit text instead, with
            // wLimitLV filled into its "Level" parameter.
            SetShowLayer(1, true);
            SetShowLayer(2, false);
            SetShowLayer(3, true);

            string limit_lv = string.Empty;
            NrTSingleton<CTextParser>.Instance.ReplaceParam(ref limit_lv, NrTSingleton<TableText>.Instance.GetTextByInterface("413"), "Level", wLimitLV);

            m_La_Impossible.gameObject.SetActive(true);
            m_La_Impossible.text = limit_lv;
        }

        // 출발 or 공격
        if (0 == monster.IsGuildAttack)
        {
            m_La_Start.text = NrTSingleton<TableText>.Instance.GetTextByInterface("248");
        }
        else
        {
            m_La_Start.text = NrTSingleton<TableText>.Instance.GetTextByInterface("730");
        }

        // 이름
        CHARKIND_INFO charKindInfo = NrTSingleton<NrCharKindInfoManager>.Instance.GetCHARKIND_INFO(monster.MonsterKind);
        // Returning here leaves the name, image, location and drop slots as an earlier call set
        // them, although the title and level parts above are already updated.
        if (charKindInfo == null)
            return;

        string str = string.Empty;
        NrTSingleton<CTextParser>.Instance.ReplaceParam(ref str, NrTSingleton<TableText>.Instance.GetTextByInterface("265"), "MonLV", (long)m_monster_info.mon_info.level,
            "MonName", charKindInfo.GetName());

        m_La_MonInfo.text = str;

        // 이미지 처리
        if (string.IsNullOrEmpty(monster.imagepath_TK2D) || monster.imagepath_TK2D.Equals("0"))
        {
            // A missing path or the text "0" selects a static texture loaded from an asset bundle
            // instead of a tk2d animation.
            m_DT_RaidMonster.gameObject.SetActive(true);

            string _path = NrTSingleton<NrTableWorldMonster_Manager>.Instance.GetBundlePath(monster.MonsterUnique,
                NrTSingleton<SeasonManager>.Instance.GetSeason());
            // The full path is the seasonal bundle path, then the platform postfix, then the
            // bundle asset extension.
            _path += TsPlatform.GetPlatformPostfix() + TsBundle.Option.extAsset;

            BundleLoadManager.Load(m_DT_RaidMonster, _path, this);
        }
        else
        {
            // The tk2d branch hides the static texture and attaches an animated object under
            // DT_Monster instead.
            m_DT_RaidMonster.gameObject.SetActive(false);

            tk2dManager.eTK2D_TYPE type = NrTSingleton<tk2dManager>.Instance.GetTypeName(monster.imagepath_TK2D);
            // An unrecognised type name creates no object and leaves tk2dID unchanged.
            if (type != tk2dManager.eTK2D_TYPE.INVALID)
            {
                // The animated object is offset by (43, -43) from DT_Monster's transform, on the
                // middle effect layer.
                Vector3 posAdjust = new Vector3(43f, -43f);
                tk2dID = NrTSingleton<tk2dManager>.Instance.GetTk2dObjectID(formId, base.container.createId, new tk2dManager.Tk2dOption(type,
                    m_DT_Monster.gameObject.transform, posAdjust, (int)UnityDefine.TsLayer.EFFECT_MIDDLE));
                NrTSingleton<tk2dManager>.Instance.SetState(tk2dID, tk2dManager.Tk2dObject.eState.idle);
            }
        }

        // 지역 좌표 .
        string strPos = string.Empty;
        NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strPos, NrTSingleton<TableText>.Instance.GetTextByInterface("1149"), "x",
            (long)m_monster_info.pos.m_iPosX, "y", (long)m_monster_info.pos.m_iPosY);

        m_Label_Location.text = strPos;

        // 획득 아이템.
        List_Group_Drop_Item group_drop = NrTSingleton<NrTableGroupDropItems_Manager>.Instance.GetData(monster.group_drop);
        // With no drop group, every slot is hidden.
        if (group_drop == null || group_drop.Count() <= 0)
        {
            for (int i = 0; i < World_Monster_Info_Dlg.SHOW_DROP_ITEM_COUNT; ++i)
            {
                SetVisible_ItemSlot(i, false);
            }
            return;
        }

        // showCount counts only the items that are shown, so visible items pack to the front. For
        // example, entries with IsShow 1, 0, 1 fill slots 0 and 1.
        int count = group_drop.Count();
        int showCount = 0;
        for (int i = 0; i < count; ++i)
        {
            GROUP_DROP_ITEMS item = group_drop.Get(i);
            if (item == null)
                continue;

            if (item.IsShow <= 0)
                continue;

            // SHOW
            SetVisible_ItemSlot(showCount, true);

            // The slot was just made fully visible, including the open-condition background and
            // label and the piece marker, so the branches below must hide whichever parts don't
            // apply. The item stored on the button is what Click_SelectItem reads back.
            m_BT_SelectItem[showCount].data = item;
            m_BT_SelectItem[showCount].Click = Click_SelectItem;

            int function = Item_Total_Manager.Get_Instance().Get_Function(item.ItemUnique);
            // Recruit-supply items use a separate texture source from other items.
            if (function == (int)Plugin_Item.E_SUPPLY_FUNCTION.SUPPLY_RECRUIT)
            {
                m_DT_DropItem[showCount].mainTexture = Item_Total_Manager.Get_Instance().Get_ItemRecruit_Texture(item.ItemUnique);
            }
            else
            {
                m_DT_DropItem[showCount].mainTexture = Item_Total_Manager.Get_Instance().Get_Item_Texture2D(item.ItemUnique);
            }

            // 조각 아이템
            if (Plugin_Item.Is_PieceItem(item.ItemUnique))
            {
                m_DT_Piece[showCount].gameObject.SetActive(true);
                m_DT_Piece[showCount].spriteName = "I_ItemPiece";
            }
            else
            {
                m_DT_Piece[showCount].gameObject.SetActive(false);
            }

            // 아이템 갯수.
            string strCount = string.Empty;
            // The count label fills the "min" and "max" parameters, for example showing a range of
            // 1 to 3 for an item that drops one to three.
            NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strCount, NrTSingleton<TableText>.Instance.GetTextByInterface("1141"), "min",
                (long)item.ItemNum_Min, "max", (long)item.ItemNum_Max);

            m_Label_ItemNum[showCount].text = strCount;

            // 아이템 개방 여부.
            if (Plugin_Item.Get_Item_Area(item.ItemUnique) == Plugin_Item.E_ITEM_AREA.RANGE_END)
            {
                // Open text appears only for items in the RANGE_END area whose language index
                // parses to more than 0; int.Parse throws if that index string is not numeric.
                if (int.Parse(Item_Total_Manager.Get_Instance().GetItemContantLangIdx(item.ItemUnique)) > 0)
                {
                    string strOpen = NrTSingleton<TableText>.Instance.GetText(Item_Total_Manager.Get_Instance().GetItemContantLangType(item.ItemUnique),
                        Item_Total_Manager.Get_Instance().GetItemContantLangIdx(item.ItemUnique));

                    // Puts the colour code from CTextParser in front of the looked-up text.
                    strOpen = string.Format("{0}{1}", NrTSingleton<CTextParser>.Instance.GetTextColor("1107"), strOpen);

                    m_La_ItemOp[showCount].text = strOpen;
                }
                else
                {
                    m_DT_ItemOpBG[showCount].gameObject.SetActive(false);
                    m_La_ItemOp[showCount].gameObject.SetActive(false);
                }
            }
            else
            {
                m_DT_ItemOpBG[showCount].gameObject.SetActive(false);
                m_La_ItemOp[showCount].gameObject.SetActive(false);
            }

            // Stops once six items are shown, even if more visible entries remain in the group.
            if (++showCount >= World_Monster_Info_Dlg.SHOW_DROP_ITEM_COUNT)
                break;
        }

        // Hides the unused trailing slots; with four items shown, slots 4 and 5 are hidden so that
        // nothing from an earlier monster stays visible.
        if (showCount < World_Monster_Info_Dlg.SHOW_DROP_ITEM_COUNT)
        {
            for (int i = showCount; i < World_Monster_Info_Dlg.SHOW_DROP_ITEM_COUNT; ++i)
            {
                SetVisible_ItemSlot(i, false);
            }
        }
    }

    /// <summary>
    /// Indexes outside 0 to 5 are ignored; otherwise all seven controls of that slot are switched
    /// together.
    /// </summary>
    private void SetVisible_ItemSlot(int index, bool _visibla)
    {
        if (index < 0 || index >= World_Monster_Info_Dlg.SHOW_DROP_ITEM_COUNT)
            return;

        m_DT_DropItem[index].gameObject.SetActive(_visibla);
        m_DT_ItemOpBG[index].gameObject.SetActive(_visibla);
        m_La_ItemOp[index].gameObject.SetActive(_visibla);
        m_BT_SelectItem[index].gameObject.SetActive(_visibla);
        m_Label_ItemNum[index].gameObject.SetActive(_visibla);
        m_DT_DropItemSlot[index].gameObject.SetActive(_visibla);
        m_DT_Piece[index].gameObject.SetActive(_visibla);
    }

    public void SetMonSoldierList()
    {
        // The list and the total reset first, so a failed lookup below leaves an empty list,
        // although Label_BP keeps its old text.
        m_NLB_MonList.Clear();
        m_MonsterBattlePoint = 0;

        WORLD_MONSTER monster = NrTSingleton<NrTableWorldMonster_Manager>.Instance.GetData(m_monster_info.unique);
        if (monster == null)
            return;

        // Scans the whole soldier-detail table and keeps only the rows whose GroupIDX equals the
        // monster's group_mon.
        MONSTER_SOLDIER_DETAIL[] monSoldier = NrTSingleton<NrTableMonsterSoldierDetail_Manager>.Instance.GetDataList();
        if (monSoldier.Length <= 0)
            return;

        for (int i = 0; i < monSoldier.Length; ++i)
        {
            MONSTER_SOLDIER_DETAIL MonsterSoldier = monSoldier[i];
            if (MonsterSoldier == null || MonsterSoldier.GroupIDX != monster.group_mon)
                continue;

            m_NLB_MonList.AddItem(MonsterSoldier);

            // Each kept row adds its maximum count times the per-kind battle point; for example, 5
            // soldiers of a kind worth 1000 add 5000.
            m_MonsterBattlePoint += MonsterSoldier.Solnum_Max * Base_Soldier_Manager.Get_Instance().Get_BattlePoint(MonsterSoldier.SolKInd);
        }

        // The sum is scaled by the ADD_BP constant over 10000, so a constant of 10000 leaves it
        // unchanged and 12000 turns 5000 into 6000.
        m_MonsterBattlePoint = m_MonsterBattlePoint * COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.ADD_BP)
                               / 10000d;

        // The "#,###" format prints 6000 as "6,000", and a total of 0 prints as an empty string.
        m_Label_BP.text = string.Format("{0:#,###}", m_MonsterBattlePoint);

        // Lays the rows out again after all of them have been added.
        m_NLB_MonList.Repostiion();
    }

    public void Click_Attack(UITextButton _obj)
    {
        WORLD_MONSTER monster = NrTSingleton<NrTableWorldMonster_Manager>.Instance.GetData(m_monster_info.unique);
        if (monster == null)
            return;

        // The war cap is the MAX_EXPIRATION_COUNT constant plus the sum of the player's matching
        // buffs; for example, a constant of 5 and buffs of 2 allow 7 wars.
        int maxWarCount = COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.MAX_EXPIRATION_COUNT) +
                          (int)NrTSingleton<CharBuffManager>.Instance.GetBuffValueSum(0, (int)eUSER_ADD_BUFF_TYPE.UABT_MAX_EXPIRATION_COUNT);
        // Reaching the cap shows a result message and stops before any target dialog opens.
        if (NrTSingleton<WarManager>.Instance.GetWarCount() >= maxWarCount)
        {
            NrTSingleton<Common_ResultCode>.Instance.show_message((eRESULT)9336, 0, 0, 0);
            return;
        }

        // When this monster is not yet hunted, a confirm box is shown: OK goes on as below,
        // Cancel searches for another target. During the tutorial nothing is shown and
        // the click does nothing.
        if (!NrTSingleton<OthersWarManager>.Instance.Is_Monster_Hunt(m_monster_info.unit_id))
        {
            string title = NrTSingleton<TableText>.Instance.GetTextByMessageBox("40");
            string text = NrTSingleton<TableText>.Instance.GetTextByMessageBox("46");
            string okStr = NrTSingleton<TableText>.Instance.GetTextByMessageBox("48");
            string cancelStr = NrTSingleton<TableText>.Instance.GetTextByMessageBox("49");

            if (!TUTORIAL_MODE.onTutorial)
                MsgBox_Dlg.SetMsgBlackBg_OkCancel(title, text, okStr, OnOKClick, null, cancelStr, OnCancelClick, null);
            return;
        }

        if (monster.IsGuildAttack == 1)
        {
            // Guild attacks need a guild id above 0; without one, only a notice is shown.
            if (NrTSingleton<NewGuildManager>.Instance.GetGuildID() <= 0)
            {
                string title = NrTSingleton<TableText>.Instance.GetTextByNotify("4");
                DLG_Notify_Message_mobile.SetNotifyMsg(eCOMMON_NOTIFY_MESSAGE_TYPE.eONLY_TEXT_MESSAGE, title, true, false);
                return;
            }

            NewGuild_Battle_Call_DLG member_dlg =
                MonoBehaviour_Singleton<UIMgr>.Instance.Open<NewGuild_Battle_Call_DLG>(G_ID.NEWGUILD_BATTLE_CALL_DLG, string.Empty);
            if (member_dlg != null)
            {
                member_dlg.SetTarget(m_monster_info);
            }
        }
        else
        {
            // The soldier-selection dialog receives the unit and the battle point from
            // SetMonSoldierList, then builds its list in this order.
            Select_Sol_Dlg select_Sol_Dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<Select_Sol_Dlg>(G_ID.SELECT_SOL_DLG, string.Empty);
            if (select_Sol_Dlg != null)
            {
                select_Sol_Dlg.SetWorldMapUnit(m_monster_info, m_MonsterBattlePoint);
                select_Sol_Dlg.SetMissionCapableGeneralList();
                select_Sol_Dlg.InitData();
            }
        }

        // 튜토리얼 처리
        NrTSingleton<EventConditionHandler>.Instance.FormButtonClick.OnTrigger(G_ID.WORLD_MONSTER_INFO_DLG, "BT_Attack", null);
    }

    /// <summary>
    /// The tooltip opens as a sub-form of this container, showing the item stored on the clicked
    /// button by SetMonster.
    /// </summary>
    public void Click_SelectItem(UITextButton _obj)
    {
        GROUP_DROP_ITEMS item = _obj.data as GROUP_DROP_ITEMS;
        if (item == null)
            return;

        Inventory_Tooltip_Dlg invenTooltip = container.Open_SubForm<Inventory_Tooltip_Dlg>(G_ID.INVENTORY_TOOLTIP_DLG, string.Empty);
        if (invenTooltip != null)
        {
            invenTooltip.SetItemInfo(item.ItemUnique);
        }
    }

    public void Click_BT_NextTarget(UITextButton _obj)
    {
        // nextLevel is the player's level plus one, the same limit SetMonster uses.
        int nextLevel = (int)NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.GetCharDetail((int)ePTYPE_USER_PRESENT_POS.UPP_POS_LV) + 1;

        // For a monster within the limit, the request asks for normal, non-guild monsters one
        // level below it, clamped to at least 1. For example, level 8 asks for 7, and level 1 asks
        // for 1.
        if (m_monster_info.mon_info.level <= nextLevel)
        {
            PROTOCOL.GAME.GS_WORLDMAP_FIND_NEAR_MON_REQ req = new PROTOCOL.GAME.GS_WORLDMAP_FIND_NEAR_MON_REQ();
            req.ui8Group = (byte)PACKET_DEFINE.eFIND_NEAR_MOB_GROUP.NORMAL;
            req.ui8GuildAtt_Mob = (byte)PACKET_DEFINE.eFIND_NEAR_MOB_GUILDATT.NONE;

            req.find_mon_lv = m_monster_info.mon_info.level - 1;
            if (req.find_mon_lv <= 0)
                req.find_mon_lv = 1;

            Protocol.Plugin.Define.TERRITORY_INFO stUTinfo = UserTerritroyManager.Get_UserTerritoryInfo();
            // Without territory info, x and y keep the request's default values.
            if (stUTinfo != null)
            {
                req.x = stUTinfo.i32PosX;
                req.y = stUTinfo.i32PosY;
            }
            PROTOCOL.SendPacket.GetInstance().SendObject(51078, req);
        }
        else
        {
            // For a monster above the limit, the request asks for nextLevel itself and leaves the
            // group fields at their defaults.
            PROTOCOL.GAME.GS_WORLDMAP_FIND_NEAR_MON_REQ req = new PROTOCOL.GAME.GS_WORLDMAP_FIND_NEAR_MON_REQ();
            req.find_mon_lv = nextLevel;

            Protocol.Plugin.Define.TERRITORY_INFO stUTinfo = UserTerritroyManager.Get_UserTerritoryInfo();
            if (stUTinfo != null)
            {
                req.x = stUTinfo.i32PosX;
                req.y = stUTinfo.i32PosY;
            }

            PROTOCOL.SendPacket.GetInstance().SendObject(51078, req);
        }

        // The loading spinner is shown in both branches right after the request is sent.
        LoadingSpin_Dlg.Show_LoadingSpin(true);
    }

    /// <summary>
    /// Runs on Cancel in the confirm box from Click_Attack. It searches like Click_BT_NextTarget,
    /// but it keeps the monster's own level rather than one below, and it leaves the group fields
    /// at their defaults.
    /// </summary>
    public void OnCancelClick(object obj)
    {
        int nextLevel = (int)NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.GetCharDetail((int)ePTYPE_USER_PRESENT_POS.UPP_POS_LV) + 1;

        if (m_monster_info.mon_info.level <= nextLevel)
        {
            PROTOCOL.GAME.GS_WORLDMAP_FIND_NEAR_MON_REQ req = new PROTOCOL.GAME.GS_WORLDMAP_FIND_NEAR_MON_REQ();
            // A monster at level 5 asks for level 5; a level of 0 or less becomes 1.
            req.find_mon_lv = m_monster_info.mon_info.level;
            if (req.find_mon_lv <= 0)
                req.find_mon_lv = 1;

            Protocol.Plugin.Define.TERRITORY_INFO stUTinfo = UserTerritroyManager.Get_UserTerritoryInfo();
            if (stUTinfo != null)
            {
                req.x = stUTinfo.i32PosX;
                req.y = stUTinfo.i32PosY;
            }
            PROTOCOL.SendPacket.GetInstance().SendObject(51078, req);
        }
        else
        {
            PROTOCOL.GAME.GS_WORLDMAP_FIND_NEAR_MON_REQ req = new PROTOCOL.GAME.GS_WORLDMAP_FIND_NEAR_MON_REQ();
            req.find_mon_lv = nextLevel;

            Protocol.Plugin.Define.TERRITORY_INFO stUTinfo = UserTerritroyManager.Get_UserTerritoryInfo();
            if (stUTinfo != null)
            {
                req.x = stUTinfo.i32PosX;
                req.y = stUTinfo.i32PosY;
            }

            PROTOCOL.SendPacket.GetInstance().SendObject(51078, req);
        }

        LoadingSpin_Dlg.Show_LoadingSpin(true);
    }

    public void OnOKClick(object obj)
    {
        // Mirrors the guild and non-guild branches of Click_Attack, reached after confirming the
        // hunt prompt.
        WORLD_MONSTER monster = NrTSingleton<NrTableWorldMonster_Manager>.Instance.GetData(m_monster_info.unique);
        // A failed table lookup falls through to the soldier-selection branch rather than
        // returning.
        if (monster != null && monster.IsGuildAttack == 1)
        {
            if (NrTSingleton<NewGuildManager>.Instance.GetGuildID() <= 0)
            {
                string title = NrTSingleton<TableText>.Instance.GetTextByNotify("4");
                DLG_Notify_Message_mobile.SetNotifyMsg(eCOMMON_NOTIFY_MESSAGE_TYPE.eONLY_TEXT_MESSAGE, title, true, false);
                return;
            }

            NewGuild_Battle_Call_DLG member_dlg =
                MonoBehaviour_Singleton<UIMgr>.Instance.Open<NewGuild_Battle_Call_DLG>(G_ID.NEWGUILD_BATTLE_CALL_DLG, string.Empty);
            if (member_dlg != null)
            {
                member_dlg.SetTarget(m_monster_info);
            }
        }
        else
        {
            Select_Sol_Dlg select_Sol_Dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<Select_Sol_Dlg>(G_ID.SELECT_SOL_DLG, string.Empty);
            if (select_Sol_Dlg != null)
            {
                select_Sol_Dlg.SetWorldMapUnit(m_monster_info, m_MonsterBattlePoint);
                select_Sol_Dlg.SetMissionCapableGeneralList();
                select_Sol_Dlg.InitData();
            }
        }

        // 튜토리얼 처리
        NrTSingleton<EventConditionHandler>.Instance.FormButtonClick.OnTrigger(G_ID.WORLD_MONSTER_INFO_DLG, "BT_Attack", null);
    }

    /// <summary>
    /// The guide dialog opens before the monster lookup, so a missing monster leaves it open
    /// without a guide type chosen.
    /// </summary>
    private void OnClickHelp(UITextButton obj)
    {
        DLG_World_Guide dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<DLG_World_Guide>(G_ID.DLG_World_Guide, string.Empty);
        if (dlg == null)
            return;

        WORLD_MONSTER monster = NrTSingleton<NrTableWorldMonster_Manager>.Instance.GetData(m_monster_info.unique);
        if (monster == null)
            return;

        // A value of 0 selects the single-player monster guide; any other value selects the union
        // guide.
        if (monster.IsGuildAttack == 0)
            dlg.ShowGuide(DLG_World_Guide.eGUIDE_TYPE.MONSTER);
        else
            dlg.ShowGuide(DLG_World_Guide.eGUIDE_TYPE.MONSTER_UNION);
    }

    /// <summary>
    /// Runs as a bundle-download callback and does nothing once the container is destroyed, so it
    /// never writes to torn-down controls.
    /// </summary>
    private void _OnImageProcess(TsBundle.IDownloadedItem wItem, object obj)
    {
        if (container.isDestory)
        {
            return;
        }
        Texture2D _temp_image = null;

        if (wItem.mainAsset == null)
        {
            // A null asset only logs a warning; the target texture keeps its previous image.
            TsLog.LogWarning("wItem.mainAsset is null -> Path = {0}", wItem.assetPath);
        }
        else
        {
            _temp_image = wItem.mainAsset as Texture2D;

            // obj must be the UITexture passed to the load; a different type makes this cast
            // throw.
            var temp = (UITexture)obj;
            if (temp != null) temp.mainTexture = _temp_image;

            // Marks the downloaded item for immediate unloading once its texture has been
            // assigned.
            wItem.unloadImmediate = true;
        }
    }
}
