// Stand-in for NGUI's UIScrollView, UIDragScrollView, UICenterOnChild and SpringPanel: a scroll
// view moves its panel's content (the panel's position against its clip offset); a spring moves
// a panel to a point over the player loop's frames and ends exactly there.
using UnityEngine;

/// <summary>
/// Scroll content moves by shifting the panel's position and its clip offset by opposite amounts,
/// and a spring moves a panel toward a point each frame; this stub tracks no content bounds,
/// scrollbars or momentum.
/// </summary>
public class UIScrollView : MonoBehaviour
{
    public enum Movement { Horizontal, Vertical, Unrestricted, Custom }
    public enum DragEffect { None, Momentum, MomentumAndSpring }

    public delegate void OnDragNotification();

    public Movement movement = Movement.Horizontal;
    public DragEffect dragEffect = DragEffect.MomentumAndSpring;
    public bool restrictWithinPanel = true;
    public bool disableDragIfFits;
    public bool smoothDragStart = true;
    public float momentumAmount = 35f;
    public Vector2 customMovement = new Vector2(1f, 0f);
    public UICenterOnChild centerOnChild;
    public OnDragNotification onDragStarted;
    public OnDragNotification onDragFinished;
    public OnDragNotification onStoppedMoving;

    UIPanel mPanel;

    public UIPanel panel => mPanel != null ? mPanel : (mPanel = GetComponent<UIPanel>());

    public bool canMoveHorizontally => movement == Movement.Horizontal || movement == Movement.Unrestricted || (movement == Movement.Custom && customMovement.x != 0f);
    public bool canMoveVertically => movement == Movement.Vertical || movement == Movement.Unrestricted || (movement == Movement.Custom && customMovement.y != 0f);

    /// <summary>Moves the content by the amount: the panel's position one way, its clip offset the other.</summary>
    public virtual void MoveRelative(Vector3 relative)
    {
        if (!canMoveHorizontally) relative.x = 0f;
        if (!canMoveVertically) relative.y = 0f;
        transform.localPosition += relative;
        UIPanel p = panel;
        if (p != null)
        {
            Vector2 co = p.clipOffset;
            co.x -= relative.x;
            co.y -= relative.y;
            p.clipOffset = co;
        }
    }

    public void MoveAbsolute(Vector3 absolute)
    {
        Vector3 a = transform.InverseTransformPoint(absolute);
        Vector3 b = transform.InverseTransformPoint(Vector3.zero);
        MoveRelative(a - b);
    }

    /// <summary>Back to the start: no offset from where the view began.</summary>
    public void ResetPosition()
    {
        UIPanel p = panel;
        if (p == null) return;
        Vector2 co = p.clipOffset;
        MoveRelative(new Vector3(co.x, co.y, 0f));
    }

    /// <summary>
    /// These do nothing here, and RestrictWithinBounds always returns false; NGUI instead
    /// recomputes content bounds, scrollbars and restriction, and returns true when it moved the
    /// content.
    /// </summary>
    public void InvalidateBounds() { }
    public void UpdatePosition() { }
    public void UpdateScrollbars() { }
    public bool RestrictWithinBounds(bool instant) => false;
}

public class UIDragScrollView : MonoBehaviour
{
    public UIScrollView scrollView;

    void Start()
    {
        if (scrollView == null) scrollView = GetComponentInParent<UIScrollView>();
    }

    /// <summary>
    /// Each drag moves the content straight by the delta; unlike NGUI there is no press handling,
    /// momentum, spring-back or onDragStarted and onDragFinished calls.
    /// </summary>
    void OnDrag(Vector2 delta)
    {
        if (scrollView != null && scrollView.enabled) scrollView.MoveRelative(new Vector3(delta.x, delta.y, 0f));
    }
}

public class UICenterOnChild : MonoBehaviour
{
    public delegate void OnCenterCallback(GameObject centeredObject);

    public float springStrength = 8f;
    public SpringPanel.OnFinished onFinished;
    public OnCenterCallback onCenter;

    GameObject mCenteredObject;

    public GameObject centeredObject => mCenteredObject;

    UIScrollView ScrollView => GetComponentInParent<UIScrollView>();

    /// <summary>Springs the scroll view so that the target sits in the middle of its panel.</summary>
    public void CenterOn(Transform target)
    {
        UIScrollView sv = ScrollView;
        if (sv == null || target == null) return;
        UIPanel p = sv.panel;
        Vector3 panelCenter = p != null ? new Vector3(p.finalClipRegion.x, p.finalClipRegion.y, 0f) : Vector3.zero;
        Vector3 local = sv.transform.InverseTransformPoint(target.position);
        Vector3 offset = local - panelCenter;
        if (!sv.canMoveHorizontally) offset.x = 0f;
        if (!sv.canMoveVertically) offset.y = 0f;
        offset.z = 0f;
        mCenteredObject = target.gameObject;
        SpringPanel.Begin(sv.gameObject, sv.transform.localPosition - offset, springStrength).onFinished = onFinished;
        onCenter?.Invoke(mCenteredObject);
    }

    /// <summary>Centres the child nearest to the panel's middle.</summary>
    public void Recenter()
    {
        UIScrollView sv = ScrollView;
        if (sv == null) return;
        Transform best = null;
        float min = float.MaxValue;
        Vector3 center = sv.panel != null ? sv.transform.TransformPoint(new Vector3(sv.panel.finalClipRegion.x, sv.panel.finalClipRegion.y, 0f)) : sv.transform.position;
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform t = transform.GetChild(i);
            if (!t.gameObject.activeInHierarchy) continue;
            float d = (t.position - center).sqrMagnitude;
            if (d < min) { min = d; best = t; }
        }
        if (best != null) CenterOn(best);
    }
}

public class SpringPanel : MonoBehaviour
{
    public delegate void OnFinished();

    public static SpringPanel current;

    public Vector3 target = Vector3.zero;
    public float strength = 10f;
    public OnFinished onFinished;

    UIPanel mPanel;

    /// <summary>Starts (or retargets) the spring on the panel's object.</summary>
    public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
    {
        SpringPanel sp = go.GetComponent<SpringPanel>();
        if (sp == null) sp = go.AddComponent<SpringPanel>();
        sp.target = pos;
        sp.strength = strength;
        sp.onFinished = null;
        sp.enabled = true;
        return sp;
    }

    void Start() => mPanel = GetComponent<UIPanel>();

    /// <summary>Moves a share of the way each frame; close enough, it lands on the target and finishes.</summary>
    void Update()
    {
        if (mPanel == null) mPanel = GetComponent<UIPanel>();
        Vector3 before = transform.localPosition;
        Vector3 after = Vector3.Lerp(before, target, Mathf.Clamp01(strength * Time.deltaTime));
        bool done = (after - target).sqrMagnitude < 0.01f;
        if (done) after = target;
        transform.localPosition = after;
        Vector3 moved = after - before;
        if (mPanel != null)
        {
            Vector2 co = mPanel.clipOffset;
            co.x -= moved.x;
            co.y -= moved.y;
            mPanel.clipOffset = co;
        }
        if (done)
        {
            enabled = false;
            if (onFinished != null)
            {
                current = this;
                try { onFinished(); }
                finally { current = null; }
            }
        }
    }
}
