/// <summary>
/// The condition is met only when the main story dialog is open and none of its sub dialogs is.
/// </summary>
public class StateCondition_CheckStoryModeMain : EventTriggerItem_StateCondition
{
    public override bool IsVaildValue()
    {
        return true;
    }

    public override bool Verify()
    {
        StoryModeDlg dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<StoryModeDlg>(G_ID.STORYMODE_DLG, "");
        if (null == dlg)
            return false;

        StoryModeGeneralDlg subDlg1 = MonoBehaviour_Singleton<UIMgr>.Instance.Get<StoryModeGeneralDlg>(G_ID.STORYMODE_GENERAL_DLG, "");
        StoryModeBattleDlg subDlg2 = MonoBehaviour_Singleton<UIMgr>.Instance.Get<StoryModeBattleDlg>(G_ID.STORYMODE_BATTLE_DLG, "");
        StoryModeBattleResultDlg subDlg3 = MonoBehaviour_Singleton<UIMgr>.Instance.Get<StoryModeBattleResultDlg>(G_ID.STORYMODE_BATTLERESULT_DLG, "");
        DialogueDLG subDlg4 = MonoBehaviour_Singleton<UIMgr>.Instance.Get<DialogueDLG>(G_ID.STORYMODE_DIALOGUE_DLG, "");
        // If any sub dialog is open, the main screen is treated as covered, so the condition
        // fails.
        if (null != subDlg1 || null != subDlg2 || null != subDlg3 || null != subDlg4)
            return false;

        return true;
    }

    public override string GetComment()
    {
        return "연의 메인dlg가 켜져있는지 검사";
    }
}
