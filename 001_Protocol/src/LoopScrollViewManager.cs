using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The rows of a BindScrollView: one row made from the cell prefab under the grid for each item of
/// itemDatas. A refresh reuses the rows it already made (those past the items are destroyed, so
/// itemScripts holds the rows on show), gives each its index and selection, and hands each row with
/// its item to OnChange, where the window fills it.
/// A tap on a row selects it when selection is on (one row, or several with multi-select); with
/// clicks off, the rows take no taps.
/// </summary>
public class LoopScrollViewManager : MonoBehaviour
{
    public event Action<LoopBaseItem, object> OnChange = (a, b) => { };

    public UIScrollView mScrollView;
    public UIGrid mGrid;
    public GameObject prefab;
    public bool isVertical;

    public bool isEnableClickItem = true;
    public bool isEnableSelectItem;
    public bool isEnableMultiSelectItem;

    public List<int> selectItemIdxs = new List<int>();
    public List<object> itemDatas = new List<object>();
    public List<LoopBaseItem> itemScripts = new List<LoopBaseItem>();

    public void RefreshLoopScrollView()
    {
        selectItemIdxs.RemoveAll(idx => idx >= itemDatas.Count);

        while (itemScripts.Count > itemDatas.Count)
        {
            LoopBaseItem spare = itemScripts[itemScripts.Count - 1];
            itemScripts.RemoveAt(itemScripts.Count - 1);
            mGrid.RemoveChild(spare.transform);
            NGUITools.Destroy(spare.gameObject);
        }

        while (itemScripts.Count < itemDatas.Count && prefab != null && mGrid != null)
        {
            itemScripts.Add(CreateItem());
        }

        for (int i = 0; i < itemScripts.Count; i++)
        {
            LoopBaseItem item = itemScripts[i];
            item.index = i;
            item.isSelect = selectItemIdxs.Contains(i);
            Collider collider = item.GetComponent<Collider>();
            if (collider != null)
                collider.enabled = isEnableClickItem;

            item.UpdateData(itemDatas[i]);
            OnChange(item, itemDatas[i]);
        }

        if (mGrid != null)
            mGrid.Reposition();
    }

    LoopBaseItem CreateItem()
    {
        GameObject go = NGUITools.AddChild(mGrid.gameObject, prefab);
        go.SetActive(true);
        LoopBaseItem item = go.GetComponent<LoopBaseItem>();
        if (item == null)
            item = go.AddComponent<LoopBaseItem>();
        item.Init();

        // The window may put its own handler on item.Click; the selection listens beside it.
        EventDelegate select = new EventDelegate(delegate() { OnSelectItem(item); });
        if (item.selectItem_Toggle != null)
            item.selectItem_Toggle.onChange.Add(select);
        else if (item.itemBtn_Button != null)
            item.itemBtn_Button.onClick.Add(select);
        return item;
    }

    void OnSelectItem(LoopBaseItem item)
    {
        if (!isEnableClickItem || !isEnableSelectItem)
            return;

        if (isEnableMultiSelectItem)
        {
            if (!selectItemIdxs.Remove(item.index))
                selectItemIdxs.Add(item.index);
        }
        else
        {
            selectItemIdxs.Clear();
            selectItemIdxs.Add(item.index);
        }

        for (int i = 0; i < itemScripts.Count; i++)
        {
            itemScripts[i].isSelect = selectItemIdxs.Contains(itemScripts[i].index);
        }
    }
}
