/*
 * Declares control-copy flags, drag-and-drop event stages, and delegates for drag-drop, input,
 * keyboard commit and GUID lookup.
 */
using UnityEngine;

public enum ControlCopyFlags
{
	Appearance = 1,
	Sound = 2,
	Text = 4,
	Data = 8,
	State = 16,
	Transitions = 32,
	Invocation = 64,
	Settings = 128,
	/// <summary>
	/// 65535 sets the low sixteen bits, covering each flag above.
	/// </summary>
	All = 65535,
}

public enum EZDragDropEvent
{
	Begin = 0,
	Update = 1,
	DragEnter = 2,
	DragExit = 3,
	Cancelled = 4,
	Dropped = 5,
}

public delegate void EZDragDropDelegate(EZDragDropParams parms);
public delegate void EZInputDelegate(ref POINTER_INFO ptr);
public delegate void EZKeyboardCommitDelegate(IKeyFocusable control);
public delegate string GUIDFromPathDelegate(string guid);
