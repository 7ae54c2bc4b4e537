/*
 * Publishes the NGUI components of one linked GameObject into a DataContext so they can be found
 * by name. Init must run first, because it is the only place the key is set. Registration then
 * adds one entry for each listed component type the linked object carries. Bind passes the context
 * on to OnBind subscribers.
 */
using UnityEngine;
using System;

public class BindLinkComp : MonoBehaviour, IBindable
{
    /// <summary>
    /// Starts with an empty handler so Bind can invoke it when nothing has subscribed.
    /// </summary>
    private event Action<DataContext> OnBind = (a) => { };
    private string _key;

    #region IBindable

    public string key
    {
        get
        {
            return _key;
        }
    }

    private string _bindkey;

    public string bindKey
    {
        get
        {
            return _bindkey;
        }
    }

    private bool _isRegistrration = true;

    public bool isRegistration
    {
        get
        {
            return _isRegistrration;
        }
    }

    [SerializeField]
    private string _bindGroupKey;

    public string bindGroupKey
    {
        get
        {
            return _bindGroupKey;
        }
        set
        {
            _bindGroupKey = value;
        }
    }

    #endregion

    public GameObject linkGameObject;

    /// <summary>
    /// The key comes from this object's name, not the linked one. It stays unset while
    /// linkGameObject is null, which makes Registration do nothing.
    /// </summary>
    public void Init()
    {
        if (linkGameObject != null)
        {
            _key = this.gameObject.name;
        }

        _isRegistrration = true;
    }

    /// <summary>
    /// Each listed type is checked on its own, so one linked object can produce several entries,
    /// one per type it carries.
    /// </summary>
    public void Registration(DataContext _dataContext)
    {
        if (!string.IsNullOrEmpty(key) && linkGameObject != null)
        {
            Bind_Component<UIButton>(_dataContext);
            Bind_Component<UISprite>(_dataContext);
            Bind_Component<UILabel>(_dataContext);
            Bind_Component<UISlider>(_dataContext);
            Bind_Component<UIScrollView>(_dataContext);
            Bind_Component<UIWidget>(_dataContext);
            Bind_Component<UIToggle>(_dataContext);
        }
    }

    /// <summary>
    /// Example: group "Shop" and linked object "BuyBtn" give "Shop.BuyBtn.UIButton"; with no group
    /// the name is "BuyBtn.UIButton".
    /// </summary>
    private string GetBindName<T>()
    {
        string _name = string.Empty;
        if (!string.IsNullOrEmpty(_bindGroupKey))
        {
            _name = string.Format("{0}.{1}.{2}", this.bindGroupKey, this.linkGameObject.name, (typeof(T)).Name
                );
        }
        else
        {
            _name = string.Format("{0}.{1}", this.linkGameObject.name, (typeof(T)).Name);
        }
        return _name;
    }

    private void Bind_Component<T>(DataContext _dataContext)
    {
        if (linkGameObject.GetComponent<T>() != null)
        {
            _dataContext.Add(GetBindName<T>(), linkGameObject.GetComponent<T>());
        }
    }

    public void Bind(DataContext _dataContext)
    {
        OnBind(_dataContext);
    }
}
