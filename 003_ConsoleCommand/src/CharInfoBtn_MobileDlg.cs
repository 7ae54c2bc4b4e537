/*
 * A mobile button dialog anchored to the bottom-left corner. Pressing it hides the chat dialog,
 * the quest list and the button dialog itself, shows the character info dialog, and then resizes
 * the follow-character main UI if that form is showing. StaticOnShowCharInfo lets other code
 * trigger the same switch by loading this form and calling the handler directly.
 */
using UnityEngine;
using UnityForms;


public class CharInfoBtn_MobileDlg : EzForm
{
    Button btnCharInfoShow;

    public override void InitializeComponent()
    {
        UIBaseFileManager.EUIBASE_FILE_LIST euiBaseFileList = UIBaseFileManager.EUIBASE_FILE_LIST.DLG_CharInfoBtn_mobile;
        G_ID gID = G_ID.CHAR_INFO_BTN_DLG;
        EzForm ezForm = this as EzForm;

        string assetPath = "Main/DLG_CharInfoBtn_mobile";
        this.TopMost = true;
        NrTSingleton<UIBaseFileManager>.Instance.LoadFileAll(eUIOsType.MOBILE, ref ezForm, assetPath, gID, false);
        SetLocation(0, GUICamera.height - GetSize().y);

    }

    public override void SetComponent()
    {
        btnCharInfoShow = GetControl("Button_charinfo") as Button;
        btnCharInfoShow.Click = new EZValueChangedDelegate(OnShowCharInfo);
    }


    public void OnShowCharInfo(IUIObject obj)
    {
        // The chat dialog is hidden once through its instance and again through UIMgr by id; a
        // null instance only skips the first hide.
        MainChatDlg chatDlg = UIMgr.Instance.Get<MainChatDlg>(G_ID.CHAT_MAIN_DLG, string.Empty);
        if ( null != chatDlg)
        {
            chatDlg.Hide();
        }
        NrTSingleton<FormsManager>.Instance.Hide(G_ID.CHAR_INFO_BTN_DLG);
        UIMgr.Instance.Hide(G_ID.CHAT_MAIN_DLG, string.Empty);
        NrTSingleton<FormsManager>.Instance.Hide(G_ID.MAINQUEST_LIST_DLG);
        NrTSingleton<FormsManager>.Instance.ShowForm(G_ID.CHAR_INFO_DLG);

        // 상단 바 갱신
        if (NrTSingleton<FormsManager>.Instance.IsShow(G_ID.MAIN_UI_FOLLOW_CHAR))
        {
            Main_UI_FollowChar follow_char_dlg = NrTSingleton<FormsManager>.Instance.GetForm(G_ID.MAIN_UI_FOLLOW_CHAR) as Main_UI_FollowChar;
            if (null != follow_char_dlg)
            {
                follow_char_dlg.ChangeSize(GUICamera.width, GUICamera.height);
            }
        }
    }

    public static void StaticOnShowCharInfo()
    {
        CharInfoBtn_MobileDlg dlg = (CharInfoBtn_MobileDlg)NrTSingleton<FormsManager>.Instance.LoadForm(G_ID.CHAR_INFO_BTN_DLG);
        if (null != dlg)
        {
            // The handler never reads its argument, so null is passed.
            dlg.OnShowCharInfo(null);
        }
    }
}
