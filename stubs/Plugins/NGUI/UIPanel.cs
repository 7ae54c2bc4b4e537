// Stand-in for NGUI's UIPanel, UIDrawCall and UIRoot: the panel keeps its depth, alpha and
// clipping rectangle; the root keeps the UI's design size. Nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIDrawCall : MonoBehaviour
{
    public enum Clipping { None = 0, TextureMask = 1, SoftClip = 3, ConstrainButDontClip = 4 }
}

public class UIPanel : UIRect
{
    public static List<UIPanel> list = new List<UIPanel>();

    [SerializeField] float mAlpha = 1f;
    [SerializeField] int mDepth;
    [SerializeField] int mSortingOrder;
    [SerializeField] UIDrawCall.Clipping mClipping = UIDrawCall.Clipping.None;
    [SerializeField] Vector4 mClipRange = new Vector4(0f, 0f, 300f, 200f);
    [SerializeField] Vector2 mClipSoftness = new Vector2(4f, 4f);
    [SerializeField] Vector2 mClipOffset = Vector2.zero;

    public override float alpha
    {
        get => mAlpha;
        set { mAlpha = Mathf.Clamp01(value); }
    }

    public int depth
    {
        get => mDepth;
        set { mDepth = value; list.Sort((a, b) => a.mDepth.CompareTo(b.mDepth)); }
    }

    public int sortingOrder { get => mSortingOrder; set => mSortingOrder = value; }

    public UIDrawCall.Clipping clipping { get => mClipping; set => mClipping = value; }

    public bool hasClipping => mClipping == UIDrawCall.Clipping.SoftClip || mClipping == UIDrawCall.Clipping.TextureMask;

    /// <summary>The clipping rectangle: centre x, centre y, width, height.</summary>
    public Vector4 baseClipRegion { get => mClipRange; set => mClipRange = value; }

    public Vector2 clipOffset { get => mClipOffset; set => mClipOffset = value; }

    public Vector2 clipSoftness { get => mClipSoftness; set => mClipSoftness = value; }

    /// <summary>The clipping rectangle moved by the clip offset.</summary>
    public Vector4 finalClipRegion => new Vector4(mClipRange.x + mClipOffset.x, mClipRange.y + mClipOffset.y, mClipRange.z, mClipRange.w);

    /// <summary>The size of the visible area: the clipping rectangle's, else the screen's.</summary>
    public Vector2 GetViewSize()
    {
        if (mClipping != UIDrawCall.Clipping.None) return new Vector2(mClipRange.z, mClipRange.w);
        return new Vector2(Screen.width, Screen.height);
    }

    /// <summary>Whether a point in the panel's space lies inside its visible area.</summary>
    public bool IsVisible(Vector3 localPoint)
    {
        if (mClipping == UIDrawCall.Clipping.None) return true;
        Vector4 cr = finalClipRegion;
        return Mathf.Abs(localPoint.x - cr.x) <= cr.z * 0.5f && Mathf.Abs(localPoint.y - cr.y) <= cr.w * 0.5f;
    }

    public bool IsVisible(UIWidget w) => w != null && w.enabled && w.gameObject.activeInHierarchy && IsVisible(transform.InverseTransformPoint(w.transform.position));

    public void Refresh() { }

    protected override void OnEnable()
    {
        if (!list.Contains(this)) { list.Add(this); list.Sort((a, b) => a.mDepth.CompareTo(b.mDepth)); }
        base.OnEnable();
    }

    protected virtual void OnDisable() { list.Remove(this); }

    /// <summary>The panel that holds the object: its own or the nearest one up the hierarchy.</summary>
    public static UIPanel Find(Transform trans) => trans != null ? trans.GetComponentInParent<UIPanel>() : null;
}

public class UIRoot : MonoBehaviour
{
    public enum Scaling { Flexible, Constrained, ConstrainedOnMobiles }

    public static List<UIRoot> list = new List<UIRoot>();

    public Scaling scalingStyle = Scaling.Flexible;
    public int manualWidth = 1280;
    public int manualHeight = 720;
    public int minimumHeight = 320;
    public int maximumHeight = 1536;
    public bool fitWidth;
    public bool fitHeight = true;
    public bool shrinkPortraitUI;

    /// <summary>The UI's height in its own units: the screen's (kept between the limits) when
    /// flexible, else the design height, widened when the screen is relatively narrower.</summary>
    public int activeHeight
    {
        get
        {
            if (scalingStyle == Scaling.Flexible) return Mathf.Clamp(Screen.height, minimumHeight, maximumHeight);
            if (fitWidth && !fitHeight && Screen.width > 0)
                return Mathf.RoundToInt(manualWidth * (float)Screen.height / Screen.width);
            if (fitWidth && fitHeight && Screen.width > 0 && Screen.height > 0)
            {
                float screenAspect = (float)Screen.width / Screen.height;
                float designAspect = (float)manualWidth / manualHeight;
                if (screenAspect < designAspect) return Mathf.RoundToInt(manualWidth / screenAspect);
            }
            return manualHeight;
        }
    }

    public float pixelSizeAdjustment => Screen.height > 0 ? (float)activeHeight / Screen.height : 1f;

    void OnEnable() { if (!list.Contains(this)) list.Add(this); }
    void OnDisable() { list.Remove(this); }
}
