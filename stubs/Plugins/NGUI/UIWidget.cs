// Stand-in for NGUI's UIRect and UIWidget: a rectangle on screen that keeps its size, depth,
// colour, pivot and anchors; it draws nothing. Start (and each later enable) runs OnInit.
using System;
using UnityEngine;

/// <summary>
/// Widget rectangles keep their size, depth, colour, pivot and anchors without drawing anything.
/// Anchors place a widget from its targets' local corners and positions, and OnInit runs at Start
/// and again on each later enable.
/// </summary>
public abstract class UIRect : MonoBehaviour
{
    /// <summary>One side's anchor: a point at relative (0..1) across the target's rectangle, plus absolute pixels.</summary>
    public class AnchorPoint
    {
        public Transform target;
        public float relative;
        public int absolute;

        public AnchorPoint() { }
        public AnchorPoint(float relative) { this.relative = relative; }

        public void Set(float relative, float absolute) { this.relative = relative; this.absolute = Mathf.FloorToInt(absolute + 0.5f); }
        public void Set(Transform target, float relative, float absolute) { this.target = target; Set(relative, absolute); }
    }

    public AnchorPoint leftAnchor = new AnchorPoint();
    public AnchorPoint rightAnchor = new AnchorPoint(1f);
    public AnchorPoint bottomAnchor = new AnchorPoint();
    public AnchorPoint topAnchor = new AnchorPoint(1f);

    protected bool mStarted;

    public GameObject cachedGameObject => gameObject;
    public Transform cachedTransform => transform;

    public bool isAnchored => leftAnchor.target || rightAnchor.target || bottomAnchor.target || topAnchor.target;

    public abstract float alpha { get; set; }

    public void SetAnchor(Transform t)
    {
        leftAnchor.target = rightAnchor.target = bottomAnchor.target = topAnchor.target = t;
        leftAnchor.relative = bottomAnchor.relative = 0f;
        rightAnchor.relative = topAnchor.relative = 1f;
        leftAnchor.absolute = rightAnchor.absolute = bottomAnchor.absolute = topAnchor.absolute = 0;
        ResetAndUpdateAnchors();
    }

    public void ResetAndUpdateAnchors() => UpdateAnchors();

    /// <summary>
    /// Anchors apply only at Start and on SetAnchor; NGUI by default also reapplies them every
    /// frame.
    /// </summary>
    public virtual void UpdateAnchors() { if (isAnchored) OnAnchor(); }

    protected virtual void OnAnchor() { }

    protected virtual void OnInit() { }

    protected virtual void Awake() { }

    protected virtual void OnEnable()
    {
        if (mStarted) OnInit();
    }

    protected virtual void Start()
    {
        if (mStarted) return;
        mStarted = true;
        OnInit();
        UpdateAnchors();
    }
}

public class UIWidget : UIRect
{
    public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

    public delegate void OnDimensionsChanged();

    [SerializeField] protected Color mColor = Color.white;
    [SerializeField] protected Pivot mPivot = Pivot.Center;
    [SerializeField] protected int mWidth = 100;
    [SerializeField] protected int mHeight = 100;
    [SerializeField] protected int mDepth;

    /// <summary>Called when the width or height changes.</summary>
    public OnDimensionsChanged onChange;

    public bool autoResizeBoxCollider;
    public bool hideIfOffScreen;

    protected Material mMat;
    protected Texture mTex;

    /// <summary>The panel that holds the widget, the nearest one up the hierarchy.</summary>
    public UIPanel panel => GetComponentInParent<UIPanel>();

    public Color color
    {
        get => mColor;
        set { if (mColor != value) { mColor = value; MarkAsChanged(); } }
    }

    public override float alpha
    {
        get => mColor.a;
        set { Color c = mColor; c.a = value; color = c; }
    }

    /// <summary>
    /// Setting the pivot only stores it, so the widget's corners shift around its position; NGUI
    /// moves the widget to keep its corners in place.
    /// </summary>
    public Pivot pivot
    {
        get => mPivot;
        set { mPivot = value; }
    }

    public int width
    {
        get => mWidth;
        set { SetDimensions(value, mHeight); }
    }

    public int height
    {
        get => mHeight;
        set { SetDimensions(mWidth, value); }
    }

    public int depth
    {
        get => mDepth;
        set { mDepth = value; }
    }

    public virtual int minWidth => 2;
    public virtual int minHeight => 2;

    public Vector2 localSize => new Vector2(mWidth, mHeight);

