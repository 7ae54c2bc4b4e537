/*
 * Shows a prompt that displays a gold amount and offers a shortcut to the store. Callers use the
 * static OpenDlg, which opens the form through UIMgr and then fills the label with SetData. The
 * shortcut opens the store dialog on its cash tab and closes this box. Cancel is wired through
 * SetCloseButton.
 */
using UnityEngine;

public class MsgBox_BuyGold_Dlg : Form
{
    #region Variables
    private UILabel m_La_BuyResource0;
    private UITextButton m_BT_ShortCut;
    private UITextButton m_BT_Cancel;
    #endregion

    #region Funtions
    public MsgBox_BuyGold_Dlg()
    {
    }

    public override void OnInitComponent()
    {
        m_La_BuyResource0 = GetControl<UILabel>("La_BuyResource0");

        m_BT_ShortCut = GetControl<UITextButton>("BT_ShortCut");
        m_BT_ShortCut.Click = OnClick_ShortCut;

        m_BT_Cancel = GetControl<UITextButton>("BT_Cancel");
        SetCloseButton(m_BT_Cancel);
    }

    public override void OnInitData()
    {
    }

    public override void OnShow() { }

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

    public static void OpenDlg(int goldCount)
    {
        // SetData runs only when UIMgr actually returned a form; otherwise the call does nothing.
        var buyGoldDlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<MsgBox_BuyGold_Dlg>((G_ID)(392), "");
        if(null != buyGoldDlg)
        {
            buyGoldDlg.SetData(goldCount);
        }
    }

    private void SetData(int goldCount)
    {
        string textInterface = NrTSingleton<TableText>.Instance.GetTextByInterface("2905");
        string string_prameter = string.Empty;
        // ReplaceParam takes the text template followed by key/value pairs. The "Count"
        // placeholder receives goldCount formatted with "n0", so for example 12345 becomes
        // "12,345" under a comma-grouping culture.
        NrTSingleton<CTextParser>.Instance.ReplaceParam(ref string_prameter, new object[] { textInterface, "Count", goldCount.ToString("n0")});

        m_La_BuyResource0.text = string_prameter;
    }
    #endregion

    #region Button Event
    private void OnClick_ShortCut(UITextButton obj)
    {
        var storeDlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<Store_Dlg>((G_ID)(313), "");
        if (null != storeDlg)
        {
            storeDlg.Set_UserInfo(Store_Dlg.TB_INDEX.CASHINDEX);
        }

        // This box closes after the store open is attempted, whether or not the store dialog was
        // returned.
        Close();
    }
    #endregion
}
