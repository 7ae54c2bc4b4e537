// Stand-in for EZ GUI's circular progress bar: its Value (0 to 1) is the filled part of the
// circle, as an angle; nothing is drawn.
using UnityEngine;

public class UICircularProgressBar : AutoSpriteControlBase
{
    protected float m_value;

    /// <summary>The filled part, 0 to 1 (a value outside is clamped).</summary>
    public float Value
    {
        get { return m_value; }
        set { m_value = Mathf.Clamp01(value); }
    }

    /// <summary>The filled angle, in degrees.</summary>
    public float FilledAngle
    {
        get { return 360f * m_value; }
    }
}
