/*
 * Wraps an NGUI popup list, its background sprite, box collider and a caption label into one
 * drop-down control that can be registered in a DataContext. Awake runs Init, which finds the
 * background, finds the popup list and hooks its change event, creates the caption label and then
 * sizes the collider and label to the background. When the user picks an entry, OnChangeValue
 * refreshes the label, stores the index and raises onNotifyChanged with key and onChanged with the
 * chosen text and index. The Width and Height setters call UpdateComponent so the collider and
 * label follow the background's new size.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(UISprite))]
[RequireComponent(typeof(UIButton))]
[RequireComponent(typeof(UIPopupList))]
[RequireComponent(typeof(BoxCollider))]
public class BindableDropDown : MonoBehaviour, IBindNotifyChanged
{
    public DataContext dataContext { get; private set; }

    public UISprite bg_Sprite;


    public UIPopupList popup_List;


    public UIButton select_Btn;


    public UILabel selectvalue_Label;

    private int _selectedIndex;
    public int selectedIndex
    {
        get
        {
            // The getter reads whichever popup list NGUI is currently dispatching for, not
            // popup_List, and falls back to the stored index when no popup event is running.
            if (UIPopupList.current != null)
            {
                return UIPopupList.current.items.IndexOf(UIPopupList.current.value);
            }
            return _selectedIndex;
        }
        set
        {
            // The index is stored even when items has no such position; popup_List.value changes
            // only when it does, so with 3 items a value of 5 is kept but the shown choice stays
            // as it was.
            _selectedIndex = value;
            if (popup_List.items.Count > _selectedIndex)
            {
                var _selValue = popup_List.items[_selectedIndex];
                popup_List.value = _selValue;
            }
        }
    }

    public object selectedIndexData
    {
        get
        {
            // Returns the itemData entry stored at the position of the selected value in items.
            if (UIPopupList.current != null)
            {
                int index = UIPopupList.current.items.IndexOf(UIPopupList.current.value);
                // A value missing from items makes IndexOf return -1, and then null is returned
                // instead of reading itemData.
                return index >= 0 ? UIPopupList.current.itemData[index] : null;
            }
            return null;
        }
    }

    public string key { get; set; }

    public string selectText = "Text";
    [NonSerialized]
    public int selectText_FontSize = 20;

    [NonSerialized]
    public int listText_FontSize = 20;

    public int Width
    {
        get
        {
            Init_BG();
            return bg_Sprite.width;
        }
        set
        {
            Init_BG();
            bg_Sprite.width = value;
            UpdateComponent();
        }
    }

    public int Height
    {
        get
        {
            Init_BG();
            return bg_Sprite.height;
        }
        set
        {
            Init_BG();
            bg_Sprite.height = value;
            UpdateComponent();
        }
    }

    public int Depth
    {
        get
        {
            Init_BG();
            return bg_Sprite.depth;
        }
        set
        {
            Init_BG();
            bg_Sprite.depth = value;
        }
    }

    private void Awake()
    {
        Init();
    }

    public void Init()
    {
        Init_BG();
        Init_PopupList();
        // listText_FontSize is passed here, so after Init selectText_FontSize holds that value (20
        // unless changed beforehand).
        Init_Label(selectText, listText_FontSize);
        UpdateComponent();
    }

    public void SetDataContext(DataContext _dataContext)
    {
        dataContext = _dataContext;
        // The control is registered under the current key, so key has to be assigned before this
        // call.
        _dataContext.Add(key, this);
    }

    public void Init_BG()
    {
        if (bg_Sprite == null)
        {
            bg_Sprite = GetComponent<UISprite>();
        }
        BoxCollider bc = GetComponent<BoxCollider>();
        // The collider is made a trigger each time the background is looked up, including from
        // every Width, Height and Depth access.
        bc.isTrigger = true;
    }
    public string bgSpriteName;
    public void SetBgSprite(string _spritename)
    {
        bgSpriteName = _spritename;
        Init_BG();
        // An empty or null name is still stored in bgSpriteName but leaves the sprite's atlas and
        // name unchanged.
        if (string.IsNullOrEmpty(bgSpriteName) == false)
        {
            UIAtlas atlas = AtlasMgr.Instance.GetAtlasBySpriteName(bgSpriteName);
            bg_Sprite.atlas = atlas;
            bg_Sprite.spriteName = _spritename;
            bg_Sprite.type = UIBasicSprite.Type.Sliced;
        }

    }

    public void Init_PopupList()
    {
        if (popup_List == null)
        {
            popup_List = GetComponent<UIPopupList>();
            // OnChangeValue is attached only on the path that looks the list up, so repeated Init
            // calls do not add it twice; a popup_List assigned before Awake is not hooked here.
            EventDelegate.Add(popup_List.onChange, OnChangeValue);
        }
    }

    /// <summary>
    /// Both events start with a no-op handler, so they can be raised without a null check.
    /// </summary>
    public event Action<string> onNotifyChanged = (a) => { };
    public event Action<string, int> onChanged = (a, b) => { };
    private void OnChangeValue()
    {
        selectvalue_Label.SetCurrentSelection();

        if (UIPopupList.current != null)
        {
            // Going through the selectedIndex setter writes the same value back into
            // popup_List.value, keeping the stored index and the list in step.
            selectedIndex = UIPopupList.current.items.IndexOf(UIPopupList.current.value);
            onNotifyChanged(key);
            onChanged(UIPopupList.current.value, selectedIndex);
        }

    }

    public void Set_PopupList(string _bgSpriteName, string _highlightSpriteName)
    {
        Init_PopupList();
        UIAtlas atlas = AtlasMgr.Instance.GetAtlasBySpriteName(_bgSpriteName);
        popup_List.atlas = atlas;
        popup_List.backgroundSprite = _bgSpriteName;
        popup_List.highlightSprite = _highlightSpriteName;
    }

    public void Init_Label(string _text, int _fontSize)
    {
        if (selectvalue_Label == null)
        {
            selectvalue_Label = NGUITools.AddChild<UILabel>(this.gameObject);
            selectvalue_Label.name = "Text_Label";
        }
        selectText = _text;
        selectText_FontSize = _fontSize;
        popup_List.trueTypeFont = UIMgr.Instance.mainFontTT;
        selectvalue_Label.text = _text;
        selectvalue_Label.fontSize = selectText_FontSize;
    }

    public void AddItem(string _item)
    {
        if (popup_List != null)
        {
            popup_List.AddItem(_item);
        }

    }

    public void AddItem(string _item, object _data)
    {
        if (popup_List != null)
        {
            popup_List.AddItem(_item, _data);
        }
    }

    public void TextColor(Color _textColor)
    {
        if (popup_List != null)
        {
            popup_List.textColor = _textColor;
        }
    }

    public void Clear()
    {
        if (popup_List != null)
        {
            popup_List.Clear();
        }
    }

    public void UpdateComponent()
    {
        Init_BG();
        bg_Sprite.autoResizeBoxCollider = true;
        // Turning on autoResizeBoxCollider and then resizing makes the collider match the
        // background's current width and height.
        bg_Sprite.ResizeCollider();

        if (selectvalue_Label != null)
        {
            selectvalue_Label.width = bg_Sprite.width;
            selectvalue_Label.height = bg_Sprite.height;
            // The label is drawn one depth above the background and takes the list's current value
            // as its text.
            selectvalue_Label.depth = bg_Sprite.depth + 1;
            selectvalue_Label.text = popup_List.value;
            selectvalue_Label.SetCurrentSelection();
        }
    }
}
