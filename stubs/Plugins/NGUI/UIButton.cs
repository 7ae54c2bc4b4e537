// Stand-in for NGUI's UIButtonColor and UIButton: a button keeps its state, colours and sprites;
// an OnClick event (UICamera.Notify(go, "OnClick", null), or a call from code) runs its onClick
// delegates while it is enabled.
using System.Collections.Generic;
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
    public enum State { Normal, Hover, Pressed, Disabled }

    public GameObject tweenTarget;
    public Color hover = new Color(225f / 255f, 200f / 255f, 150f / 255f, 1f);
    public Color pressed = new Color(183f / 255f, 163f / 255f, 123f / 255f, 1f);
    public Color disabledColor = Color.grey;
    public float duration = 0.2f;

    protected Color mDefaultColor = Color.white;
    protected bool mInitDone;
    protected State mState = State.Normal;
    protected UIWidget mWidget;

    public State state
    {
        get => mState;
        set => SetState(value, false);
    }

    /// <summary>The colour of the normal state.</summary>
    public Color defaultColor
    {
        get { if (!mInitDone) OnInit(); return mDefaultColor; }
        set
        {
            if (!mInitDone) OnInit();
            mDefaultColor = value;
            if (mState == State.Normal) ApplyColor(value);
        }
    }

    public virtual bool isEnabled { get => enabled; set => enabled = value; }

    public void ResetDefaultColor() => defaultColor = mDefaultColor;

    protected virtual void OnInit()
    {
        mInitDone = true;
        if (tweenTarget == null) tweenTarget = gameObject;
        mWidget = tweenTarget != null ? tweenTarget.GetComponent<UIWidget>() : null;
        if (mWidget != null) mDefaultColor = mWidget.color;
    }

    protected virtual void Start() { if (!mInitDone) OnInit(); }

    protected virtual void OnEnable()
    {
        if (mInitDone) SetState(State.Normal, true);
    }

    protected virtual void OnDisable()
    {
        if (mInitDone && tweenTarget != null) SetState(State.Normal, true);
    }

    protected virtual void OnHover(bool isOver)
    {
        if (!isEnabled) return;
        if (!mInitDone) OnInit();
        SetState(isOver ? State.Hover : State.Normal, false);
    }

    protected virtual void OnPress(bool isPressed)
    {
        if (!isEnabled) return;
        if (!mInitDone) OnInit();
        SetState(isPressed ? State.Pressed : State.Normal, false);
    }

    protected virtual void OnDragOver()
    {
        if (!isEnabled) return;
        if (!mInitDone) OnInit();
        SetState(State.Pressed, false);
    }

    protected virtual void OnDragOut()
    {
        if (!isEnabled) return;
        if (!mInitDone) OnInit();
        SetState(State.Normal, false);
    }

    /// <summary>
    /// instant and duration are ignored in this stub, and the colour is set on the widget at once.
    /// NGUI's UIButtonColor tweens it over duration unless instant is true.
    /// </summary>
    public virtual void SetState(State state, bool instant)
    {
        if (!mInitDone) OnInit();
        mState = state;
        switch (state)
        {
            case State.Hover: ApplyColor(hover); break;
            case State.Pressed: ApplyColor(pressed); break;
            case State.Disabled: ApplyColor(disabledColor); break;
            default: ApplyColor(mDefaultColor); break;
        }
    }

    void ApplyColor(Color c)
    {
        if (mWidget == null && tweenTarget != null) mWidget = tweenTarget.GetComponent<UIWidget>();
        if (mWidget != null) mWidget.color = c;
    }
}

public class UIButton : UIButtonColor
{
    /// <summary>The button whose onClick is running now.</summary>
    public static UIButton current;

    public bool dragHighlight;
    public string hoverSprite;
    public string pressedSprite;
    public string disabledSprite;

    [SerializeField] string mNormalSprite;
    UISprite mSprite;
    bool mIsEnabled = true;

    public List<EventDelegate> onClick = new List<EventDelegate>();

    /// <summary>Whether the button takes clicks: the script and its collider enabled.</summary>
    public override bool isEnabled
    {
        get
        {
            if (!enabled || !mIsEnabled) return false;
            Collider col = GetComponent<Collider>();
            // A button with no Collider counts as enabled here. NGUI's UIButton returns false
            // unless it finds an enabled Collider or Collider2D.
            return col == null || col.enabled;
        }
        set
        {
            if (mIsEnabled == value && isEnabled == value) return;
            mIsEnabled = value;
            Collider col = GetComponent<Collider>();
            if (col != null) col.enabled = value;
            SetState(value ? State.Normal : State.Disabled, false);
        }
    }

    public string normalSprite
    {
        get { if (!mInitDone) OnInit(); return mNormalSprite; }
        set
        {
            if (!mInitDone) OnInit();
            mNormalSprite = value;
            if (mSprite != null && mState == State.Normal) mSprite.spriteName = value;
        }
    }

    protected override void OnInit()
    {
        base.OnInit();
        mSprite = mWidget as UISprite;
        if (mSprite != null && string.IsNullOrEmpty(mNormalSprite)) mNormalSprite = mSprite.spriteName;
    }

    protected override void OnEnable()
    {
        if (mInitDone) SetState(isEnabled ? State.Normal : State.Disabled, true);
    }

    /// <summary>Runs the onClick delegates, once at a time, while the button is enabled.</summary>
    protected virtual void OnClick()
    {
        if (!mInitDone) OnInit();
        if (current != null || !isEnabled) return;
        current = this;
        try { EventDelegate.Execute(onClick); }
        finally { current = null; }
    }

    public override void SetState(State state, bool immediate)
    {
        base.SetState(state, immediate);
        if (mSprite == null) return;
        string name = mNormalSprite;
        switch (state)
        {
            case State.Hover: if (!string.IsNullOrEmpty(hoverSprite)) name = hoverSprite; break;
            case State.Pressed: if (!string.IsNullOrEmpty(pressedSprite)) name = pressedSprite; break;
            case State.Disabled: if (!string.IsNullOrEmpty(disabledSprite)) name = disabledSprite; break;
        }
        if (!string.IsNullOrEmpty(name)) mSprite.spriteName = name;
    }
}
