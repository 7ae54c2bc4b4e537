using System;

/// <summary>
/// The territory's confirm box: a question on what the player is about to do to a cell
/// (finish a work with gold, cancel it, pull a building down...), its text in the
/// "Territory_MessageBox" group under the kind's name. OK and NO hand the caller's object back to
/// the caller's answer, then the box closes. For the kinds that finish a work at once, the gold it
/// costs and the time it saves are shown.
/// </summary>
public class Territory_MessageBox_DLG : Form
{
    private UILabel m_Label_Title;
    private UILabel m_Label_Text;
    private UILabel m_Label_Gold;
    private UILabel m_Label_Time;
    private UITextButton m_BT_OK;
    private UITextButton m_BT_Cancel;

    private Action<Territory_MessageBox_DLG, object> m_OnOK;
    private Action<Territory_MessageBox_DLG, object> m_OnNO;
    private object m_OKObject;
    private object m_NOObject;
    private int m_nCellPos;
    private eTerritoryMsgBox_Type m_eType = eTerritoryMsgBox_Type.eNORMAL;

    public override void OnInitComponent()
    {
        m_Label_Title = GetControl<UILabel>("Label_Title");
        m_Label_Text = GetControl<UILabel>("Label_Text");
        m_Label_Gold = GetControl<UILabel>("Label_Gold");
        m_Label_Time = GetControl<UILabel>("Label_Time");
        m_BT_OK = GetControl<UITextButton>("BT_OK");
        m_BT_OK.Click = On_OK;
        m_BT_Cancel = GetControl<UITextButton>("BT_Cancel");
        m_BT_Cancel.Click = On_NO;
    }

    public override void OnInitData()
    {
    }

    public override void OnShow()
    {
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
    /// Sets the question: the answers and the objects they get back, the cell it is about and its
    /// kind. The kinds that finish a work at once carry the gold in okObject and the time saved in
    /// noObject; a research finished now (eSTAFF_OFFICE_SHORTEN) shows those of the staff office's.
    /// </summary>
    public void Data_Init(Action<Territory_MessageBox_DLG, object> onOK, object okObject, Action<Territory_MessageBox_DLG, object> onNO, object noObject, int cellPos, eTerritoryMsgBox_Type type)
    {
        m_OnOK = onOK;
        m_OKObject = okObject;
        m_OnNO = onNO;
        m_NOObject = noObject;
        m_nCellPos = cellPos;
        m_eType = type;

        m_Label_Title.text = NrTSingleton<TableText>.Instance.GetText("Territory_MessageBox", type.ToString() + "_Title");
        m_Label_Text.text = NrTSingleton<TableText>.Instance.GetText("Territory_MessageBox", type.ToString());

        bool bNow = type == eTerritoryMsgBox_Type.eBUILDING_NOW_ADD
            || type == eTerritoryMsgBox_Type.eBUILDING_NOW_UPGRADE
            || type == eTerritoryMsgBox_Type.eSOLDIER_NOW_TRAINING;
        bool bResearch = type == eTerritoryMsgBox_Type.eSTAFF_OFFICE_SHORTEN;
        m_Label_Gold.gameObject.SetActive(bNow || bResearch);
        m_Label_Time.gameObject.SetActive(bNow || bResearch);
        if (bNow)
        {
            m_Label_Gold.text = Plugin_Common.Number_Format(Convert.ToInt64(okObject));
            m_Label_Time.text = Plugin_Common.ConvertTime(Convert.ToInt64(noObject));
        }
        else if (bResearch)
        {
            long needTime = ResearchNeedTime();
            m_Label_Gold.text = Plugin_Common.Number_Format(needTime / COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.TIME_RESOURCE_RATION));
            m_Label_Time.text = Plugin_Common.ConvertTime(needTime);
        }
    }

    /// <summary>
    /// The time a research finished now saves, as the staff office's detail window counts its gold:
    /// what the research at work still needs, or else the next level's time of the research the
    /// detail window shows, for the general picked.
    /// </summary>
    private long ResearchNeedTime()
    {
        StaffOfficeManager staffOffice = NrTSingleton<StaffOfficeManager>.Instance;
        StaffOfficeResearchWork work = staffOffice.GetStaffOfficeResearchWork();
        if (work.IsWork())
        {
            return work.GetCompleteTime() - Plugin_Common.GetCurTime();
        }
        DlgStaffOfficeDetail detail = MonoBehaviour_Singleton<UIMgr>.Instance.Get<DlgStaffOfficeDetail>(G_ID.DLG_STAFF_OFFICE_DETAIL, string.Empty);
        long researchIdx = detail != null ? detail.GetSelectedResearchIdx() : 0L;
        StaffOfficeResearch research = staffOffice.GetStaffOfficeResearch(researchIdx);
        STAFF_OFFICE_DETAIL detailInfo = NrTSingleton<NrStaffOfficeInfoManager>.Instance.GetDetailInfo(researchIdx, research != null ? research.GetLevel() + 1 : 1);
        if (detailInfo == null)
        {
            return 0L;
        }
        return (long)Math.Max(0, detailInfo.TIME * staffOffice.GetResearchTimeDecreaseRate(staffOffice.GetSelectedGeneralID(), false));
    }

    /// <summary>
    /// For the box that speeds a march up (eEVACUATE_ACC): shows what it costs, one acceleration
    /// item a MOIVE_ACCELER_PER_ONE_MIN of the time the march still needs, and that time, the way
    /// WarManager.SolEvacuate_Acc counts them when the player says OK.
    /// </summary>
    public void SetWarInfo(Protocol.Plugin.Define.BATTLE_INFO war)
    {
        if (war == null)
        {
            return;
        }
        long remainTime = Math.Max(0L, war.arrive_time - Plugin_Common.GetCurTime());
        int needCount = (int)Math.Ceiling((double)remainTime / (double)COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.MOIVE_ACCELER_PER_ONE_MIN));
        m_Label_Gold.gameObject.SetActive(true);
        m_Label_Time.gameObject.SetActive(true);
        m_Label_Gold.text = Plugin_Common.Number_Format(needCount);
        m_Label_Time.text = Plugin_Common.ConvertTime(remainTime);
    }

    private void On_OK(UITextButton obj)
    {
        if (m_OnOK != null)
        {
            m_OnOK(this, m_OKObject);
        }
        if (!base.isDestory)
        {
            Close();
        }
    }

    private void On_NO(UITextButton obj)
    {
        if (m_OnNO != null)
        {
            m_OnNO(this, m_NOObject);
        }
        if (!base.isDestory)
        {
            Close();
        }
    }
}
