// Stand-in for EZ GUI's slider: a control with a Value from 0 to 1; a change of the value, by
// code or by dragging the knob (OnInput with DRAG events, along its width), raises its
// value-changed delegate.
using UnityEngine;

public class EzUISlider : AutoSpriteControlBase
{
    protected float m_value;

    /// <summary>The value, 0 to 1 (a value outside is clamped); a change raises the value-changed delegate.</summary>
    public float Value
    {
        get { return m_value; }
        set
        {
            float v = Mathf.Clamp01(value);
            if (Mathf.Approximately(v, m_value)) return;
            m_value = v;
            RaiseValueChanged();
        }
    }

    public override void OnInput(ref POINTER_INFO ptr)
    {
        base.OnInput(ref ptr);
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.DRAG && width > 0f && Visible && controlIsEnabled)
        {
            Value = m_value + ptr.inputDelta.x / width;
        }
    }

    /// <summary>A tap on a slider moves nothing; only dragging changes its value.</summary>
    protected override void OnClick()
    {
    }
}
