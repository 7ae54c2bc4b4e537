// Stand-in for EZ GUI's progress bar: a control whose Value (0 to 1) is the filled part of its
// width; the filled width is kept, nothing is drawn.
using UnityEngine;

public class EzUIProgressBar : AutoSpriteControlBase
{
    protected float m_value;

    /// <summary>The filled part, 0 to 1 (a value outside is clamped).</summary>
    public float Value
    {
        get { return m_value; }
        set { m_value = Mathf.Clamp01(value); }
    }

    /// <summary>The width of the filled part.</summary>
    public float FilledWidth
    {
        get { return width * m_value; }
    }
}
