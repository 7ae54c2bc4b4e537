/*
 * Shows the soldiers of both sides of a war record in two scroll lists, grouped by owner. Callers
 * add entries with AddAttackSol and AddDefenseSol, then call ShowInfo. ShowInfo copies each list
 * into an array sorted by CharID and then by the soldier kind's sort number, keeps that array in
 * m_attack_sorted or m_defense_sorted, and adds the entries that have a kind to the matching
 * BindScrollView. The views raise OnChange with an item and its data, which SetNLB_AttackItem and
 * SetNLB_DefenceItem handle. These use PrevCharID on the stored array to decide whether a row
 * opens a new owner group with a name header or continues the previous one. The attack and defense
 * methods repeat the same steps for each side.
 */
using System;
using System.Collections.Generic;
using Protocol.Plugin.Define;

public class WarHistory_SolDetail_Dlg : Form
{
    /// <summary>
    /// Names of the controls inside one list item, looked up with _item.Get; names ending in 1 are
    /// filled for a group-opening row, and names ending in 2 for a continuation row.
    /// </summary>
    private static class Nlb
    {
        public static string DT_SolBG1 = "DT_SolBG1";

        public static string DT_SolIcon1BG = "DT_SolIcon1BG";

        public static string DT_SolIcon1 = "DT_SolIcon1";

        public static string La_SolName1 = "La_SolName1";

        public static string DT_LiveSol1 = "DT_LiveSol1";

        public static string La_LiveSolNum1 = "La_LiveSolNum1";

        public static string DT_DeadSol1 = "DT_DeadSol1";

        public static string La_DeadSolNum1 = "La_DeadSolNum1";

        public static string DT_BP1 = "DT_BP1";

        public static string La_BPNum1 = "La_BPNum1";

        public static string DT_Injury1 = "DT_Injury1";

        public static string La_InjuryNum1 = "La_InjuryNum1";

        public static string DT_NameBG = "DT_NameBG";

        public static string La_UserName = "La_UserName";

        public static string DT_SolBG2 = "DT_SolBG2";

        public static string DT_SolIcon2BG = "DT_SolIcon2BG";

        public static string DT_SolIcon2 = "DT_SolIcon2";

        public static string La_SolName2 = "La_SolName2";

        public static string DT_LiveSol2 = "DT_LiveSol2";

        public static string La_LiveSolNum2 = "La_LiveSolNum2";

        public static string DT_DeadSol2 = "DT_DeadSol2";

        public static string La_DeadSolNum2 = "La_DeadSolNum2";

        public static string DT_BP2 = "DT_BP2";

        public static string La_BPNum2 = "La_BPNum2";

        public static string DT_Injury2 = "DT_Injury2";

        public static string La_InjuryNum2 = "La_InjuryNum2";

        public static string La_LiveSolNumText1 = "La_LiveSolNumText1";

        public static string La_BPNumText1 = "La_BPNumText1";

        public static string La_DeadSolNumText1 = "La_DeadSolNumText1";

        public static string La_InjuryNumText1 = "La_InjuryNumText1";

        public static string La_LiveSolNumText2 = "La_LiveSolNumText2";

        public static string La_DeadSolNumText2 = "La_DeadSolNumText2";

        public static string La_BPNumText2 = "La_BPNumText2";

        public static string La_InjuryNumText2 = "La_InjuryNumText2";

        public static string DT_TierBG1 = "DT_TierBG1";

        public static string La_Tier1 = "La_Tier1";

        public static string DT_TierBG2 = "DT_TierBG2";

        public static string La_Tier2 = "La_Tier2";
    }

    private UITextButton m_BT_Close;

    private BindScrollView m_NLB_Attack;

    private BindScrollView m_NLB_Defence;

    /// <summary>
    /// Entries gathered by AddAttackSol; nothing here removes them, so every ShowInfo sorts all
    /// entries added so far.
    /// </summary>
    private List<WAR_HISTORY_SOLDIER> m_attack_sol_list;

    private List<WAR_HISTORY_SOLDIER> m_defense_sol_list;

