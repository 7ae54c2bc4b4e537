// Stand-in for NGUI's UIGrid and UITable: they lay out their children, the grid in cells of a
// fixed size, the table by each child's widget size.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
    public enum Arrangement { Horizontal, Vertical, CellSnap }
    public enum Sorting { None, Alphabetic, Horizontal, Vertical, Custom }

    public delegate void OnReposition();

    public Arrangement arrangement = Arrangement.Horizontal;
    public Sorting sorting = Sorting.None;
    public UIWidget.Pivot pivot = UIWidget.Pivot.TopLeft;
    public int maxPerLine;
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public bool animateSmoothly;
    public bool hideInactive;
    public bool keepWithinPanel;
    public OnReposition onReposition;
    public System.Comparison<Transform> onCustomSort;

    /// <summary>Set to lay the children out at the next frame.</summary>
    public bool repositionNow;

    /// <summary>The children that take part: all, or the active ones when hideInactive is on.</summary>
    public List<Transform> GetChildList()
    {
        List<Transform> list = new List<Transform>();
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform t = transform.GetChild(i);
            if (!hideInactive || t.gameObject.activeSelf) list.Add(t);
        }
        switch (sorting)
        {
            case Sorting.Alphabetic: list.Sort((a, b) => string.CompareOrdinal(a.name, b.name)); break;
            case Sorting.Horizontal: list.Sort((a, b) => a.localPosition.x.CompareTo(b.localPosition.x)); break;
            case Sorting.Vertical: list.Sort((a, b) => b.localPosition.y.CompareTo(a.localPosition.y)); break;
            case Sorting.Custom: if (onCustomSort != null) list.Sort(onCustomSort); break;
        }
        return list;
    }

    public Transform GetChild(int index)
    {
        List<Transform> list = GetChildList();
        return index >= 0 && index < list.Count ? list[index] : null;
    }

    public int GetIndex(Transform trans) => GetChildList().IndexOf(trans);

    public void AddChild(Transform trans)
    {
        if (trans == null) return;
        trans.parent = transform;
        Reposition();
    }

    public bool RemoveChild(Transform t)
    {
        if (t == null || t.parent != transform) return false;
        t.parent = null;
        Reposition();
        return true;
    }

    /// <summary>Places the children in rows (or columns) of maxPerLine cells, from the top left.</summary>
    public virtual void Reposition()
    {
        repositionNow = false;
        List<Transform> list = GetChildList();
        int x = 0, y = 0;
        foreach (Transform t in list)
        {
            Vector3 pos = t.localPosition;
            float depth = pos.z;
            // pivot, animateSmoothly, keepWithinPanel and the CellSnap arrangement have no effect
            // in this stub, which always places cells from the top left at once. NGUI's UIGrid
            // offsets the cells by the pivot, can spring them into place and snaps CellSnap
            // children to the nearest cell.
            pos = arrangement == Arrangement.Vertical
                ? new Vector3(cellWidth * y, -cellHeight * x, depth)
                : new Vector3(cellWidth * x, -cellHeight * y, depth);
            t.localPosition = pos;
            if (++x >= maxPerLine && maxPerLine > 0) { x = 0; ++y; }
        }
        onReposition?.Invoke();
    }

    protected virtual void Start() => Reposition();

    void Update() { if (repositionNow) Reposition(); }
}

public class UITable : MonoBehaviour
{
    public enum Direction { Down, Up }
    public enum Sorting { None, Alphabetic, Horizontal, Vertical, Custom }

    public delegate void OnReposition();

    public int columns;
    public Direction direction = Direction.Down;
    public Sorting sorting = Sorting.None;
    public bool hideInactive = true;
    public bool keepWithinPanel;
    public Vector2 padding = Vector2.zero;
    public OnReposition onReposition;
    public bool repositionNow;

    public List<Transform> GetChildList()
    {
        List<Transform> list = new List<Transform>();
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform t = transform.GetChild(i);
            if (!hideInactive || t.gameObject.activeSelf) list.Add(t);
        }
        // Only Alphabetic sorting is applied here. NGUI's UITable also sorts by horizontal or
        // vertical position and by a custom comparison.
        if (sorting == Sorting.Alphabetic) list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
        return list;
    }

    /// <summary>Places the children in columns, each cell as large as the largest widget of its row and column, plus padding.</summary>
    public virtual void Reposition()
    {
        repositionNow = false;
        List<Transform> children = GetChildList();
        int cols = columns > 0 ? columns : children.Count;
        if (cols == 0) { onReposition?.Invoke(); return; }
        int rows = (children.Count + cols - 1) / cols;
        float[] colWidth = new float[cols];
        float[] rowHeight = new float[rows];
        for (int i = 0; i < children.Count; i++)
        {
            // Sizes come from the child's own UIWidget here. NGUI's UITable measures the bounds of
            // all widgets under each child.
            UIWidget w = children[i].GetComponent<UIWidget>();
            Vector2 size = w != null ? w.localSize : Vector2.zero;
            colWidth[i % cols] = Mathf.Max(colWidth[i % cols], size.x);
            rowHeight[i / cols] = Mathf.Max(rowHeight[i / cols], size.y);
        }
        float y = 0f;
        for (int r = 0; r < rows; r++)
        {
            float x = 0f;
            for (int c = 0; c < cols; c++)
            {
                int i = r * cols + c;
                if (i >= children.Count) break;
                Vector3 pos = children[i].localPosition;
                pos.x = x + padding.x;
                pos.y = direction == Direction.Down ? -(y + padding.y) : y + padding.y;
                children[i].localPosition = pos;
                x += colWidth[c] + padding.x * 2f;
            }
            y += rowHeight[r] + padding.y * 2f;
        }
        onReposition?.Invoke();
    }

    protected virtual void Start() => Reposition();

    void Update() { if (repositionNow) Reposition(); }
}
