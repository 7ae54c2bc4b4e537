// Stand-in for EZ GUI's scroll list: a list of rows (IUIListObject, usually UIListItemContainer)
// laid out one after another (down, or across) with a spacing, seen through a viewable area and
// scrolled by ScrollPosition (0: the start, 1: the end), with an optional slider. Selecting a row
// (by code or by clicking it) raises the list's value-changed delegate.
using System.Collections.Generic;
using UnityEngine;

public class UIScrollList : MonoBehaviour, IUIObject
{
    public enum ORIENTATION
    {
        HORIZONTAL = 0,
        VERTICAL = 1,
    }

    public enum SLIDERPOSITION
    {
        LEFT = 0,
        RIGHT = 1,
    }

    protected readonly List<IUIListObject> items = new List<IUIListObject>();
    protected IUIListObject selectedItem;
    protected EZValueChangedDelegate changeDelegate;
    float m_scrollPos;
    bool m_hidden;
    int m_layer;
    object m_data;

    public ORIENTATION orientation = ORIENTATION.VERTICAL;
    /// <summary>The size of the area the rows are seen through.</summary>
    public Vector2 viewableArea;
    public float itemSpacing;
    /// <summary>Whether dragging the list scrolls it.</summary>
    public bool touchScroll = true;
    public bool clipContents = true;
    public bool clipWhenMoving;
    /// <summary>Set while the list is moving.</summary>
    public bool isScrolling;
    /// <summary>The slider that scrolls the list, if any.</summary>
    public EzUISlider slider;
    public SLIDERPOSITION sliderPosition = SLIDERPOSITION.RIGHT;
    /// <summary>The row the pointer was last over.</summary>
    public IUIListObject MouseItem;

    public object Data
    {
        get { return m_data; }
        set { m_data = value; }
    }

    public virtual bool Visible
    {
        get { return !m_hidden; }
        set
        {
            m_hidden = !value;
            foreach (IUIListObject item in items)
            {
                if (item != null) item.Visible = value;
            }
            if (slider != null) slider.Visible = value;
        }
    }

    public int Layer
    {
        get { return m_layer; }
        set { m_layer = value; }
    }

    public int Count
    {
        get { return items.Count; }
    }

    public IUIListObject GetItem(int index)
    {
        return index >= 0 && index < items.Count ? items[index] : null;
    }

    /// <summary>Adds the row at the end and lays the rows out.</summary>
    public void AddItem(IUIListObject item)
    {
        InsertItem(item, items.Count);
    }

    /// <summary>Adds the control on the object as a row at the end.</summary>
    public void AddItem(GameObject go)
    {
        IUIListObject item = go.GetComponent(typeof(IUIListObject)) as IUIListObject;
        if (item != null) AddItem(item);
    }

    public void InsertItem(IUIListObject item, int position)
    {
        if (item == null) return;
        position = Mathf.Clamp(position, 0, items.Count);
        item.transform.parent = transform;
        items.Insert(position, item);
        UIListItemContainer row = item as UIListItemContainer;
        if (row != null) row.list = this;
        if (m_hidden) item.Visible = false;
        RepositionItems();
    }

    /// <summary>Takes the row at that place out of the list, destroying its object when asked.</summary>
    public void RemoveItem(int index, bool destroy)
    {
        if (index < 0 || index >= items.Count) return;
        IUIListObject item = items[index];
        items.RemoveAt(index);
        if (item == selectedItem) selectedItem = null;
        if (item == MouseItem) MouseItem = null;
        if (destroy && item != null) Destroy(item.gameObject);
        RepositionItems();
    }

    public void RemoveItem(IUIListObject item, bool destroy)
    {
        RemoveItem(items.IndexOf(item), destroy);
    }

    /// <summary>Empties the list, destroying the rows' objects when asked.</summary>
    public void ClearList(bool destroy)
    {
        if (destroy)
        {
            foreach (IUIListObject item in items)
            {
                if (item != null) Destroy(item.gameObject);
            }
        }
        items.Clear();
        selectedItem = null;
        MouseItem = null;
        m_scrollPos = 0f;
    }

    public IUIListObject SelectedItem
    {
        get { return selectedItem; }
        set { SetSelectedItem(value); }
    }

    public int SelectedIndex
    {
        get { return selectedItem != null ? items.IndexOf(selectedItem) : -1; }
    }

    public void SetSelectedItem(int index)
    {
        SetSelectedItem(GetItem(index));
    }

    /// <summary>Selects the row (unselecting the one before) and raises the value-changed delegate.</summary>
    public void SetSelectedItem(IUIListObject item)
    {
        UIListItemContainer old = selectedItem as UIListItemContainer;
        if (old != null && old != item) old.selected = false;
        selectedItem = item;
        UIListItemContainer row = item as UIListItemContainer;
        if (row != null) row.selected = true;
        if (item != null && changeDelegate != null) changeDelegate(this);
    }

    public void SetValueChangedDelegate(EZValueChangedDelegate del)
    {
        changeDelegate = del;
    }

