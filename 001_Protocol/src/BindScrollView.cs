/*
 * Shows a looping NGUI scroll list as a widget whose contents follow a bound list. Init builds, or
 * reuses when serialized, a clipped child panel named ScrollView, a Grid under it, and a
 * UIScrollView and LoopScrollViewManager on that panel, then copies cell size, direction and layer
 * onto them. OnChanged copies the bound list's elements into the manager's itemDatas and refreshes
 * it. Item changes raised by the manager are passed on through OnChange, and the width, height and
 * depth setters push their values down to the clip and panel depths.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class BindScrollView : UIWidget, IObservable
{
    #region Attribute

    public event Action<LoopBaseItem, object> OnChange = (a, b) => { };

    public GameObject cellprefab_Go;

    public int cellWidth;
    public int cellHeight;
    public UIScrollView.Movement scrollDirection;

    [SerializeField]
    private UIPanel scrollViewPanel;

    [SerializeField]
    private UIScrollView scrollView;

    [SerializeField]
    public LoopScrollViewManager loopManager;

    [SerializeField]
    private UIGrid scrollView_Grid;
    #endregion

    public int layer = 5;

    /// <summary>
    /// Declared new, so the clip refresh runs only when this is reached through a BindScrollView
    /// reference; a UIWidget reference sets the base value alone.
    /// </summary>
    public new int width
    {
        get
        {
            return base.width;
        }
        set
        {
            base.width = value;
            UpdateComponent();
        }
    }

    [SerializeField]
    private int _width = 100;

    public new int height
    {
        get
        {
            return base.height;
        }
        set
        {
            base.height = value;
            UpdateComponent();
        }
    }

    [SerializeField]
    private int _height = 100;

    public new int depth
    {
        get
        {
            return base.depth;
        }
        set
        {
            base.depth = value;
            UpdateDepth();
        }
    }

    /// <summary>
    /// These four properties pass straight through to loopManager, which exists only after Init has
    /// run.
    /// </summary>
    public bool isEnableClick
    {
        get
        {
            return loopManager.isEnableClickItem;
        }
        set
        {
            loopManager.isEnableClickItem = value;
        }
    }

    public bool isEnableSelect
    {
        get
        {
            return loopManager.isEnableSelectItem;
        }
        set
        {
            loopManager.isEnableSelectItem = value;
        }
    }
    public bool isEnableMultiSelect
    {
        get
        {
            return loopManager.isEnableMultiSelectItem;
        }
        set
        {
            loopManager.isEnableMultiSelectItem = value;
        }
    }

    public List<int> selectIdxs
    {
        get
        {
            return loopManager.selectItemIdxs;
        }
        set
        {
            loopManager.selectItemIdxs = value;
        }
    }

    protected override void OnInit()
    {
        base.OnInit();

        // Hooks the inherited onChange callback so a change it reports reapplies the clip and cell
        // sizes.
        onChange = () =>
        {
            UpdateComponent();
        };
    }

    public void OnChanged(ContextInfo _contextInfo)
    {
        // The list is cleared first, so a value that is not a BindableList leaves it
        // empty, and the refresh still runs.
        loopManager.itemDatas.Clear();

        object value = _contextInfo.value;
        Type valueType = value != null ? value.GetType() : null;
        // Reflection is used because the element type of BindableList<> is not known here; Count
        // and the int indexer named Item are read by name. Example: a BindableList with three
        // entries adds those three objects in index order before the refresh.
        if (valueType != null && valueType.IsGenericType && valueType.GetGenericTypeDefinition() == typeof(BindableList<>))
        {
            int count = (int)valueType.GetProperty("Count").GetValue(value, null);
            var indexer = valueType.GetProperty("Item", new Type[] { typeof(int) });
            for (int i = 0; i < count; i++)
            {
                object obj = indexer.GetValue(value, new object[] { i });
                loopManager.itemDatas.Add(obj);
            }
        }

        loopManager.RefreshLoopScrollView();
    }

    void Awake()
    {
        base.Awake();
        Init(0, layer);
    }

    public virtual void Init(int _depth = 0, int _layer = 0)
    {
        // Each part is created only when its reference is empty, so a repeated Init reconfigures
        // the existing objects instead of adding new children.
        if (scrollViewPanel == null)
        {
            scrollViewPanel = NGUITools.AddChild<UIPanel>(this.gameObject);
            scrollViewPanel.name = "ScrollView";
            scrollViewPanel.clipping = UIDrawCall.Clipping.SoftClip;
            scrollViewPanel.depth = _depth + 1;
            scrollViewPanel.gameObject.layer = _layer;
        }

        if (scrollView_Grid == null)
        {
            scrollView_Grid = NGUITools.AddChild<UIGrid>(scrollViewPanel.gameObject);
            scrollView_Grid.name = "Grid";
        }

        scrollView_Grid.cellHeight = cellHeight;
        scrollView_Grid.cellWidth = cellWidth;
        scrollView_Grid.gameObject.layer = _layer;
        bool isVertical = false;
        // Any other movement value leaves the grid arrangement unchanged and isVertical false.
        switch (scrollDirection)
        {
            case UIScrollView.Movement.Horizontal:
                scrollView_Grid.arrangement = UIGrid.Arrangement.Horizontal;
                break;

            case UIScrollView.Movement.Vertical:
                scrollView_Grid.arrangement = UIGrid.Arrangement.Vertical;
                isVertical = true;
                break;
        }

        if (scrollView == null)
        {
            scrollView = scrollViewPanel.gameObject.AddComponent<UIScrollView>();
        }
        scrollView.disableDragIfFits = true;
        scrollView.movement = scrollDirection;
        scrollView.gameObject.layer = _layer;

        if (loopManager == null)
        {
            loopManager = scrollViewPanel.gameObject.AddComponent<LoopScrollViewManager>();
            loopManager.mScrollView = scrollView;
            loopManager.mGrid = scrollView_Grid;
        }
        // Removing before adding keeps a single subscription when Init runs more than once.
        loopManager.OnChange -= this.OnChangeItem;
        loopManager.OnChange += this.OnChangeItem;

        loopManager.prefab = cellprefab_Go;
        loopManager.isVertical = isVertical;

        // UpdateDepth here uses the current depth; the assignment below goes through the depth
        // setter and runs UpdateDepth again with _depth.
        UpdateComponent();
        UpdateDepth();
        this.depth = _depth;
    }

    private void OnChangeItem(LoopBaseItem _item, object _obj)
    {
        OnChange(_item, _obj);
    }

    /// <summary>
    /// An index at or past the data count returns null.
    /// </summary>
    public object GetItemData(int _index)
    {
        if (_index < loopManager.itemDatas.Count)
        {
            return loopManager.itemDatas[_index];
        }
        return null;
    }

    /// <summary>
    /// Searches the live cells in itemScripts for one showing that data index, so the result is
    /// null when the data exists but no cell holds it.
    /// </summary>
    public LoopBaseItem GetItem(int _index)
    {
        if (_index < loopManager.itemDatas.Count)
        {
            for (int i = 0; i < loopManager.itemScripts.Count; i++)
            {
                LoopBaseItem item = loopManager.itemScripts[i];
                if (item.index == _index)
                {
                    return item;
                }
            }
        }
        return null;
    }

    public void UpdateComponent()
    {
        if (scrollViewPanel != null)
        {
            // Only z and w, the size part of the clip rectangle, are replaced; x and y keep their
            // offset.
            var clip = scrollViewPanel.baseClipRegion;
            clip.z = width;
            clip.w = height;
            scrollViewPanel.baseClipRegion = clip;
        }

        if (scrollView_Grid != null)
        {
            scrollView_Grid.cellWidth = cellWidth;
            scrollView_Grid.cellHeight = cellHeight;
        }
    }

    /// <summary>
    /// When scrollView.panel is scrollViewPanel, as Init sets it up, both branches set the same
    /// panel and it ends at depth + 1.
    /// </summary>
    public void UpdateDepth()
    {
        if (this.scrollViewPanel != null)
        {
            scrollViewPanel.depth = depth;
        }
        if (this.scrollView != null)
        {
            if (scrollView.panel != null)
                scrollView.panel.depth = depth + 1;
        }
    }

    /// <summary>
    /// Only appends data; this method does not refresh, and Repostiion does.
    /// </summary>
    public void AddItem(object _item)
    {
        if (this.loopManager != null)
        {
            this.loopManager.itemDatas.Add(_item);
        }
    }

    public void Repostiion()
    {
        loopManager.RefreshLoopScrollView();
    }

    /// <summary>
    /// Clears data without refreshing the manager; Repostiion does that.
    /// </summary>
    public virtual void Clear()
    {
        this.loopManager.itemDatas.Clear();
    }
}
