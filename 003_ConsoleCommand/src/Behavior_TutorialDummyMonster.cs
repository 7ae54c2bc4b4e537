/*
 * Switches on the dummy world-map monster and sets its level on the DummyMonster singleton,
 * creating the singleton if needed. The behavior itself finishes immediately because Excute
 * returns false.
 */
using UnityEngine;
using NewTutorial;
using TutorialLogic;

public class Behavior_TutorialDummyMonster : EventTriggerItem_Behavior
{
	public int monsterLv = 1;	// 몬스터 투입 레벨

	public override void Init()
	{
		DummyMonster.IsActive = true;
		DummyMonster.Instance.MONSTERLEVEL = monsterLv;
	}

	public override bool Excute()
	{
		return !IsPopNext();
	}

	public override bool IsPopNext()
	{
		return true;
	}

	public override string GetComment()
	{
		return string.Format("월드맵에 더미 몬스터를 생성하고, 완료되면 종료됩니다.");
	}

	public override float ExcuteTiemSecond()
	{
		return 0;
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
