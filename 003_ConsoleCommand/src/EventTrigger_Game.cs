/// <summary>
/// A trigger of the game world, loaded with its map section. While it runs it is one of the
/// dungeon manager's action triggers (paused and restarted with the stage); when its last step
/// ends it leaves that list (and switches itself off, as every trigger does).
/// </summary>
public class EventTrigger_Game : EventTrigger
{
	/// <summary>
	/// The unique of the trigger's row in the trigger table, set when the section attaches it.
	/// </summary>
	public int EventTriggerUnique = 0;

	public EventTrigger_Game()
	{
		m_Mode = _MODE.GAME;
	}

	public override void OnTrigger()
	{
		base.OnTrigger();

		EventTriggerDungeonManager.Instance.AddActionTrigger(this);
	}

	protected override void EndTrigger()
	{
		base.EndTrigger();

		EventTriggerDungeonManager.Instance.RemoveActionTrigger(this);
	}

	/// <summary>
	/// True when one of the trigger's state conditions asks for the quest.
	/// </summary>
	public bool IsQuestCondition(string QuestUnique)
	{
		foreach (UnityEngine.GameObject go in StateConditionList)
		{
			if (go == null)
				continue;

			foreach (IEventTriggerItem_StateConditionQuest item in go.GetComponents<IEventTriggerItem_StateConditionQuest>())
			{
				if (item.IsConditionQuest(QuestUnique))
					return true;
			}
		}
		return false;
	}
}
