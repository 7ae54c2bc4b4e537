/*
 * Opens the dialogue window and starts the dialogue identified by DialogueUnique, then finishes in
 * the same Excute call. An id of 0 or below fails validation and makes Excute return without
 * opening anything. A private helper sends step to the server as a tutorial-step notification,
 * stores it as the character's WARWORLD_SITUDE detail and turns tutorial mode off.
 */
using PROTOCOL;
using PROTOCOL.GAME;


public class Behavior_DialogueSystemExcute : EventTriggerItem_Behavior
{
    public Behavior_DialogueSystemExcute()
    {

    }

    public int DialogueUnique = -1;
    public int step = -1;

    public override void Init()
    {

    }

    public override bool Excute()
    {
        if (DialogueUnique <= 0)
        {
            return false;
        }

        DialogueDLG DialogueDLG = UIMgr.Instance.Open<DialogueDLG>(G_ID.DLG_Dialogue, string.Empty);

        if (DialogueDLG == null)
            return false;

        // The dialogue plays inside the window; this behavior returns false right away instead of
        // waiting for the dialogue to end.
        DialogueDLG.StartDirection(DialogueUnique);

        return false;
    }

    public override bool IsPopNext()
    {
        return true;
    }
    public override string GetComment()
    {
        return string.Format("{0}번 평정 시작", DialogueUnique);
    }

    public override float ExcuteTiemSecond()
    {
        return 0.0f;
    }

    public override Behavior._BEHAVIORTYPE GetBehaviorType()
    {
        return Behavior._BEHAVIORTYPE.ETC;
    }

    public override bool IsVaildValue()
    {
        return DialogueUnique > 0;
    }

    private void PassEventTrigger()
    {
        NrMyCharInfo MyCharInfo = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo;

        if (null == MyCharInfo)
            return;

        GS_TUTORIAL_STEP_NFY kMsg = new GS_TUTORIAL_STEP_NFY();
        // Narrowed to short for both the packet and the stored detail.
        kMsg.i16TutorialStep = (short)step;

        SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_TUTORIAL_STEP_NFY, kMsg);

        MyCharInfo.SetCharDetail(NrMyCharInfo._DETAILINFO.WARWORLD_SITUDE, (short)step);

        TUTORIAL_MODE.onTutorial = false;
    }
}
