/*
 * A tutorial behavior step that sends one GS_TUTORIAL_RESOURCE_MAIL_REQ when it executes and then
 * reports itself done at once, with no setup in Init and no wait time.
 */
using UnityEngine;
using UnityForms;
using PROTOCOL;

public class Behavior_TutorialDummyResourceReward : EventTriggerItem_Behavior
{
	public override void	Init			()
	{
	}
	
	public override bool	Excute			()
	{
        GS_TUTORIAL_RESOURCE_MAIL_REQ _sendRequest = new GS_TUTORIAL_RESOURCE_MAIL_REQ();

        // No field is set before sending, so currentTutorialStep goes out at its default of 0.
        SendPacket.GetInstance().SendObject(51343, _sendRequest);

        return false;
	}

	public override bool	IsPopNext		()
	{
		return true;
	}

	public override string	GetComment		()	
    {
		return string.Format("더미로 생성한 자원지 점령에 대한 보상으로 서신을 요청한다.");
	}

    public override float ExcuteTiemSecond()
    {
        return 0.0f;
    }

    public override Behavior._BEHAVIORTYPE GetBehaviorType()
    {
        return _BEHAVIORTYPE.ETC;
    }

	public override bool IsVaildValue()
	{
		return true;
	}
}
