// Stand-in for NGUI's UIPopupList: a drop-down list that keeps its items (with optional data)
// and the chosen value; a click opens it (a child per item, which a click chooses: UIPopupListItem);
// choosing a value runs onChange.
using System.Collections.Generic;
using UnityEngine;

public class UIPopupList : MonoBehaviour
{
    /// <summary>The list whose onChange is running now.</summary>
    public static UIPopupList current;

    public List<string> items = new List<string>();
    public List<object> itemData = new List<object>();
    public List<EventDelegate> onChange = new List<EventDelegate>();

    public UIAtlas atlas;
    public UIFont bitmapFont;
    public Font trueTypeFont;
    public int fontSize = 16;
    public string backgroundSprite;
    public string highlightSprite;
    public Color textColor = Color.white;
    public Color backgroundColor = Color.white;
    public Color highlightColor = new Color(225f / 255f, 200f / 255f, 150f / 255f, 1f);
    public bool isAnimated = true;
    public bool isLocalized;

    [SerializeField] string mSelectedItem;
    bool mIsOpen;

    public bool isOpen => mIsOpen;

    public string value
    {
        get => mSelectedItem;
        set => Set(value);
    }

    /// <summary>The data kept with the chosen item, or null.</summary>
    public object data
    {
        get
        {
            int index = items.IndexOf(mSelectedItem);
            return index > -1 && index < itemData.Count ? itemData[index] : null;
        }
    }

    public void Set(string value) => Set(value, true);

    public void Set(string value, bool notify)
    {
        if (mSelectedItem == value) return;
        mSelectedItem = value;
        if (mSelectedItem == null) return;
        if (notify && current == null)
        {
            current = this;
            try { EventDelegate.Execute(onChange); }
            finally { current = null; }
        }
    }

    public void Clear()
    {
        items.Clear();
        itemData.Clear();
    }

    public void AddItem(string text)
    {
        items.Add(text);
        itemData.Add(null);
    }

    public void AddItem(string text, object data)
    {
        items.Add(text);
        itemData.Add(data);
    }

    public void RemoveItem(string text)
    {
        int index = items.IndexOf(text);
        if (index == -1) return;
        items.RemoveAt(index);
        itemData.RemoveAt(index);
    }

    /// <summary>Opens the list: a child per item, named after its text, which a click chooses.</summary>
    public void Show()
    {
        if (!enabled || !gameObject.activeInHierarchy || items.Count == 0 || mIsOpen) return;
        mIsOpen = true;
        mList = new GameObject("Drop-down List");
        mList.transform.SetParent(transform, false);
        foreach (string item in items)
        {
            GameObject go = new GameObject(item);
            go.transform.SetParent(mList.transform, false);
            go.AddComponent<UILabel>().text = item;
            go.AddComponent<UIPopupListItem>().Init(this, item);
        }
    }

    public void Close()
    {
        mIsOpen = false;
        if (mList != null) Destroy(mList);
        mList = null;
    }

    GameObject mList;

    void OnClick() { if (mIsOpen) Close(); else Show(); }
}
