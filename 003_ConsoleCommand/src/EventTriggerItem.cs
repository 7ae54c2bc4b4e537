using UnityEngine;

/// <summary>
/// One part of an event trigger: a state condition, an event condition or a behaviour, a script on
/// one of the item objects the trigger lists. The trigger hands itself to its items when it starts
/// them; an item asked before that finds the trigger above its own object.
/// </summary>
public abstract class EventTriggerItem : MonoBehaviour
{
	private EventTrigger _ParentTrigger = null;

	public EventTrigger ParentTrigger
	{
		get
		{
			if (_ParentTrigger == null)
			{
				_ParentTrigger = GetComponentInParent<EventTrigger>();
			}
			return _ParentTrigger;
		}
		set
		{
			_ParentTrigger = value;
		}
	}

	/// <summary>
	/// The line the trigger lists show for this item.
	/// </summary>
	public abstract string GetComment();

	/// <summary>
	/// False when the values set on the item cannot work (an item left at its defaults).
	/// </summary>
	public virtual bool IsVaildValue()
	{
		return true;
	}
}
