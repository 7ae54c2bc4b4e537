using System;
using Protocol.Plugin.Define;

/// <summary>
/// Something that must happen for its trigger to start. While the trigger waits, RegisterEvent
/// has IsVerify listen to the event, and IsVerify sets Verify when the event matches; CleanEvent
/// stops the listening.
/// </summary>
public abstract class EventTriggerItem_EventCondition : EventTriggerItem
{
	public bool Verify = false;

	public abstract void RegisterEvent();
	public abstract void CleanEvent();
	public abstract void IsVerify(object sender, EventArgs e);

	/// <summary>
	/// The place the event happens at, for the conditions that have one; null for the others.
	/// </summary>
	public virtual POS3D GetAreaEvent()
	{
		return null;
	}
}
