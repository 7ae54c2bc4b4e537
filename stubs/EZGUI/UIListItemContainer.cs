// Stand-in for EZ GUI's list item container: one row of a scroll list, holding child controls
// (its elements, in the order they were made its children). A click selects the row in its list
// (raising the list's value-changed delegate) and raises the row's own delegate.
using System.Collections.Generic;
using UnityEngine;

public class UIListItemContainer : AutoSpriteControlBase, IUIListObject
{
    /// <summary>The row's looks: normal, selected (focus in), pointer over, disabled.</summary>
    public enum CONTROL_STATE
    {
        NORMAL = 0,
        FOCUS_IN = 1,
        OVER = 2,
        DISABLED = 3,
    }

    readonly List<IUIObject> m_Elements = new List<IUIObject>();
    CONTROL_STATE m_state = CONTROL_STATE.NORMAL;
    bool m_selected;

    /// <summary>The list the row stands in (set when the list takes it).</summary>
    public UIScrollList list;
    /// <summary>The row's place in its list.</summary>
    public int Index { get; set; }

    public UIListItemContainer()
    {
        SetStateCount(4);
    }

    public bool selected
    {
        get { return m_selected; }
        set
        {
            m_selected = value;
            SetControlState(value ? CONTROL_STATE.FOCUS_IN : CONTROL_STATE.NORMAL);
        }
    }

    public CONTROL_STATE ControlState
    {
        get { return m_state; }
    }

    public void SetControlState(CONTROL_STATE state)
    {
        m_state = state;
        SetStateLook((int)state);
    }

    public int ElementCount
    {
        get { return m_Elements.Count; }
    }

    /// <summary>The row's element at that place, or null.</summary>
    public IUIObject GetElement(int index)
    {
        return index >= 0 && index < m_Elements.Count ? m_Elements[index] : null;
    }

    /// <summary>The row's element of that name, or null.</summary>
    public IUIObject GetElement(string name)
    {
        foreach (IUIObject e in m_Elements)
        {
            if (e != null && e.name == name) return e;
        }
        return null;
    }

    /// <summary>Puts the object under the row, keeping its local position; a control on it becomes the row's next element.</summary>
    public void MakeChild(GameObject go)
    {
        Vector3 local = go.transform.localPosition;
        go.transform.parent = transform;
        go.transform.localPosition = local;
        IUIObject control = go.GetComponent(typeof(IUIObject)) as IUIObject;
        if (control != null && !m_Elements.Contains(control)) m_Elements.Add(control);
    }

    public void SetToolTip(string text)
    {
        ToolTip = text ?? string.Empty;
    }

    public override void SetAlpha(float a)
    {
        base.SetAlpha(a);
        foreach (IUIObject e in m_Elements)
        {
            AutoSpriteControlBase c = e as AutoSpriteControlBase;
            if (c != null) c.SetAlpha(a);
        }
    }

    protected override void OnEnableChanged()
    {
        SetControlState(controlIsEnabled ? (m_selected ? CONTROL_STATE.FOCUS_IN : CONTROL_STATE.NORMAL) : CONTROL_STATE.DISABLED);
    }

    public override void OnInput(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.MOVE && list != null && Visible) list.MouseItem = this;
        base.OnInput(ref ptr);
    }

    protected override void OnClick()
    {
        if (list != null) list.SetSelectedItem(this);
        else selected = true;
        base.OnClick();
    }
}
