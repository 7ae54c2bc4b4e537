/// <summary>
/// Ends the mini drama at once: the actors go and the game comes back without the camera's way
/// back.
/// </summary>
public class Behavior_MiniDramaEnd : EventTriggerItem_Behavior
{
	public override void Init()
	{
		if (NrTSingleton<EventTriggerMiniDirection>.Instance.ShowTime)
			NrTSingleton<EventTriggerMiniDirection>.Instance.ClearMiniDirection();
	}

	public override bool Excute()
	{
		m_Excute = true;
		return false;
	}

	public override bool IsPopNext()
	{
		return true;
	}

	public override string GetComment()
	{
		return "미니 드라마를 종료한다.";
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
