/// <summary>
/// A note in the trigger's list of steps; it does nothing when run.
/// </summary>
public class Behavior_Comment : EventTriggerItem_Behavior
{
	public string m_Comment = string.Empty;

	public override void Init()
	{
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
		return m_Comment;
	}

	public override float ExcuteTiemSecond()
	{
		return 0f;
	}

	public override Behavior._BEHAVIORTYPE GetBehaviorType()
	{
		return Behavior._BEHAVIORTYPE.ETC;
	}
}
