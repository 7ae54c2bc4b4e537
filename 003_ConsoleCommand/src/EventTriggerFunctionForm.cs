using UnityForms;

/// <summary>
/// A form with a function a trigger step can run (Behavior_FormExecuteFunction).
/// </summary>
public abstract class EventTriggerFunctionForm : EzForm
{
	public abstract void ExecByTrigger();
}
