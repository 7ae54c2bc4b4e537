using UnityEngine;
using GAME;
using Protocol.Plugin.Define;


/// <summary>
/// Confirms sending military support to a world-map unit, then opens troop selection in support
/// mode.
/// </summary>
public class DLG_Guild_Military_Support : Form
{
    private UITextButton BT_Close;

    private UITextButton Button_ok;
    private UITextButton Button_cancel;

    private UILabel La_SolNUM;



    WORLDMAP_UNIT_INFO unitInfo = null;


    int supportNowNum;
    int supportMaxNum;

    public override void OnInitComponent()
    {
        BT_Close = GetControl< UITextButton >("BT_Close");
        BT_Close.Click = OnClickClose;
        Button_ok = GetControl<UITextButton>("Button_ok");
        Button_ok.Click = OnClickOk;
        Button_cancel = GetControl<UITextButton>("Button_cancel");
        Button_cancel.Click = OnClickClose;
        

        La_SolNUM = GetControl<UILabel>("La_SolNUM");
    }
    public override void OnInitData()
    { }

    public override void OnShow() { }
    public override void OnHide() { }
    public override void OnEnter() { }
    public override void OnClose() { }
    
    public override void OnRefresh() { }

    public void SetUnitInfo(WORLDMAP_UNIT_INFO _unitInfo)
    {
        unitInfo = _unitInfo;
    }


    /// <summary>
    /// Shows the current and maximum support counts and keeps them for the troop selection dialog.
    /// </summary>
    public void SetSupportUnit(int nowNum, int maxNum)
    {
        string strFormat = NrTSingleton<TableText>.Instance.GetTextByInterface("423");
        NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strFormat, strFormat, "solnum", Plugin_Common.Number_Format((long)nowNum), "maxsolnum", Plugin_Common.Number_Format((long)maxNum));
        La_SolNUM.text = strFormat;
        supportNowNum = nowNum;
        supportMaxNum = maxNum;
    }

    void OnClickClose( UITextButton obj )
    {
        Close();
    }

    void OnClickOk( UITextButton obj )
    {

        if (unitInfo == null)
            return;
        

        // A maximum of zero or less means no support can be sent. The dialog shows a notice and
        // closes instead of opening troop selection.
        if (supportMaxNum <= 0)
        {
            DLG_Notify_Message_mobile.SetNotifyMsg( NrTSingleton<TableText>.Instance.GetTextByInterface("1564"));
            NrSound.ImmedatePlay("UI_SFX", "ETC", "FAIL_COMMON");
            Close();
            return;
        }


        // The war cap is the constant WAR_MAX plus the sum of WAR_COUNT_UP buff values. At or
        // above this cap, no new support is started.
        int pLimit = COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.WAR_MAX);
        pLimit += (int)NrTSingleton<CharBuffManager>.Instance.GetBuffValueSum(0L, (int)BUFF_ETC_TYPE.BUFF_ETC_WARCOUNT);
        if (NrTSingleton<WarManager>.Instance.GetWarCount() >= pLimit)
        {
            NrTSingleton<Common_ResultCode>.Instance.show_message(eRESULT.UR_FAIL_SANGBYUNG_LIMIT, 0, 0, 0);
            return;
        }

        Select_Sol_Dlg pDlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<Select_Sol_Dlg>(G_ID.SELECTSOLDEER);


        if (pDlg != null)
        {
            // Support data must be set before the general list and InitData, since these likely
            // depend on the open mode.
            pDlg.SetSupport( unitInfo , supportNowNum , supportMaxNum, Select_Sol_Dlg.eOpenMode.BATTLESUPPORT);
            pDlg.SetMissionCapableGeneralList();
            pDlg.InitData();
        }
        
        Close();
    }
}
