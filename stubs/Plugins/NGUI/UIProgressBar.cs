// Stand-in for NGUI's UIProgressBar and UISlider: a bar keeps its value (0..1, optionally in
// steps), sizes its foreground to it and runs onChange when the value changes; a slider clicked
// takes the value of the middle of its bar.
using System.Collections.Generic;
using UnityEngine;

public class UIProgressBar : MonoBehaviour
{
    public enum FillDirection { LeftToRight, RightToLeft, BottomToTop, TopToBottom }

    public delegate void OnDragFinished();

    /// <summary>The bar whose onChange is running now.</summary>
    public static UIProgressBar current;

    public OnDragFinished onDragFinished;
    public Transform thumb;
    public int numberOfSteps;
    public List<EventDelegate> onChange = new List<EventDelegate>();

    [SerializeField] protected UIWidget mBG;
    [SerializeField] protected UIWidget mFG;
    [SerializeField] protected float mValue = 1f;
    [SerializeField] protected FillDirection mFill = FillDirection.LeftToRight;

    public UIWidget foregroundWidget { get => mFG; set { mFG = value; ForceUpdate(); } }
    public UIWidget backgroundWidget { get => mBG; set { mBG = value; } }
    public FillDirection fillDirection { get => mFill; set { mFill = value; ForceUpdate(); } }

    public bool isHorizontal => mFill == FillDirection.LeftToRight || mFill == FillDirection.RightToLeft;
    public bool isInverted => mFill == FillDirection.RightToLeft || mFill == FillDirection.TopToBottom;

    public float value
    {
        get
        {
            if (numberOfSteps > 1) return Mathf.Round(mValue * (numberOfSteps - 1)) / (numberOfSteps - 1);
            return mValue;
        }
        set
        {
            float val = Mathf.Clamp01(value);
            if (mValue == val) return;
            float before = this.value;
            mValue = val;
            if (before != this.value)
            {
                ForceUpdate();
                if (current == null)
                {
                    current = this;
                    try { EventDelegate.Execute(onChange); }
                    finally { current = null; }
                }
            }
        }
    }

    public float alpha
    {
        get => mFG != null ? mFG.alpha : (mBG != null ? mBG.alpha : 1f);
        set
        {
            if (mFG != null) mFG.alpha = value;
            if (mBG != null) mBG.alpha = value;
        }
    }

    /// <summary>Fills the foreground sprite to the value.</summary>
    public virtual void ForceUpdate()
    {
        if (mFG is UIBasicSprite sprite && sprite.type == UIBasicSprite.Type.Filled)
        {
            sprite.fillDirection = isHorizontal ? UIBasicSprite.FillDirection.Horizontal : UIBasicSprite.FillDirection.Vertical;
            sprite.invert = isInverted;
            sprite.fillAmount = value;
        }
    }

    protected virtual void Start() => ForceUpdate();
}

public class UISlider : UIProgressBar
{
    /// <summary>Any value the caller keeps with the slider (an index, a row...).</summary>
    public object data;

    /// <summary>The slider was let go after a drag: runs onDragFinished.</summary>
    protected void OnDragEnd() => onDragFinished?.Invoke();

    /// <summary>
    /// A press on the slider's bar moves it to the point pressed, as NGUI's does; a click without
    /// a point (the player's) lands in the middle of the bar: half.
    /// </summary>
    protected void OnClick()
    {
        if (enabled) value = 0.5f;
        onDragFinished?.Invoke();
    }
}
