/*
 * Event popup that loads its layout from a UI base file over a black backdrop and shows a large
 * portrait loaded asynchronously. Pressing Start opens the mailbox dialog and closes this popup.
 */
using UnityForms;
using UnityEngine;

//-------------------------------------------------------------------
//시간지정이벤트
//-------------------------------------------------------------------
public class HotTime_Dlg : EzForm
{
    DrawTexture m_DT_BG;
    DrawTexture m_DT_GeneralLarge;
    Button m_BT_Start;

    //-------------------------------------------------------
    public HotTime_Dlg() {}

    public override void InitializeComponent()
    {
        NrTSingleton<UIBaseFileManager>.Instance.LoadUIBaseFile(this, "Event/Event_HotTime_Dlg");
        ShowBlackBG();
    }

    public override void SetComponent()
    {
        m_DT_BG = GetControl("DT_BG") as DrawTexture;
        string texPath = string.Format("bundle/ui_image/UI_bg_5{0}{1}", TsPlatform.GetPlatformPostfix(), TsBundle.Option.extAsset);

        m_DT_GeneralLarge = GetControl("DT_GeneralLarge") as DrawTexture;
        // The portrait path combines the current platform's postfix with the bundle asset
        // extension.
        string texPathEvent = string.Format("bundle/Portrait/512/yooheub_512{0}{1}", TsPlatform.GetPlatformPostfix(), TsBundle.Option.extAsset);
        m_DT_GeneralLarge.SetTextureAsync(texPathEvent);


        m_BT_Start = GetControl("BT_Start") as Button;
        // Handlers are added with +=, so calling SetComponent again would attach OnClick_Start a
        // second time.
        m_BT_Start.Click += OnClick_Start;
    }

    void OnClick_Start(IUIObject obj)
    {
        // The mailbox is opened before this popup closes.
        MonoBehaviour_Singleton<UIMgr>.Instance.Open<MailBox_Dlg>(G_ID.MAILBOX_DLG, string.Empty);

        Close();
    }
}
