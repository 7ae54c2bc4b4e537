/// <summary>
/// Tutorial behavior that requests a reward mail for the dummy monster by sending its sol count,
/// level and territory position in one packet; it takes zero seconds, always reports valid values
/// and always lets the next behavior pop.
/// </summary>
public class Behavior_TutorialDummyMonsterReward : EventTriggerItem_Behavior
{
	public Behavior_TutorialDummyMonsterReward()
	{
	}

	public override void Init()
	{
	}

	public override bool Excute()
	{
		PROTOCOL.GS_TUTORIAL_MONSTER_MAIL_REQ req = new PROTOCOL.GS_TUTORIAL_MONSTER_MAIL_REQ();
		// The sol count comes from a static member; the other fields come from the DummyMonster
		// singleton.
		req.solNum = DummyMonster.TotalSolNum;
		req.MonsterLv = DummyMonster.Instance.MONSTERLEVEL;
		req.posX = DummyMonster.Instance.TerritoryPosX;
		req.posY = DummyMonster.Instance.TerritoryPosY;
		PROTOCOL.SendPacket.GetInstance().SendObject(51345, req);
		return false;
	}

	public override bool IsPopNext()
	{
		return true;
	}

	public override string GetComment()
	{
		return string.Format("더미로 생성한 몬스터 처치에 대한 보상으로 서신을 요청한다.");
	}

	public override float ExcuteTiemSecond()
	{
		return 0f;
	}

	public override Behavior._BEHAVIORTYPE GetBehaviorType()
	{
		return Behavior._BEHAVIORTYPE.ETC;
	}

	public override bool IsVaildValue()
	{
		return true;
	}
}
