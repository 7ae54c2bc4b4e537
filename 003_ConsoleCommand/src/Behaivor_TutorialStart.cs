/*
 * Event-trigger behavior that marks itself as run and finishes on its first Excute call, with no
 * wait time. Its description names the tutorial number, and only tutorial numbers 1 and 2 pass
 * validation. A private helper sends step to the server as a tutorial-step notification, stores
 * the same value as the local character's WARWORLD_SITUDE detail and turns tutorial mode off.
 */
using PROTOCOL.GAME;

public class Behaivor_TutorialStart : EventTriggerItem_Behavior
{
    public Behaivor_TutorialStart()
    {
        
    }
    public int m_TutorialNum = 1;
    public string m_Para = string.Empty;
    /// <summary>
    /// Cast to short whenever it is sent or stored, so it must fit in 16 bits.
    /// </summary>
    public int step = -1;

    public override void InitExcute()
    {
        m_Excute = false;
    }

    public override void Init()
    {

    }

    public override bool Excute()
    {
        m_Excute = true;
        // Returning false on the first call ends the behavior at once, the same way
        // Behavior_Caption signals that its time is up.
        return false;
    }

    public override bool IsPopNext()
    {
        return true;
    }
    public override string GetComment()
    {
        return m_TutorialNum.ToString() + "번 튜토리얼을 실행 한다.";
    }

    public override float ExcuteTiemSecond()
    {
        return 0;
    }

    public override Behavior._BEHAVIORTYPE GetBehaviorType()
    {
        return Behavior._BEHAVIORTYPE.ETC;
    }

    public override bool IsVaildValue()
    {
        if (m_TutorialNum == 1 || m_TutorialNum == 2)
        {
            return true;
        }
        
        return false;
    }

    private void PassEventTrigger()            
    {
        NrMyCharInfo MyCharInfo = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo;

        // Without a local character, nothing is sent and tutorial mode is left unchanged.
        if (null == MyCharInfo)
            return;

        GS_TUTORIAL_STEP_NFY kMsg = new GS_TUTORIAL_STEP_NFY();
        kMsg.i16TutorialStep = (short)step;
        PROTOCOL.SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_TUTORIAL_STEP_NFY, kMsg);

        MyCharInfo.SetCharDetail(NrMyCharInfo._DETAILINFO.WARWORLD_SITUDE, (short)step);

		TUTORIAL_MODE.onTutorial = false;
    }
}
