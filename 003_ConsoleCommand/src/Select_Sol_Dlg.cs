/*
 * Lets the player choose a general and how many of each waiting soldier kind to send against a
 * world-map target, shows the resulting troop count, battle point, travel time, carried load and
 * action point cost, and on confirm builds a BATTLE_INFO and sends the matching request or opens a
 * warehouse dialog. A caller first picks a mode with one of the Set* mode methods, which fill
 * m_open_mode and m_unit_info or m_gather_info, and then calls SetInfo or
 * SetMissionCapableGeneralList, both of which reach Set_Select_General. Set_Select_General
 * computes the troop capacity, and SetSolList rebuilds one Sol_Slider per soldier kind and binds
 * one grid row per kind through SetScrollItem. Row controls (plus, minus, text field, slider)
 * change Sol_Slider.cur_sol_num and call total_sol_num_update, which recomputes totals, travel
 * time and load. OnClickSelect reads the same sliders and recomputes the capacity itself before
 * anything is sent.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityForms;
using Protocol.Plugin.Define;

public class Select_Sol_Dlg : Form
{
    /// <summary>
    /// Size of each of the INT, STR and CMD label arrays. OnInitComponent binds them as ...01 and
    /// ...02, and set_general_stats writes only index 1.
    /// </summary>
    private const int LABEL_MAX = 2;

    private UITexture m_DT_PubBG;
    private UITextButton m_BT_select;
    private UILabel m_Label_GoAttack;
    private UILabel m_Label_ActionPower;
    private UITexture m_DT_GImage;
    private UILabel m_La_GName;
    private UILabel m_La_GeneralLv;
    private UILabel m_La_BPoint;
    private UILabel m_La_Gsubname;
    private UILabel m_La_Notice;
    private UISprite DT_Grade5;
    private UISprite DT_Grade6;
    private UISprite DT_Icon_Awakening;
    private UILabel m_La_resourcetext;
    private UIPanel m_NLB_Sol;
    private UILabel m_La_SolNum;
    private UISprite m_DT_ResourceIcon;
    private UILabel m_La_ResNum;
    private UILabel m_La_WaitSolNUM;
    private UILabel m_La_NoSol;
    private UILabel m_La_arrivaltime;
    private UILabel m_La_SolText;
    private UILabel m_La_EmptyGen;
    private UITextButton m_BT_GenSelect;
    private UITextButton m_BT_Auto;
    private UILabel m_La_Time;
    private UILabel m_La_MonBattleGuess;
    private UITextButton BT_Timeinfo;
    private UILabel m_La_TransResNum;
    /// <summary>
    /// Generals offered to the player. total_loadage_update returns at once while this is empty, so
    /// SetInfo or SetMissionCapableGeneralList must assign it before any load is shown.
    /// </summary>
    private NrGeneral[] m_GeneralList;
    /// <summary>
    /// Decides capacity caps, action point cost, war_type, the request sent and the sub-general
    /// sort; written only by the Set* mode methods.
    /// </summary>
    private eOpenMode m_open_mode;
    /// <summary>
    /// Time chosen by the caller: sent as gather_minute for ALLYBATTLE_GATHER, and as param1 and in
    /// the hour label for EVACUATE.
    /// </summary>
    private int m_userset_time;
    /// <summary>
    /// General currently shown; it feeds the move speed buff calculation and is sent as
    /// BATTLE_INFO.gid.
    /// </summary>
    private long m_Select_gid;
    /// <summary>
    /// Troop capacity of the selected general after buffs and mode caps, set by Set_Select_General;
    /// the row handlers clamp typed and dragged counts against it.
    /// </summary>
    private int m_TotalSolNum_Avilable;
    /// <summary>
    /// Sum of cur_sol_num as last computed. During the auto-fill in SetSolList it also holds what
    /// earlier kinds already took, so get_remain_place_soldier shrinks kind by kind.
    /// </summary>
    private int m_TotalSolNum_Cur;
    /// <summary>
    /// Load currently carried, in item units after division by the resource weight;
    /// get_remain_loadage subtracts it from resource_info.itemnum.
    /// </summary>
    private int m_TotalLoadage_Cur;
    /// <summary>
    /// Loadage buffs in hundredths of a percent (GetLoadageOnBuff multiplies their sum by 0.0001).
    /// The skill part is read by the mode setters, the general part by Set_Select_General for the
    /// chosen general.
    /// </summary>
    private int m_skillbuff_loadage;
    private int m_generalbuff_loadage;
    /// <summary>
    /// Sum over kinds of count times per-soldier battle point, rebuilt by total_sol_num_update and
    /// compared with m_MonsterBattlePoint.
    /// </summary>
    private double m_SolderBattlePoint;
    /// <summary>
    /// Support counts given to SetSupport or SetEnthroneSupport; their difference is the room left,
    /// used as a cap for GUILDBUILDING_SUPPORT and checked again when sending in the support modes.
    /// </summary>
    private int supportNowNum;
    private int supportMaxNum;
    /// <summary>
    /// Battle point of the target monster passed to SetWorldMapUnit; MonsterAttackRate divides by
    /// it.
    /// </summary>
    private double m_MonsterBattlePoint;
    private GameObject itemPrefab;
    private UIGrid m_grid;
    /// <summary>
    /// Sent as forceMove in the war start request of the first switch case in OnClickSelect; 1
    /// after SetMoveForce(true), 0 after SetMoveForce(false).
    /// </summary>
    private byte moveForceFlag;
    /// <summary>
    /// Visibility of layer 6, flipped by OnClickTimeInfo.
    /// </summary>
    private bool togTimeInfo;
    private UISprite[] m_DT_Grade = new UISprite[5];
    private UILabel[] m_Label_INT = new UILabel[LABEL_MAX];
    private UILabel[] m_Label_STR = new UILabel[LABEL_MAX];
    private UILabel[] m_Label_CMD = new UILabel[LABEL_MAX];
    /// <summary>
    /// One Sol_Slider per soldier kind, keyed by SOLKind. SetSolList rebuilds it, every row handler
    /// reads and writes it, and OnClickSelect turns it into the soldier list that is sent.
    /// </summary>
    private Dictionary<int, Sol_Slider> m_sol_slider_list = new Dictionary<int, Sol_Slider>();
    public WORLDMAP_UNIT_INFO m_unit_info = new WORLDMAP_UNIT_INFO();
    private ALLYBATTLE_GATHER_GS m_gather_info = new ALLYBATTLE_GATHER_GS();
    /// <summary>
    /// Distinct soldier kinds that currently hold a nonzero count; can_select_solkind compares its
    /// size with the kind limit.
    /// </summary>
    private List<int> m_list_battle_solkind = new List<int>();
    /// <summary>
    /// When true, SetSolList pre-fills counts from the capacity; Click_AutoSol flips it and
    /// Set_Select_General turns it back on.
    /// </summary>
    private bool m_bSolAutoCheck = true;
    /// <summary>
    /// Reused buffer for the coloured action point text, emptied by setting Length to 0 before each
    /// use.
    /// </summary>
    private StringBuilder m_sbTemp = new StringBuilder();
    /// <summary>
    /// Warehouse record passed through to the warehouse dialog when the selection is confirmed.
    /// </summary>
    private GUILDBUILDING_WAREHOUSE_INFO warehouseinfo = new GUILDBUILDING_WAREHOUSE_INFO();

    /// <summary>
    /// Binds every control by its layout name and wires the buttons. Grade sprites are blanked, and
    /// the awakening icon, no-soldier label, empty-general label, monster guess label and time info
    /// button start hidden; layers 5 to 7 start hidden and the mode setters show the ones their
    /// mode needs.
    /// </summary>
    public override void OnInitComponent()
    {
        // Row template; SetSolList instantiates one row per kind from it when the grid has no rows
        // yet.
        itemPrefab = Resources.Load("UI/General/Select_sol_item_Prefab") as GameObject;
        UITextButton closeButton = base.dataBindContext.Get<UITextButton>("BT_Close");
        closeButton.Click = (UITextButton obj) =>
        {
            base.Close();
        };
        m_DT_PubBG = base.dataBindContext.Get<UITexture>("DT_PubBG");
        SetBackGround();
        m_BT_select = base.dataBindContext.Get<UITextButton>("BT_select");
        m_BT_select.Click = OnClickSelect;
        m_Label_GoAttack = base.dataBindContext.Get<UILabel>("Label_GoAttack");
        m_Label_ActionPower = base.dataBindContext.Get<UILabel>("Label_ActionPower");
        m_DT_GImage = base.dataBindContext.Get<UITexture>("DT_GImage");
        m_La_GName = base.dataBindContext.Get<UILabel>("La_GName");
        m_La_GeneralLv = base.dataBindContext.Get<UILabel>("La_GeneralLv");
        m_La_BPoint = base.dataBindContext.Get<UILabel>("La_BPoint");
        m_La_Gsubname = base.dataBindContext.Get<UILabel>("La_Gsubname");
        m_La_Notice = base.dataBindContext.Get<UILabel>("La_Notice");
        // Five star sprites DT_Grade0 to DT_Grade4; Set_Select_General later sets each one from
        // the general's grade.
        for (int i = 0; i < 5; i++)
        {
            string gradeName = string.Format("DT_Grade{0}", i);
            m_DT_Grade[i] = base.dataBindContext.Get<UISprite>(gradeName);
            m_DT_Grade[i].spriteName = null;
        }
        // DT_Grade5 and DT_Grade6 are blanked only when the lookup finds them; Set_Select_General
        // sets both from the grade star key.
        DT_Grade5 = base.dataBindContext.Get<UISprite>("DT_Grade5");
        if (DT_Grade5 != null)
        {
            DT_Grade5.spriteName = null;
        }
        DT_Grade6 = base.dataBindContext.Get<UISprite>("DT_Grade6");
        if (DT_Grade6 != null)
        {
            DT_Grade6.spriteName = null;
        }
        DT_Icon_Awakening = base.dataBindContext.Get<UISprite>("DT_Icon_Awakening");
        DT_Icon_Awakening.gameObject.SetActive(false);
        for (int i = 0; i < LABEL_MAX; i++)
        {
            // Names are built from i + 1, so index 0 binds Label_INT01, Label_STR01 and
            // Label_CMD01 and index 1 binds the ...02 labels.
            string labelName = string.Format("Label_INT0{0}", i + 1);
            m_Label_INT[i] = base.dataBindContext.Get<UILabel>(labelName);
            labelName = string.Format("Label_STR0{0}", i + 1);
            m_Label_STR[i] = base.dataBindContext.Get<UILabel>(labelName);
            labelName = string.Format("Label_CMD0{0}", i + 1);
            m_Label_CMD[i] = base.dataBindContext.Get<UILabel>(labelName);
        }
        m_La_resourcetext = base.dataBindContext.Get<UILabel>("La_resourcetext");
        // Panel of the scroll view; SetSolList sets its depth and layer and may remove its
        // UIScrollView.
        m_NLB_Sol = base.dataBindContext.Get<UIPanel>("ScrollView");
        m_grid = base.dataBindContext.Get<UIGrid>("Grid");
        m_La_SolNum = base.dataBindContext.Get<UILabel>("La_SolNum");
        m_DT_ResourceIcon = base.dataBindContext.Get<UISprite>("DT_ResourceIcon");
        m_La_ResNum = base.dataBindContext.Get<UILabel>("La_ResNum");
        m_La_WaitSolNUM = base.dataBindContext.Get<UILabel>("La_WaitSolNum");
        m_La_NoSol = base.dataBindContext.Get<UILabel>("La_NoSol");
        m_La_NoSol.gameObject.SetActive(false);
        m_La_arrivaltime = base.dataBindContext.Get<UILabel>("La_arrivaltime");
        m_La_SolText = base.dataBindContext.Get<UILabel>("La_SolText");
        m_La_EmptyGen = base.dataBindContext.Get<UILabel>("La_EmptyGen");
        m_La_EmptyGen.gameObject.SetActive(false);
        m_BT_GenSelect = base.dataBindContext.Get<UITextButton>("BT_GenSelect");
        m_BT_GenSelect.Click = Click_GenSelect;
        m_BT_Auto = base.dataBindContext.Get<UITextButton>("BT_Auto");
        m_BT_Auto.Click = Click_AutoSol;
        m_La_Time = base.dataBindContext.Get<UILabel>("La_Time");
        m_La_MonBattleGuess = base.dataBindContext.Get<UILabel>("La_MonBattleGuess");
        m_La_MonBattleGuess.gameObject.SetActive(false);
        BT_Timeinfo = base.dataBindContext.Get<UITextButton>("BT_Timeinfo");
        BT_Timeinfo.Click = OnClickTimeInfo;
        BT_Timeinfo.gameObject.SetActive(false);
        m_La_TransResNum = base.dataBindContext.Get<UILabel>("La_TransResNum");
        // Resource, time info and warehouse layers stay hidden until a mode setter or the time
        // info button turns them on.
        base.SetShowLayer(5, false);
        base.SetShowLayer(6, false);
        base.SetShowLayer(7, false);
    }

    public override void OnInitData()
    {
    }

    public override void OnShow()
    {
    }

    private IEnumerator SetDepth()
    {
        yield return new WaitForEndOfFrame();
        m_NLB_Sol.depth = 61;
    }

    public override void OnHide()
    {
    }

    public override void OnEnter()
    {
    }

    /// <summary>
    /// Closes the battle guess dialog together with this form when that dialog exists.
    /// </summary>
    public override void OnClose()
    {
        Battle_Guess_Dlg guessDlg = NrTSingleton<FormsManager>.Instance.GetForm(G_ID.BATTLE_GUESS_DLG) as Battle_Guess_Dlg;
        if (guessDlg != null)
        {
            guessDlg.Close();
        }
    }

    public override void OnRefresh()
    {
    }

    /// <summary>
    /// Binds one grid row to one soldier kind. It finds the row's controls by exact child name,
    /// fills image, name and tier, and reinstalls the plus, minus, text, submit and slider handlers
    /// so they work on m_sol_slider_list[sol.SOLKind]. Rows are reused when the list is rebuilt, so
    /// every handler is replaced rather than added. The slider position is always count divided by
    /// Sol_Cnt, and SetSolList passes only kinds whose Sol_Cnt is above zero.
    /// </summary>
    private void SetScrollItem(GameObject go, object _data)
    {
        NrSoldierInfo sol = (NrSoldierInfo)_data;
        // GetComponentsInChildren also returns the row's own transform; the name checks below pick
        // out only the named children.
        Transform[] children = go.GetComponentsInChildren<Transform>();
        UITextButton plusButton = null;
        UITextButton minusButton = null;
        UITexture solImage = null;
        UILabel solName = null;
        UILabel tierLabel = null;
        UIInput tf_SolNum = null;
        UISlider HS_SolNUM = null;
        // Matching is by exact name; if two children share a name the later one wins.
        for (int i = 0; i < children.Length; i++)
        {
            Transform child = children[i];
            if (child.name.CompareTo("DT_SolImage") == 0)
            {
                solImage = child.GetComponent<UITexture>();
            }
            else if (child.name.CompareTo("La_Solname") == 0)
            {
                solName = child.GetComponent<UILabel>();
            }
            else if (child.name.CompareTo("La_Tier0") == 0)
            {
                tierLabel = child.GetComponent<UILabel>();
            }
            else if (child.name.CompareTo("BT_Plus") == 0)
            {
                plusButton = child.GetComponent<UITextButton>();
            }
            else if (child.name.CompareTo("BT_Minus") == 0)
            {
                minusButton = child.GetComponent<UITextButton>();
            }
            else if (child.name.CompareTo("Tf_SolNum") == 0)
            {
                tf_SolNum = child.GetComponent<UIInput>();
            }
            else if (child.name.CompareTo("HS_Solnum") == 0)
            {
                HS_SolNUM = child.GetComponent<UISlider>();
            }
        }
        solImage.mainTexture = Base_Soldier_Manager.Get_Instance().Get_Sol_ImagePath_128_Texture(sol.SOLKind);
        solName.text = Base_Soldier_Manager.Get_Instance().Get_SolName(sol.SOLKind);
        tierLabel.text = Base_Soldier_Manager.Get_Instance().Get_Tier(sol.SOLKind).ToString();
        // Plus moves the slider one step up instead of writing cur_sol_num; the slider change
        // handler further down then derives the new count from the slider position. It does
        // nothing when the kind is already at its waiting count or no troop capacity is left.
        plusButton.Click = (UITextButton sender) =>
        {
            Sol_Slider slider = m_sol_slider_list[sol.SOLKind];
            if (slider == null || slider.cur_sol_num >= slider.max_sol_num || get_remain_place_soldier() <= 0)
            {
                return;
            }
            int nextNum = slider.cur_sol_num + 1;
            // With 40 waiting and 9 chosen, the next slider value is 10 / 40 = 0.25.
            float nextValue = (float)nextNum / (float)slider.max_sol_num;
            // Adding a kind that is not yet selected fails once the kind limit is reached; a
            // message is shown and the slider stays put.
            if (!can_select_solkind(sol.SOLKind))
            {
                Main_UI_SystemMessage.ADDMessage(NrTSingleton<TableText>.Instance.GetTextByNotify("61"), SYSTEM_MESSAGE_TYPE.NEGATIVE_MESSAGE);
                return;
            }
            HS_SolNUM.value = nextValue;
            GameMessage.MsgHandler.Handle("Sound_RequestAudioClipImmedatePlay", new object[] { "UI_SFX", "ETC", "COMMON_CLICK" });
        };
        // Minus writes cur_sol_num itself and then moves slider and text to match; at zero it does
        // nothing.
        minusButton.Click = (UITextButton sender) =>
        {
            Sol_Slider slider = m_sol_slider_list[sol.SOLKind];
            if (slider == null || slider.cur_sol_num <= 0)
            {
                return;
            }
            slider.cur_sol_num--;
            int prevNum = slider.cur_sol_num;
            float prevValue = (float)prevNum / (float)slider.max_sol_num;
            HS_SolNUM.value = prevValue;
            tf_SolNum.value = prevNum.ToString();
            GameMessage.MsgHandler.Handle("Sound_RequestAudioClipImmedatePlay", new object[] { "UI_SFX", "ETC", "COMMON_CLICK" });
        };
        int autoNum = 0;
        if (m_bSolAutoCheck)
        {
            int remainPlace = get_remain_place_soldier();
            autoNum = System.Math.Min(remainPlace, sol.Sol_Cnt);
            if (!can_select_solkind(sol.SOLKind))
            {
                autoNum = 0;
            }
            if (autoNum > 0)
            {
                if (m_unit_info.unit_type == 2 || m_open_mode == eOpenMode.GUILDBUILDING_RESOURCE)
                {
                    int loadage = (int)(autoNum * GetLoadageOnBuff(sol.SOLKind));
                    int remainLoadage = get_remain_loadage() * Plugin_Common.get_resource_weight(m_unit_info.resource_info.resource_type);
                    if (loadage > remainLoadage)
                    {
                        double needNum = System.Math.Ceiling(remainLoadage / GetLoadageOnBuff(sol.SOLKind));
                        autoNum = (int)needNum;
                    }
                }
                else if (m_open_mode == eOpenMode.ENTHRONE_COLLECT)
                {
                    int itemWeight = 1;
                    NrDataEnthroneExploreReward reward = NrTSingleton<NrTableEnthroneExploreReward>.Instance.GetData((int)m_unit_info.unique);
                    if (reward != null)
                    {
                        m_unit_info.resource_info.itemnum = reward.collectLimit;
                        itemWeight = reward.itemWeight;
                        long curTime = Plugin_Common.GetCurTime();
                        long remainTime = m_unit_info.enthrone_info.reignTimeEnd - curTime - 1L;
                        if (remainTime > 0L && reward.itemCollectTime > 0)
                        {
                            m_unit_info.resource_info.itemnum = System.Math.Min((int)(remainTime / reward.itemCollectTime), m_unit_info.resource_info.itemnum);
                        }
                        else
                        {
                            m_unit_info.resource_info.itemnum = 0;
                        }
                    }
                    int loadage = (int)(autoNum * GetLoadageOnBuff(sol.SOLKind));
                    int remainLoadage = get_remain_loadage() * itemWeight;
                    if (loadage > remainLoadage)
                    {
                        double needNum = System.Math.Ceiling(remainLoadage / GetLoadageOnBuff(sol.SOLKind));
                        autoNum = (int)needNum;
                    }
                }
                else if (m_open_mode == eOpenMode.GUILDBUILDING_WAREHOUSE_SAVE)
                {
                    autoNum = System.Math.Min(get_remain_place_soldier(), sol.Sol_Cnt);
                }
            }
        }
        else
        {
            autoNum = m_sol_slider_list[sol.SOLKind].cur_sol_num;
        }
        // The text field starts from the count SetSolList stored for this kind.
        int curNum = m_sol_slider_list[sol.SOLKind].cur_sol_num;
        tf_SolNum.value = curNum.ToString();
        // The field accepts integers only and opens a number pad on touch devices.
        tf_SolNum.validation = UIInput.Validation.Integer;
        tf_SolNum.keyboardType = UIInput.KeyboardType.NumberPad;
        tf_SolNum.characterLimit = 0;
        // On each text change the typed number is first capped at the whole troop capacity,
        // rewriting the field, and OnInputText then caps it at this kind's waiting count and moves
        // the slider. Text that does not parse as an int is ignored.
        EventDelegate onChangeDelegate = new EventDelegate(() =>
        {
            int inputNum = 0;
            if (int.TryParse(tf_SolNum.value, out inputNum))
            {
                if (m_TotalSolNum_Avilable < inputNum)
                {
                    inputNum = m_TotalSolNum_Avilable;
                    tf_SolNum.value = m_TotalSolNum_Avilable.ToString();
                }
                OnInputText(HS_SolNUM, sol, inputNum);
            }
        });
        // Slot 0 is overwritten when a handler is already there, so a reused row keeps one handler
        // bound to its current kind instead of stacking old ones.
        if (tf_SolNum.onChange.Count == 0)
        {
            tf_SolNum.onChange.Add(onChangeDelegate);
        }
        else
        {
            tf_SolNum.onChange[0] = onChangeDelegate;
        }
        // Submitting the field only repeats the kind limit warning through OnTextCommited; the
        // count itself was already applied on change.
        EventDelegate onSubmitDelegate = new EventDelegate(() =>
        {
            int inputNum = 0;
            if (int.TryParse(tf_SolNum.value, out inputNum))
            {
                OnTextCommited(sol, inputNum);
            }
        });
        if (tf_SolNum.onSubmit.Count == 0)
        {
            tf_SolNum.onSubmit.Add(onSubmitDelegate);
        }
        else
        {
            tf_SolNum.onSubmit[0] = onSubmitDelegate;
        }
        // For 12 chosen of 48 waiting the slider starts at 12 / 48 = 0.25.
        float slide_val = (float)curNum / (float)sol.Sol_Cnt;
        HS_SolNUM.value = slide_val;
        // On each slider change the number in the text field is checked against the room left
        // beside the other kinds. Example: capacity 100, other kinds holding 70, text 40: 70 + 40
        // > 100, so slider, cur_sol_num and text are set to 30 and OnMoveSlider is skipped.
        // Otherwise OnMoveSlider derives the count from the slider position.
        EventDelegate onSlideDelegate = new EventDelegate(() =>
        {
            int inputNum = 0;
            if (int.TryParse(tf_SolNum.value, out inputNum))
            {
                int otherSelected = CurSelectSoldier(sol.SOLKind);
                if (otherSelected + inputNum > m_TotalSolNum_Avilable)
                {
                    int limitNum = m_TotalSolNum_Avilable - otherSelected;
                    slide_val = (float)limitNum / (float)sol.Sol_Cnt;
                    HS_SolNUM.value = slide_val;
                    m_sol_slider_list[sol.SOLKind].cur_sol_num = limitNum;
                    tf_SolNum.value = limitNum.ToString();
                    return;
                }
                OnMoveSlider(HS_SolNUM, tf_SolNum, sol, inputNum);
            }
        });
        if (HS_SolNUM.onChange.Count == 0)
        {
            HS_SolNUM.onChange.Add(onSlideDelegate);
        }
        else
        {
            HS_SolNUM.onChange[0] = onSlideDelegate;
        }
        // When a drag ends, clamp_slide_value puts the slider back to zero if this kind is blocked
        // by the kind limit.
        HS_SolNUM.onDragFinished = () =>
        {
            int inputNum = 0;
            if (int.TryParse(tf_SolNum.value, out inputNum))
            {
                clamp_slide_value(HS_SolNUM, sol, inputNum);
            }
        };
    }

    /// <summary>
    /// Loads the territory background through the resource cache; if loading fails only a warning
    /// is logged and the texture stays as it was.
    /// </summary>
    private void SetBackGround()
    {
        string path = "Texture/Territory/";
        Texture2D texture = Teldetec.Memory.ResourceCache.LoadFromResources(path + "territory_general_bg") as Texture2D;
        if (texture != null)
        {
            m_DT_PubBG.mainTexture = texture;
        }
        else
        {
            Debug.LogWarning("Texture/Territory/territory_general_bg.png load fail~~!!!");
        }
    }

    /// <summary>
    /// Stored as 1 or 0 and sent as forceMove by OnClickSelect.
    /// </summary>
    public void SetMoveForce(bool active)
    {
        moveForceFlag = (byte)(active ? 1 : 0);
    }

    /// <summary>
    /// Selects NORMAL mode for a world-map target; monsterBattlePoint feeds MonsterAttackRate. For
    /// unit type 2 the resource layer is shown, the skill loadage buff 16800 is read and the
    /// resource counter starts at 0.
    /// </summary>
    public void SetWorldMapUnit(WORLDMAP_UNIT_INFO _info, double monsterBattlePoint = 0)
    {
        m_unit_info = _info;
        m_open_mode = eOpenMode.NORMAL;
        m_MonsterBattlePoint = monsterBattlePoint;
        if (m_unit_info != null && m_unit_info.unit_type == 2)
        {
            base.SetShowLayer(5, true);
            m_skillbuff_loadage = (int)NrTSingleton<CharBuffManager>.Instance.GetBuffValueSum(0L, 16800);
            m_DT_ResourceIcon.spriteName = Plugin_Common.get_resource_icon_texture_key(m_unit_info.resource_info.resource_type);
            m_La_ResNum.text = "0";
        }
    }

    /// <summary>
    /// Selects GUILDBUILDING_RESOURCE: shows the resource layer, reads the skill loadage buff and
    /// resets the resource icon and counter, as SetWorldMapUnit does for unit type 2.
    /// </summary>
    public void SetGuildResource(WORLDMAP_UNIT_INFO _info)
    {
        m_unit_info = _info;
        m_open_mode = eOpenMode.GUILDBUILDING_RESOURCE;
        base.SetShowLayer(5, true);
        m_skillbuff_loadage = (int)NrTSingleton<CharBuffManager>.Instance.GetBuffValueSum(0L, 16800);
        m_DT_ResourceIcon.spriteName = Plugin_Common.get_resource_icon_texture_key(m_unit_info.resource_info.resource_type);
        m_La_ResNum.text = "0";
    }

    /// <summary>
    /// _IsSaveMode 1 selects saving and 0 withdrawing; any other value leaves the previous mode.
    /// Only the warehouse layer is shown.
    /// </summary>
    public void SetGuildWarehouse(WORLDMAP_UNIT_INFO _info, GUILDBUILDING_WAREHOUSE_INFO _warehouseinfo, byte _IsSaveMode)
    {
        m_unit_info = _info;
        warehouseinfo = _warehouseinfo;
        if (_IsSaveMode == 1)
        {
            m_open_mode = eOpenMode.GUILDBUILDING_WAREHOUSE_SAVE;
        }
        else if (_IsSaveMode == 0)
        {
            m_open_mode = eOpenMode.GUILDBUILDING_WAREHOUSE_WITHDRAW;
        }
        base.SetShowLayer(5, false);
        base.SetShowLayer(6, false);
        base.SetShowLayer(7, true);
    }

    /// <summary>
    /// Clears the save time of the stored warehouse record; with no record it does nothing.
    /// </summary>
    public void InitTimeGuildWarehouse()
    {
        if (warehouseinfo == null)
        {
            return;
        }
        warehouseinfo.i64SaveTime = 0L;
    }

    /// <summary>
    /// Selects ALLYBATTLE_GATHER; _gather_minute is later sent as gather_minute, and the time info
    /// button becomes visible.
    /// </summary>
    public void SetAllyBattle(WORLDMAP_UNIT_INFO _target, int _gather_minute)
    {
        m_unit_info = _target;
        m_userset_time = _gather_minute;
        m_open_mode = eOpenMode.ALLYBATTLE_GATHER;
        BT_Timeinfo.gameObject.SetActive(true);
    }

    /// <summary>
    /// Selects ALLYBATTLE_JOIN; the gather record rather than m_unit_info then drives capacity,
    /// action point cost, distance and the request target.
    /// </summary>
    public void SetAllyBattleGatherJoin(ALLYBATTLE_GATHER_GS _gather)
    {
        m_gather_info = _gather;
        m_open_mode = eOpenMode.ALLYBATTLE_JOIN;
        BT_Timeinfo.gameObject.SetActive(true);
    }

    /// <summary>
    /// Stores the target and support counts; the mode defaults to BATTLESUPPORT but the caller may
    /// pass GUILDBUILDING_SUPPORT, which also caps the capacity in Set_Select_General.
    /// </summary>
    public void SetSupport(WORLDMAP_UNIT_INFO _target, int nowNum, int maxNum, eOpenMode a_eOpenMode = eOpenMode.BATTLESUPPORT)
    {
        m_unit_info = _target;
        m_open_mode = a_eOpenMode;
        supportNowNum = nowNum;
        supportMaxNum = maxNum;
    }

    /// <summary>
    /// Selects EVACUATE; the hour value is shown as the time and sent as param1.
    /// </summary>
    public void SetEvacuate(int _evacuate_hour)
    {
        m_userset_time = _evacuate_hour;
        m_open_mode = eOpenMode.EVACUATE;
    }

    /// <summary>
    /// Selects ENTHRONE_COLLECT with a fixed item box icon; the carried amount is recomputed from
    /// the explore reward table as soldiers are chosen.
    /// </summary>
    public void SetEnthroneCollect(WORLDMAP_UNIT_INFO _info)
    {
        m_unit_info = _info;
        m_open_mode = eOpenMode.ENTHRONE_COLLECT;
        base.SetShowLayer(5, true);
        m_skillbuff_loadage = (int)NrTSingleton<CharBuffManager>.Instance.GetBuffValueSum(0L, 16800);
        m_DT_ResourceIcon.spriteName = "Win_I_ItemboxS";
        m_La_ResNum.text = "0";
    }

    /// <summary>
    /// Selects ENTHRONE_BATTLESUPPORT; Set_Select_General caps its capacity by the save max, not by
    /// these support counts.
    /// </summary>
    public void SetEnthroneSupport(WORLDMAP_UNIT_INFO _target, int nowNum, int maxNum)
    {
        m_unit_info = _target;
        m_open_mode = eOpenMode.ENTHRONE_BATTLESUPPORT;
        supportNowNum = nowNum;
        supportMaxNum = maxNum;
    }

    /// <summary>
    /// Must follow a mode setter, because Set_Select_General reads m_open_mode and m_unit_info. An
    /// empty list shows the empty-general label and returns before any general is selected.
    /// Otherwise the resource icon and counter are reset for the modes that carry resources and
    /// hidden for the others.
    /// </summary>
    public void SetInfo(NrGeneral[] generalList, long generalID)
    {
        m_GeneralList = generalList;
        if (m_GeneralList.Length <= 0)
        {
            m_La_EmptyGen.gameObject.SetActive(true);
            return;
        }
        if (m_unit_info != null && m_unit_info.unit_type == 2)
        {
            m_DT_ResourceIcon.spriteName = Plugin_Common.get_resource_icon_texture_key(m_unit_info.resource_info.resource_type);
            m_La_ResNum.text = "0";
        }
        else if (m_open_mode == eOpenMode.ENTHRONE_COLLECT)
        {
            m_DT_ResourceIcon.spriteName = "Win_I_ItemboxS";
            m_La_ResNum.text = "0";
        }
        else if (m_open_mode == eOpenMode.GUILDBUILDING_RESOURCE)
        {
            m_DT_ResourceIcon.spriteName = Plugin_Common.get_resource_icon_texture_key(m_unit_info.resource_info.resource_type);
            m_La_ResNum.text = "0";
        }
        else
        {
            m_DT_ResourceIcon.gameObject.SetActive(false);
            m_La_ResNum.gameObject.SetActive(false);
            m_La_resourcetext.gameObject.SetActive(false);
        }
        Set_Select_General(generalID);
    }

    /// <summary>
    /// Loads the generals able to take a mission, sorts them by command stat and selects the
    /// strongest. With none it still builds the soldier list and action point text and hides the
    /// stat labels, so the dialog shows soldiers without a general.
    /// </summary>
    public void SetMissionCapableGeneralList()
    {
        m_bSolAutoCheck = true;
        m_GeneralList = NrTSingleton<NrCharacterManager>.Instance.GetMissionCapableActiveGeneralList();
        General_Sort(ref m_GeneralList);
        if (m_GeneralList.Length > 0)
        {
            Set_Select_General(m_GeneralList[0].GetGeneralID());
        }
        else
        {
            m_La_EmptyGen.gameObject.SetActive(true);
            SetSolList();
            SetUseActionPower();
            for (int i = 0; i < LABEL_MAX; i++)
            {
                m_Label_INT[i].gameObject.SetActive(false);
                m_Label_STR[i].gameObject.SetActive(false);
                m_Label_CMD[i].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Comparing gen_2 to gen_1 reverses the order, so CMD values 80, 120, 95 end up as 120, 95,
    /// 80.
    /// </summary>
    private void General_Sort(ref NrGeneral[] _list)
    {
        System.Array.Sort<NrGeneral>(_list, (NrGeneral gen_1, NrGeneral gen_2) =>
        {
            return gen_2.Get_CMD(0, 0).CompareTo(gen_1.Get_CMD(0, 0));
        });
    }

    /// <summary>
    /// Shows the general, recomputes the capacity and rebuilds the soldier list. An unknown ID logs
    /// an error and returns after it has been stored, so OnClickSelect later refuses with a
    /// message. Capacity example: base 200 with buff 17200 at 1500 gives 200 + 1500 × 0.0001 × 200
    /// = 230, buff 16400 at 20 gives 250, then the mode caps apply. OnClickSelect repeats this
    /// computation, so both must stay in step.
    /// </summary>
    public void Set_Select_General(long _gid)
    {
        m_Select_gid = _gid;
        NrGeneral general = NrTSingleton<NrCharacterManager>.Instance.GetGeneral(_gid);
        if (general == null)
        {
            TsLog.LogError("Error!!!!! Not Find General. GID={0}", new object[] { _gid });
            return;
        }
        m_DT_GImage.mainTexture = NrTSingleton<NrCharKindInfoManager>.Instance.Get_Portrait(general.GetCharKind(), eCHAR_IMG_TYPE.PORTRAIT);
        string generalName = string.Empty;
        NrTSingleton<CTextParser>.Instance.ReplaceParam(ref generalName, new object[] { NrTSingleton<TableText>.Instance.GetTextByInterface("7"), "generalname", general.GetName() });
        m_La_GName.text = generalName;
        m_La_Gsubname.text = NrTSingleton<NrCharKindInfoManager>.Instance.Get_Char_Sub_Name(general.GetCharKind());
        m_La_GeneralLv.text = Plugin_Common.Get_Lv(general.GetLevel());
        for (int i = 0; i < 5; i++)
        {
            m_DT_Grade[i].spriteName = Common_General.GetGeneralStarSpriteName(i, general.GetGrade());
        }
        DT_Grade5.spriteName = Common_General.GetGeneralStarKey(0, general.GetGrade());
        DT_Grade6.spriteName = Common_General.GetGeneralStarKey(0, general.GetGrade());
        // A grade units digit above 5 selects awakening level digit minus 5; a digit of 7 shows
        // icon_awakening_lv2.
        if (Common_General.GetGeneralUnitsDigit(general.GetGrade()) > 5)
        {
            DT_Icon_Awakening.gameObject.SetActive(true);
            DT_Icon_Awakening.spriteName = string.Format("icon_awakening_lv{0}", Common_General.GetGeneralUnitsDigit(general.GetGrade()) - 5);
        }
        else
        {
            DT_Icon_Awakening.gameObject.SetActive(false);
        }
        set_general_stats(general);
        m_TotalSolNum_Avilable = general.calc_sol_max_available();
        int buffValue = 0;
        buffValue = (int)NrTSingleton<CharBuffManager>.Instance.GetBuffValueSum(0L, 17200);
        if (buffValue > 0)
        {
            // The percentage bonus is truncated to an int: 1500 on a base of 205 adds 30.75,
            // stored as 30.
            m_TotalSolNum_Avilable += (int)(buffValue * 0.0001 * m_TotalSolNum_Avilable);
        }
        buffValue = (int)NrTSingleton<CharBuffManager>.Instance.GetBuffValueSum(0L, 16400);
        m_TotalSolNum_Avilable += buffValue;
        // ALLYBATTLE_GATHER, ENTHRONE_BATTLESUPPORT and NORMAL against an enthrone unit are capped
        // by the save max of building kind 1300 at its current level; the join and guild support
        // modes are capped by the room left, or set to 0 when none is left. Other modes keep the
        // buffed value.
        if (m_open_mode == eOpenMode.ALLYBATTLE_GATHER)
        {
            int buildingLevel = Common_Building_Manager.Get_Building_Level_byKind(1300);
            int saveMax = Territory_Total_Manager.Get_Instance().Get_SaveMaxCount(1300, buildingLevel);
            m_TotalSolNum_Avilable = System.Math.Min(m_TotalSolNum_Avilable, saveMax);
        }
        else if (m_open_mode == eOpenMode.ALLYBATTLE_JOIN)
        {
            int remainGather = m_gather_info.GatherSolNum - m_gather_info.CurHaveSolNum;
            if (remainGather <= 0)
            {
                m_TotalSolNum_Avilable = 0;
            }
            else
            {
                m_TotalSolNum_Avilable = System.Math.Min(m_TotalSolNum_Avilable, remainGather);
            }
        }
        else if (m_open_mode == eOpenMode.GUILDBUILDING_SUPPORT)
        {
            int remainSupport = supportMaxNum - supportNowNum;
            if (remainSupport <= 0)
            {
                m_TotalSolNum_Avilable = 0;
            }
            else
            {
                m_TotalSolNum_Avilable = System.Math.Min(m_TotalSolNum_Avilable, remainSupport);
            }
        }
        else if (m_open_mode == eOpenMode.ENTHRONE_BATTLESUPPORT)
        {
            int buildingLevel = Common_Building_Manager.Get_Building_Level_byKind(1300);
            int saveMax = Territory_Total_Manager.Get_Instance().Get_SaveMaxCount(1300, buildingLevel);
            m_TotalSolNum_Avilable = System.Math.Min(m_TotalSolNum_Avilable, saveMax);
        }
        else if (m_open_mode == eOpenMode.NORMAL && Plugin_Common.IsEnthroneUnit(m_unit_info.unit_type))
        {
            int buildingLevel = Common_Building_Manager.Get_Building_Level_byKind(1300);
            int saveMax = Territory_Total_Manager.Get_Instance().Get_SaveMaxCount(1300, buildingLevel);
            m_TotalSolNum_Avilable = System.Math.Min(m_TotalSolNum_Avilable, saveMax);
        }
        // Both counters are zeroed before SetSolList so its auto-fill starts from an empty
        // selection.
        m_TotalSolNum_Cur = 0;
        m_TotalLoadage_Cur = 0;
        // The general's own loadage buff is read only for unit type 2 or guild resource
        // collection.
        if (m_unit_info.unit_type == 2 || m_open_mode == eOpenMode.GUILDBUILDING_RESOURCE)
        {
            m_generalbuff_loadage = (int)NrTSingleton<CharBuffManager>.Instance.GetBuffValueSum(general.GetGeneralID(), 16800);
        }
        // Picking a general always turns auto-fill back on.
        m_bSolAutoCheck = true;
        SetSolList();
        SetUseActionPower();
        SetOpenModeText();
    }

    /// <summary>
    /// Only EVACUATE replaces the notice, arrival and soldier texts; other modes keep the texts
    /// from the layout.
    /// </summary>
    private void SetOpenModeText()
    {
        if (m_open_mode == eOpenMode.EVACUATE)
        {
            m_La_Notice.text = NrTSingleton<TableText>.Instance.GetTextByInterface("1739");
            m_La_arrivaltime.text = NrTSingleton<TableText>.Instance.GetTextByInterface("1737");
            m_La_SolText.text = NrTSingleton<TableText>.Instance.GetTextByInterface("1738");
        }
    }

    /// <summary>
    /// Fills only the second CMD, STR and INT labels from the general's formatted stat texts; the
    /// extra text is not shown.
    /// </summary>
    private void set_general_stats(NrGeneral general)
    {
        string cmdText = string.Empty;
        string strText = string.Empty;
        string intText = string.Empty;
        string extraText = string.Empty;
        Common_General.GetTextGeneralStat(general, out cmdText, out strText, out intText, out extraText);
        m_Label_CMD[1].text = cmdText;
        m_Label_STR[1].text = strText;
        m_Label_INT[1].text = intText;
    }

    /// <summary>
    /// Empties the sliders, the load total and the selected-kind list before SetSolList rebuilds
    /// them.
    /// </summary>
    private void ClearSolListInfo()
    {
        m_sol_slider_list.Clear();
        m_TotalLoadage_Cur = 0;
        clear_selected_solkind();
    }

    /// <summary>
    /// With the dummy resource collection active, a one-kind test list replaces the real waiting
    /// soldiers.
    /// </summary>
    private NrSoldierInfo[] GetSoldierList()
    {
        if (DummyResouceCollect.IsActive)
        {
            return GetDummySoldierList();
        }
        return NrTSingleton<NrCharacterManager>.Instance.GetAllWaitSoldierList();
    }

    /// <summary>
    /// Sums cur_sol_num of every kind except curKind, which tells a row how much of the capacity
    /// the other rows hold.
    /// </summary>
    private int CurSelectSoldier(int curKind)
    {
        int total = 0;
        foreach (KeyValuePair<int, Sol_Slider> pair in m_sol_slider_list)
        {
            if (pair.Value.sol_kind != curKind)
            {
                total += pair.Value.cur_sol_num;
            }
        }
        return total;
    }

    /// <summary>
    /// Rebuilds one slider per waiting soldier kind and binds grid rows. Kinds are sorted by
    /// Get_SortNum and, with auto-fill on, each kind in that order takes min(remaining capacity,
    /// its waiting count), so earlier kinds fill first. Example: capacity 100 with kinds of 60 and
    /// 70 waiting gives 60 and then 40. Entries that are null, not at PosType 0, empty, or of
    /// weapon type 5 get neither slider nor row.
    /// </summary>
    private void SetSolList()
    {
        ClearSolListInfo();
        NrSoldierInfo[] soldiers = GetSoldierList();
        System.Array.Sort<NrSoldierInfo>(soldiers, (NrSoldierInfo solider_1, NrSoldierInfo solider_2) =>
        {
            return Base_Soldier_Manager.Get_Instance().Get_SortNum(solider_1.SOLKind).CompareTo(Base_Soldier_Manager.Get_Instance().Get_SortNum(solider_2.SOLKind));
        });
        // An empty array shows the no-soldier label; both loops below then add nothing.
        if (soldiers.Length == 0)
        {
            m_La_NoSol.gameObject.SetActive(true);
        }
        int itemCount = 0;
        int waitSolNum = 0;
        for (int i = 0; i < soldiers.Length; i++)
        {
            NrSoldierInfo soldier = soldiers[i];
            if (soldier != null && soldier.PosType == 0)
            {
                if (soldier.Sol_Cnt <= 0)
                {
                    continue;
                }
                if (Base_Soldier_Manager.Get_Instance().Get_Sol_Weapon_type(soldier.SOLKind) == 5)
                {
                    continue;
                }
                // The waiting label counts every listed kind's full Sol_Cnt, not only what is
                // chosen.
                waitSolNum += soldier.Sol_Cnt;
                int selectNum = 0;
                if (m_bSolAutoCheck)
                {
                    // A kind beyond the kind limit starts at 0 even when capacity is left.
                    selectNum = System.Math.Min(get_remain_place_soldier(), soldier.Sol_Cnt);
                    if (!can_select_solkind(soldier.SOLKind))
                    {
                        selectNum = 0;
                    }
                    if (selectNum > 0)
                    {
                        // For unit type 2 or guild resource collection the count is cut so the
                        // load fits: items left × resource weight gives room in load units, and
                        // the count becomes the ceiling of room / per-soldier load. Example: 100
                        // items at weight 3 give 300; at 12.6 per soldier 300 / 12.6 = 23.8, so 24
                        // soldiers.
                        if (m_unit_info.unit_type == 2 || m_open_mode == eOpenMode.GUILDBUILDING_RESOURCE)
                        {
                            int loadage = (int)(selectNum * GetLoadageOnBuff(soldier.SOLKind));
                            int remainLoadage = get_remain_loadage() * Plugin_Common.get_resource_weight(m_unit_info.resource_info.resource_type);
                            if (loadage > remainLoadage)
                            {
                                double needNum = System.Math.Ceiling(remainLoadage / GetLoadageOnBuff(soldier.SOLKind));
                                selectNum = (int)needNum;
                            }
                        }
                        else if (m_open_mode == eOpenMode.ENTHRONE_COLLECT)
                        {
                            // itemnum is refreshed from the explore reward table: collectLimit,
                            // lowered to the number of collect periods that fit before
                            // reignTimeEnd minus one, or 0 when no time is left or the period is
                            // not positive. Example: 3600 left with itemCollectTime 600 gives
                            // min(6, collectLimit). The weight stays 1 without a reward row.
                            int itemWeight = 1;
                            NrDataEnthroneExploreReward reward = NrTSingleton<NrTableEnthroneExploreReward>.Instance.GetData((int)m_unit_info.unique);
                            if (reward != null)
                            {
                                m_unit_info.resource_info.itemnum = reward.collectLimit;
                                itemWeight = reward.itemWeight;
                                long curTime = Plugin_Common.GetCurTime();
                                long remainTime = m_unit_info.enthrone_info.reignTimeEnd - curTime - 1L;
                                if (remainTime > 0L && reward.itemCollectTime > 0)
                                {
                                    m_unit_info.resource_info.itemnum = System.Math.Min((int)(remainTime / reward.itemCollectTime), m_unit_info.resource_info.itemnum);
                                }
                                else
                                {
                                    m_unit_info.resource_info.itemnum = 0;
                                }
                            }
                            int loadage = (int)(selectNum * GetLoadageOnBuff(soldier.SOLKind));
                            int remainLoadage = get_remain_loadage() * itemWeight;
                            if (loadage > remainLoadage)
                            {
                                double needNum = System.Math.Ceiling(remainLoadage / GetLoadageOnBuff(soldier.SOLKind));
                                selectNum = (int)needNum;
                            }
                        }
                    }
                }
                else
                {
                    selectNum = 0;
                }
                Sol_Slider slider = new Sol_Slider();
                slider.sol_kind = soldier.SOLKind;
                slider.pos_type = soldier.PosType;
                slider.cur_sol_num = selectNum;
                slider.max_sol_num = soldier.Sol_Cnt;
                // Dictionary.Add throws on a repeated key, so each SOLKind may appear only once
                // among the counted entries.
                m_sol_slider_list.Add(slider.sol_kind, slider);
                itemCount++;
                // Running total, so the next kind sees less remaining capacity.
                m_TotalSolNum_Cur += selectNum;
                if (selectNum > 0)
                {
                    // For these unit types the running load is recomputed now, so the next kind's
                    // load cap sees what this kind already carries.
                    if (m_unit_info.unit_type == 2 || m_unit_info.unit_type == 5 || m_unit_info.unit_type == 6 || m_unit_info.unit_type == 7 || m_unit_info.unit_type == 13 || m_unit_info.unit_type == 14)
                    {
                        total_loadage_update();
                    }
                }
                if (selectNum > 0)
                {
                    add_select_solkind(soldier.SOLKind);
                }
            }
        }
        // The list panel is drawn one step above the form's container, on the GUI layer.
        m_NLB_Sol.depth = base.container.depth + 1;
        m_NLB_Sol.gameObject.layer = (int)UnityDefine.TsLayer.GUI;
        // Scroll content is put back at the top before rows are rebound.
        m_grid.transform.localPosition = new Vector2(m_grid.transform.localPosition.x, 235f);
        // Refreshes troop count, battle point, travel time and load labels from the new sliders.
        total_sol_num_update();
        m_TotalSolNum_Cur = 0;
        // If the grid has no rows yet, one row per kind is created from the prefab; otherwise the
        // existing rows are rebound in order by rowIndex. The soldier info is stored on the slider
        // after binding.
        List<Transform> gridChildren = m_grid.GetChildList();
        int sliderCount = m_sol_slider_list.Count;
        int rowIndex = 0;
        for (int i = 0; i < soldiers.Length; i++)
        {
            if (soldiers[i] == null || soldiers[i].PosType != 0 || !m_sol_slider_list.ContainsKey(soldiers[i].SOLKind))
            {
                continue;
            }
            if (gridChildren.Count <= 0)
            {
                GameObject item = NGUITools.AddChild(m_grid.gameObject, itemPrefab);
                SetScrollItem(item, soldiers[i]);
            }
            else
            {
                SetScrollItem(gridChildren[rowIndex].gameObject, soldiers[i]);
            }
            m_sol_slider_list[soldiers[i].SOLKind].info = soldiers[i];
            rowIndex++;
        }
        // With fewer than 6 kinds the UIScrollView component is destroyed, so the list no longer
        // scrolls.
        if (sliderCount < 6)
        {
            UnityEngine.Object.DestroyImmediate(m_NLB_Sol.GetComponent<UIScrollView>());
        }
        m_grid.Reposition();
        m_La_WaitSolNUM.text = Plugin_Common.Number_Format((long)waitSolNum);
    }

    /// <summary>
    /// Returns the action point cost of the current target and mode, 0 when no rule applies.
    /// </summary>
    private int GetUserActionPower()
    {
        int actionPower = 0;
        if (m_open_mode == eOpenMode.EVACUATE)
        {
            actionPower = COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.eCOMMON_CONSTANT_EVACUATE_NEED_AP);
            return actionPower;
        }
        if (m_open_mode == eOpenMode.ALLYBATTLE_JOIN)
        {
            // Target type 0 uses the join constant, type 1 the monster table cost; any other type
            // costs 0.
            if (m_gather_info.TargetType == 0)
            {
                actionPower = COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.eCOMMON_CONSTANT_ALLYBATTLE_JOIN_NEED_AP);
            }
            else if (m_gather_info.TargetType == 1)
            {
                WORLD_MONSTER monster = NrTSingleton<NrTableWorldMonster_Manager>.Instance.GetData(m_gather_info.TargetUnique);
                if (monster != null)
                {
                    actionPower = monster.Need_AP;
                }
            }
            return actionPower;
        }
        if (m_unit_info.unit_type == 1)
        {
            // Territory cost: base plus (Get_Building_Level(1) minus the target's government
            // level) × per-level cost, floored at 0. Example: base 10, per-level 2, levels 8 and 5
            // give 16; levels 3 and 12 give -8, stored as 0. Gather and battle support then
            // replace it with their own constants.
            actionPower = COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.eCOMMON_CONSTANT_TERRITORY_ATTACK_NEED_AP) + (Common_Building_Manager.Get_Building_Level(1) - m_unit_info.territory_info.government_lv) * COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.eCOMMON_CONSTANT_TERRITORY_ATTACK_LEVEL_AP);
            if (0 > actionPower)
            {
                actionPower = 0;
            }
            if (m_open_mode == eOpenMode.ALLYBATTLE_GATHER)
            {
                actionPower = COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.eCOMMON_CONSTANT_ALLYBATTLE_GATHER_NEED_AP);
            }
            if (m_open_mode == eOpenMode.BATTLESUPPORT)
            {
                actionPower = COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.eCOMMON_CONSTANT_BATTLESUPPORT_NEED_AP);
            }
        }
        else if (m_unit_info.unit_type == 0)
        {
            WORLD_MONSTER monster = NrTSingleton<NrTableWorldMonster_Manager>.Instance.GetData(m_unit_info.unique);
            if (monster != null)
            {
                actionPower = monster.Need_AP;
            }
            // In gather mode the cost comes from the gather target monster, when found, instead of
            // the clicked unit.
            if (m_open_mode == eOpenMode.ALLYBATTLE_GATHER)
            {
                WORLD_MONSTER targetMonster = NrTSingleton<NrTableWorldMonster_Manager>.Instance.GetData(m_gather_info.TargetUnique);
                if (targetMonster != null)
                {
                    actionPower = targetMonster.Need_AP;
                }
            }
        }
        else if (m_unit_info.unit_type == 16)
        {
            DataWorldHideout hideout = NrTSingleton<TableWorldHideout>.Instance.GetWorldHideout(m_unit_info.unique);
            if (hideout != null)
            {
                actionPower = hideout.NeedAp;
            }
        }
        else if (m_unit_info.unit_type == 2)
        {
            // An owned target, or one with a coming user, uses the territory formula only when its
            // government level is above 0 and otherwise costs 0; an unowned one costs the collect
            // constant.
            if (m_unit_info.resource_info.char_id != 0L || NrTSingleton<UserData>.Instance.bComing_User_Exist)
            {
                if (0 < m_unit_info.territory_info.government_lv)
                {
                    actionPower = COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.eCOMMON_CONSTANT_TERRITORY_ATTACK_NEED_AP) + (Common_Building_Manager.Get_Building_Level(1) - m_unit_info.territory_info.government_lv) * COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.eCOMMON_CONSTANT_TERRITORY_ATTACK_LEVEL_AP);
                    if (0 > actionPower)
                    {
                        actionPower = 0;
                    }
                }
            }
            else
            {
                actionPower = COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.eCOMMON_CONSTANT_RESOURCE_COLLECT_NEED_AP);
            }
        }
        else if (m_unit_info.unit_type == 13 && m_open_mode == eOpenMode.GUILDBUILDING_RESOURCE)
        {
            actionPower = COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.eCOMMON_CONSTANT_RESOURCE_COLLECT_NEED_AP);
        }
        return actionPower;
    }

    /// <summary>
    /// Shows the action point cost, coloured 1305 when it exceeds the player's current action power
    /// and 1104 otherwise.
    /// </summary>
    private void SetUseActionPower()
    {
        int actionPower = GetUserActionPower();
        string color = NrTSingleton<CTextParser>.Instance.GetTextColor("1104");
        if (actionPower > NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.GetNewActionPow())
        {
            color = NrTSingleton<CTextParser>.Instance.GetTextColor("1305");
        }
        string actionPowerText = string.Empty;
        string format = string.Empty;
        format = NrTSingleton<TableText>.Instance.GetTextByInterface("1201");
        NrTSingleton<CTextParser>.Instance.ReplaceParam(ref actionPowerText, new object[] { format, "num", actionPower });
        m_sbTemp.Length = 0;
        m_sbTemp.AppendFormat("{0}{1}", color, actionPowerText);
        m_Label_ActionPower.text = m_sbTemp.ToString();
        // With no cost the cost labels are hidden and the action text moves onto the select
        // button; with a cost the text goes to Label_GoAttack and the button text is cleared.
        if (actionPower <= 0)
        {
            m_Label_GoAttack.gameObject.SetActive(false);
            m_Label_ActionPower.gameObject.SetActive(false);
            if (m_open_mode == eOpenMode.EVACUATE)
            {
                m_BT_select.text = NrTSingleton<TableText>.Instance.GetTextByInterface("1740");
            }
            else
            {
                m_BT_select.text = NrTSingleton<TableText>.Instance.GetTextByInterface("248");
            }
        }
        else
        {
            m_Label_GoAttack.gameObject.SetActive(true);
            m_Label_ActionPower.gameObject.SetActive(true);
            if (m_open_mode == eOpenMode.EVACUATE)
            {
                m_Label_GoAttack.text = NrTSingleton<TableText>.Instance.GetTextByInterface("1740");
            }
            else
            {
                m_Label_GoAttack.text = NrTSingleton<TableText>.Instance.GetTextByInterface("248");
            }
            m_BT_select.text = string.Empty;
        }
    }

    /// <summary>
    /// Never negative: capacity 50 with 60 chosen gives 0.
    /// </summary>
    private int get_remain_place_soldier()
    {
        return System.Math.Max(0, m_TotalSolNum_Avilable - m_TotalSolNum_Cur);
    }

    /// <summary>
    /// Items that can still be carried, never negative.
    /// </summary>
    private int get_remain_loadage()
    {
        return System.Math.Max(0, m_unit_info.resource_info.itemnum - m_TotalLoadage_Cur);
    }

    /// <summary>
    /// Once the list holds as many distinct kinds as battle constant 78 allows, only kinds already
    /// in it may take soldiers. Example: limit 3 with kinds A, B and C chosen rejects D but still
    /// accepts more A.
    /// </summary>
    private bool can_select_solkind(int _solkind)
    {
        int maxKind = (int)BATTLE_CONSTANT_Manager.GetInstance().GetValue(78);
        if (m_list_battle_solkind.Count >= maxKind && !m_list_battle_solkind.Contains(_solkind))
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Keeps each kind once, so repeated adds do not fill the kind limit.
    /// </summary>
    private void add_select_solkind(int _solkind)
    {
        if (!m_list_battle_solkind.Contains(_solkind))
        {
            m_list_battle_solkind.Add(_solkind);
        }
    }

    private void remove_select_solkind(int _solkind)
    {
        m_list_battle_solkind.Remove(_solkind);
    }

    private void clear_selected_solkind()
    {
        m_list_battle_solkind.Clear();
    }

    /// <summary>
    /// Per-soldier load with both loadage buffs: base 10 with buffs 300 and 200 gives 10 + 10 × 500
    /// × 0.0001 = 10.5.
    /// </summary>
    private double GetLoadageOnBuff(int _solkind)
    {
        int buffLoadage = m_skillbuff_loadage + m_generalbuff_loadage;
        double loadage = Base_Soldier_Manager.Get_Instance().Get_Loadage(_solkind);
        loadage += loadage * buffLoadage * 0.0001f;
        return loadage;
    }

    /// <summary>
    /// Recomputes troop total, battle point and the travel speed from all sliders, then refreshes
    /// time, load and, for monsters in NORMAL mode, the win guess.
    /// </summary>
    private void total_sol_num_update()
    {
        m_TotalSolNum_Cur = 0;
        m_SolderBattlePoint = 0d;
        float finalMoveSpeed = 0f;
        foreach (KeyValuePair<int, Sol_Slider> pair in m_sol_slider_list)
        {
            Sol_Slider slider = pair.Value;
            if (slider != null)
            {
                m_TotalSolNum_Cur += slider.cur_sol_num;
                if (slider.cur_sol_num > 0)
                {
                    int unitType = -1;
                    int targetType = -1;
                    // Only NORMAL and ALLYBATTLE_GATHER pass the unit type and only
                    // ALLYBATTLE_JOIN passes the gather target type; every other mode passes -1
                    // for both.
                    if (m_open_mode == eOpenMode.NORMAL || m_open_mode == eOpenMode.ALLYBATTLE_GATHER)
                    {
                        unitType = m_unit_info.unit_type;
                    }
                    else if (m_open_mode == eOpenMode.ALLYBATTLE_JOIN)
                    {
                        targetType = m_gather_info.TargetType;
                    }
                    float moveSpeed = NrTSingleton<CharBuffManager>.Instance.Calc_War_Move_Speed(slider.sol_kind, unitType, targetType, m_Select_gid);
                    // total_Time_update multiplies distance by this value, so the kind giving the
                    // largest value sets the travel time.
                    finalMoveSpeed = System.Math.Max(finalMoveSpeed, moveSpeed);
                    m_SolderBattlePoint += slider.cur_sol_num * Base_Soldier_Manager.Get_Instance().Get_BattlePoint(slider.sol_kind);
                }
            }
        }
        string solNumText = string.Empty;
        NrTSingleton<CTextParser>.Instance.ReplaceParam(ref solNumText, new object[] { NrTSingleton<TableText>.Instance.GetTextByInterface("423"), "solnum", Plugin_Common.Number_Format((long)m_TotalSolNum_Cur), "maxsolnum", Plugin_Common.Number_Format((long)m_TotalSolNum_Avilable) });
        m_La_SolNum.text = solNumText;
        string battlePointText = string.Empty;
        // The "#,###" format writes 12345.6 as "12,346" and 0 as an empty string.
        NrTSingleton<CTextParser>.Instance.ReplaceParam(ref battlePointText, new object[] { NrTSingleton<TableText>.Instance.GetTextByInterface("156"), "BTPoint", string.Format("{0:#,###}", m_SolderBattlePoint) });
        m_La_BPoint.text = battlePointText;
        total_Time_update(finalMoveSpeed);
        total_loadage_update();
        if (m_unit_info.unit_type == 0 && m_open_mode == eOpenMode.NORMAL)
        {
            MonsterAttackRate();
        }
    }

    /// <summary>
    /// Recomputes the carried amount for unit types 2, 5, 6, 7, 13 and 14, and only when at least
    /// one general is listed. Each kind's load is truncated, summed and divided by the resource
    /// weight with integer division.
    /// </summary>
    private void total_loadage_update()
    {
        if (m_unit_info.unit_type != 2 && m_unit_info.unit_type != 5 && m_unit_info.unit_type != 6 && m_unit_info.unit_type != 7 && m_unit_info.unit_type != 13 && m_unit_info.unit_type != 14 || m_GeneralList.Length <= 0)
        {
            return;
        }
        m_TotalLoadage_Cur = 0;
        foreach (KeyValuePair<int, Sol_Slider> pair in m_sol_slider_list)
        {
            Sol_Slider slider = pair.Value;
            if (slider != null)
            {
                // Example: 100 soldiers at 12.6 carry 1260; 3 soldiers at 10.5 carry 31.5,
                // truncated to 31.
                double loadage = System.Math.Truncate(slider.cur_sol_num * GetLoadageOnBuff(slider.sol_kind));
                m_TotalLoadage_Cur += (int)loadage;
            }
        }
        int weight = 0;
        // Enthrone types 5 to 7 refresh itemnum from the explore reward table as SetSolList does
        // and use its item weight; without a reward row the weight stays 0 and the sum is not
        // divided.
        if (m_unit_info.unit_type == 5 || m_unit_info.unit_type == 6 || m_unit_info.unit_type == 7)
        {
            NrDataEnthroneExploreReward reward = NrTSingleton<NrTableEnthroneExploreReward>.Instance.GetData((int)m_unit_info.unique);
            if (reward != null)
            {
                m_unit_info.resource_info.itemnum = reward.collectLimit;
                weight = reward.itemWeight;
                long curTime = Plugin_Common.GetCurTime();
                long remainTime = m_unit_info.enthrone_info.reignTimeEnd - curTime - 1L;
                if (remainTime > 0L && reward.itemCollectTime > 0)
                {
                    m_unit_info.resource_info.itemnum = System.Math.Min((int)(remainTime / reward.itemCollectTime), m_unit_info.resource_info.itemnum);
                }
                else
                {
                    m_unit_info.resource_info.itemnum = 0;
                }
            }
        }
        else if (m_unit_info.unit_type == 14)
        {
            weight = Plugin_Common.get_resource_weight(1);
        }
        else
        {
            weight = Plugin_Common.get_resource_weight(m_unit_info.resource_info.resource_type);
        }
        if (weight > 0)
        {
            // Example: 1260 load units at weight 5 give 252 items.
            m_TotalLoadage_Cur /= weight;
        }
        // Unit type 14 shows the uncapped amount in the transport label; other types are capped at
        // itemnum before being shown.
        if (m_unit_info.unit_type == 14)
        {
            m_La_TransResNum.text = Plugin_Common.Number_Format((long)m_TotalLoadage_Cur);
        }
        else
        {
            m_TotalLoadage_Cur = System.Math.Min(m_TotalLoadage_Cur, m_unit_info.resource_info.itemnum);
            m_La_ResNum.text = Plugin_Common.Number_Format((long)m_TotalLoadage_Cur);
        }
    }

    /// <summary>
    /// Writes the travel time label. A speed of 0, as when nothing is selected, clears it.
    /// </summary>
    private void total_Time_update(float final_move_speed)
    {
        if (final_move_speed > 0f)
        {
            // EVACUATE shows the caller's hour value instead of a travel time.
            if (m_open_mode == eOpenMode.EVACUATE)
            {
                string timeText = string.Empty;
                NrTSingleton<CTextParser>.Instance.ReplaceParam(ref timeText, new object[] { NrTSingleton<TableText>.Instance.GetTextByInterface("228"), "hour", m_userset_time });
                m_La_Time.text = timeText;
            }
            else
            {
                TERRITORY_INFO territory = UserTerritroyManager.Get_UserTerritoryInfo();
                // Without the player's territory info the label keeps its previous text.
                if (territory == null)
                {
                    return;
                }
                float distance = 0f;
                if (m_open_mode == eOpenMode.ALLYBATTLE_JOIN)
                {
                    distance = NrTSingleton<WorldCellManager>.Instance.CalcDistance(territory.i32PosX, territory.i32PosY, m_gather_info.AttackPosX, m_gather_info.AttackPosY);
                }
                else
                {
                    CELL_POS targetPos = new CELL_POS(m_unit_info.pos);
                    if (Plugin_Common.IsEnthroneUnit(m_unit_info.unit_type))
                    {
                        // cellsize is an area: 9 gives a side of 3 and an offset of 1, so the
                        // distance is measured to the middle cell of the enthrone unit.
                        int cellSide = (int)Mathf.Sqrt((float)m_unit_info.cellsize);
                        int halfSide = Mathf.FloorToInt(cellSide / 2f);
                        targetPos.m_iPosX += halfSide;
                        targetPos.m_iPosY += halfSide;
                    }
                    distance = NrTSingleton<WorldCellManager>.Instance.CalcDistance(territory.i32PosX, territory.i32PosY, targetPos.m_iPosX, targetPos.m_iPosY);
                }
                // Distance 12.5 at speed 40 gives a move time of 500.
                long moveTime = (long)System.Math.Ceiling((double)(distance * final_move_speed));
                // The start is checked with size 4 and the target with its own cellsize; a hit on
                // either adds enthrone constant 28 / 10000 of the time, so 500 with 5000 becomes
                // 750.
                bool speedDown = NrTSingleton<NrTableWorldDeathLandPenalty>.Instance.IsMoveSpeedDown(territory.i32PosX, territory.i32PosY, 4);
                if (!speedDown)
                {
                    speedDown = NrTSingleton<NrTableWorldDeathLandPenalty>.Instance.IsMoveSpeedDown(m_unit_info.pos.m_iPosX, m_unit_info.pos.m_iPosY, m_unit_info.cellsize);
                }
                if (speedDown)
                {
                    double penaltyRate = NrTSingleton<NrTableEnthroneConstant>.Instance.GetValue(28, 0) / 10000d;
                    double penaltyTime = moveTime * penaltyRate;
                    moveTime += (long)penaltyTime;
                }
                // Territory targets, and unit type 2 targets that are owned or have a coming user,
                // never show less than battle constant 99.
                if (m_unit_info.unit_type == 1 || (m_unit_info.unit_type == 2 && m_unit_info.resource_info.char_id != 0L || m_unit_info.unit_type == 2 && NrTSingleton<UserData>.Instance.bComing_User_Exist))
                {
                    if (moveTime < (long)BATTLE_CONSTANT_Manager.GetInstance().GetValue(99))
                    {
                        moveTime = (long)BATTLE_CONSTANT_Manager.GetInstance().GetValue(99);
                    }
                }
                m_La_Time.text = Plugin_Common.CustomConvertTime_Ing(moveTime);
            }
        }
        else
        {
            m_La_Time.text = string.Empty;
        }
    }

    /// <summary>
    /// Shows the win guess for a monster target. Example: 12000 against 10000 gives a rate of 12000
    /// / 10000 - 1 = 0.2. Nothing is shown when the monster or its soldier detail row is missing.
    /// </summary>
    private void MonsterAttackRate()
    {
        WORLD_MONSTER monster = NrTSingleton<NrTableWorldMonster_Manager>.Instance.GetData(m_unit_info.unique);
        if (monster == null)
        {
            return;
        }
        MONSTER_SOLDIER_DETAIL monsterDetail = NrTSingleton<NrTableMonsterSoldierDetail_Manager>.Instance.GetMonsterData(monster.group_mon);
        if (monsterDetail == null)
        {
            return;
        }
        double rate = m_SolderBattlePoint / m_MonsterBattlePoint - 1d;
        m_La_MonBattleGuess.gameObject.SetActive(true);
        m_La_MonBattleGuess.text = NrTSingleton<NrTableWorldMonster_Manager>.Instance.Get_MonGuessString(rate);
    }

    /// <summary>
    /// One kind 1 entry with 30 waiting, matching the fixed soldier slot OnClickSelect sends in
    /// dummy mode.
    /// </summary>
    private NrSoldierInfo[] GetDummySoldierList()
    {
        NrSoldierInfo[] dummyList = new NrSoldierInfo[1];
        dummyList[0] = new NrSoldierInfo();
        dummyList[0].SOLKind = 1;
        dummyList[0].PosType = 0;
        dummyList[0].Sol_Cnt = 30;
        return dummyList;
    }

    /// <summary>
    /// Validates the selection, builds BATTLE_INFO, rechecks the capacity and dispatches by mode.
    /// Early returns leave the dialog open; the normal path ends by closing the world-map info
    /// dialogs and this form.
    /// </summary>
    private void OnClickSelect(UITextButton obj)
    {
        NrGeneral general = NrTSingleton<NrCharacterManager>.Instance.GetGeneral(m_Select_gid);
        if (general == null)
        {
            // The missing-general message is suppressed while the tutorial dialog is visible.
            if (!MonoBehaviour_Singleton<UIMgr>.Instance.IsVisible(G_ID.TUTORIAL_DLG))
            {
                Main_UI_SystemMessage.ADDMessage(NrTSingleton<TableText>.Instance.GetTextByNotify("154"), SYSTEM_MESSAGE_TYPE.NEGATIVE_MESSAGE);
            }
            return;
        }
        // ALLYBATTLE_JOIN needs the gather record; every other mode needs the unit info.
        if (m_open_mode == eOpenMode.ALLYBATTLE_JOIN)
        {
            if (m_gather_info == null)
            {
                return;
            }
        }
        else if (m_unit_info == null)
        {
            return;
        }
        BATTLE_INFO battleInfo = new BATTLE_INFO();
        battleInfo.char_id = NrTSingleton<NrCharacterManager>.Instance.GetCharID();
        // ALLYBATTLE_GATHER and the fallback branch derive war_type from the unit type; the other
        // modes use fixed values. The gather branch also closes the guild battle call dialog.
        if (m_open_mode == eOpenMode.ALLYBATTLE_GATHER)
        {
            battleInfo.war_type = Plugin_Common.get_war_type(m_unit_info.unit_type);
            NewGuild_Battle_Call_DLG callDlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<NewGuild_Battle_Call_DLG>(G_ID.NEWGUILD_BATTLE_CALL_DLG, string.Empty);
            if (callDlg != null)
            {
                callDlg.Close();
            }
        }
        else if (m_open_mode == eOpenMode.ALLYBATTLE_JOIN)
        {
            battleInfo.war_type = 4;
        }
        else if (m_open_mode == eOpenMode.BATTLESUPPORT)
        {
            battleInfo.war_type = 6;
        }
        else if (m_open_mode == eOpenMode.EVACUATE)
        {
            battleInfo.war_type = 7;
        }
        else if (m_open_mode == eOpenMode.ENTHRONE_COLLECT)
        {
            battleInfo.war_type = 13;
        }
        else if (m_open_mode == eOpenMode.GUILDBUILDING_SUPPORT)
        {
            battleInfo.war_type = 15;
        }
        else if (m_open_mode == eOpenMode.GUILDBUILDING_RESOURCE)
        {
            battleInfo.war_type = 16;
        }
        else if (m_open_mode == eOpenMode.GUILDBUILDING_WAREHOUSE_SAVE)
        {
            battleInfo.war_type = 17;
        }
        else if (m_open_mode == eOpenMode.GUILDBUILDING_WAREHOUSE_WITHDRAW)
        {
            battleInfo.war_type = 18;
        }
        else if (m_open_mode == eOpenMode.ENTHRONE_BATTLESUPPORT)
        {
            battleInfo.war_type = 22;
        }
        else
        {
            battleInfo.war_type = Plugin_Common.get_war_type(m_unit_info.unit_type);
        }
        // A join targets the gather attack position and its AllyBattleID; every other mode targets
        // the unit's ID and position.
        if (m_open_mode == eOpenMode.ALLYBATTLE_JOIN)
        {
            battleInfo.allybattle_id = m_gather_info.AllyBattleID;
            battleInfo.to_pos.m_iPosX = m_gather_info.AttackPosX;
            battleInfo.to_pos.m_iPosY = m_gather_info.AttackPosY;
        }
        else
        {
            battleInfo.target_id = m_unit_info.unit_id;
            battleInfo.to_pos = m_unit_info.pos;
        }
        battleInfo.gid = m_Select_gid;
        // Counts come from the sliders, kind order from the character manager's list; each kind
        // with a positive count fills the next soldiers slot in turn.
        List<NrSoldierInfo> soldierList = NrTSingleton<NrCharacterManager>.Instance.GetSoldierList();
        int kindCount = 0;
        int totalSolNum = 0;
        if (DummyResouceCollect.IsActive)
        {
            battleInfo.soldiers[0].solkind = 1;
            battleInfo.soldiers[0].solnum = 30;
            totalSolNum += 30;
            kindCount++;
        }
        else
        {
            for (int i = 0; i < soldierList.Count; i++)
            {
                NrSoldierInfo soldier = soldierList[i];
                if (soldier == null || soldier.PosType != 0)
                {
                    continue;
                }
                if (!m_sol_slider_list.ContainsKey(soldier.SOLKind))
                {
                    continue;
                }
                Sol_Slider slider = m_sol_slider_list[soldier.SOLKind];
                if (slider != null)
                {
                    int solNum = slider.cur_sol_num;
                    if (solNum <= 0)
                    {
                        continue;
                    }
                    battleInfo.soldiers[kindCount].solkind = soldier.SOLKind;
                    battleInfo.soldiers[kindCount].solnum = solNum;
                    totalSolNum += solNum;
                    kindCount++;
                }
            }
        }
        // Nothing chosen: a notify message is shown and nothing is sent.
        if (kindCount <= 0)
        {
            DLG_Notify_Message_mobile notifyDlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<DLG_Notify_Message_mobile>(G_ID.NOTIFY_MESSAGE_DLG, string.Empty);
            if (notifyDlg != null)
            {
                string message = NrTSingleton<TableText>.Instance.GetTextByNotify("180");
                notifyDlg.Set_MessageType(eCOMMON_NOTIFY_MESSAGE_TYPE.eONLY_TEXT_MESSAGE, message);
            }
            return;
        }
        // Same capacity rule as Set_Select_General, recomputed from current buffs at send time.
        int maxSolNum = general.calc_sol_max_available();
        int buffValue = 0;
        buffValue = (int)NrTSingleton<CharBuffManager>.Instance.GetBuffValueSum(0L, 17200);
        if (buffValue > 0)
        {
            maxSolNum += (int)(buffValue * 0.0001 * maxSolNum);
        }
        buffValue = (int)NrTSingleton<CharBuffManager>.Instance.GetBuffValueSum(0L, 16400);
        maxSolNum += buffValue;
        if (m_open_mode == eOpenMode.ALLYBATTLE_GATHER)
        {
            int buildingLevel = Common_Building_Manager.Get_Building_Level_byKind(1300);
            int saveMax = Territory_Total_Manager.Get_Instance().Get_SaveMaxCount(1300, buildingLevel);
            maxSolNum = System.Math.Min(maxSolNum, saveMax);
        }
        else if (m_open_mode == eOpenMode.ALLYBATTLE_JOIN)
        {
            int remainGather = m_gather_info.GatherSolNum - m_gather_info.CurHaveSolNum;
            if (remainGather <= 0)
            {
                maxSolNum = 0;
            }
            else
            {
                maxSolNum = System.Math.Min(maxSolNum, remainGather);
            }
        }
        else if (m_open_mode == eOpenMode.GUILDBUILDING_SUPPORT)
        {
            int remainSupport = supportMaxNum - supportNowNum;
            if (remainSupport <= 0)
            {
                maxSolNum = 0;
            }
            else
            {
                maxSolNum = System.Math.Min(maxSolNum, remainSupport);
            }
        }
        else if (m_open_mode == eOpenMode.ENTHRONE_BATTLESUPPORT)
        {
            int buildingLevel = Common_Building_Manager.Get_Building_Level_byKind(1300);
            int saveMax = Territory_Total_Manager.Get_Instance().Get_SaveMaxCount(1300, buildingLevel);
            maxSolNum = System.Math.Min(maxSolNum, saveMax);
        }
        else if (m_open_mode == eOpenMode.NORMAL)
        {
            if (Plugin_Common.IsEnthroneUnit(m_unit_info.unit_type))
            {
                int buildingLevel = Common_Building_Manager.Get_Building_Level_byKind(1300);
                int saveMax = Territory_Total_Manager.Get_Instance().Get_SaveMaxCount(1300, buildingLevel);
                maxSolNum = System.Math.Min(maxSolNum, saveMax);
            }
        }
        else if (m_open_mode == eOpenMode.GUILDBUILDING_WAREHOUSE_SAVE)
        {
            battleInfo.save_resource_info.i32SaveRiceNum = 10000;
            battleInfo.save_resource_info.i32SaveWoodNum = 10000;
            battleInfo.save_resource_info.i32SaveCopperNum = 10000;
            battleInfo.save_resource_info.i32SaveIronNum = 10000;
            battleInfo.save_resource_info.i32UseItemNum = 100;
        }
        // A total above the recomputed capacity shows a message and stops before any request.
        if (maxSolNum < totalSolNum)
        {
            string overMessage = NrTSingleton<TableText>.Instance.GetTextByNotify("889");
            DLG_Notify_Message_mobile.SetNotifyMsg(eCOMMON_NOTIFY_MESSAGE_TYPE.eONLY_TEXT_MESSAGE, overMessage, true, false);
            return;
        }
        // The button click event fires before the dummy paths, so tutorial conditions see it in
        // both cases.
        NrTSingleton<EventConditionHandler>.Instance.FormButtonClick.OnTrigger(G_ID.SELECT_SOL_DLG, "BT_select", null);
        // Dummy resource and monster modes hand the selection to their simulators and return
        // before the closing calls at the end, so this form stays open.
        if (DummyResouceCollect.IsActive)
        {
            DummyResouceCollect.Instance.SendToResource(m_Select_gid);
            return;
        }
        if (DummyMonster.IsActive)
        {
            DummyMonster.Instance.SendToMonster(m_Select_gid, totalSolNum, battleInfo.soldiers);
            return;
        }
        FocusEffect.DisableEffect();
        switch (m_open_mode)
        {
            case eOpenMode.NORMAL:
            case eOpenMode.ALLYBATTLE_JOIN:
            case eOpenMode.ENTHRONE_BATTLESUPPORT:
            case eOpenMode.GUILDBUILDING_RESOURCE:
                // Only this request carries forceMove; the evacuate, support and collect requests
                // below leave it unset.
                PROTOCOL.GAME.GS_WAR_START_REQ warStartReq = new PROTOCOL.GAME.GS_WAR_START_REQ();
                warStartReq.battle_info = battleInfo;
                warStartReq.forceMove = moveForceFlag;
                PROTOCOL.SendPacket.GetInstance().SendObject(51044, warStartReq);
                break;
            case eOpenMode.ALLYBATTLE_GATHER:
                PROTOCOL.GAME.GS_ALLYBATTLE_GATHER_SET_REQ gatherSetReq = new PROTOCOL.GAME.GS_ALLYBATTLE_GATHER_SET_REQ();
                gatherSetReq.battle_info = battleInfo;
                gatherSetReq.gather_minute = m_userset_time;
                PROTOCOL.SendPacket.GetInstance().SendObject(51368, gatherSetReq);
                NrTSingleton<FormsManager>.Instance.CloseForm(G_ID.NEWGUILD_BATTLE_CALL_DLG);
                break;
            case eOpenMode.EVACUATE:
                PROTOCOL.GAME.GS_WAR_START_REQ evacuateReq = new PROTOCOL.GAME.GS_WAR_START_REQ();
                evacuateReq.battle_info = battleInfo;
                evacuateReq.param1 = m_userset_time;
                PROTOCOL.SendPacket.GetInstance().SendObject(51044, evacuateReq);
                MonoBehaviour_Singleton<UIMgr>.Instance.Close(G_ID.EVACUATE_DLG, string.Empty);
                break;
            case eOpenMode.BATTLESUPPORT:
            case eOpenMode.GUILDBUILDING_SUPPORT:
                // BATTLESUPPORT gets no support cap in Set_Select_General, so the room left at the
                // support target is checked here for both support modes; an overflow shows a
                // message instead of sending.
                int remainSupportNum = supportMaxNum - supportNowNum;
                if (totalSolNum > remainSupportNum)
                {
                    DLG_Notify_Message_mobile.SetNotifyMsg(NrTSingleton<TableText>.Instance.GetTextByInterface("1564"));
                }
                else
                {
                    PROTOCOL.GAME.GS_WAR_START_REQ supportReq = new PROTOCOL.GAME.GS_WAR_START_REQ();
                    supportReq.battle_info = battleInfo;
                    PROTOCOL.SendPacket.GetInstance().SendObject(51044, supportReq);
                }
                break;
            case eOpenMode.ENTHRONE_COLLECT:
                PROTOCOL.GAME.GS_WAR_START_REQ collectReq = new PROTOCOL.GAME.GS_WAR_START_REQ();
                collectReq.battle_info = battleInfo;
                PROTOCOL.SendPacket.GetInstance().SendObject(51044, collectReq);
                break;
            case eOpenMode.GUILDBUILDING_WAREHOUSE_SAVE:
                // Both warehouse modes open the same dialog in its save or withdraw state and pass
                // the computed load total.
                Dlg_GuildBuilding_Warehouse_Save saveDlg = NrTSingleton<FormsManager>.Instance.ShowForm(G_ID.GUILDBUILDING_WAREHOUSE_SAVE_DLG) as Dlg_GuildBuilding_Warehouse_Save;
                if (saveDlg != null)
                {
                    saveDlg.SetState(Dlg_GuildBuilding_Warehouse_Save.E_WAREHOUSE_MODE.E_WAREHOUSE_SAVE);
                    saveDlg.SetData(m_unit_info, battleInfo, warehouseinfo, m_TotalLoadage_Cur);
                }
                break;
            case eOpenMode.GUILDBUILDING_WAREHOUSE_WITHDRAW:
                Dlg_GuildBuilding_Warehouse_Save withdrawDlg = NrTSingleton<FormsManager>.Instance.ShowForm(G_ID.GUILDBUILDING_WAREHOUSE_SAVE_DLG) as Dlg_GuildBuilding_Warehouse_Save;
                if (withdrawDlg != null)
                {
                    withdrawDlg.SetState(Dlg_GuildBuilding_Warehouse_Save.E_WAREHOUSE_MODE.E_WAREHOUSE_WITHDRAW);
                    withdrawDlg.SetData(m_unit_info, battleInfo, warehouseinfo, m_TotalLoadage_Cur);
                }
                break;
            default:
                break;
        }
        MonoBehaviour_Singleton<UIMgr>.Instance.Close(G_ID.WORLDMAP_UNIT_INFO_DLG, string.Empty);
        NrTSingleton<FormsManager>.Instance.CloseForm(G_ID.WORLDMAP_RESOURCE_INFO_DLG);
        MonoBehaviour_Singleton<UIMgr>.Instance.Close(G_ID.WORLDMAP_MONSTER_INFO_DLG, string.Empty);
        MonoBehaviour_Singleton<UIMgr>.Instance.Close(G_ID.WORLDMAP_TERRITORY_INFO_DLG, string.Empty);
        NrTSingleton<FormsManager>.Instance.CloseForm(G_ID.WORLDMAP_ENTHRONE_INFO_DLG);
        base.Close();
    }

    /// <summary>
    /// Clamps a typed count to this kind's waiting count, or to 0 when the kind is blocked or the
    /// value is negative, moves the slider to match and refreshes the totals. cur_sol_num is
    /// written by the slider change handler, not here. Example: 55 typed for a kind with 40 waiting
    /// puts the slider at 1.0.
    /// </summary>
    private void OnInputText(UISlider hs_solnum, NrSoldierInfo _data, int _value)
    {
        int inputNum = _value;
        NrSoldierInfo soldier = _data;
        if (!can_select_solkind(soldier.SOLKind))
        {
            Main_UI_SystemMessage.ADDMessage(NrTSingleton<TableText>.Instance.GetTextByNotify("61"), SYSTEM_MESSAGE_TYPE.NEGATIVE_MESSAGE);
            inputNum = 0;
        }
        else if (inputNum > soldier.Sol_Cnt)
        {
            inputNum = soldier.Sol_Cnt;
        }
        else if (inputNum < 0)
        {
            inputNum = 0;
        }
        if (hs_solnum != null)
        {
            hs_solnum.value = (float)inputNum / (float)soldier.Sol_Cnt;
        }
        total_sol_num_update();
        // The kind list follows the clamped count: above zero adds the kind, zero removes it and
        // frees a place under the kind limit.
        if (inputNum > 0)
        {
            add_select_solkind(soldier.SOLKind);
        }
        else
        {
            remove_select_solkind(soldier.SOLKind);
        }
    }

    /// <summary>
    /// Only warns when the kind is blocked by the kind limit; the count is left as typed.
    /// </summary>
    private void OnTextCommited(NrSoldierInfo _data, int _value)
    {
        NrSoldierInfo soldier = _data;
        if (!can_select_solkind(soldier.SOLKind))
        {
            Main_UI_SystemMessage.ADDMessage(NrTSingleton<TableText>.Instance.GetTextByNotify("61"), SYSTEM_MESSAGE_TYPE.NEGATIVE_MESSAGE);
        }
    }

    /// <summary>
    /// Sets the kind's count from the slider position, rounds to the nearest soldier and rewrites
    /// the text field when it differs. Example: 40 waiting at 0.25 gives 10. A blocked kind is
    /// reset to zero with a warning instead.
    /// </summary>
    private void OnMoveSlider(UISlider slider, UIInput TF_solnum, NrSoldierInfo sol_info, int val)
    {
        if (!can_select_solkind(sol_info.SOLKind))
        {
            Main_UI_SystemMessage.ADDMessage(NrTSingleton<TableText>.Instance.GetTextByNotify("61"), SYSTEM_MESSAGE_TYPE.NEGATIVE_MESSAGE);
            slider.value = 0f;
            return;
        }
        Sol_Slider solSlider = m_sol_slider_list[sol_info.SOLKind];
        if (solSlider == null)
        {
            return;
        }
        int solNum = Mathf.RoundToInt(solSlider.max_sol_num * slider.value);
        solSlider.cur_sol_num = solNum;
        if (val != solNum)
        {
            TF_solnum.value = solNum.ToString();
        }
        total_sol_num_update();
        if (m_TotalSolNum_Avilable <= solNum)
        {
            solNum = m_TotalSolNum_Avilable;
        }
        // A positive count keeps the kind in the kind list; zero removes it.
        if (solNum > 0)
        {
            add_select_solkind(sol_info.SOLKind);
        }
        else
        {
            remove_select_solkind(sol_info.SOLKind);
        }
    }

    /// <summary>
    /// Called when a drag ends; a kind blocked by the kind limit is reset to zero with a warning,
    /// anything else is left unchanged.
    /// </summary>
    private void clamp_slide_value(UISlider slider, NrSoldierInfo sol_info, float val)
    {
        Sol_Slider solSlider = m_sol_slider_list[sol_info.SOLKind];
        if (!can_select_solkind(sol_info.SOLKind))
        {
            Main_UI_SystemMessage.ADDMessage(NrTSingleton<TableText>.Instance.GetTextByNotify("61"), SYSTEM_MESSAGE_TYPE.NEGATIVE_MESSAGE);
            slider.value = 0f;
            return;
        }
    }

    /// <summary>
    /// Opens the sub-general picker with a sort order for the mode: loadage sort for unowned unit
    /// type 2 targets without a coming user, guild resource, enthrone collect and evacuate; command
    /// sort otherwise. Modes without a case, such as the warehouse modes, close the picker at once.
    /// </summary>
    private void Click_GenSelect(UITextButton _obj)
    {
        SubGeneral_Select_Dlg selectDlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<SubGeneral_Select_Dlg>(G_ID.SUBGENERAL_SELECE_DLG, string.Empty);
        if (selectDlg != null)
        {
            switch (m_open_mode)
            {
                case eOpenMode.NORMAL:
                    if (m_unit_info.unit_type == 2)
                    {
                        if (m_unit_info.resource_info.char_id != 0L || NrTSingleton<UserData>.Instance.bComing_User_Exist)
                        {
                            selectDlg.SetOpenMode(OpenMode.SELECT_WORLDMAP, 1, GENERAL_SORT_SUBGENRAL.SORT_CMD, 0);
                        }
                        else
                        {
                            selectDlg.SetOpenMode(OpenMode.SELECT_WORLDMAP, 1, GENERAL_SORT_SUBGENRAL.SORT_LOADAGE, 3);
                        }
                    }
                    else
                    {
                        selectDlg.SetOpenMode(OpenMode.SELECT_WORLDMAP, 1, GENERAL_SORT_SUBGENRAL.SORT_CMD, 0);
                    }
                    break;
                case eOpenMode.ALLYBATTLE_JOIN:
                    selectDlg.SetOpenMode(OpenMode.SELECT_WORLDMAP, 1, GENERAL_SORT_SUBGENRAL.SORT_CMD, 0);
                    break;
                case eOpenMode.ALLYBATTLE_GATHER:
                    selectDlg.SetOpenMode(OpenMode.SELECT_WORLDMAP, 1, GENERAL_SORT_SUBGENRAL.SORT_CMD, 0);
                    break;
                case eOpenMode.BATTLESUPPORT:
                    selectDlg.SetOpenMode(OpenMode.SELECT_WORLDMAP, 1, GENERAL_SORT_SUBGENRAL.SORT_CMD, 0);
                    break;
                case eOpenMode.GUILDBUILDING_SUPPORT:
                    selectDlg.SetOpenMode(OpenMode.SELECT_WORLDMAP, 1, GENERAL_SORT_SUBGENRAL.SORT_CMD, 0);
                    break;
                case eOpenMode.GUILDBUILDING_RESOURCE:
                    selectDlg.SetOpenMode(OpenMode.SELECT_WORLDMAP, 1, GENERAL_SORT_SUBGENRAL.SORT_LOADAGE, 3);
                    break;
                case eOpenMode.ENTHRONE_COLLECT:
                    selectDlg.SetOpenMode(OpenMode.SELECT_WORLDMAP, 1, GENERAL_SORT_SUBGENRAL.SORT_LOADAGE, 3);
                    break;
                case eOpenMode.ENTHRONE_BATTLESUPPORT:
                    selectDlg.SetOpenMode(OpenMode.SELECT_WORLDMAP, 1, GENERAL_SORT_SUBGENRAL.SORT_CMD, 0);
                    break;
                case eOpenMode.EVACUATE:
                    selectDlg.SetOpenMode(OpenMode.SELECT_WORLDMAP, 1, GENERAL_SORT_SUBGENRAL.SORT_LOADAGE, 3);
                    break;
                default:
                    selectDlg.Close();
                    break;
            }
        }
    }

    /// <summary>
    /// Turning auto-fill off rebuilds every kind at 0; turning it on refills the kinds in sort
    /// order from the capacity.
    /// </summary>
    private void Click_AutoSol(UITextButton _obj)
    {
        m_bSolAutoCheck = !m_bSolAutoCheck;
        SetSolList();
    }

    /// <summary>
    /// Shows or hides the travel time detail layer.
    /// </summary>
    private void OnClickTimeInfo(UITextButton obj)
    {
        TsLog.Log("OnClickTimeInfo", new object[0]);
        togTimeInfo = !togTimeInfo;
        base.SetShowLayer(6, togTimeInfo);
    }

    public void InitData()
    {
    }

    private void Set_General()
    {
        long generalID = NrTSingleton<UserData>.Instance.FirstActingGeneral.GetGeneralID(m_Select_gid);
        NrGeneral general = NrTSingleton<NrCharacterManager>.Instance.GetGeneral(generalID);
        if (m_unit_info.unit_type == 2 && m_unit_info.resource_info.char_id == 0L && m_unit_info.unit_type == 2 && !NrTSingleton<UserData>.Instance.bComing_User_Exist)
        {
            if (general == null || general.GetPosType() != 0 || general.GetActive() != 1)
            {
                float bestRate = 0f;
                float buffRate = 0f;
                NrGeneral[] activeGenerals = NrTSingleton<NrCharacterManager>.Instance.GetActiveGeneralList();
                for (int i = 0; i < activeGenerals.Length; i++)
                {
                    if (activeGenerals[i].GetPosType() == 0)
                    {
                        activeGenerals[i].SetBuffRateUnit(m_unit_info.unit_type, m_unit_info.resource_info.resource_type);
                        buffRate = activeGenerals[i].StatBuffRate;
                        if (bestRate < buffRate)
                        {
                            bestRate = buffRate;
                            generalID = activeGenerals[i].GetGeneralID();
                        }
                    }
                }
            }
        }
        else if (general == null || general.GetPosType() != 0 || general.GetActive() != 1)
        {
            float bestStr = 0f;
            float str = 0f;
            NrGeneral[] activeGenerals = NrTSingleton<NrCharacterManager>.Instance.GetActiveGeneralList();
            for (int i = 0; i < activeGenerals.Length; i++)
            {
                if (activeGenerals[i].GetPosType() == 0)
                {
                    str = activeGenerals[i].Get_STR(activeGenerals[i].GetGrade(), 0);
                    if (bestStr < str)
                    {
                        bestStr = str;
                        generalID = activeGenerals[i].GetGeneralID();
                    }
                }
            }
        }
        if (0L < generalID)
        {
            Set_Select_General(generalID);
        }
    }

    /// <summary>
    /// Selection state of one soldier kind: cur_sol_num is the chosen count, max_sol_num the
    /// waiting count it was built from, and info the soldier record bound to its row.
    /// </summary>
    public class Sol_Slider
    {
        public int sol_kind;
        public byte pos_type;
        public int cur_sol_num;
        public int max_sol_num;
        public NrSoldierInfo info;
    }

    private enum NLB_Sol_Columns
    {
        DT_SolselectBG = 0,
        La_SolCategory = 1,
        DT_SolImage = 2,
        DT_SolnumBG = 3,
        La_Solname = 4,
        Tf_SolNum = 5,
        BT_Minus = 6,
        BT_Plus = 7,
        DT_HSSolBG = 8,
        HS_SolNUM = 9,
        DT_TierBG0 = 10,
        La_Tier0 = 11,
        BT_SolSet = 12,
    }

    /// <summary>
    /// Modes chosen by the Set* methods; each one selects its own capacity cap, action point cost,
    /// war_type, request and general sort.
    /// </summary>
    public enum eOpenMode
    {
        NORMAL = 0,
        ALLYBATTLE_GATHER = 1,
        ALLYBATTLE_JOIN = 2,
        BATTLESUPPORT = 3,
        EVACUATE = 4,
        ENTHRONE_COLLECT = 5,
        ENTHRONE_BATTLESUPPORT = 6,
        GUILDBUILDING_SUPPORT = 7,
        GUILDBUILDING_RESOURCE = 8,
        GUILDBUILDING_WAREHOUSE_SAVE = 9,
        GUILDBUILDING_WAREHOUSE_WITHDRAW = 10,
    }
}
