/// <summary>
/// Confirmation dialog that shows how long remains until a stored limit time and what clearing it
/// costs, then sends the guild skill time-init request on OK. SetData stores the magic kind and
/// limit time and redraws the labels. After that, Update redraws at most once per GetCurTime step,
/// and every redraw recomputes the cost through GetNeedGold. The dialog closes itself once the
/// limit time has passed, and OK sends the request only when the held count of item 700001 covers
/// the cost.
/// </summary>
public class MsgBox_GuildSkill_Dlg : Form, IUpdateable {
    private UITextButton m_BT_OK;
    private UITextButton m_BT_Close;

    private UILabel m_LB_MSG;
    private UILabel m_LB_GoldNum;

    private int m_i32MagicKind = 0;
    private long m_i64LimitTime = 0;
    private long m_next_update_time = 0;

    public MsgBox_GuildSkill_Dlg() {

    }

    //=============================================================================
    // Public Functions
    //=============================================================================
    public override void OnInitComponent() {
        m_BT_Close = GetControl<UITextButton>("BT_Cancel");
        m_BT_Close.Click = OnClick_Close;

        m_BT_OK = GetControl<UITextButton>("BT_OK");
        m_BT_OK.Click = OnClick_OK;

        m_LB_MSG = GetControl<UILabel>("La_TextArea");
        m_LB_GoldNum = GetControl<UILabel>("La_Goldnum");
    }

    public override void OnInitData() {
    }

    public override void OnShow() {
    }

    public override void OnHide() {
    }

    public override void OnEnter() {
    }

    public override void OnClose() {
    }

    public override void OnRefresh() {
    }

    public void Update() {
        // Throttle: return until the next allowed time, so the labels refresh once per GetCurTime
        // step rather than on every call.
        if(m_next_update_time > Plugin_Common.GetCurTime()) {
            return;
        }

        m_next_update_time = Plugin_Common.GetCurTime() + 1;

        Update_UI();
    }


    //===========================
    // Click
    //===========================
    void OnClick_Close(UITextButton obj) {
        Close();
    }

    void OnClick_OK(UITextButton obj) {
        TsLog.LogError("OnClick_OK");
        int goldCount = GetNeedGold();
		// Update_NeedGold colours the cost label using this same check; when it fails, nothing is
		// sent and the dialog stays open.
		if (!Common_Item.IsItem (700001L, goldCount)) {
            TsLog.LogError("Need More Gold!!");
            return;
        }

        // The cost is recomputed at click time, and the request carries only the kind and limit
        // time, not the amount.
        NrTSingleton<NewGuildManager>.Instance.Send_GS_NEWGUILD_SKILLMEMBER_TIMEINIT_REQ(m_i32MagicKind, m_i64LimitTime, true);

        Close();
    }

    //===========================
    // Data
    //===========================
    public void SetData(int i32MagicKind, long i64LimitTime) {
        m_i32MagicKind = i32MagicKind;
        m_i64LimitTime = i64LimitTime;
        // Call this before the dialog is updated: with the default limit of 0, the first refresh
        // finds no time left and closes the dialog.
        Update_UI();
    }

    //=============================================================================
    // Update UI
    //=============================================================================
    void Update_UI() {
        Update_RemainTime();
        Update_NeedGold();
    }

    void Update_RemainTime() {
        string strRemainTime = string.Empty;

        long remainSec = m_i64LimitTime - Plugin_Common.GetCurTime();
        if(remainSec > 0) {
            strRemainTime = Plugin_Common.ConvertTime(remainSec);
        }
        else {
            // The formatting below still runs after Close, filling the time slot with an empty
            // string.
            Close();
        }

        string strFormat = NrTSingleton<TableText>.Instance.GetTextByInterface("930");
        string strParser = string.Empty;
        NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strParser, strFormat, "time", strRemainTime);

        m_LB_MSG.text = strParser;
    }

    void Update_NeedGold() {
        int goldCount = GetNeedGold();

		// When the count falls short, it is prefixed with the colour from GetTextColor and printed
		// without the n0 digit grouping used otherwise.
		if(!Common_Item.IsItem(700001L, goldCount)) {
            string strLack = string.Format("{0}{1}",
                                            NrTSingleton<CTextParser>.Instance.GetTextColor("1207"),
                                            goldCount.ToString());
                                            
            m_LB_GoldNum.text = strLack;
        }
        else {
            m_LB_GoldNum.text = goldCount.ToString("n0");
        }        
    }

    //===========================
    // Helper Functions
    //===========================
    public int GetNeedGold() {
        int perMinute = COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.NEWGUILD_SKILL_INIT_MINUTE_GOLD);
        int goldCount = 0;

        long remainSec = m_i64LimitTime - Plugin_Common.GetCurTime();
        if(remainSec > 0) {
            // Integer division truncates: 600 left at 100 per unit gives 6, while 50 left gives 0,
            // which is raised to 1 so any remaining time costs at least one; expired time costs 0.
            goldCount = (int)(remainSec / perMinute);
            if(goldCount <= 0) goldCount = 1;
        }

        return goldCount;
    }
};
