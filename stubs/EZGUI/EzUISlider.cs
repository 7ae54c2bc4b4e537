// Stand-in for EZ GUI's slider: a control with a Value from 0 to 1; a change of the value, by
// code or by dragging the knob (OnInput with DRAG events, along its width), raises its
// value-changed delegate. Its parts are child buttons, made when first asked for: the knob
// (GetKnob) and the up and down buttons at its ends, a tap on which moves the value one step.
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

    /// <summary>How far a tap on the up or down button moves the value.</summary>
    public float buttonStep = 0.1f;

    EzUIButton m_knob;
    EzUIButton m_upButton;
    EzUIButton m_downButton;

    /// <summary>The knob, the part dragged along the slider.</summary>
    public EzUIButton GetKnob()
    {
        if (m_knob == null) m_knob = MakePart("Knob");
        return m_knob;
    }

    /// <summary>The button at the top end; a tap lowers the value one step.</summary>
    public EzUIButton upButton
    {
        get
        {
            if (m_upButton == null)
            {
                m_upButton = MakePart("UpButton");
                m_upButton.AddValueChangedDelegate(obj => Value = m_value - buttonStep);
            }
            return m_upButton;
        }
    }

    /// <summary>The button at the bottom end; a tap raises the value one step.</summary>
    public EzUIButton downButton
    {
        get
        {
            if (m_downButton == null)
            {
                m_downButton = MakePart("DownButton");
                m_downButton.AddValueChangedDelegate(obj => Value = m_value + buttonStep);
            }
            return m_downButton;
        }
    }

    EzUIButton MakePart(string name)
    {
        GameObject go = new GameObject(name);
        go.layer = gameObject.layer;
        go.transform.parent = transform;
        go.transform.localPosition = Vector3.zero;
        EzUIButton part = go.AddComponent<EzUIButton>();
        if (IsHidden()) part.Hide(true);
        return part;
    }

    /// <summary>A tap on a slider moves nothing; only dragging changes its value.</summary>
    protected override void OnClick()
    {
    }
}