    /// <summary>The pivot as a fraction of the size: (0,0) bottom-left, (1,1) top-right.</summary>
    public Vector2 pivotOffset
    {
        get
        {
            switch (mPivot)
            {
                case Pivot.TopLeft: return new Vector2(0f, 1f);
                case Pivot.Top: return new Vector2(0.5f, 1f);
                case Pivot.TopRight: return new Vector2(1f, 1f);
                case Pivot.Left: return new Vector2(0f, 0.5f);
                case Pivot.Right: return new Vector2(1f, 0.5f);
                case Pivot.BottomLeft: return new Vector2(0f, 0f);
                case Pivot.Bottom: return new Vector2(0.5f, 0f);
                case Pivot.BottomRight: return new Vector2(1f, 0f);
                default: return new Vector2(0.5f, 0.5f);
            }
        }
    }

    /// <summary>The corners in the widget's own space: bottom-left, top-left, top-right, bottom-right.</summary>
    public Vector3[] localCorners
    {
        get
        {
            Vector2 po = pivotOffset;
            float x0 = -po.x * mWidth, y0 = -po.y * mHeight, x1 = x0 + mWidth, y1 = y0 + mHeight;
            return new[] { new Vector3(x0, y0), new Vector3(x0, y1), new Vector3(x1, y1), new Vector3(x1, y0) };
        }
    }

    public Vector3 localCenter
    {
        get { Vector3[] c = localCorners; return Vector3.Lerp(c[0], c[2], 0.5f); }
    }

    public virtual Material material
    {
        get => mMat;
        set { mMat = value; }
    }

    public virtual Texture mainTexture
    {
        get => mMat != null ? mMat.mainTexture : null;
        set { }
    }

    /// <summary>Shown: enabled, active in the hierarchy and not fully transparent.</summary>
    public bool isVisible => enabled && gameObject.activeInHierarchy && finalAlpha > 0.001f;

    public float finalAlpha
    {
        get
        {
            UIPanel p = panel;
            return p != null ? mColor.a * p.alpha : mColor.a;
        }
    }

    /// <summary>
    /// This is empty here, so changes never reach a panel or cause a redraw.
    /// </summary>
    public virtual void MarkAsChanged() { }

    public void SetDimensions(int w, int h)
    {
        w = Mathf.Max(w, minWidth);
        h = Mathf.Max(h, minHeight);
        if (mWidth == w && mHeight == h) return;
        mWidth = w;
        mHeight = h;
        if (autoResizeBoxCollider) ResizeCollider();
        onChange?.Invoke();
        MarkAsChanged();
    }

    /// <summary>Fits the object's BoxCollider to the widget's rectangle.</summary>
    public void ResizeCollider()
    {
        BoxCollider box = GetComponent<BoxCollider>();
        if (box == null) return;
        box.center = localCenter;
        box.size = new Vector3(mWidth, mHeight, 0f);
    }

    protected override void OnInit()
    {
        base.OnInit();
        if (autoResizeBoxCollider) ResizeCollider();
    }

    /// <summary>Places and sizes the widget between its anchors' points on their targets.</summary>
    protected override void OnAnchor()
    {
        Transform parent = transform.parent;
        float left = Side(leftAnchor, true, parent, out bool hasLeft);
        float right = Side(rightAnchor, true, parent, out bool hasRight);
        float bottom = Side(bottomAnchor, false, parent, out bool hasBottom);
        float top = Side(topAnchor, false, parent, out bool hasTop);
        Vector3 pos = transform.localPosition;
        Vector2 po = pivotOffset;
        int w = mWidth, h = mHeight;
        if (hasLeft && hasRight) { w = Mathf.RoundToInt(right - left); pos.x = left + po.x * (right - left); }
        else if (hasLeft) pos.x = left + po.x * mWidth;
        else if (hasRight) pos.x = right - (1f - po.x) * mWidth;
        if (hasBottom && hasTop) { h = Mathf.RoundToInt(top - bottom); pos.y = bottom + po.y * (top - bottom); }
        else if (hasBottom) pos.y = bottom + po.y * mHeight;
        else if (hasTop) pos.y = top - (1f - po.y) * mHeight;
        transform.localPosition = pos;
        SetDimensions(w, h);
    }

    static float Side(AnchorPoint ap, bool horizontal, Transform parent, out bool has)
    {
        has = ap.target != null;
        if (!has) return 0f;
        float min = 0f, max = 0f;
        UIWidget w = ap.target.GetComponent<UIWidget>();
        if (w != null)
        {
            Vector3[] c = w.localCorners;
            min = horizontal ? c[0].x : c[0].y;
            max = horizontal ? c[2].x : c[2].y;
        }
        float offset = 0f;
        if (ap.target != parent)
        {
            Vector3 d = ap.target.position - (parent != null ? parent.position : Vector3.zero);
            offset = horizontal ? d.x : d.y;
        }
        return offset + Mathf.Lerp(min, max, ap.relative) + ap.absolute;
    }
}
