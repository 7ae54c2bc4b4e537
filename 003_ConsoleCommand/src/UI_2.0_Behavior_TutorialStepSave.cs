/*
 * A tutorial behavior that, when executed, sends its configured _step to the server as a
 * GS_TUTORIAL_STEP_NFY and mirrors it locally through SetCharDetail with index 3, then finishes.
 */
using UnityEngine;

using PROTOCOL;
using PROTOCOL.GAME;

public class Behavior_TutorialStepSave : EventTriggerItem_Behavior
{
    public	int				_step			= -1;

	public override void Init()
	{
	}

	public override bool Excute()
	{
		// A negative _step, including the default -1, sends nothing.
		if(_step < 0)
			return	false;

		// DB에 저장
		GS_TUTORIAL_STEP_NFY	bySendTutorial = new GS_TUTORIAL_STEP_NFY();
		bySendTutorial.i16TutorialStep = (short)_step;
		SendPacket.GetInstance().SendObject(200042, bySendTutorial);
		NrMyCharInfo MyCharInfo = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo;
		// The packet has already been sent before this check, so a missing MyCharInfo only skips
		// the local update.
		if(MyCharInfo == null)
			return	false;

		MyCharInfo.SetCharDetail(3, (short)_step);
		return	false;
	}

	public override bool IsPopNext()
	{
		return true;
	}

	public override string GetComment()
	{
		return string.Format("튜토리얼을 {0} step 으로 DB에 저장", _step);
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
		return	true;
	}
}
