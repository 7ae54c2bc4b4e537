// Stand-in for NGUI's UIToggle: a checkbox or radio button (toggles sharing a group) that keeps
// its value, shows it through its active sprite and runs onChange when the value changes.
using System.Collections.Generic;
using UnityEngine;

public class UIToggle : MonoBehaviour
{
    public static List<UIToggle> list = new List<UIToggle>();

    /// <summary>The toggle whose onChange is running now.</summary>
    public static UIToggle current;

    /// <summary>Toggles with the same non-zero group act as radio buttons.</summary>
    public int group;
    public UIWidget activeSprite;
    public bool startsActive;
    public bool optionCanBeNone;

    public List<EventDelegate> onChange = new List<EventDelegate>();

    bool mIsActive;
    bool mStarted;

    public bool value
    {
        get => mStarted ? mIsActive : startsActive;
        set
        {
            if (!mStarted) startsActive = value;
            else if (group == 0 || value || optionCanBeNone || !mIsActive) Set(value);
        }
    }

    public bool isColliderEnabled
    {
        get { Collider c = GetComponent<Collider>(); return c == null || c.enabled; }
    }

    /// <summary>The group's active toggle, or null.</summary>
    public static UIToggle GetActiveToggle(int group)
    {
        foreach (UIToggle t in list) if (t != null && t.group == group && t.mIsActive) return t;
        return null;
    }

    void OnEnable() { if (!list.Contains(this)) list.Add(this); }
    void OnDisable() { list.Remove(this); }

    void Start()
    {
        if (mStarted) return;
        // As NGUI's: the value is set from the opposite one, so onChange runs once at start.
        mIsActive = !startsActive;
        mStarted = true;
        Set(startsActive);
    }

    /// <summary>A click turns a checkbox over, and turns a radio button on.</summary>
    void OnClick()
    {
        if (!enabled || !isColliderEnabled) return;
        if (!mStarted) Start();
        value = !value;
    }

    public void Set(bool state) => Set(state, true);

    public void Set(bool state, bool notify)
    {
        if (!mStarted) { mIsActive = state; startsActive = state; if (activeSprite != null) activeSprite.alpha = state ? 1f : 0f; return; }
        if (mIsActive == state) return;
        if (group != 0 && state)
        {
            foreach (UIToggle t in list.ToArray())
                if (t != this && t != null && t.group == group && t.mIsActive) t.Set(false, notify);
        }
        mIsActive = state;
        if (activeSprite != null) activeSprite.alpha = state ? 1f : 0f;
        if (notify && current == null)
        {
            UIToggle prev = current;
            current = this;
            try { EventDelegate.Execute(onChange); }
            finally { current = prev; }
        }
    }
}
