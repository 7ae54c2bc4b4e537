// Stand-in for EZ GUI's control interfaces and input records: what every control answers to
// (its data, visibility, layer), a pointer event, and a drag-and-drop's parameters.
using UnityEngine;

public interface IEZDragDrop
{
    /// <summary>Any value the caller keeps with the control.</summary>
    object Data { get; set; }
    GameObject gameObject { get; }
}

public interface IUIObject : IEZDragDrop
{
    bool Visible { get; set; }
    /// <summary>The layer of its window the control belongs to (0: always shown).</summary>
    int Layer { get; set; }
    Transform transform { get; }
    string name { get; set; }
}

public interface IUIListObject : IUIObject
{
    /// <summary>The row's place in its list.</summary>
    int Index { get; set; }
}

/// <summary>A control that takes typed text while it has the keyboard focus.</summary>
public interface IKeyFocusable
{
    string Content { get; }
}

/// <summary>One pointer's (mouse or touch) event as the controls receive it.</summary>
public struct POINTER_INFO
{
    public enum INPUT_EVENT { NO_CHANGE, PRESS, RELEASE, TAP, MOVE, DRAG, RELEASE_OFF }

    public int id;
    public INPUT_EVENT evt;
    public Vector3 devicePos;
    public Vector3 origPos;
    public Vector3 inputDelta;
    public RaycastHit hitInfo;
    public IUIObject targetObj;
    public Ray ray;
}

/// <summary>What a drag-and-drop event hands its handlers: the stage, the dragged object and the pointer.</summary>
public class EZDragDropParams
{
    public int evt;
    public IUIObject dragObj;
    public POINTER_INFO ptr;

    public EZDragDropParams(int evt, IUIObject obj, POINTER_INFO ptr)
    {
        this.evt = evt;
        dragObj = obj;
        this.ptr = ptr;
    }
}