    /// <summary>
    /// Sorted copy from the last ShowInfo, read by PrevCharID when items are drawn; it starts
    /// empty, so before ShowInfo the lookup finds nothing and returns 0.
    /// </summary>
    private WAR_HISTORY_SOLDIER[] m_attack_sorted = new WAR_HISTORY_SOLDIER[0];

    private WAR_HISTORY_SOLDIER[] m_defense_sorted = new WAR_HISTORY_SOLDIER[0];

    public WarHistory_SolDetail_Dlg()
    {
        m_attack_sol_list = new List<WAR_HISTORY_SOLDIER>();
        m_defense_sol_list = new List<WAR_HISTORY_SOLDIER>();
    }

    public override void OnInitComponent()
    {
        base.container.isBlackBg = true;

        m_BT_Close = GetControl<UITextButton>("BT_Close");
        // The handler is added with +=, so it joins any existing Click handlers.
        m_BT_Close.Click += OnClick_Close;

        m_NLB_Attack = GetControl<BindScrollView>("NLB_Attack");
        // Both views are initialised with the container depth and the GUI layer, and their
        // OnChange events draw each row through that side's item method.
        m_NLB_Attack.Init(base.container.depth, (int)UnityDefine.TsLayer.GUI);
        m_NLB_Attack.OnChange += SetNLB_AttackItem;

        m_NLB_Defence = GetControl<BindScrollView>("NLB_Defence");
        m_NLB_Defence.Init(base.container.depth, (int)UnityDefine.TsLayer.GUI);
        m_NLB_Defence.OnChange += SetNLB_DefenceItem;
    }

    public override void OnInitData()
    {
    }

