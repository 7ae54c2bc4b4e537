// Stand-in for EZ GUI's button: a sprite control with four state looks (normal, pressed, pointer
// over, disabled) that shows the look of its state and raises its value-changed delegate when it
// is clicked (a TAP through OnInput).
using UnityEngine;

public class EzUIButton : AutoSpriteControlBase
{
    /// <summary>The button's states, in the order of its looks (States).</summary>
    public enum BTN_STATE
    {
        NORMAL = 0,
        PRESS = 1,
        MOUSEOVER = 2,
        DISABLE = 3,
        MAX_COUNT = 4,
    }

    BTN_STATE m_state = BTN_STATE.NORMAL;

    public EzUIButton()
    {
        SetStateCount((int)BTN_STATE.MAX_COUNT);
    }

    public BTN_STATE ControlState
    {
        get { return m_state; }
    }

    public void SetControlState(BTN_STATE state)
    {
        m_state = state;
        SetStateLook((int)state);
    }

    /// <summary>A locked button is one that is disabled: it takes no clicks.</summary>
    public bool Is_Lock()
    {
        return !controlIsEnabled;
    }

    protected override void OnEnableChanged()
    {
        SetControlState(controlIsEnabled ? BTN_STATE.NORMAL : BTN_STATE.DISABLE);
    }

    protected override void OnPress()
    {
        SetControlState(BTN_STATE.PRESS);
    }

    protected override void OnReleaseOff()
    {
        SetControlState(BTN_STATE.NORMAL);
    }

    protected override void OnClick()
    {
        SetControlState(BTN_STATE.NORMAL);
        base.OnClick();
    }
}
