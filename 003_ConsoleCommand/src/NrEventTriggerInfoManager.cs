using System;
using System.Collections.Generic;

/// <summary>
/// Keeps the rows of the trigger table (by unique and by name), the rows of the trigger item
/// table, and the flags the server sends of the triggers that have run, and answers from them.
/// </summary>
public class NrEventTriggerInfoManager : NrTSingleton<NrEventTriggerInfoManager>
{
	private Dictionary<int, EventTriggerInfo> _InfoByUnique = new Dictionary<int, EventTriggerInfo>();
	private Dictionary<string, EventTriggerInfo> _InfoByName = new Dictionary<string, EventTriggerInfo>();
	private Dictionary<int, BASE_EVENTTRIGGER_ITEM> _Items = new Dictionary<int, BASE_EVENTTRIGGER_ITEM>();
	private List<long> _EventTriggerFlag = new List<long>();

	private NrEventTriggerInfoManager()
	{
	}

	/// <summary>
	/// A later row with the same unique or name replaces the earlier one.
	/// </summary>
	public void AddTriggerInfo(EventTriggerInfo info)
	{
		if (info == null)
			return;

		_InfoByUnique[info.Unique] = info;
		if (!string.IsNullOrEmpty(info.Name))
			_InfoByName[info.Name] = info;
	}

	public void AddTriggerItem(BASE_EVENTTRIGGER_ITEM item)
	{
		if (item == null)
			return;

		_Items[item.eventTriggerUnique] = item;
	}

	public BASE_EVENTTRIGGER_ITEM GetEventTriggerItem(int eventTriggerUnique)
	{
		BASE_EVENTTRIGGER_ITEM item = null;
		_Items.TryGetValue(eventTriggerUnique, out item);
		return item;
	}

	public EventTriggerInfo GetEventTriggerInfo(int Unique)
	{
		EventTriggerInfo info = null;
		_InfoByUnique.TryGetValue(Unique, out info);
		return info;
	}

	public EventTriggerInfo GetEventTriggerInfo(string Name)
	{
		EventTriggerInfo info = null;
		if (Name != null)
			_InfoByName.TryGetValue(Name, out info);
		return info;
	}

	/// <summary>
	/// The unique of the named trigger, 0 when no row has that name.
	/// </summary>
	public int GetUnique(string Name)
	{
		EventTriggerInfo info = GetEventTriggerInfo(Name);
		return (info != null) ? info.Unique : 0;
	}

	/// <summary>
	/// True when some trigger row belongs to the map section.
	/// </summary>
	public bool IsVaildDungeonInfo(short DungeonID, byte SectionID)
	{
		foreach (EventTriggerInfo info in _InfoByUnique.Values)
		{
			if (info.DungeonID == DungeonID && info.SectionID == SectionID)
				return true;
		}
		return false;
	}

	/// <summary>
	/// Stores one element of the server's flag array; a negative index is ignored and the array
	/// grows with zeros up to the index.
	/// </summary>
	public void SetEventTriggerFlag(short ArrayIndex, long Flag)
	{
		if (ArrayIndex < 0)
			return;

		while (_EventTriggerFlag.Count <= ArrayIndex)
			_EventTriggerFlag.Add(0);

		_EventTriggerFlag[ArrayIndex] = Flag;
	}

	/// <summary>
	/// True when the server has flagged the trigger as run; a unique with no row reads as not run.
	/// </summary>
	public bool IsEventTriggerFlag(int Unique)
	{
		EventTriggerInfo info = GetEventTriggerInfo(Unique);
		if (info == null)
			return false;

		return info.Flag.IsFlag(_EventTriggerFlag.ToArray());
	}

	/// <summary>
	/// The attached triggers that are on now.
	/// </summary>
	public List<EventTrigger_Game> GetOnTrigger()
	{
		List<EventTrigger_Game> onTriggers = new List<EventTrigger_Game>();
		foreach (EventTriggerInfo info in _InfoByUnique.Values)
		{
			if (info.EventTrigger != null && info.EventTrigger.TriggerOn)
				onTriggers.Add(info.EventTrigger);
		}
		return onTriggers;
	}
}
