/*
 * Serves as the cell component for recycled scroll lists, giving each cell a click callback and
 * keyed access to its bound child parts through a DataBindContext. Init picks or creates that
 * context and hooks Click to either the selection toggle or the button. The Get overloads look up
 * parts by key, optionally with an index appended, and can also set a sprite or wire a text
 * button's data and callback in the same call.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(UIDragScrollView))]
[RequireComponent(typeof(Collider))]
public class LoopBaseItem : MonoBehaviour
{
    public UISprite BG_Sprite;

    public UIToggle selectItem_Toggle;

    public UITextButton itemBtn_Button;

    public DataBindContext dataContext;

    public GameObject ContainerItem_Go;

    /// <summary>
    /// Click starts as a no-op, so a press is handled even when no callback was assigned.
    /// </summary>
    public Action<LoopBaseItem> Click = (LoopBaseItem a) => { };

    public object clickData;

    private EventDelegate clkEvent;

    private int _idx;
    public int index
    {
        get
        {
            return _idx;
        }
        set
        {
            _idx = value;
        }
    }

    public bool isSelect = false;

    public string bindGroupKey;
    public string normal_SpriteName;
    public string select_SpriteName;
    public string disable_SpriteName;

    public T Get<T>(string _key)
    {
        return dataContext.Get<T>(_key);
    }

    public T Get<T>(string _key,int _index)
    {
        // Example: key "Btn" with index 2 looks up "Btn2".
        string _uniKey = string.Format("{0}{1}",_key,_index);
        return dataContext.Get<T>(_uniKey);
    }

    public UISprite Get<T>(string _key, string _spriteName)
    {
        var _spr = this.Get<UISprite>(_key);
        _spr.spriteName = _spriteName;
        // The atlas is found from the sprite name itself, so only the name needs to be passed.
        _spr.atlas = AtlasMgr.Instance.GetAtlasBySpriteName(_spriteName);
        return _spr;
    }

    public UITextButton Get<T>(string _key, object _data, Action<UITextButton> _callback)
    {
        var _Tbtn = this.Get<UITextButton>(_key);
        _Tbtn.data = _data;
        _Tbtn.Click = _callback;
        return _Tbtn;
    }

    public UITextButton Get<T>(string _key, int _index, object _data, Action<UITextButton> _callback)
    {
        var _Tbtn = this.Get<UITextButton>(_key,_index);
        _Tbtn.data = _data;
        _Tbtn.Click = _callback;
        return _Tbtn;
    }

    void Awake()
    {
        OnAwake();
    }

    public virtual void Init()
    {
        if (dataContext == null)
        {
            // A context on ContainerItem_Go wins and lends its group key to this item; otherwise
            // this object's own context is used or added and takes this item's key instead.
            if (ContainerItem_Go != null && ContainerItem_Go.GetComponent<DataBindContext>() != null)
            {
                dataContext = ContainerItem_Go.GetComponent<DataBindContext>();
                bindGroupKey = dataContext.bindGroupKey;
            }
            else
            {
                dataContext = this.GetComponent<DataBindContext>();
                if (dataContext == null)
                {
                    dataContext = this.gameObject.AddComponent<DataBindContext>();
                }
                dataContext.bindGroupKey = bindGroupKey;
            }
            dataContext.Init();
        }

        if (BG_Sprite != null)
        {
            BG_Sprite.autoResizeBoxCollider = true;
        }
        SetClkEvent();
    }

    public void SetClkEvent()
    {
        if (clkEvent == null)
        {
            // One delegate is kept and reused so repeated Init calls can detect it and avoid
            // adding the handler twice.
            clkEvent = new EventDelegate(Clk);
        }

        // When a toggle exists it gets the handler and the button is left alone.
        if (selectItem_Toggle != null)
        {
            if (selectItem_Toggle.onChange.Contains(clkEvent) == false)
            {
                selectItem_Toggle.onChange.Add(clkEvent);
            }
        }
        else if (itemBtn_Button != null && itemBtn_Button.onClick.Contains(clkEvent) == false)
        {
            itemBtn_Button.onClick.Add(clkEvent);
        }
    }

    private void Clk()
    {
        Click(this);
    }

    public virtual void UpdateData(object updateData)
    {

    }

    protected virtual void OnAwake()
    {

    }

    public void SetShowLayer(int _layer, bool _isEnable)
    {
        // Layer parts are registered under keys such as "Layer_3"; a missing one leaves nothing
        // changed.
        BindLinkComp linkComp = this.Get<BindLinkComp>(string.Format("Layer_{0}", _layer));
        if (linkComp != null && linkComp.linkGameObject != null)
        {
            linkComp.linkGameObject.SetActive(_isEnable);
        }
    }

    public GameObject GetLayer(int _layer)
    {

        string linkKey = string.Format("Layer_{0}", _layer);
        if (this.Get<BindLinkComp>(linkKey) != null)
        {
            return this.Get<BindLinkComp>(linkKey).linkGameObject;
        }
        return null;
    }
}
