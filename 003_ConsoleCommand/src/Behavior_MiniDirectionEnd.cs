/// <summary>
/// Ends the mini direction: the camera goes back and, once it is back, the actors go and the game
/// comes back; the step lasts until then.
/// </summary>
public class Behavior_MiniDirectionEnd : EventTriggerItem_Behavior
{
	public override void Init()
	{
		if (NrTSingleton<EventTriggerMiniDirection>.Instance.ShowTime)
			NrTSingleton<EventTriggerMiniDirection>.Instance.CloseMiniDirection();
	}

	public override bool Excute()
	{
		m_Excute = true;
		return NrTSingleton<EventTriggerMiniDirection>.Instance.ShowTime;
	}

	public override bool IsPopNext()
	{
		return !NrTSingleton<EventTriggerMiniDirection>.Instance.ShowTime;
	}

	public override string GetComment()
	{
		return "미니 연출을 종료한다.";
	}

	public override float ExcuteTiemSecond()
	{
		return 0f;
	}

	public override Behavior._BEHAVIORTYPE GetBehaviorType()
	{
		return Behavior._BEHAVIORTYPE.DRAMA;
	}
}
