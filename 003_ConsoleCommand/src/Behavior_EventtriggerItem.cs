/*
 * Looks up an event trigger item by eventTriggerUnique and, during Init, may notify the server
 * that it was reached. It compares the template's trigger step with the local character's
 * WARWORLD_SITUDE detail, and its challenge id with the recommended challenge. Excute does nothing
 * more and keeps the behavior running.
 */
using PROTOCOL;
using PROTOCOL.GAME;

public class Behavior_EventtriggerItem : EventTriggerItem_Behavior
{
    public Behavior_EventtriggerItem()
    {
        
    }

    public int eventTriggerUnique = 0;

    public override void InitExcute()
    {
        m_Excute = false;
    }

    public override void Init()
    {
        BASE_EVENTTRIGGER_ITEM ttdTpl = NrTSingleton<NrEventTriggerInfoManager>.Instance.GetEventTriggerItem(eventTriggerUnique);

        if (ttdTpl == null)
            return;

        NrMyCharInfo MyCharInfo = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo;

        if (null == MyCharInfo)
            return;

        // The character's current trigger step, compared with the template's step below.
        long nTriggerStep = MyCharInfo.GetCharDetail(NrMyCharInfo._DETAILINFO.WARWORLD_SITUDE);

        int nChallengeUnique = NrTSingleton<ChallengeManager>.Instance.PeekRecommendChallengeTable();

        // A template with both a step and a challenge id sends nothing.
        if (ttdTpl.eventTriggerStep > 0 &&
            ttdTpl.challenge_Unique > 0)
        {
        }
        else if(ttdTpl.eventTriggerStep > 0)
        {
            // A step-only template sends the packet only when the character is at exactly that
            // step, e.g. template step 5 with character detail 5.
            if (ttdTpl.eventTriggerStep != nTriggerStep)
                return;

            GS_EVENTTRIGGER_ITEM_NFY kMsg = new GS_EVENTTRIGGER_ITEM_NFY();
            kMsg.eventTriggerUnique = ttdTpl.eventTriggerUnique;
            PROTOCOL.SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_EVENTTRIGGER_ITEM_NFY, kMsg);
        }
        else if (ttdTpl.challenge_Unique > 0 &&
                ttdTpl.challenge_Unique != nChallengeUnique)
        {
            return;
        }
    }

    public override bool Excute()
    {
        m_Excute = true;
        // Returns true on every call, so this behavior never finishes through Excute.
        return true;
    }

    public override bool IsPopNext()
    {
        return true;
    }
    public override string GetComment()
    {
        return "eventTriggerUnique의 따른 아이템을 지급한다";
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
        if (eventTriggerUnique <= 0)
            return false;

        return true;
    }
}
