using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's live triggers (EventTrigger_Game) and the rows of the trigger table they answer
/// to. EventTriggerGameTriggerInfoLoader reads the table again: Clear unpairs the rows read
/// before, and Load, once the new rows are in NrEventTriggerInfoManager, pairs each
/// trigger object of the scene with its row by the object's name, as a section does when it
/// attaches its triggers (SectionTriggerInfo.AttachTriggerObject).
/// </summary>
public class EventTriggerGameTriggerInfo
{
	private static EventTriggerGameTriggerInfo _Instance = null;
	public static EventTriggerGameTriggerInfo Instance
	{
		get
		{
			if (_Instance == null)
				_Instance = new EventTriggerGameTriggerInfo();
			return _Instance;
		}
	}

	private List<EventTriggerInfo> _Paired = new List<EventTriggerInfo>();

	/// <summary>
	/// The rows paired before let go of their triggers.
	/// </summary>
	public void Clear()
	{
		foreach (EventTriggerInfo info in _Paired)
			info.EventTrigger = null;
		_Paired.Clear();
	}

	/// <summary>
	/// A trigger whose name has no row keeps its unique and stays unpaired.
	/// </summary>
	public void Load()
	{
		foreach (EventTrigger_Game trigger in Object.FindObjectsOfType<EventTrigger_Game>())
		{
			EventTriggerInfo info = NrTSingleton<NrEventTriggerInfoManager>.Instance.GetEventTriggerInfo(trigger.gameObject.name);
			if (info == null)
				continue;

			info.EventTrigger = trigger;
			trigger.EventTriggerUnique = info.Unique;
			_Paired.Add(info);
		}
	}
}
