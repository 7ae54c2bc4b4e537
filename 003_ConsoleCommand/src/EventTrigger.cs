using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One scripted event. Its item objects are listed in three lists: the state conditions, read in
/// order as an expression (AND, OR and brackets between them, conditions side by side counting as
/// AND), the event conditions, which must all have fired, and the behaviours. While the trigger is
/// live and not on, its event conditions listen; once both kinds of condition hold, the trigger is
/// on and runs its behaviour objects in order, each step over the frames it needs, until every
/// step has ended; then it switches itself off. A disabled step is skipped and stops if it runs.
/// </summary>
public class EventTrigger : MonoBehaviour
{
	public enum _EVENTTRIGGER
	{
		StateCondition,
		EventCondition,
		Behavior,
	}

	public enum _MODE
	{
		GAME,
		DRAMA,
		MOVIE,
	}

	public _MODE m_Mode = _MODE.DRAMA;

	public List<GameObject> StateConditionList = new List<GameObject>();
	public List<GameObject> EventConditionList = new List<GameObject>();
	public List<GameObject> BehaviorList = new List<GameObject>();

	private bool _TriggerOn = false;
	private bool _EventRegistered = false;

	// The index in BehaviorList of the next behaviour object to start.
	private int _NextBehavior = 0;

	// The steps of the last started object: the next object starts when each of them has ended or
	// lets it.
	private List<EventTriggerItem_Behavior> _LastStarted = new List<EventTriggerItem_Behavior>();

	private List<EventTriggerItem_Behavior> _Running = new List<EventTriggerItem_Behavior>();

	// Where the run goes on when the trigger is live again after a stage load; -1: nowhere.
	private int _ResumeAt = -1;

	/// <summary>
	/// True from the moment the conditions hold (or OnTrigger is called) until the last step ends.
	/// </summary>
	public bool TriggerOn
	{
		get { return _TriggerOn; }
	}

	public List<GameObject> GetItemList(_EVENTTRIGGER kind)
	{
		switch (kind)
		{
			case _EVENTTRIGGER.StateCondition: return StateConditionList;
			case _EVENTTRIGGER.EventCondition: return EventConditionList;
			default: return BehaviorList;
		}
	}

	public bool IsEnable()
	{
		return enabled;
	}

	public void Enable(bool bEnable)
	{
		enabled = bEnable;
	}

	protected virtual void OnEnable()
	{
		if (_ResumeAt >= 0)
		{
			_TriggerOn = true;
			_Running.Clear();
			_LastStarted.Clear();
			_NextBehavior = Mathf.Min(_ResumeAt, BehaviorList.Count);
			_ResumeAt = -1;
		}

		if (!_TriggerOn)
		{
			RegisterEvent();
		}
	}

	protected virtual void OnDisable()
	{
		CleanEvent();
	}

	/// <summary>
	/// Has the event conditions listen, each starting from not fired.
	/// </summary>
	void RegisterEvent()
	{
		if (_EventRegistered)
			return;

		_EventRegistered = true;
		foreach (EventTriggerItem_EventCondition item in GetItems<EventTriggerItem_EventCondition>(EventConditionList))
		{
			item.ParentTrigger = this;
			item.Verify = false;
			item.RegisterEvent();
		}
	}

	void CleanEvent()
	{
		if (!_EventRegistered)
			return;

		_EventRegistered = false;
		foreach (EventTriggerItem_EventCondition item in GetItems<EventTriggerItem_EventCondition>(EventConditionList))
		{
			item.CleanEvent();
		}
	}

	static List<T> GetItems<T>(List<GameObject> list) where T : EventTriggerItem
	{
		List<T> items = new List<T>();
		if (list == null)
			return items;

		foreach (GameObject go in list)
		{
			if (go == null)
				continue;

			items.AddRange(go.GetComponents<T>());
		}
		return items;
	}

	/// <summary>
	/// True when every enabled event condition has fired, or when there is none.
	/// </summary>
	public bool IsVerifyEvent()
	{
		foreach (EventTriggerItem_EventCondition item in GetItems<EventTriggerItem_EventCondition>(EventConditionList))
		{
			if (item.enabled && !item.Verify)
				return false;
		}
		return true;
	}

	/// <summary>
	/// Reads the enabled state conditions in order as an expression and asks it. AND binds before
	/// OR; operands side by side are joined by AND. Each operator is asked through its own Verify
	/// with lItem and rItem set to its operands. True when there is no condition.
	/// </summary>
	public bool IsVerifyState()
	{
		List<EventTriggerItem_StateCondition> tokens = new List<EventTriggerItem_StateCondition>();
		foreach (EventTriggerItem_StateCondition item in GetItems<EventTriggerItem_StateCondition>(StateConditionList))
		{
			if (item.enabled)
			{
				item.ParentTrigger = this;
				tokens.Add(item);
			}
		}

		int pos = 0;
		while (pos < tokens.Count)
		{
			EventTriggerItem_StateCondition root = ParseOr(tokens, ref pos);
			if (root != null && !root.Verify())
				return false;

			// A closing bracket with no opening one is passed over.
			if (pos < tokens.Count && tokens[pos] is StateCondition_BracketClose)
				pos++;
		}
		return true;
	}

