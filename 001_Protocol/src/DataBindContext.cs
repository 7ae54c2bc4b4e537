/*
 * Unity component that owns a DataContext for its hierarchy and connects it to child IBindable
 * components in the same bind group. Init creates the context once, routes its contextChanged
 * event to Bind_Changed, and registers matching children a single time. Every later add, set,
 * remove or collection edit then raises Bind_Changed, which rebinds the children whose bindKey
 * equals the changed key. Get reads values back with several fallbacks.
 */
using System.Collections.Generic;
using UnityEngine;

public class DataBindContext : MonoBehaviour
{
    [SerializeField] public string bindGroupKey;
    /// <summary>
    /// Guards the child registration scan so it runs once per component, while Init itself may run
    /// many times via Add and Set.
    /// </summary>
    private bool isRegistrationed;

    public DataContext dataContext { get; private set; }

    private void Awake()
    {
        Init();
    }

    public void Init()
    {
        if (dataContext == null)
        {
            dataContext = new DataContext();
            dataContext.contextChanged += Bind_Changed;
            dataContext.bindGroupKey = bindGroupKey;
        }
        else
        {
            dataContext.bindGroupKey = bindGroupKey;
        }

        if (!isRegistrationed)
        {
            var binds = GetComponentsInChildren<IBindable>();

            if (binds == null)
                return;

            for (int i = 0; i < binds.Length; i++)
            {
                var bind = binds[i] as IBindable;
                bind.Init();

                // A child matches when both group keys are null or empty, e.g. null on the child
                // and "" here, or when the two strings are equal.
                if ((string.IsNullOrEmpty(bind.bindGroupKey) && string.IsNullOrEmpty(bindGroupKey)) ||
                    bind.bindGroupKey == bindGroupKey)
                {
                    if (bind.isRegistration && !string.IsNullOrEmpty(bind.key) && !ContainsKey(bind.key))
                    {
                        bind.Registration(dataContext);
                        // Adding raises contextChanged, which re-enters Bind_Changed and may
                        // register other children first; the ContainsKey check keeps each key
                        // added once.
                        dataContext.Add(bind.key, bind);
                    }
                }
            }

            isRegistrationed = true;
        }
    }


    public ContextInfo this[string _key]
    {
        get { return dataContext[_key]; }
        private set { }
    }


    public bool ContainsKey(string _key)
    {
        return dataContext.ContainsKey(_key);
    }

    public bool Add(string _key, object _value)
    {
        Init();

        return dataContext.Add(_key, _value);
    }

    public bool Set(string _key, object _value)
    {
        Init();

        return dataContext.Set(_key, _value);
    }

    public bool Remove(string _key)
    {
        return dataContext.Remove(_key);
    }


    public void Bind_Changed(string _bindKey)
    {
        if (ContainsKey(_bindKey))
        {
            // Collection edits raise only contextChanged, so this is where observers of a bindable
            // collection hear about in-place changes.
            if (dataContext[_bindKey].value is IBindNotifyChanged)
            {
                dataContext.Notify_ObservableChange(_bindKey);
            }
        }


        var binds = GetComponentsInChildren<IBindable>();

        if (binds == null)
            return;

        for (int i = 0; i < binds.Length; i++)
        {
            var bind = binds[i] as IBindable;

            if ((string.IsNullOrEmpty(bind.bindGroupKey) && string.IsNullOrEmpty(bindGroupKey)) ||
                bind.bindGroupKey == bindGroupKey)
            {
                if (bind.isRegistration && !string.IsNullOrEmpty(bind.key) && !ContainsKey(bind.key))
                {
                    bind.Registration(dataContext);
                    dataContext.Add(bind.key, bind);
                }

                // Children are registered under key but rebound by bindKey, so only children
                // listening to the changed key are rebound.
                if (_bindKey == bind.bindKey)
                {
                    bind.Bind(dataContext);
                }
            }
        }
    }

    public void Bind_All()
    {
        var binds = GetComponentsInChildren<IBindable>();

        if (binds == null)
            return;

        for (int i = 0; i < binds.Length; i++)
        {
            var bind = binds[i] as IBindable;

            // Unlike Init and Bind_Changed, this skips the group filter and the Registration call,
            // and binds every child.
            if (bind.isRegistration && !string.IsNullOrEmpty(bind.key) && !ContainsKey(bind.key))
            {
                dataContext.Add(bind.key, bind);
            }

            bind.Bind(dataContext);
        }
    }


    public T Get<T>(string _key)
    {
        if (dataContext.ContainsKey(_key))
        {
            if (dataContext[_key].value is T)
            {
                return dataContext[_key].As<T>();
            }
            else if (dataContext[_key].value is BindLinkComp)
            {
                return dataContext[_key].As<BindLinkComp>().linkGameObject.GetComponent<T>();
            }
        }

        // Fallback key: with group "hud", key "hp" and T named Slider, the lookup is
        // "hud.hp.Slider"; without a group it is "hp.Slider". An entry whose value is neither T
        // nor BindLinkComp also falls through to here.
        var dKey = string.Empty;
        if (!string.IsNullOrEmpty(bindGroupKey))
        {
            dKey = string.Format("{0}.{1}.{2}", bindGroupKey, _key, typeof (T).Name);
        }
        else
        {
            dKey = string.Format("{0}.{1}", _key, typeof (T).Name);
        }

        if (dataContext.ContainsKey(dKey))
        {
            return dataContext[dKey].As<T>();
        }

        return default(T);
    }
}
