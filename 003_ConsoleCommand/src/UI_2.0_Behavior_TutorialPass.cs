/*
 * A tutorial behavior that holds an editor-set target step and a prompt message; Excute does
 * nothing and the step ends at once. IsVaildValue rejects any negative step, including the default
 * -1. The two message-box callbacks record the choice in private flags. PassEventTrigger saves the
 * step to the server and to character detail 3, then stops tutorial mode. ActiveEventTrigger only
 * marks that the trigger should run.
 */
using UnityEngine;
using UnityForms;
using PROTOCOL;
using PROTOCOL.GAME;

public class Behavior_TutorialPass : EventTriggerItem_Behavior
{
	public	string			message = "이벤트를 패스하시겠습니까?";
	public	int				step	= -1;

	bool _selected = false;
	bool _doEventTrigger = false;

	public override void	Init			()
	{
	}
	
	public override bool	Excute			()
	{
        return false;
	}

	public override bool	IsPopNext		()
	{
		return true;
	}

	public override string	GetComment		()	
    {
		return string.Format("YES를 누르면 튜토리얼의{0} step까지 완료. (Editor에서만 활성화 됨)", step);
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
		if(step < 0 )
			return	false;

		return	true;
	}

	void PassEventTrigger(MsgBoxUI a_cthis, object a_oObject)
	{
		NrMyCharInfo MyCharInfo = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo;
		// Without local character info, nothing is sent and neither flag changes.
		if (MyCharInfo == null)
			return;

		// DB에 저장
		GS_TUTORIAL_STEP_NFY	bySendTutorial = new GS_TUTORIAL_STEP_NFY();
		// The step is cast to short, so it must fit that range.
		bySendTutorial.i16TutorialStep = (short)step;
		SendPacket.GetInstance().SendObject(200042, bySendTutorial);
		MyCharInfo.SetCharDetail(3, (short)step);

		_selected = true;
		_doEventTrigger = false;

		// 현재 튜토리얼 정지시킨다.
		TUTORIAL_MODE.onTutorial = false;
	}

	void ActiveEventTrigger(MsgBoxUI a_cthis, object a_oObject)
	{
		_selected = true;
		_doEventTrigger = true;
	}
}
