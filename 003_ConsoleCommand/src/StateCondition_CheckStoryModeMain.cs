/// <summary>
/// Is met only when the story-mode main dialog is present and none of the general, battle,
/// battle-result or dialogue dialogs is. Each dialog is fetched from UIMgr with an empty second
/// argument, and finding any of these sub-dialogs makes the result false.
/// </summary>
public class StateCondition_CheckStoryModeMain : EventTriggerItem_StateCondition
{
    public override bool IsVaildValue()
    {
        return true;
    }

    public override bool Verify()
    {
        StoryModeDlg dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<StoryModeDlg>(G_ID.DLG_StoryMode_Main, "");
        if (null == dlg)
            return false;

        StoryModeGeneralDlg subDlg1 = MonoBehaviour_Singleton<UIMgr>.Instance.Get<StoryModeGeneralDlg>(G_ID.DLG_StoryMode_General, "");
        StoryModeBattleDlg subDlg2 = MonoBehaviour_Singleton<UIMgr>.Instance.Get<StoryModeBattleDlg>(G_ID.DLG_StoryMode_Battle, "");
        StoryModeBattleResultDlg subDlg3 = MonoBehaviour_Singleton<UIMgr>.Instance.Get<StoryModeBattleResultDlg>(G_ID.DLG_StoryMode_Battle_Result, "");
        DialogueDLG subDlg4 = MonoBehaviour_Singleton<UIMgr>.Instance.Get<DialogueDLG>(G_ID.DLG_Dialogue, "");
        // For example, a battle dialog returned alongside the main one makes the check fail.
        if (null != subDlg1 || null != subDlg2 || null != subDlg3 || null != subDlg4)
            return false;

        return true;
    }

    public override string GetComment()
    {
        return "연의 메인dlg가 켜져있는지 검사";
    }
}
