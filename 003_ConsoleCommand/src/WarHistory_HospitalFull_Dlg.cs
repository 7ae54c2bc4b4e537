/*
 * Shows the soldiers lost in a hospital-full history entry, one row per soldier kind, with totals
 * of dead, lost BP and wounded in the header. Callers fill the stored list through
 * ClearSoldierList and AddSoldierList, then call ShowInfo to rebuild the scroll list. Each row is
 * drawn by SetNLB_DeadItem, which finds its child controls by the names in Nlb.
 */
using Protocol.Plugin.Define;
using System;
using System.Collections.Generic;
using UnityEngine;
public class WarHistory_HospitalFull_Dlg : Form
{
    private UITextButton m_BT_Close;

    private BindScrollView m_NLB_Dead;

    private UILabel m_La_DeadSolNum;

    private UILabel m_La_BPNum;

    private UILabel m_La_InjuryNum;

    /// <summary>
    /// Holds the records added since the last ClearSoldierList. AddSoldierList skips null, and the
    /// list keeps adding across calls until it is cleared.
    /// </summary>
    private List<HOSPITAL_FULL_HISTORY_SOLDIER> m_soldier_list = new List<HOSPITAL_FULL_HISTORY_SOLDIER>();

    public override void OnInitComponent()
    {
        base.container.isBlackBg = true;
        this.m_BT_Close = base.GetControl<UITextButton>("BT_Close");
        this.m_BT_Close.Click = new Action<UITextButton>(this.OnClick_Close);
        this.m_NLB_Dead = base.GetControl<BindScrollView>("NLB_Dead");
        this.m_NLB_Dead.Init(base.container.depth, (int)UnityDefine.TsLayer.GUI);
        this.m_NLB_Dead.OnChange += new Action<LoopBaseItem, object>(this.SetNLB_DeadItem);
        this.m_La_DeadSolNum = base.GetControl<UILabel>("La_DeadSolNum");
        this.m_La_BPNum = base.GetControl<UILabel>("La_BPNum");
        this.m_La_InjuryNum = base.GetControl<UILabel>("La_InjuryNum");
    }

    public override void OnInitData()
    {
    }

    public override void OnShow()
    {
        this.m_NLB_Dead.depth = base.container.depth;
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
    /// Clears the list and adds every record whose SolKind is positive, adding its counts to the
    /// totals. Records with SolKind zero or less are neither shown nor counted. For example,
    /// records with 3 and 5 dead give a header of 8. The header BP is the raw summed LoseBP,
    /// without the row negation.
    /// </summary>
    public void ShowInfo()
    {
        int deadCount = 0;
        // BP is summed into a long while dead and wounded counts are summed as int.
        long loseBP = 0L;
        int woundCount = 0;
        this.m_NLB_Dead.Clear();
        for (int i = 0; i < this.m_soldier_list.Count; i++)
        {
            HOSPITAL_FULL_HISTORY_SOLDIER soldier = this.m_soldier_list[i];
            if (soldier != null)
            {
                if (soldier.SolKind > 0)
                {
                    deadCount += soldier.DeadCnt;
                    loseBP += soldier.LoseBP;
                    woundCount += soldier.WoundCnt;
                    this.m_NLB_Dead.AddItem(soldier);
                }
            }
        }
        this.m_NLB_Dead.Repostiion();
        this.m_La_DeadSolNum.text = Plugin_Common.Number_Format((long)deadCount);
        this.m_La_BPNum.text = Plugin_Common.Number_Format(loseBP);
        this.m_La_InjuryNum.text = Plugin_Common.Number_Format((long)woundCount);
    }

    private void SetNLB_DeadItem(LoopBaseItem _item, object _data)
    {
        // _data is the record itself, passed in by AddItem in ShowInfo.
        HOSPITAL_FULL_HISTORY_SOLDIER soldier = (HOSPITAL_FULL_HISTORY_SOLDIER)_data;
        _item.Get<UITexture>(WarHistory_HospitalFull_Dlg.Nlb.DT_SolIcon1).mainTexture = Base_Soldier_Manager.Get_Instance().Get_Sol_ImagePath_128_Texture(soldier.SolKind);
        _item.Get<UILabel>(WarHistory_HospitalFull_Dlg.Nlb.La_SolName1).text = Base_Soldier_Manager.Get_Instance().Get_SolName(soldier.SolKind);
        _item.Get<UILabel>(WarHistory_HospitalFull_Dlg.Nlb.La_DeadSolNum1).text = Plugin_Common.Number_Format((long)soldier.DeadCnt);
        // Shows the BP negated without changing the shared record, so totals and rebinding
        // always use the raw value.
        _item.Get<UILabel>(WarHistory_HospitalFull_Dlg.Nlb.La_BPNum1).text = Plugin_Common.Number_Format(-(long)soldier.LoseBP);
        _item.Get<UILabel>(WarHistory_HospitalFull_Dlg.Nlb.La_InjuryNum1).text = Plugin_Common.Number_Format((long)soldier.WoundCnt);
        // The tier number is shown through ToString without digit grouping.
        _item.Get<UILabel>(WarHistory_HospitalFull_Dlg.Nlb.La_Tier1).text = Base_Soldier_Manager.Get_Instance().Get_Tier(soldier.SolKind).ToString();
    }

    public void AddSoldierList(HOSPITAL_FULL_HISTORY_SOLDIER _info)
    {
        if (_info != null)
        {
            this.m_soldier_list.Add(_info);
        }
    }

    public void ClearSoldierList()
    {
        this.m_soldier_list.Clear();
    }

    private void OnClick_Close(UITextButton obj)
    {
        this.Close();
    }

    /// <summary>
    /// Child-control names inside one list row, kept in one place for the row lookups in
    /// SetNLB_DeadItem.
    /// </summary>
    private static class Nlb
    {
        public static string DT_SolBG1 = "DT_SolBG1";

        public static string DT_SolIcon1BG = "DT_SolIcon1BG";

        public static string DT_SolIcon1 = "DT_SolIcon1";

        public static string La_SolName1 = "La_SolName1";

        public static string DT_DeadSol1 = "DT_DeadSol1";

        public static string La_DeadSolNum1 = "La_DeadSolNum1";

        public static string DT_BP1 = "DT_BP1";

        public static string La_BPNum1 = "La_BPNum1";

        public static string DT_Injury1 = "DT_Injury1";

        public static string La_InjuryNum1 = "La_InjuryNum1";

        public static string La_DeadSolNumText1 = "La_DeadSolNumText1";

        public static string La_InjuryNumText1 = "La_InjuryNumText1";

        public static string La_BPNumText1 = "La_BPNumText1";

        public static string DT_TierBG1 = "DT_TierBG1";

        public static string La_Tier1 = "La_Tier1";
    }
}
