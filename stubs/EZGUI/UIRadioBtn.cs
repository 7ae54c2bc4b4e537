// Stand-in for EZ GUI's radio button: a control with an on/off value; turning one on turns off
// the other radio buttons of its group (those under the same parent with the same group number).
// A click turns it on and raises its value-changed delegate.
using UnityEngine;

public class UIRadioBtn : AutoSpriteControlBase
{
    /// <summary>The looks: off, on, disabled.</summary>
    public enum CONTROL_STATE
    {
        FALSE = 0,
        TRUE = 1,
        DISABLED = 2,
    }

    /// <summary>Radio buttons under the same parent with the same group number exclude each other.</summary>
    public int radioGroup;

    protected bool m_value;

    public UIRadioBtn()
    {
        SetStateCount(3);
    }

    /// <summary>On or off; turning it on turns the rest of its group off. Raises no delegate.</summary>
    public bool Value
    {
        get { return m_value; }
        set
        {
            m_value = value;
            if (value) TurnOffGroup();
            SetStateLook((int)(controlIsEnabled ? (value ? CONTROL_STATE.TRUE : CONTROL_STATE.FALSE) : CONTROL_STATE.DISABLED));
        }
    }

    void TurnOffGroup()
    {
        Transform parent = transform.parent;
        if (parent == null) return;
        foreach (UIRadioBtn other in parent.GetComponentsInChildren<UIRadioBtn>(true))
        {
            if (other != this && other.radioGroup == radioGroup && other.transform.parent == parent && other.m_value)
            {
                other.Value = false;
            }
        }
    }

    protected override void OnEnableChanged()
    {
        Value = m_value;
    }

    protected override void OnClick()
    {
        Value = true;
        base.OnClick();
    }
}