    public override void OnShow()
    {
        // Reapplies the container's current depth every time the dialog is shown, instead of
        // keeping only the value given to Init in OnInitComponent.
        m_NLB_Attack.depth = base.container.depth;
        m_NLB_Defence.depth = base.container.depth;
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

    /// <summary>
    /// Rebuilds both lists, attack first; each side's sorted array is stored before its items are
    /// added.
    /// </summary>
    public void ShowInfo()
    {
        Set_NewListBox_AttackSol();
        Set_NewListBox_DefenseSol();
    }

    void Set_NewListBox_AttackSol()
    {
        // ToArray gives a separate array, so sorting leaves the insertion order of
        // m_attack_sol_list intact.
        WAR_HISTORY_SOLDIER[] sortedSoldiers = m_attack_sol_list.ToArray();
        // Sorts by owner CharID ascending, then by the soldier kind's sort number, so all soldiers
        // of one owner sit next to each other; for example, CharIDs 9, 5, 5 become 5, 5, 9.
        // Array.Sort is not stable, so entries equal on both keys may come out in any order.
        Array.Sort<WAR_HISTORY_SOLDIER>(sortedSoldiers, delegate(WAR_HISTORY_SOLDIER solider_1, WAR_HISTORY_SOLDIER solider_2)
                                        {
                                            int result = solider_1.CharID.CompareTo(solider_2.CharID);
                                            if (result == 0)
                                            {
                                                return Base_Soldier_Manager.Get_Instance().Get_SortNum(solider_1.SolKind).CompareTo(
                                                           Base_Soldier_Manager.Get_Instance().Get_SortNum(solider_2.SolKind));
                                            }
                                            return result;
                                        });
        // Stored before Clear and AddItem, so PrevCharID sees this array when the view draws the
        // new items.
        m_attack_sorted = sortedSoldiers;
        m_NLB_Attack.Clear();
        for (int i = 0; i < sortedSoldiers.Length; i++)
        {
            WAR_HISTORY_SOLDIER soldier = sortedSoldiers[i];
            // Null entries and kinds of 0 or less stay in the sorted array but are not shown;
            // PrevCharID skips them by the same test, so they never split or join a group.
            if (soldier == null || soldier.SolKind <= 0)
            {
                continue;
            }
            m_NLB_Attack.AddItem(soldier);
        }
        // Repostiion runs once, after all items are added.
        m_NLB_Attack.Repostiion();
    }

    /// <summary>
    /// Picks the layout from the previous shown defense entry. A different CharID opens a group,
    /// using layer 0, the owner name and the widgets ending in 1. The same CharID uses layer 1 and
    /// the widgets ending in 2. With sorted CharIDs 5, 5, 9, the first 5 and the 9 get headers and
    /// the second 5 does not.
    /// </summary>
    void SetNLB_DefenceItem(LoopBaseItem _item, object _data)
    {
        WAR_HISTORY_SOLDIER soldier = (WAR_HISTORY_SOLDIER)_data;
        // id is the CharID of the nearest shown entry above this one in m_defense_sorted, or 0 if
        // there is none.
        long id = PrevCharID(m_defense_sorted, soldier);

        if (id != soldier.CharID)
        {
            id = soldier.CharID;

            // For CharType 0, the name starts as CharName converted by TKString.NEWString and may
            // then be replaced by a name from a table.
            string nicName = string.Empty;
            if (soldier.CharType == 0)
            {
                nicName = TKString.NEWString(soldier.CharName);
                // Contains tests for "@CPU" but Replace removes "@CPU-". When the rest parses as
                // an integer, it is used as a character kind, so "@CPU-1234" shows the name of
                // kind 1234. If parsing fails, the stripped text is shown as it is.
                if (nicName.Contains("@CPU"))
                {
                    nicName = nicName.Replace("@CPU-", string.Empty);
                    int npcKind = 0;

                    if (int.TryParse(nicName, out npcKind))
                    {
                        nicName = NrTSingleton<NrCharKindInfoManager>.Instance.Get_Char_Name(npcKind);
                    }
                }
                else if (soldier.CharID < 0)
                {
                    string[] keyList = nicName.Split('@');
                    int key = 0;

                    // String.Split always returns at least one element, so only the parse decides
                    // this branch.
                    if (keyList.Length > 0 && int.TryParse(keyList[0], out key))
                    {
                        NrDataNpcCastleInfo crtCastle = NrTSingleton<NrTableNpcCastleInfo>.Instance.GetData(key);
                        if (crtCastle != null)
                        {
                            nicName = NrTSingleton<TableText>.Instance.GetText(crtCastle.langType, crtCastle.langIdx);
                            NrTSingleton<CTextParser>.Instance.ReplaceParam(ref nicName, new object[]
                            {
                                nicName,
                                "Lv",
                                crtCastle.lv
                            });
                        }
                    }
                }
            }
            else
            {
                // Any other CharType shows the general kind's name inside template "2531" under
                // charname.
                string generalName = NrTSingleton<NrCharKindInfoManager>.Instance.Get_Char_Name(soldier.GeneralKind);

                NrTSingleton<CTextParser>.Instance.ReplaceParam(ref generalName, new object[]
                {
                    NrTSingleton<TableText>.Instance.GetTextByInterface("2531"),
                    "charname",
                    generalName
                });

                nicName = generalName;
            }

            // Both layers and both icon backgrounds are set on every call, so the row's look does
            // not depend on what the item showed before.
            _item.SetShowLayer(0, true);
            _item.SetShowLayer(1, false);

            _item.Get<UILabel>(WarHistory_SolDetail_Dlg.Nlb.La_UserName).text = nicName;
            _item.Get<UITexture>(WarHistory_SolDetail_Dlg.Nlb.DT_SolIcon1).mainTexture = Base_Soldier_Manager.Get_Instance().Get_Sol_ImagePath_128_Texture(soldier.SolKind);
            _item.Get<UILabel>(WarHistory_SolDetail_Dlg.Nlb.La_SolName1).text = Base_Soldier_Manager.Get_Instance().Get_SolName(soldier.SolKind);
            _item.Get<UILabel>(WarHistory_SolDetail_Dlg.Nlb.La_LiveSolNum1).text = Plugin_Common.Number_Format(soldier.AliveCnt);
            _item.Get<UILabel>(WarHistory_SolDetail_Dlg.Nlb.La_DeadSolNum1).text = Plugin_Common.Number_Format(soldier.DeadCnt);
            _item.Get<UILabel>(WarHistory_SolDetail_Dlg.Nlb.La_InjuryNum1).text = Plugin_Common.Number_Format(soldier.WoundCnt);
            _item.Get<UILabel>(WarHistory_SolDetail_Dlg.Nlb.La_Tier1).text = Base_Soldier_Manager.Get_Instance().Get_Tier(soldier.SolKind).ToString();

            _item.Get<UISprite>(WarHistory_SolDetail_Dlg.Nlb.DT_SolIcon1BG).gameObject.SetActive(true);
            _item.Get<UISprite>(WarHistory_SolDetail_Dlg.Nlb.DT_SolIcon2BG).gameObject.SetActive(false);

            // The row's battle power is the kind's per-soldier battle point times the survivors,
            // for example 30 points with 200 alive gives 6000; dead and wounded soldiers do not
            // count.
            long bp = Base_Soldier_Manager.Get_Instance().Get_BattlePoint(soldier.SolKind) * soldier.AliveCnt;

            _item.Get<UILabel>(WarHistory_SolDetail_Dlg.Nlb.La_BPNum1).text = Plugin_Common.Number_Format(bp);
        }
        else
        {
            // Continuation row: no name label is set, only the soldier fields of the second
            // layout.
            _item.SetShowLayer(0, false);
            _item.SetShowLayer(1, true);

            _item.Get<UITexture>(WarHistory_SolDetail_Dlg.Nlb.DT_SolIcon2).mainTexture = Base_Soldier_Manager.Get_Instance().Get_Sol_ImagePath_128_Texture(soldier.SolKind);
            _item.Get<UILabel>(WarHistory_SolDetail_Dlg.Nlb.La_SolName2).text = Base_Soldier_Manager.Get_Instance().Get_SolName(soldier.SolKind);
            _item.Get<UILabel>(WarHistory_SolDetail_Dlg.Nlb.La_LiveSolNum2).text = Plugin_Common.Number_Format(soldier.AliveCnt);
            _item.Get<UILabel>(WarHistory_SolDetail_Dlg.Nlb.La_DeadSolNum2).text = Plugin_Common.Number_Format(soldier.DeadCnt);
            _item.Get<UILabel>(WarHistory_SolDetail_Dlg.Nlb.La_InjuryNum2).text = Plugin_Common.Number_Format(soldier.WoundCnt);
            _item.Get<UILabel>(WarHistory_SolDetail_Dlg.Nlb.La_Tier2).text = Base_Soldier_Manager.Get_Instance().Get_Tier(soldier.SolKind).ToString();

            _item.Get<UISprite>(WarHistory_SolDetail_Dlg.Nlb.DT_SolIcon1BG).gameObject.SetActive(false);
            _item.Get<UISprite>(WarHistory_SolDetail_Dlg.Nlb.DT_SolIcon2BG).gameObject.SetActive(true);

            long bp = Base_Soldier_Manager.Get_Instance().Get_BattlePoint(soldier.SolKind) * soldier.AliveCnt;

            _item.Get<UILabel>(WarHistory_SolDetail_Dlg.Nlb.La_BPNum2).text = Plugin_Common.Number_Format(bp);
        }
    }

    /// <summary>
    /// Same steps as Set_NewListBox_AttackSol, applied to the defense list and view.
    /// </summary>
    void Set_NewListBox_DefenseSol()
    {
        WAR_HISTORY_SOLDIER[] sortedSoldiers = m_defense_sol_list.ToArray();
        Array.Sort<WAR_HISTORY_SOLDIER>(sortedSoldiers, delegate(WAR_HISTORY_SOLDIER solider_1, WAR_HISTORY_SOLDIER solider_2)
                                        {
                                            int result = solider_1.CharID.CompareTo(solider_2.CharID);
                                            if (result == 0)
                                            {
                                                return Base_Soldier_Manager.Get_Instance().Get_SortNum(solider_1.SolKind).CompareTo(
                                                           Base_Soldier_Manager.Get_Instance().Get_SortNum(solider_2.SolKind));
                                            }
                                            return result;
                                        });
        m_defense_sorted = sortedSoldiers;
        m_NLB_Defence.Clear();
        for (int i = 0; i < sortedSoldiers.Length; i++)
        {
            WAR_HISTORY_SOLDIER soldier = sortedSoldiers[i];
            if (soldier == null || soldier.SolKind <= 0)
            {
                continue;
            }
            m_NLB_Defence.AddItem(soldier);
        }
        m_NLB_Defence.Repostiion();
    }

    /// <summary>
    /// Same layout rules as SetNLB_DefenceItem but reading m_attack_sorted; the controls are
    /// updated in a different order, but the same ones are set.
    /// </summary>
    void SetNLB_AttackItem(LoopBaseItem _item, object _data)
    {
        WAR_HISTORY_SOLDIER soldier = (WAR_HISTORY_SOLDIER)_data;
        long id = PrevCharID(m_attack_sorted, soldier);

        if (id != soldier.CharID)
        {
            id = soldier.CharID;

            string nicName = string.Empty;
            if (soldier.CharType == 0)
            {
                nicName = TKString.NEWString(soldier.CharName);
                if (nicName.Contains("@CPU"))
                {
                    nicName = nicName.Replace("@CPU-", string.Empty);
                    int npcKind = 0;

                    if (int.TryParse(nicName, out npcKind))
                    {
                        nicName = NrTSingleton<NrCharKindInfoManager>.Instance.Get_Char_Name(npcKind);
                    }
                }
                else if (soldier.CharID < 0)
                {
                    string[] keyList = nicName.Split('@');
                    int key = 0;

                    if (keyList.Length > 0 && int.TryParse(keyList[0], out key))
                    {
                        NrDataNpcCastleInfo crtCastle = NrTSingleton<NrTableNpcCastleInfo>.Instance.GetData(key);
                        if (crtCastle != null)
                        {
                            nicName = NrTSingleton<TableText>.Instance.GetText(crtCastle.langType, crtCastle.langIdx);
                            NrTSingleton<CTextParser>.Instance.ReplaceParam(ref nicName, new object[]
                            {
                                nicName,
                                "Lv",
                                crtCastle.lv
                            });
                        }
                    }
                }
            }
            else
            {
                string generalName = NrTSingleton<NrCharKindInfoManager>.Instance.Get_Char_Name(soldier.GeneralKind);

                NrTSingleton<CTextParser>.Instance.ReplaceParam(ref generalName, new object[]
                {
                    NrTSingleton<TableText>.Instance.GetTextByInterface("2531"),
                    "charname",
                    generalName
                });

                nicName = generalName;
            }

            _item.SetShowLayer(0, true);
            _item.SetShowLayer(1, false);

            _item.Get<UISprite>(WarHistory_SolDetail_Dlg.Nlb.DT_SolIcon1BG).gameObject.SetActive(true);
            _item.Get<UISprite>(WarHistory_SolDetail_Dlg.Nlb.DT_SolIcon2BG).gameObject.SetActive(false);

            _item.Get<UILabel>(WarHistory_SolDetail_Dlg.Nlb.La_UserName).text = nicName;
            _item.Get<UITexture>(WarHistory_SolDetail_Dlg.Nlb.DT_SolIcon1).mainTexture = Base_Soldier_Manager.Get_Instance().Get_Sol_ImagePath_128_Texture(soldier.SolKind);
            _item.Get<UILabel>(WarHistory_SolDetail_Dlg.Nlb.La_SolName1).text = Base_Soldier_Manager.Get_Instance().Get_SolName(soldier.SolKind);
            _item.Get<UILabel>(WarHistory_SolDetail_Dlg.Nlb.La_LiveSolNum1).text = Plugin_Common.Number_Format(soldier.AliveCnt);
            _item.Get<UILabel>(WarHistory_SolDetail_Dlg.Nlb.La_DeadSolNum1).text = Plugin_Common.Number_Format(soldier.DeadCnt);
            _item.Get<UILabel>(WarHistory_SolDetail_Dlg.Nlb.La_InjuryNum1).text = Plugin_Common.Number_Format(soldier.WoundCnt);
            _item.Get<UILabel>(WarHistory_SolDetail_Dlg.Nlb.La_Tier1).text = Base_Soldier_Manager.Get_Instance().Get_Tier(soldier.SolKind).ToString();

            long bp = Base_Soldier_Manager.Get_Instance().Get_BattlePoint(soldier.SolKind) * soldier.AliveCnt;
            _item.Get<UILabel>(WarHistory_SolDetail_Dlg.Nlb.La_BPNum1).text = Plugin_Common.Number_Format(bp);
        }
        else
        {
            _item.SetShowLayer(0, false);
            _item.SetShowLayer(1, true);

            _item.Get<UISprite>(WarHistory_SolDetail_Dlg.Nlb.DT_SolIcon1BG).gameObject.SetActive(false);
            _item.Get<UISprite>(WarHistory_SolDetail_Dlg.Nlb.DT_SolIcon2BG).gameObject.SetActive(true);

            _item.Get<UITexture>(WarHistory_SolDetail_Dlg.Nlb.DT_SolIcon2).mainTexture = Base_Soldier_Manager.Get_Instance().Get_Sol_ImagePath_128_Texture(soldier.SolKind);
            _item.Get<UILabel>(WarHistory_SolDetail_Dlg.Nlb.La_SolName2).text = Base_Soldier_Manager.Get_Instance().Get_SolName(soldier.SolKind);
            _item.Get<UILabel>(WarHistory_SolDetail_Dlg.Nlb.La_LiveSolNum2).text = Plugin_Common.Number_Format(soldier.AliveCnt);
            _item.Get<UILabel>(WarHistory_SolDetail_Dlg.Nlb.La_DeadSolNum2).text = Plugin_Common.Number_Format(soldier.DeadCnt);
            _item.Get<UILabel>(WarHistory_SolDetail_Dlg.Nlb.La_InjuryNum2).text = Plugin_Common.Number_Format(soldier.WoundCnt);
            _item.Get<UILabel>(WarHistory_SolDetail_Dlg.Nlb.La_Tier2).text = Base_Soldier_Manager.Get_Instance().Get_Tier(soldier.SolKind).ToString();

            long bp = Base_Soldier_Manager.Get_Instance().Get_BattlePoint(soldier.SolKind) * soldier.AliveCnt;
            _item.Get<UILabel>(WarHistory_SolDetail_Dlg.Nlb.La_BPNum2).text = Plugin_Common.Number_Format(bp);
        }
    }

    /// <summary>
    /// Entries are appended as given; a null or a kind of 0 or less is kept here and skipped when
    /// the list is shown.
    /// </summary>
    public void AddAttackSol(WAR_HISTORY_SOLDIER _info)
    {
        m_attack_sol_list.Add(_info);
    }

    public void AddDefenseSol(WAR_HISTORY_SOLDIER _info)
    {
        m_defense_sol_list.Add(_info);
    }

    /// <summary>
    /// Finds sol in the sorted array with Array.IndexOf, then walks back to the nearest entry that
    /// is non-null with a kind above 0 and returns its CharID. It returns 0 when sol is first, has
    /// no shown entry before it, or is not in the array, so a first row whose own CharID is 0 is
    /// drawn as a continuation.
    /// </summary>
    private static long PrevCharID(WAR_HISTORY_SOLDIER[] sorted, WAR_HISTORY_SOLDIER sol)
    {
        int index = Array.IndexOf(sorted, sol);
        for (int i = index - 1; i >= 0; i--)
        {
            if (sorted[i] != null && sorted[i].SolKind > 0)
            {
                return sorted[i].CharID;
            }
        }
        return 0L;
    }

    /// <summary>
    /// Closes the form when BT_Close is clicked.
    /// </summary>
    private void OnClick_Close(UITextButton obj)
    {
        Close();
    }
}