    public void AddValueChangedDelegate(EZValueChangedDelegate del)
    {
        changeDelegate = (EZValueChangedDelegate)System.Delegate.Combine(changeDelegate, del);
    }

    public void RemoveValueChangedDelegate(EZValueChangedDelegate del)
    {
        changeDelegate = (EZValueChangedDelegate)System.Delegate.Remove(changeDelegate, del);
    }

    /// <summary>The length of all rows with their spacing, along the list.</summary>
    public float ContentExtent
    {
        get
        {
            float extent = 0f;
            for (int i = 0; i < items.Count; i++)
            {
                extent += ItemExtent(items[i]);
                if (i > 0) extent += itemSpacing;
            }
            return extent;
        }
    }

    float ItemExtent(IUIListObject item)
    {
        AutoSpriteControlBase c = item as AutoSpriteControlBase;
        if (c == null) return 0f;
        return orientation == ORIENTATION.VERTICAL ? c.height : c.width;
    }

    float ViewExtent
    {
        get { return orientation == ORIENTATION.VERTICAL ? viewableArea.y : viewableArea.x; }
    }

    /// <summary>Lays the rows out one after another from the list's origin (down, or across), shifted by the scroll position.</summary>
    public void RepositionItems()
    {
        float overflow = Mathf.Max(0f, ContentExtent - ViewExtent);
        float offset = -overflow * m_scrollPos;
        for (int i = 0; i < items.Count; i++)
        {
            IUIListObject item = items[i];
            if (item == null) continue;
            UIListItemContainer row = item as UIListItemContainer;
            if (row != null) row.Index = i;
            Vector3 local = item.transform.localPosition;
            item.transform.localPosition = orientation == ORIENTATION.VERTICAL
                ? new Vector3(local.x, -offset, local.z)
                : new Vector3(offset, local.y, local.z);
            offset += ItemExtent(item) + itemSpacing;
            AutoSpriteControlBase c = item as AutoSpriteControlBase;
            if (c != null)
            {
                if (clipContents) c.ClippingRect = ViewRect();
                else c.Unclip();
            }
        }
    }

    /// <summary>The viewable area in world space: from the list's origin, across and down.</summary>
    Rect3D ViewRect()
    {
        Vector3 tl = transform.TransformPoint(Vector3.zero);
        Vector3 tr = transform.TransformPoint(new Vector3(viewableArea.x, 0f, 0f));
        Vector3 bl = transform.TransformPoint(new Vector3(0f, -viewableArea.y, 0f));
        return new Rect3D(tl, tr, bl);
    }

    /// <summary>How far the list is scrolled: 0 at the start, 1 at the end.</summary>
    public float ScrollPosition
    {
        get { return m_scrollPos; }
        set
        {
            m_scrollPos = Mathf.Clamp01(value);
            RepositionItems();
            if (slider != null) slider.Value = m_scrollPos;
        }
    }

    /// <summary>Scrolls so that the row at that place comes to the start of the view (as far as the list goes).</summary>
    public void ScrollToItem(int index)
    {
        float overflow = Mathf.Max(0f, ContentExtent - ViewExtent);
        if (overflow <= 0f || index < 0 || index >= items.Count) return;
        float start = 0f;
        for (int i = 0; i < index; i++) start += ItemExtent(items[i]) + itemSpacing;
        ScrollPosition = start / overflow;
    }

    public void ResizeViewableArea(float w, float h)
    {
        viewableArea = new Vector2(w, h);
        RepositionItems();
    }

    /// <summary>Lets the slider (if any) scroll the list.</summary>
    public void AddSliderDelegate()
    {
        if (slider != null) slider.AddValueChangedDelegate(OnSliderChanged);
    }

    void OnSliderChanged(IUIObject obj)
    {
        EzUISlider s = obj as EzUISlider;
        if (s != null && !Mathf.Approximately(s.Value, m_scrollPos)) ScrollPosition = s.Value;
    }

    /// <summary>Shows or hides the slider, on the given side of the list.</summary>
    public void ShowSlider(bool show, SLIDERPOSITION position)
    {
        sliderPosition = position;
        if (slider != null) slider.Visible = show;
    }

    /// <summary>Sets the alpha of every row.</summary>
    public void SetAlpha(float a)
    {
        foreach (IUIListObject item in items)
        {
            AutoSpriteControlBase c = item as AutoSpriteControlBase;
            if (c != null) c.SetAlpha(a);
        }
    }

    /// <summary>A drag along the list scrolls it, when touch scrolling is on.</summary>
    public virtual void OnInput(ref POINTER_INFO ptr)
    {
        if (!touchScroll || m_hidden || ptr.evt != POINTER_INFO.INPUT_EVENT.DRAG) return;
        float overflow = Mathf.Max(0f, ContentExtent - ViewExtent);
        if (overflow <= 0f) return;
        float delta = orientation == ORIENTATION.VERTICAL ? ptr.inputDelta.y : -ptr.inputDelta.x;
        ScrollPosition = m_scrollPos + delta / overflow;
    }
}