	static EventTriggerItem_StateCondition ParseOr(List<EventTriggerItem_StateCondition> tokens, ref int pos)
	{
		EventTriggerItem_StateCondition left = ParseAnd(tokens, ref pos);
		while (pos < tokens.Count && tokens[pos] is StateCondition_OR)
		{
			EventTriggerItem_StateConditionOperation op = (EventTriggerItem_StateConditionOperation)tokens[pos++];
			op.lItem = left;
			op.rItem = ParseAnd(tokens, ref pos);
			left = op;
		}
		return left;
	}

	static EventTriggerItem_StateCondition ParseAnd(List<EventTriggerItem_StateCondition> tokens, ref int pos)
	{
		EventTriggerItem_StateCondition left = ParseOperand(tokens, ref pos);
		while (pos < tokens.Count && tokens[pos] is StateCondition_AND)
		{
			EventTriggerItem_StateConditionOperation op = (EventTriggerItem_StateConditionOperation)tokens[pos++];
			op.lItem = left;
			op.rItem = ParseOperand(tokens, ref pos);
			left = op;
		}
		return left;
	}

	static EventTriggerItem_StateCondition ParseOperand(List<EventTriggerItem_StateCondition> tokens, ref int pos)
	{
		if (pos >= tokens.Count)
			return null;

		EventTriggerItem_StateCondition token = tokens[pos];
		if (token is StateCondition_BracketOpen)
		{
			pos++;
			EventTriggerItem_StateCondition inner = ParseOr(tokens, ref pos);
			if (pos < tokens.Count && tokens[pos] is StateCondition_BracketClose)
				pos++;
			return inner;
		}

		// An operator or a closing bracket where an operand belongs leaves the operand missing.
		if (token is EventTriggerItem_StateConditionOperation)
			return null;

		pos++;
		return token;
	}

	/// <summary>
	/// Turns the trigger on whatever its conditions say, and runs its behaviours from the first.
	/// </summary>
	public virtual void OnTrigger()
	{
		_TriggerOn = true;
		CleanEvent();

		_NextBehavior = 0;
		_Running.Clear();
		_LastStarted.Clear();
	}

	/// <summary>
	/// Goes straight to one of the trigger's behaviour objects: the steps running are dropped and
	/// the run goes on from that object.
	/// </summary>
	public void StartBehavior(GameObject goBehavior)
	{
		int index = BehaviorList.IndexOf(goBehavior);
		if (index < 0)
			return;

		if (!_TriggerOn)
		{
			_TriggerOn = true;
			CleanEvent();
		}

		_Running.Clear();
		_LastStarted.Clear();
		_NextBehavior = index;
		StartNextBehavior();
	}

	void StartNextBehavior()
	{
		GameObject go = BehaviorList[_NextBehavior++];
		_LastStarted.Clear();
		if (go == null)
			return;

		foreach (EventTriggerItem_Behavior item in go.GetComponents<EventTriggerItem_Behavior>())
		{
			if (!item.enabled)
				continue;

			item.ParentTrigger = this;
			item.InitExcute();
			item.Init();
			_Running.Add(item);
			_LastStarted.Add(item);
		}
	}

	bool CanPopNext()
	{
		foreach (EventTriggerItem_Behavior item in _LastStarted)
		{
			if (item != null && item.enabled && _Running.Contains(item) && !item.IsPopNext())
				return false;
		}
		return true;
	}

	/// <summary>
	/// One tick of the trigger: while it waits it asks its conditions, while it is on it starts
	/// the steps that may start and runs those that are running.
	/// </summary>
	public void TriggerUpdate()
	{
		if (!_TriggerOn)
		{
			if (!IsVerifyState() || !IsVerifyEvent())
				return;

			OnTrigger();
		}

		while (_NextBehavior < BehaviorList.Count && CanPopNext())
		{
			StartNextBehavior();
		}

		for (int i = 0; i < _Running.Count; )
		{
			EventTriggerItem_Behavior item = _Running[i];
			if (item == null || !item.enabled || !item.Excute())
			{
				_Running.Remove(item);
				continue;
			}
			i++;
		}

		if (_TriggerOn && _NextBehavior >= BehaviorList.Count && _Running.Count == 0)
		{
			EndTrigger();
		}
	}

	/// <summary>
	/// The last step has ended: the trigger is off and done; it waits for its conditions again
	/// only once something enables it again.
	/// </summary>
	protected virtual void EndTrigger()
	{
		_TriggerOn = false;
		_NextBehavior = 0;
		_LastStarted.Clear();
		enabled = false;
	}

	/// <summary>
	/// Stops the run without ending it; OnTrigger starts it again.
	/// </summary>
	public void OnApplicationPause()
	{
		_TriggerOn = false;
		_Running.Clear();
		_LastStarted.Clear();
	}

	/// <summary>
	/// Notes, before the trigger is switched off for a stage load, where its run is to go on: the
	/// steps that were running start again from the first of them when the trigger is live again.
	/// </summary>
	public void CollectLoadStageFunc()
	{
		if (!_TriggerOn)
			return;

		int resumeAt = _NextBehavior;
		foreach (EventTriggerItem_Behavior item in _Running)
		{
			if (item == null)
				continue;

			int index = BehaviorList.IndexOf(item.gameObject);
			if (index >= 0 && index < resumeAt)
				resumeAt = index;
		}
		_ResumeAt = resumeAt;
	}

	/// <summary>
	/// Ticks the trigger on the fixed step; a trigger that must follow the frames empties this and
	/// ticks from Update.
	/// </summary>
	public virtual void FixedUpdate()
	{
		TriggerUpdate();
	}
}
